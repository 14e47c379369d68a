/*
 * Describes an attachment by its description, file type and file name.
 */
namespace ZENTAVEX.Mobile.Maui.Models;

public interface IAttachment
{
    public string AttachmentDescription { get; set; }
    public string FileType { get; set; }
    public string AttachmentFileName { get; set; }
}
