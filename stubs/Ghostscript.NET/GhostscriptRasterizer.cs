// Stand-in for Ghostscript.NET, which no registry here serves: only the rasterizer members that
// PdfService calls, written from those calls. The work is handed to Ghostscript's own `gs` program
// (Debian package ghostscript), run once for the page count and once a page.
using System;
using System.Diagnostics;
using System.IO;

namespace Ghostscript.NET.Rasterizer
{
    public class GhostscriptRasterizer : IDisposable
    {
        private string path_;

        public int PageCount { get; private set; }

        public void Open(string path)
        {
            path_ = Path.GetFullPath(path);
            string name = path_.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            string output = Run("-q -dNODISPLAY -dNOSAFER -c " + Quote("(" + name + ") (r) file runpdfbegin pdfpagecount = quit"));
            // Warnings may come first; the count is the last line.
            string[] lines = output.Trim().Split('\n');
            PageCount = Convert.ToInt32(lines[lines.Length - 1].Trim());
        }

        /// <summary>
        /// Pages count from 1. The image is read into memory, so the temporary file is not kept open.
        /// </summary>
        public System.Drawing.Image GetPage(int xDpi, int yDpi, int pageNumber)
        {
            string png = Path.GetTempFileName();
            try
            {
                Run("-q -dSAFER -dBATCH -dNOPAUSE -sDEVICE=png16m -r" + xDpi + "x" + yDpi + " -dFirstPage=" + pageNumber +
                    " -dLastPage=" + pageNumber + " -sOutputFile=" + Quote(png) + " " + Quote(path_));
                return System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(png)));
            }
            finally
            {
                File.Delete(png);
            }
        }

        public void Dispose()
        {
        }

        private static string Quote(string arg)
        {
            return "\"" + arg.Replace("\"", "\\\"") + "\"";
        }

        private static string Run(string arguments)
        {
            var info = new ProcessStartInfo("gs", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process gs = Process.Start(info))
            {
                var error = gs.StandardError.ReadToEndAsync();
                string output = gs.StandardOutput.ReadToEnd();
                gs.WaitForExit();
                if (gs.ExitCode != 0)
                    throw new InvalidOperationException("gs failed: " + error.Result + output);
                return output;
            }
        }
    }
}
