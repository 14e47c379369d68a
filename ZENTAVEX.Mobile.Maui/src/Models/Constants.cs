/*
 * Lower-case file extension lists, without dots, grouped by document kind.
 */
using System.Linq;
namespace ZENTAVEX.Mobile.Maui.Models;


public class Constants
{
    public Constants()
    {
    }

    public static string[] WordFileTypes = new string[] { "doc", "docm", "docx", "dot", "dotm", "dotx", "xml" };
    public static string[] TxtFileTypes = new string[] { "txt", "odt", "rtf", "xps" };
    public static string[] PdfFileTypes = new string[] { "pdf" };
    public static string[] ExcelFileTypes = new string[] { "xls", "xlsb", "xlsx", "xlsm", "xlt", "xlw", "xml", "csv", "ods", "xla", "xlam" };
    public static string[] ImageFileTypes = new string[] { "jpg", "jpeg", "png", "bmp" };
    /// <summary>
    /// Field initialisers run in textual order, so the lists above are set before this reads them;
    /// Concat keeps duplicates, so "xml" appears twice.
    /// </summary>
    public static string[] AllFileTypes = WordFileTypes.Concat(TxtFileTypes).Concat(PdfFileTypes).Concat(ExcelFileTypes).Concat(ImageFileTypes).ToArray();
}
