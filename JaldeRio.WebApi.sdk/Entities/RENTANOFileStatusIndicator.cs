/*
 * Processing stages of an uploaded file, with Started, Completed and Failed steps for upload,
 * split, indexing, title block fetching and publishing. The numbers do not follow processing
 * order: IndexingStarted is 5 but IndexingCompleted is 15, so stages cannot be compared by value
 * to tell which came first.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum RENTANOFileStatusIndicator
    {
        S3UploadStarted = 1,
        S3UploadCompleted = 2,
        S3UploadFailed = 3,
        FileReadyToServeFromS3 = 4,
        IndexingStarted = 5,
        SplitOperationStarted = 6,
        SplitOperationCompleted = 7,
        SplitOperationFailed = 8,
        NASUploadStarted = 9,
        NASUploadCompleted = 10,
        NASUploadFailed = 11,
        TitleBlockFetchingStarted = 12,
        TitleBlockFetchingCompleted = 13,
        TitleBlockFetchingFailed = 14,
        IndexingCompleted = 15,
        IndexingFailed = 16,
        PublisingStarted = 17,
        PublisingCompleted = 18,
        PublisingFailed = 19,
        FileReadyToServe = 20,
        NASUploadCompletedRawFiles = 21,
        FileReadyToMoveToS3 = 22
    }
}
