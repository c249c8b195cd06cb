/*
 * Moves between PDF files and page images. Ghostscript.NET renders chosen pages of a PDF into
 * images, and iTextSharp assembles a list of images into a new PDF with one image per page.
 * Metafiles are drawn onto white bitmaps before a GDI+ encoder writes them. SaveWithDialog asks
 * for a target file, saves the pages there and can open the result.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

public class PdfService
{
    public static System.Drawing.Image GetPage(string path, Int32 page, Int32 dpi, ref int pageCount)
    {
        using (Ghostscript.NET.Rasterizer.GhostscriptRasterizer rasterizer = new Ghostscript.NET.Rasterizer.GhostscriptRasterizer())
        {
            rasterizer.Open(path);
            // pageCount is set from the opened file before the page is rendered, so one call gives
            // both the image and the count; dpi applies to both axes.
            pageCount = rasterizer.PageCount;

            return rasterizer.GetPage(dpi, dpi, page);
        }
    }

    public static bool SaveReportsToPdf = false;

    public static Dictionary<Int32, System.Drawing.Image> GetSelectedPages(string path, List<Int32> pages, Int32 dpi)
    {
        Dictionary<Int32,System.Drawing.Image> ret = new Dictionary<int,System.Drawing.Image>();
        using (Ghostscript.NET.Rasterizer.GhostscriptRasterizer rasterizer = new Ghostscript.NET.Rasterizer.GhostscriptRasterizer())
        {
            rasterizer.Open(path);

            // Each page number becomes a dictionary key, so a repeated number is rendered twice
            // but kept once.
            foreach (int num in pages)
                ret[num] = rasterizer.GetPage(dpi, dpi, num);
        }
        return ret;
    }
    public static byte[] ProducePdfData(List<System.Drawing.Image> pages, int? dpi = null, System.Drawing.Imaging.ImageFormat format = null)
    {
        iTextSharp.text.pdf.PdfReader.unethicalreading = true;

        using (var stream = new MemoryStream())
        {
            var document = new Document();
            var pdfWriter = PdfWriter.GetInstance(document, stream);
            try
            {
                document.Open();
                var pdfContent = pdfWriter.DirectContent;

                foreach (var pageImage in pages)
                {
                    document.NewPage();
                    // Without a format, white is passed as the color for transparent pixels; with
                    // a format, the image is encoded in that format.
                    var pdfImage = format == null ? iTextSharp.text.Image.GetInstance(pageImage, BaseColor.WHITE) : 
                        iTextSharp.text.Image.GetInstance(pageImage, format);

                    // Each image is anchored at the page's lower-left corner and scaled to fit the
                    // default page size with its proportions kept, so an image of another shape
                    // leaves an empty band.
                    pdfImage.SetAbsolutePosition(0, 0);
                    pdfImage.ScaleToFit(document.PageSize.Width, document.PageSize.Height);
                    if (dpi.HasValue)
                        pdfImage.SetDpi(dpi.Value, dpi.Value);
                    pdfContent.AddImage(pdfImage);
                }
            }
            finally
            {
                // Closing the document in finally writes the end of the PDF into the stream before
                // ToArray reads it, and MemoryStream.ToArray still works after the stream is
                // closed.
                document.Close();
            }
            return stream.ToArray();
        }
    }

    public static void Save(string path, List<System.Drawing.Image> pages, int? dpi = null, System.Drawing.Imaging.ImageFormat format = null)
    {
        byte[] pdfData = ProducePdfData(pages, dpi, format);
        File.WriteAllBytes(path, pdfData);
    }
    public static void SaveMetafile(string path, Metafile image, ImageFormat f = null)
    {
        // A null format means the metafile's own format is asked for. GDI+ has no encoder for
        // WMF or EMF, so PNG is written then, as Image.Save does.
        var format = f ?? image.RawFormat;
        
        using (var bitmap = Metafile2Bitmap(image))
        {
            // Encoders are matched on the format's Guid; when none matches, as for a metafile
            // format, PNG is used.
            var encoder = ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == format.Guid)
                ?? ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Png.Guid);
            bitmap.Save(path, encoder, null);
        }
    }

    public static Bitmap Metafile2Bitmap(Metafile image)
    {
        Color BACK_COLOR = Color.White;
        MetafileHeader metafileHeader = image.GetMetafileHeader();
        // The size is scaled to 100 dots per inch, rounding halves to even: a width of 600 at DpiX
        // 96 gives 625 pixels.
        int width = (int)Math.Round(image.Width / metafileHeader.DpiX * 100, 0, MidpointRounding.ToEven);
        int height = (int)Math.Round(image.Height / metafileHeader.DpiY * 100, 0, MidpointRounding.ToEven);

        Bitmap result = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(result))
        {
            // Cleared to white first so areas the metafile leaves undrawn are not transparent.
            g.Clear(BACK_COLOR);
            g.DrawImage(image, 0, 0, result.Width, result.Height);
            g.Save();
        }
        return result;
        
    }

   

    public static void SaveWithDialog(List<System.Drawing.Image> pages, string title = null, int? dpi = null, bool openFile = true)
    {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = "PDF files | *.pdf";
        // With an empty title the dialog opens with no suggested file name.
        if (!String.IsNullOrEmpty(title))
        { 
            // The timestamp uses dashes rather than slashes or colons. Other invalid
            // file-name characters in the title become spaces.
            string name = title + DateTime.Now.ToString("-MM-dd-yyyy HH-mm-ss");
            System.IO.Path.GetInvalidFileNameChars().ToList().ForEach(x => name = name.Replace(x, ' '));
            dlg.FileName = name;
        }

        if (dlg.ShowDialog() == DialogResult.OK)
        {
            var cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Only the pages and dpi are passed, so the default encoding applies, with white for
            // transparent pixels.
            Save(dlg.FileName, pages, dpi);
            Cursor.Current = cursor;
            if (openFile)
                Process.Start(dlg.FileName);
        }
        dlg.Dispose();
    }
}
