/*
 * Draws on a SignPad through a PictureBox subclass that raises mouse events directly, then checks
 * the drawn pixels, the image saved as text and loaded back, and what Clear leaves behind.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

public class SignPadTests
{
    /// <summary>Raises the mouse events the way a real pointer over the pad would.</summary>
    class Pad : PictureBox
    {
        public void Down(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        /// <summary>
        /// The held button travels with each move, so MouseButtons.None stands for a pointer
        /// passing over without pressing.
        /// </summary>
        public void Drag(int x, int y, MouseButtons held) { OnMouseMove(new MouseEventArgs(held, 0, x, y, 0)); }
        public void Up(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
    }

    static bool Dark(Image image, int x, int y)
    {
        return ((Bitmap)image).GetPixel(x, y).GetBrightness() < 0.5;
    }

    [Fact]
    public void StrokesAreSavedAndLoaded()
    {
        using (var pic = new Pad { Width = 400, Height = 150 })
        {
            var pad = new SignPad(pic);
            pic.Down(20, 75);
            // Six hundred tiny moves between x 20 and 29 come before the long stroke to 380, and a
            // dark line must still show at 200,76.
            for (int i = 0; i < 600; i++) pic.Drag(20 + i % 10, 75, MouseButtons.Left);
            pic.Drag(380, 75, MouseButtons.Left);
            pic.Up(380, 75);
            Assert.True(Dark(pic.Image, 200, 76));

            var image = SignPad.Load(pad.Save());
            // The loaded image is half the pad's 400 x 150, and the line sits at half its height.
            Assert.Equal(new Size(200, 75), image.Size);
            Assert.True(Dark(new Bitmap(image), 100, 38));
            Assert.False(Dark(new Bitmap(image), 100, 10));

            pad.Clear();
            Assert.False(Dark(pic.Image, 200, 76));
        }
    }

    [Fact]
    public void MovesWithoutTheButtonDrawNothingAndClearTakesTheNewSize()
    {
        using (var pic = new Pad { Width = 400, Height = 150 })
        {
            var pad = new SignPad(pic);
            // A press and release in place leaves a dark dot; the move without a button draws
            // nothing across the middle.
            pic.Down(20, 20);
            pic.Up(20, 20);
            pic.Drag(380, 140, MouseButtons.None);
            Assert.True(Dark(pic.Image, 22, 22));
            Assert.False(Dark(pic.Image, 200, 80));

            // Clear sizes the new image to the box's current width.
            pic.Width = 300;
            pad.Clear();
            Assert.Equal(300, pic.Image.Width);
            // Text that is not base64 throws FormatException.
            Assert.Throws<FormatException>(() => SignPad.Load("not base64!"));
        }
    }
}
