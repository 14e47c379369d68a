/*
 * Starts adding an attachment and hands the result to a callback, with OneDrive allowed by
 * default.
 */
using ZENTAVEX.Mobile.Maui.Models;
using System.Threading.Tasks;

namespace ZENTAVEX.Mobile.Maui.Services.Interfaces;

public interface IAttachmentService
    {
        Task AddAttachment(System.Action<Attachment> onAttachmentCompleted, bool allowOnedrive = true);
    }
