/*
 * Round-trips images through PdfService: it writes PDFs from solid-colour bitmaps, reads the pages
 * back as images at a chosen resolution and checks the colour at chosen pixels. Each test instance
 * makes its own temporary folder for its files. The metafile test builds a small WMF in memory,
 * and the dialog test fills in the modal save dialog from a timer that ticks on the same message
 * loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

public class PdfServiceTests
{
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

    static Bitmap Solid(Color colour, int width, int height)
    {
        var bitmap = new Bitmap(width, height);
        using (var g = Graphics.FromImage(bitmap)) g.Clear(colour);
        return bitmap;
    }

    static void AssertColour(Color expected, Image page, int x, int y)
    {
        Color c = ((Bitmap)page).GetPixel(x, y);
        // The three channel differences may sum to as much as 59, so small shifts from compression
        // or scaling still pass.
        Assert.True(Math.Abs(c.R - expected.R) + Math.Abs(c.G - expected.G) + Math.Abs(c.B - expected.B) < 60, c + " at " + x + "," + y);
    }

    [Fact]
    public void ImagesToPdfAndBack()
    {
        string path = Path.Combine(dir, "two.pdf");
        PdfService.Save(path, new List<Image> { Solid(Color.Red, 200, 100), Solid(Color.Blue, 100, 300) });

        int pageCount = 0;
        // At 36 dpi a 595 x 842 point page becomes 595 / 72 * 36 = 297.5, rounded to 298, by 421
        // pixels.
        Image first = PdfService.GetPage(path, 1, 36, ref pageCount);
        Assert.Equal(2, pageCount);
        Assert.Equal(new Size(298, 421), first.Size);
        // The test expects the red image near the bottom-right corner and white page at the top
        // left.
        AssertColour(Color.Red, first, 290, 410);
        AssertColour(Color.White, first, 10, 10);

        // Pages asked for out of order come back keyed by page number.
        var pages = PdfService.GetSelectedPages(path, new List<int> { 2, 1 }, 36);
        Assert.Equal(new[] { 1, 2 }, pages.Keys.OrderBy(k => k));
        // On page 2 the 100 x 300 blue image is blue at x 135 and white at x 145, so its right
        // edge lies between them.
        AssertColour(Color.Blue, pages[2], 135, 10);
        AssertColour(Color.White, pages[2], 145, 10);
        File.Delete(path);
    }

    [Fact]
    public void PdfDataIsTheWholeDocumentAndNothingMore()
    {
        var transparent = new Bitmap(50, 50);
        // The first bitmap is fully transparent; the JPEG format shows up as /DCTDecode, and the
        // bytes start with %PDF- and end at %%EOF.
        byte[] data = PdfService.ProducePdfData(new List<Image> { transparent, Solid(Color.Green, 50, 50) }, 300, ImageFormat.Jpeg);
        string text = Encoding.ASCII.GetString(data);
        Assert.StartsWith("%PDF-", text);
        Assert.EndsWith("%%EOF", text.TrimEnd());
        Assert.Contains("/DCTDecode", text);

        string path = Path.Combine(dir, "transparent.pdf");
        PdfService.Save(path, new List<Image> { transparent });
        int pageCount = 0;
        // The transparent image comes out white, and Save without a format writes no JPEG stream.
        AssertColour(Color.White, PdfService.GetPage(path, 1, 18, ref pageCount), 5, 140);
        Assert.Equal(1, pageCount);
        Assert.DoesNotContain("/DCTDecode", File.ReadAllText(path));
    }

    /// <summary>A placeable WMF, 960 x 480 units at 96 a inch, with a black rectangle in its top-left quarter.</summary>
    static Metafile Wmf()
    {
        var stream = new MemoryStream();
        var w = new BinaryWriter(stream);
        short[] placeable = { unchecked((short)0xCDD7), unchecked((short)0x9AC6), 0, 0, 0, 960, 480, 96, 0, 0 };
        short checksum = 0;
        foreach (short s in placeable) { w.Write(s); checksum ^= s; }
        w.Write(checksum);
        short[] records = {
            5, 0, 0x020B, 0, 0,            // SetWindowOrg
            5, 0, 0x020C, 480, 960,        // SetWindowExt
            7, 0, 0x02FC, 0, 0, 0, 0,      // CreateBrushIndirect: solid black
            4, 0, 0x012D, 0,               // SelectObject
            7, 0, 0x041B, 240, 480, 0, 0,  // Rectangle: bottom, right, top, left
            3, 0, 0 };                     // EOF
        foreach (short s in new short[] { 1, 9, 0x0300, (short)(9 + records.Length), 0, 1, 7, 0, 0 }) w.Write(s);
        foreach (short s in records) w.Write(s);
        stream.Position = 0;
        return new Metafile(stream);
    }

    [Fact]
    public void MetafileToImage()
    {
        // The expected size is 1000 x 500 pixels rather than the 960 x 480 units; the black
        // rectangle covers the top left and the bottom right stays white.
        Bitmap bitmap = PdfService.Metafile2Bitmap(Wmf());
        Assert.Equal(new Size(1000, 500), bitmap.Size);
        AssertColour(Color.Black, bitmap, 10, 10);
        AssertColour(Color.White, bitmap, 990, 490);

        string path = Path.Combine(dir, "metafile.png");
        PdfService.SaveMetafile(path, Wmf(), ImageFormat.Png);
        using (var saved = Image.FromFile(path))
        {
            Assert.Equal(ImageFormat.Png, saved.RawFormat);
            Assert.Equal(new Size(1000, 500), saved.Size);
        }
        // Without a format the file is still written as PNG.
        PdfService.SaveMetafile(path, Wmf());
        using (var saved = Image.FromFile(path))
            Assert.Equal(ImageFormat.Png, saved.RawFormat);
    }

    [Fact]
    public void SaveWithDialogSuggestsANameAndSaves()
    {
        // The path has no extension; the saved file is read back as path plus .pdf.
        string suggested = null, path = Path.Combine(dir, "signed");
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            timer.Stop();
            // The dialog is taken as the first open form and all of its nested controls are
            // searched.
            var controls = Controls(Application.OpenForms[0]).ToList();
            // The file name box is the combo whose text starts with the title passed in.
            var name = controls.OfType<ComboBox>().First(c => c.Text.StartsWith("Report"));
            suggested = name.Text;
            name.Text = path;
            controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
        };
        timer.Start();
        // The call returns only after the timer presses Save, so the asserts below see both the
        // suggested name and the written file.
        PdfService.SaveWithDialog(new List<Image> { Solid(Color.Red, 20, 20) }, "Report", null, false);

        // The suggested name is the title followed by date and time, all parts joined with
        // hyphens.
        Assert.Matches(@"^Report-\d\d-\d\d-\d{4} \d\d-\d\d-\d\d$", suggested);
        int pageCount = 0;
        PdfService.GetPage(path + ".pdf", 1, 18, ref pageCount);
        Assert.Equal(1, pageCount);
    }

    static IEnumerable<Control> Controls(Control control)
    {
        // Yields the control itself, then all its descendants depth first.
        return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Controls));
    }
}
