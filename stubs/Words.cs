// Replacement for Aspose.Words, a paid library: LibreOffice lays the document out, poppler-utils draw its pages.
using Stubs;

namespace Aspose.Words
{
    public enum SaveFormat
    {
        Png
    }

    public class Document
    {
        private readonly string pdf;

        public Document(string fileName)
        {
            pdf = Tools.ToPdf(fileName, Tools.NewFolder());
            PageCount = Tools.PageCount(pdf);
        }

        public int PageCount { get; private set; }

        // Writes page PageIndex at Resolution dpi, in the options' format, as fileName.
        public void Save(string fileName, Saving.ImageSaveOptions saveOptions)
        {
            Tools.RenderPage(pdf, saveOptions.PageIndex, saveOptions.SaveFormat.ToString().ToLower(), "-r " + saveOptions.Resolution, fileName);
        }
    }
}

namespace Aspose.Words.Saving
{
    public class ImageSaveOptions
    {
        public ImageSaveOptions(SaveFormat saveFormat)
        {
            SaveFormat = saveFormat;
        }

        public SaveFormat SaveFormat { get; private set; }

        public bool PrettyFormat { get; set; }

        public int Resolution { get; set; }

        public int PageIndex { get; set; }
    }
}
