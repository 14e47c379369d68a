using System.Globalization;
using ZENTAVEX.Mobile.Maui.Models;

namespace ZENTAVEX.Mobile.Maui.Converters;

/// <summary>
/// A file name to its icon by the extension; the Word list is checked before the Excel list, so
/// "xml" shows the Word icon.
/// </summary>
public class FileDirectoryIconSourceConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var extension = Path.GetExtension(value as string ?? string.Empty).TrimStart('.').ToLowerInvariant();

        string icon = "file_icon.png";
        if (Constants.WordFileTypes.Contains(extension))
            icon = "word_icon.png";
        else if (Constants.TxtFileTypes.Contains(extension))
            icon = "txt_icon.png";
        else if (Constants.PdfFileTypes.Contains(extension))
            icon = "pdf_icon.png";
        else if (Constants.ExcelFileTypes.Contains(extension))
            icon = "excel_icon.png";
        else if (Constants.ImageFileTypes.Contains(extension))
            icon = "image_icon.png";

        return ImageSource.FromFile(icon);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
