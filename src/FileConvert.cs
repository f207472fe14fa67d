/*
 * Converts a PDF, PowerPoint or Word file into one image per page, written under an images folder
 * below the current directory, and returns the image paths joined by commas in page order. convert
 * runs the work on a thread-pool task, and doConvert picks a renderer by file extension. Each
 * renderer creates its subfolder if it is missing and names images as the source's base name plus
 * "_pageN". It then turns backslashes into forward slashes. The static Base64 helper works
 * separately, encoding a bitmap as JPEG text.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using Aspose.Words;
using Aspose.Words.Saving;
using O2S.Components.PDFRender4NET;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace FileConvert
{
    public class FileConvert
    {
        /// <summary>
        /// Awaiting the task rethrows whatever doConvert threw, so unsupported types and renderer
        /// failures both end in the message box and an empty string. A document with no pages also
        /// yields an empty string.
        /// </summary>
        public async Task<object> convert(string file)
        {
            try
            {
                return await Task.Run(() => { return doConvert(file); });
            }
            catch (Exception e)
            {
                MessageBox.Show("转换出错：" + e.Message, "错误提示");
                return "";
            }
        }

        private string doConvert(string file)
        {
            // EndsWith here is case-sensitive, so "Report.PDF" matches no branch and reaches the
            // unsupported-type exception.
            if (file.EndsWith(".pdf"))
            {
                return pdf2Image(file);
            }
            else if (file.EndsWith(".ppt") || file.EndsWith(".pptx"))
            {
                return ppt2Image(file);
            }
            else if (file.EndsWith(".doc") || file.EndsWith(".docx"))
            {
                return word2Image(file);
            }
            else
            {
                throw new Exception("暂不支持此类型文件转换");
            }
        }

        /// <summary>  
        /// 图片转为base64编码的字符串  
        /// </summary>  
        public static string ImgToBase64String(System.Drawing.Bitmap bmp)
        {
            // The bitmap is encoded to JPEG in memory, then the stream is rewound and copied whole
            // into a byte array before Base64 encoding.
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            Byte[] arr = new Byte[ms.Length];
            ms.Position = 0;
            ms.Read(arr, 0, (int)ms.Length);
            ms.Close();
            return Convert.ToBase64String(arr);
        }

        private string pdf2Image(string file)
        {
            PDFFile pdfFile = PDFFile.Open(file);
            int pageCount = pdfFile.PageCount;
            var imagePath = "";
            string fileName = Path.GetFileNameWithoutExtension(file);
            string imageFolder = Environment.CurrentDirectory + "/images/pdf/";
            if (!Directory.Exists(imageFolder))
            {
                Directory.CreateDirectory(imageFolder);
            }
            for (int i = 0; i < pageCount; i++)
            {
                // For "report.pdf", page 0 is saved as images/pdf/report_page0.jpg, using a
                // zero-based page number.
                string saveFile = imageFolder + string.Format("{0}_page{1}.jpg", fileName, i.ToString());
                System.Drawing.Bitmap bmp = pdfFile.GetPageImage(i, 560);
                bmp.Save(saveFile, System.Drawing.Imaging.ImageFormat.Jpeg);
                bmp.Dispose();
                // Environment.CurrentDirectory carries backslashes on Windows, so
                // "C:\app/images/pdf/a_page0.jpg" becomes "C:/app/images/pdf/a_page0.jpg".
                saveFile = saveFile.Replace("\\", "/");
                // The first path starts the list and each later one is appended after a comma,
                // giving "a,b,c" for three pages.
                if (imagePath == "")
                {
                    imagePath = saveFile;
                }
                else
                {

                    imagePath = imagePath + "," + saveFile;
                }
            }
            pdfFile.Dispose();
            return imagePath;
        }

        private string ppt2Image(string file)
        {
            string fileName = Path.GetFileNameWithoutExtension(file);
            string basePath = Environment.CurrentDirectory;
            string imageFolder = basePath + "/images/ppt/";
            if (!Directory.Exists(imageFolder))
            {
                Directory.CreateDirectory(imageFolder);
            }
            PowerPoint.Application appPPT = new PowerPoint.Application();
            PowerPoint.Presentation presentation;
            try
            {
                // The PowerPoint interop arguments open the file as not read-only, titled and
                // without a window.
                presentation = appPPT.Presentations.Open(file, PowerPoint.MsoTriState.msoFalse, PowerPoint.MsoTriState.msoFalse, PowerPoint.MsoTriState.msoFalse);
            }
            catch
            {
                // If opening fails, the PowerPoint instance started above is quit before the
                // exception goes on to convert.
                appPPT.Quit();
                throw;
            }
            // Slides are numbered from zero, so PowerPoint images follow the same "_pageN" scheme
            // as the PDF and Word output.
            int i = 0;
            var imagePath = "";
            foreach (PowerPoint.Slide slide in presentation.Slides)
            {
                string saveFile = imageFolder + string.Format("{0}_page{1}.png", fileName, i.ToString());
                try
                {
                    slide.Export(saveFile, "png", 0, 0);
                }
                catch
                {
                    // A failed export closes the presentation and quits PowerPoint before
                    // rethrowing, so the catch in convert handles it like any other error.
                    presentation.Close();
                    appPPT.Quit();
                    throw;
                }
                i++;
                saveFile = saveFile.Replace("\\", "/");
                if (imagePath == "")
                {
                    imagePath = saveFile;
                }
                else
                {

                    imagePath = imagePath + "," + saveFile;
                }
            }
            presentation.Close();
            appPPT.Quit();
            GC.Collect();
            return imagePath;
        }

        private string word2Image(string file)
        {
            string fileName = Path.GetFileNameWithoutExtension(file);
            string basePath = Environment.CurrentDirectory;
            string imageFolder = basePath + "/images/doc/";
            if (!Directory.Exists(imageFolder))
            {
                Directory.CreateDirectory(imageFolder);
            }
            Document doc = new Document(file);
            ImageSaveOptions imageSaveOptions = new ImageSaveOptions(SaveFormat.Png);
            imageSaveOptions.PrettyFormat = true;
            imageSaveOptions.Resolution = 150;//图片分辨率150
            string imagePath = "";
            for (int pageIndex = 0; pageIndex < doc.PageCount; pageIndex++)
            {
                var fileSavePath = imageFolder + string.Format("{0}_page{1}.png", fileName, pageIndex.ToString());
                // Setting PageIndex makes each Save call render only that page, so each pass
                // writes one PNG with the shared options.
                imageSaveOptions.PageIndex = pageIndex;
                doc.Save(fileSavePath, imageSaveOptions);
                fileSavePath = fileSavePath.Replace("\\", "/");
                if (imagePath == "")
                {
                    imagePath = fileSavePath;
                }
                else
                {

                    imagePath = imagePath + "," + fileSavePath;
                }
            }
            return imagePath;
        }
    }
}
