/*
 * Serializable record of one document attached to a feedback entry: stored and original names,
 * size and storage ID.
 */
using System;
namespace JaldeRio.WebApi.sdk.Entities
{
  [Serializable]
  public class FeedbackAttachment : ResponseBase
  {
    public int FeedbackAttachmentID { get; set; }

    public int FeedbackID { get; set; }

    public string DocumentName { get; set; }

    public string OriginalFileName { get; set; }

    public double FileSize { get; set; }

    public int StorageID { get; set; }
  }
}
