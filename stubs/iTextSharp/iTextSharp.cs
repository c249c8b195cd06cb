// Stand-in for iTextSharp 5, which no registry here serves: only the members that PdfService calls,
// written from those calls. The PDF itself is written by PDFsharp (NuGet package PDFsharp).
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace iTextSharp.text
{
    public class Rectangle
    {
        public Rectangle(float width, float height)
        {
            Width = width;
            Height = height;
        }
        public float Width { get; private set; }
        public float Height { get; private set; }
    }

    public class BaseColor
    {
        public static readonly BaseColor WHITE = new BaseColor(Color.White);
        internal readonly Color Color;
        private BaseColor(Color color)
        {
            Color = color;
        }
    }

    /// <summary>
    /// Pages are A4 in points. A page is started by the first image put on it, so NewPage on a page
    /// that has nothing yet adds no page.
    /// </summary>
    public class Document
    {
        internal readonly PdfDocument Pdf = new PdfDocument();
        internal Stream Output;
        private XGraphics page_;

        public Rectangle PageSize { get; private set; }

        public Document()
        {
            PageSize = new Rectangle(595, 842);
        }

        public void Open()
        {
        }

        public bool NewPage()
        {
            if (page_ == null) return false;
            page_.Dispose();
            page_ = null;
            return true;
        }

        internal XGraphics Page
        {
            get
            {
                if (page_ == null)
                {
                    PdfPage page = Pdf.AddPage();
                    page.Width = XUnit.FromPoint(PageSize.Width);
                    page.Height = XUnit.FromPoint(PageSize.Height);
                    page_ = XGraphics.FromPdfPage(page);
                }
                return page_;
            }
        }

        /// <summary>
        /// Writes the finished PDF into the writer's stream and leaves the stream open.
        /// </summary>
        public void Close()
        {
            NewPage();
            Pdf.Save(Output, false);
        }
    }

    /// <summary>
    /// An image with its position (bottom-left corner, PDF style) and size in points, one point a
    /// pixel until scaled.
    /// </summary>
    public class Image
    {
        internal readonly XImage Picture;
        internal float X, Y, Width, Height;
        internal int DpiX, DpiY;

        private Image(XImage picture, float width, float height)
        {
            Picture = picture;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Transparent pixels are put on the given colour.
        /// </summary>
        public static Image GetInstance(System.Drawing.Image image, BaseColor color)
        {
            using (var bitmap = new Bitmap(image.Width, image.Height))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(color.Color);
                    g.DrawImage(image, 0, 0, image.Width, image.Height);
                }
                return GetInstance(bitmap, ImageFormat.Png);
            }
        }

        /// <summary>
        /// The image is encoded in the given format and handed to PDFsharp that way.
        /// </summary>
        public static Image GetInstance(System.Drawing.Image image, ImageFormat format)
        {
            var data = new MemoryStream();
            image.Save(data, format);
            data.Position = 0;
            return new Image(XImage.FromStream(data), image.Width, image.Height);
        }

        public void SetAbsolutePosition(float x, float y)
        {
            X = x;
            Y = y;
        }

        public void ScaleToFit(float width, float height)
        {
            float scale = System.Math.Min(width / Width, height / Height);
            Width *= scale;
            Height *= scale;
        }

        public void SetDpi(int x, int y)
        {
            DpiX = x;
            DpiY = y;
        }
    }
}

namespace iTextSharp.text.pdf
{
    public class PdfWriter
    {
        public PdfContentByte DirectContent { get; private set; }

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            document.Output = os;
            return new PdfWriter { DirectContent = new PdfContentByte(document) };
        }
    }

    public class PdfContentByte
    {
        private readonly Document document_;

        internal PdfContentByte(Document document)
        {
            document_ = document;
        }

        public void AddImage(Image image)
        {
            float top = document_.PageSize.Height - image.Y - image.Height;
            document_.Page.DrawImage(image.Picture, image.X, top, image.Width, image.Height);
        }
    }

    public class PdfReader
    {
        /// <summary>
        /// Set by PdfService; this stand-in reads no PDF, so nothing looks at it.
        /// </summary>
        public static bool unethicalreading = false;
    }
}
