// Stand-in for PowerPoint, a host program driven through COM that these machines lack: LibreOffice Impress
// lays the presentation out as a PDF, a page a slide, and poppler-utils draw the slides.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Stubs;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum MsoTriState
    {
        msoFalse
    }

    public class Application
    {
        public Application()
        {
            Presentations = new Presentations();
        }

        public Presentations Presentations { get; private set; }

        public void Quit()
        {
            Directory.Delete(Presentations.Folder, true);
        }
    }

    // The open presentations, laid out as PDFs in one folder until Quit.
    public class Presentations
    {
        internal readonly string Folder = Tools.NewFolder();

        public Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow)
        {
            return new Presentation(Tools.ToPdf(fileName, Folder));
        }
    }

    public class Presentation
    {
        private readonly string pdf;

        internal Presentation(string pdf)
        {
            this.pdf = pdf;
            Slides = Enumerable.Range(0, Tools.PageCount(pdf)).Select(i => new Slide(pdf, i)).ToList();
        }

        public List<Slide> Slides { get; private set; }

        public void Close()
        {
            File.Delete(pdf);
        }
    }

    public class Slide
    {
        private readonly string pdf;
        private readonly int index;

        internal Slide(string pdf, int index)
        {
            this.pdf = pdf;
            this.index = index;
        }

        // Writes the slide as fileName in the filter's format, scaled to the size in pixels; 0 keeps the default.
        public void Export(string fileName, string filterName, int scaleWidth, int scaleHeight)
        {
            Tools.RenderPage(pdf, index, filterName, string.Format("-scale-to-x {0} -scale-to-y {1}", scaleWidth, scaleHeight), fileName);
        }
    }
}
