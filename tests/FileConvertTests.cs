/*
 * Tests FileConvert by having headless LibreOffice make PDF, PowerPoint and Word files from a text
 * file, then checking that convert returns one image path per page, comma-separated, and that each
 * image has the expected format. Unsupported or missing input must give an empty string, and
 * ImgToBase64String must give a JPEG.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace FileConvert.Tests
{
    // One class, so that the conversions, which share the current folder and LibreOffice's profile, run in turn.
    public class FileConvertTests
    {
        /// <summary>
        /// The first two bytes of any JPEG file; Png holds the first two of any PNG file.
        /// </summary>
        private static readonly byte[] Jpeg = { 0xFF, 0xD8 };
        private static readonly byte[] Png = { 0x89, 0x50 };

        // Writes notes.txt, two pages, and has LibreOffice convert it.
        private static void Soffice(string arguments)
        {
            File.WriteAllLines("notes.txt", Enumerable.Range(1, 100).Select(i => "Line " + i));
            // WaitForExit makes sure the output file exists before the next step reads it.
            Process.Start(new ProcessStartInfo("soffice", "--headless " + arguments) { UseShellExecute = false }).WaitForExit();
        }

        private static async Task AssertTwoPages(string file, string folder, string extension, byte[] magic)
        {
            // For folder pdf and extension jpg this is
            // "<cwd>/images/pdf/notes_page0.jpg,<cwd>/images/pdf/notes_page1.jpg", with forward
            // slashes and pages counted from 0.
            string expected = string.Join(",", new[] { 0, 1 }.Select(i => string.Format("{0}/images/{1}/notes_page{2}.{3}", Environment.CurrentDirectory, folder, i, extension)));
            Assert.Equal(expected, await new FileConvert().convert(file));
            foreach (string path in expected.Split(','))
            {
                Assert.Equal(magic, File.ReadAllBytes(path).Take(2));
            }
        }

        [Fact]
        public async Task PdfGivesAJpegAPage()
        {
            Soffice("--convert-to pdf notes.txt");
            await AssertTwoPages("notes.pdf", "pdf", "jpg", Jpeg);
        }

        [Fact]
        public async Task PowerPointGivesAPngASlide()
        {
            Soffice("--convert-to pdf notes.txt");
            // The import filter opens the PDF in Impress, so the pptx gets one slide per PDF page.
            Soffice("--infilter=impress_pdf_import --convert-to pptx notes.pdf");
            await AssertTwoPages("notes.pptx", "ppt", "png", Png);
        }

        [Fact]
        public async Task WordGivesAPngAPage()
        {
            Soffice("--convert-to docx notes.txt");
            await AssertTwoPages("notes.docx", "doc", "png", Png);
        }

        [Fact]
        public async Task UnsupportedOrFailedGivesEmpty()
        {
            Assert.Equal("", await new FileConvert().convert("notes.txt"));
            Assert.Equal("", await new FileConvert().convert("missing.pdf"));
            // Counted only now, so just the failed pptx conversion is checked for leaving a temp
            // folder behind.
            int folders = Directory.GetDirectories(Path.GetTempPath()).Length;
            Assert.Equal("", await new FileConvert().convert("missing.pptx"));
            Assert.Equal(folders, Directory.GetDirectories(Path.GetTempPath()).Length);
        }

        [Fact]
        public void ImgToBase64StringGivesAJpeg()
        {
            // A blank 30 by 20 bitmap must come back as JPEG bytes of the same size.
            byte[] data = Convert.FromBase64String(FileConvert.ImgToBase64String(new Bitmap(30, 20)));
            Assert.Equal(Jpeg, data.Take(2));
            Assert.Equal(new Size(30, 20), Image.FromStream(new MemoryStream(data)).Size);
        }
    }
}
