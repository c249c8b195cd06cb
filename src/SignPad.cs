using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

/// <summary>
/// Draws a signature with the mouse into a bitmap shown in the PictureBox. Save turns it into a
/// base64 JPEG string and Load turns such a string back into an image.
/// </summary>
public class SignPad
{
    private Point old;
    private PictureBox pic_ = null;
    private Bitmap img = null;
    public SignPad(PictureBox pic)
    {
        pic_ = pic;
        pic_.MouseMove += new MouseEventHandler(SignPad_MouseMove);
        pic_.MouseDown += new MouseEventHandler(SignPad_MouseDown);
        pic_.MouseUp += new MouseEventHandler(SignPad_MouseUp);
        Clear();
    }
    /// <summary>
    /// Reverse of Save. A string that is not valid base64 throws FormatException. The stream is
    /// left open, as the image reads from it for as long as it is used.
    /// </summary>
    public static Image Load(string s)
    {
        var arr = Convert.FromBase64String(s);
        MemoryStream ms = new MemoryStream(arr);
        return Image.FromStream(ms);
    }
    /// <summary>
    /// Passed only because GetThumbnailImage requires an abort delegate.
    /// </summary>
    private static bool abort()
    {
        return true;
    }
    public string Save()
    {
        // Thumbnail is 200 px wide and keeps the aspect ratio, with integer division: a 400x150
        // pad gives 200x75.
        Image th = img.GetThumbnailImage(200, 200 * img.Height / img.Width, new Image.GetThumbnailImageAbort(abort), IntPtr.Zero);

        MemoryStream ms = new MemoryStream();
        th.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
        String sImageBase64 = System.Convert.ToBase64String(ms.ToArray());
        ms.Close();
        th.Dispose();

        return sImageBase64;
    }


    bool draw = false;

    Graphics gr_ = null;
    public void Clear()
    {
        // Recreated at the current pad size, so a Clear after a resize picks up the new size. It
        // is filled white because JPEG has no alpha. The previous bitmap and its Graphics are
        // released.
        Bitmap previous = img;
        if (gr_ != null) gr_.Dispose();
        img = new Bitmap(pic_.Width, pic_.Height);
        gr_ = Graphics.FromImage(img);
        gr_.Clear(Color.White);
        gr_.Save();
        pic_.Image = img;
        if (previous != null) previous.Dispose();
        draw = false;
        old = Point.Empty;

    }

    void SignPad_MouseUp(object sender, MouseEventArgs e)
    {
        draw = false;
    }


    void SignPad_MouseDown(object sender, MouseEventArgs e)
    {
        draw = true;
        gr_.FillRectangle(Brushes.Black, new Rectangle(e.X, e.Y, 5, 5));
        gr_.Flush();
        // Reassigning the image makes the PictureBox redraw the changed bitmap.
        pic_.Image = img;
        // The next move draws its segment from this point.
        old = new Point(e.X, e.Y);
    }

    void SignPad_MouseMove(object sender, MouseEventArgs e)
    {
        // Each move while the left button is held joins the previous point to the current one, so
        // fast strokes stay continuous.
        if (e.Button == MouseButtons.Left)
        {
            Pen p = new Pen(Brushes.Black, 5);
            gr_.DrawLine(p, e.Location, old);
            p.Dispose();
            gr_.Flush();
            pic_.Image = img;
            old = e.Location;
        }
    }
}
