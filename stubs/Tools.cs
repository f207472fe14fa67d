// Part of the stand-ins: runs Debian's poppler-utils (pdfinfo, pdftoppm) and LibreOffice (soffice) for them.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Stubs
{
    internal static class Tools
    {
        // Runs a tool and returns what it printed; a non-zero exit throws with the tool's own message.
        public static string Run(string tool, string arguments)
        {
            var info = new ProcessStartInfo(tool, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new Exception(error.Result.Trim());
                }
                return output;
            }
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        public static int PageCount(string pdf)
        {
            return int.Parse(Regex.Match(Run("pdfinfo", "\"" + pdf + "\""), @"Pages:\s*(\d+)").Groups[1].Value);
        }

        // Writes the page (from 0) as saveFile in format ("png", "jpeg"), with options such as "-r 150".
        public static void RenderPage(string pdf, int pageIndex, string format, string options, string saveFile)
        {
            Run("pdftoppm", string.Format("-f {0} -l {0} -singlefile -{1} {2} \"{3}\" \"{4}\"", pageIndex + 1, format, options, pdf, Path.ChangeExtension(saveFile, null)));
        }

        // Lays the file out as folder/NAME.pdf; soffice exits 0 even when it could not load the file.
        public static string ToPdf(string file, string folder)
        {
            string output = Run("soffice", string.Format("--headless --convert-to pdf --outdir \"{0}\" \"{1}\"", folder, file));
            string pdf = Path.Combine(folder, Path.GetFileNameWithoutExtension(file) + ".pdf");
            if (!File.Exists(pdf))
            {
                throw new Exception(output.Trim());
            }
            return pdf;
        }
    }
}
