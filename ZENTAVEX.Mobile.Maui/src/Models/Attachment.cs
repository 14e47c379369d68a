/*
 * Plain data holder describing a file attachment and its OneDrive identifiers.
 */
using Destructurama.Attributed;
using Microsoft.Maui.Controls;
namespace ZENTAVEX.Mobile.Maui.Models;


public class Attachment : IAttachment
{
    /// <summary>
    /// NotLogged keeps the content out of structured log output.
    /// </summary>
    [NotLogged]
    public string AttachmentData { get; set; }
    public string AttachmentDescription { get; set; }
    public string FileType { get; set; }
    public string AttachmentFileName { get; set; }
    public long FileSize { get; set; }
    public string OneDriveUserId { get; set; }
    public string OneDriveFileId { get; set; }
}
