// Stand-in for O2S.Components.PDFRender4NET, a PDF renderer that no registry serves: poppler-utils draw the pages.
using System;
using System.Drawing;
using System.IO;
using Stubs;

namespace O2S.Components.PDFRender4NET
{
    public class PDFFile : IDisposable
    {
        private readonly string file;
        private readonly string folder;

        private PDFFile(string file)
        {
            this.file = file;
            PageCount = Tools.PageCount(file);
            folder = Tools.NewFolder();
        }

        public int PageCount { get; private set; }

        public static PDFFile Open(string file)
        {
            return new PDFFile(file);
        }

        // The page (from 0) at dpi, drawn as a PNG in this file's folder, which Dispose deletes.
        public Bitmap GetPageImage(int pageIndex, int dpi)
        {
            string png = Path.Combine(folder, pageIndex + ".png");
            Tools.RenderPage(file, pageIndex, "png", "-r " + dpi, png);
            return new Bitmap(new MemoryStream(File.ReadAllBytes(png)));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }
}
