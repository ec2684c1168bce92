/*
 * Privileges checked per module, grouped by document, project, shared history, folder and search
 * actions, numbered 1 to 54 with 5 unused. These are plain sequential numbers, not bit flags, so a
 * set of privileges needs a collection: ORing DocumentUpload (3) with DocumentCreateUpdate (4)
 * gives 7, which reads as MarkAsFavorite.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum RENTANOModulePrivilegeType
    {
        DocumentRead = 1,
        DocumentDownload = 2,
        DocumentUpload = 3,
        DocumentCreateUpdate = 4,

        /// <summary>
        /// Numbering skips 5, so the value after DocumentCreateUpdate at 4 is CreateProject at 6.
        /// </summary>
        CreateProject = 6,
        MarkAsFavorite = 7,
        EditProject = 8,
        DeleteProject = 9,
        DocumentPrintOrders = 10,
        DocumentEdit = 11,
        DocumentDelete = 12,
        DocumentDownloadWithMarkups = 13,
        DocumentSendLink = 14,
        DocumentManageFileOrder = 15,
        DocumentCreateShortcut = 16,
        DocumentRevisionHistory = 17,
        DocumentEditFields = 18,
        ShareProject = 19,
        SharedProjectList = 20,
        ViewProject = 21,

        /// <summary>
        /// Shared-history privileges take 23 to 25, just after ShowUnpublishedFileCount at 22.
        /// </summary>
        ShowUnpublishedFileCount = 22,
        SharedHistoryChangeExpiryDate = 23,
        SharedHistoryBlockAccess = 24,
        SharedHistoryDelete = 25,

        /// <summary>
        /// Folder privileges start at 26 and run to 42 without gaps.
        /// </summary>
        FolderRead = 26,
        FolderRename = 27,
        FolderUploadFiles = 28,

        FolderCreate = 29,
        FolderDownloadDocuments = 30,
        FolderDownloadMarkups = 31,
        FolderViewUnpublishItems = 32,
        FolderPrintOrder = 33,
        FolderSendLink = 34,
        FolderShare = 35,
        FolderPublish = 36,
        FolderManageFileOrder = 37,
        FolderEdit = 38,
        FolderDelete = 39,
        FolderExportToCSV = 40,
        FolderSetAlert = 41,
        FolderRevisionHistory = 42,
        /// <summary>
        /// DocumentPublish and UserCreate are numbered right after the folder range, so whether a
        /// privilege concerns documents or folders cannot be judged by its number range.
        /// </summary>
        DocumentPublish = 43,
        UserCreate = 44,
        PendingPublishItems = 45,

        PendingConversionItems = 46,

        /// <summary>
        /// Search privileges fill 47 to 54, the end of the numbering.
        /// </summary>
        SearchProject = 47,
        SearchFoldersFiles = 48,
        SearchUnpublishFiles = 49,
        SearchSendFiles = 50,
        SearchContact = 51,
        SearchShareFolder = 52,
        SearchPrintOrder = 53,
        SearchUser = 54

    }
}
