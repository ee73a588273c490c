// Stand-in for the DevExpress PDF document processor (DevExpress.Pdf), written from the report export's
// calls, no vendor code; it writes a real PDF through PDFsharp 6.2.4. LoadDocument takes the text the
// rich-edit stand-in's ExportToPdf wrote, one page per '\f'-separated part (each page A4, 595 x 842 points).
// Text, turns and shifts drawn with CreateGraphics and added to a page's foreground are kept for that page.
// SaveDocument writes each page's text on A4 pages (lines wrapped to the width, by the same layout the rich-edit
// stand-in pages its document with; a part longer than a page goes on over further pages, each with the page's
// foreground drawn over it; an image line (U+FFFC, its width and height in points, its PNG in base64, as the rich-edit
// stand-in writes it) is drawn as that picture at the margin, made smaller where it is wider or taller than a page
// holds) and embeds the attached files
// (PDFsharp keeps their names and data; their descriptions and dates are not written). Every font family
// resolves to the CJK font of fonts-wqy-microhei (the first face of /usr/share/fonts/truetype/wqy/wqy-microhei.ttc).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace DevExpress.Pdf
{
    public enum PdfStringAlignment { Near, Center, Far }
    public enum PdfAssociatedFileRelationship { Source, Data, Alternative, Supplement, EncryptedPayload, FormData, Schema, Unspecified }

    public class PdfStringFormat
    {
        public static PdfStringFormat GenericTypographic { get { return new PdfStringFormat(); } }
        public PdfStringAlignment Alignment { get; set; }
        public PdfStringAlignment LineAlignment { get; set; }
    }

    public class PdfRectangle
    {
        public PdfRectangle(double left, double bottom, double right, double top) { Left = left; Bottom = bottom; Right = right; Top = top; }
        public double Left { get; private set; }
        public double Bottom { get; private set; }
        public double Right { get; private set; }
        public double Top { get; private set; }
        public double Width { get { return Right - Left; } }
        public double Height { get { return Top - Bottom; } }
    }

    public class PdfPage
    {
        internal readonly string text;
        internal readonly List<Action<XGraphics>> foreground = new List<Action<XGraphics>>();
        internal PdfPage(string text) { this.text = text; }
        public PdfRectangle CropBox { get; } = new PdfRectangle(0, 0, 595, 842);
    }

    public class PdfDocument { public IList<PdfPage> Pages { get; } = new List<PdfPage>(); }

    public class PdfFileAttachment
    {
        public DateTimeOffset? CreationDate { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public byte[] Data { get; set; }
        public PdfAssociatedFileRelationship Relationship { get; set; }
    }

    /// <summary>Keeps what is drawn on it for the page's foreground; measuring uses a screen-resolution GDI+ surface.</summary>
    public class PdfGraphics : IDisposable
    {
        private readonly Bitmap bitmap = new Bitmap(1, 1);
        private readonly Graphics measure;
        private readonly List<Action<XGraphics>> drawn = new List<Action<XGraphics>>();
        internal PdfGraphics() { measure = Graphics.FromImage(bitmap); }
        public SizeF MeasureString(string text, Font font) { return measure.MeasureString(text, font); }
        public void TranslateTransform(float dx, float dy) { drawn.Add(g => g.TranslateTransform(dx, dy)); }
        public void RotateTransform(float degree) { drawn.Add(g => g.RotateTransform(degree)); }

        public void DrawString(string text, Font font, Brush brush, RectangleF layout, PdfStringFormat format)
        {
            var c = (brush as SolidBrush)?.Color ?? Color.Black;
            var xformat = new XStringFormat { Alignment = (XStringAlignment)format.Alignment, LineAlignment = (XLineAlignment)format.LineAlignment };
            drawn.Add(g => g.DrawString(text, PdfDocumentProcessor.Font(font.Name, font.SizeInPoints),
                new XSolidBrush(XColor.FromArgb(c.A, c.R, c.G, c.B)), new XRect(layout.X, layout.Y, layout.Width, layout.Height), xformat));
        }

        public void AddToPageForeground(PdfPage page, float dpiX, float dpiY)
        {
            var ops = drawn.ToArray();
            drawn.Clear();
            page.foreground.Add(g => { foreach (var op in ops) op(g); });
        }

        public void Dispose() { measure.Dispose(); bitmap.Dispose(); }
    }

    public class PdfDocumentProcessor : IDisposable
    {
        private const double Margin = 50, TextSize = 10;
        private readonly List<PdfFileAttachment> attachments = new List<PdfFileAttachment>();
        public PdfDocument Document { get; private set; } = new PdfDocument();

        static PdfDocumentProcessor() { if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new CjkFontResolver(); }

        internal static XFont Font(string family, double size) { return new XFont(family, size, XFontStyleEx.Regular, new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode)); }

        public void LoadDocument(Stream stream)
        {
            Document = new PdfDocument();
            string all = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
            foreach (var part in all.Split('\f')) Document.Pages.Add(new PdfPage(part));
        }

        public PdfGraphics CreateGraphics() { return new PdfGraphics(); }

        public void AttachFile(PdfFileAttachment attachment) { attachments.Add(attachment); }

        public void SaveDocument(string path)
        {
            var font = Font("Text", TextSize);
            using (var pdf = new PdfSharp.Pdf.PdfDocument())
            {
                foreach (var page in Document.Pages)
                {
                    foreach (var lines in Paginate(page.text, 0))
                    {
                        var pdfPage = pdf.AddPage();
                        pdfPage.Size = PdfSharp.PageSize.A4;
                        using (var g = XGraphics.FromPdfPage(pdfPage))
                        {
                            double y = Margin;
                            foreach (var line in lines)
                            {
                                double width, height;
                                byte[] png;
                                if (ReadImageLine(line, out width, out height, out png))
                                {
                                    g.DrawImage(XImage.FromStream(new MemoryStream(png)), Margin, y, width, height);
                                    y += height;
                                    continue;
                                }
                                g.DrawString(line, font, XBrushes.Black, new XRect(Margin, y, pdfPage.Width.Point - 2 * Margin, font.GetHeight()), XStringFormats.TopLeft);
                                y += font.GetHeight();
                            }
                            foreach (var draw in page.foreground)
                            {
                                var state = g.Save();
                                draw(g);
                                g.Restore(state);
                            }
                        }
                    }
                }
                foreach (var a in attachments) pdf.AddEmbeddedFile(a.FileName, new MemoryStream(a.Data ?? new byte[0]));
                pdf.Save(path);
            }
        }

        /// <summary>The text's lines as they fall on A4 pages, each page holding what fits between its margins less
        /// <paramref name="reserved"/> lines (kept for a header and a footer).</summary>
        internal static List<List<string>> Paginate(string text, int reserved)
        {
            var font = Font("Text", TextSize);
            var lines = new List<string>(text.Replace("\r", "").Replace("\t", "    ").Split('\n'));
            var pages = new List<List<string>>();
            using (var g = XGraphics.CreateMeasureContext(new XSize(595, 842), XGraphicsUnit.Point, XPageDirection.Downwards))
            {
                do
                {
                    var page = new List<string>();
                    double width = 595 - 2 * Margin, lineHeight = font.GetHeight();
                    double top = Margin + reserved * lineHeight, imageWidth, imageHeight;
                    byte[] png;
                    for (double y = top, h = lineHeight; lines.Count > 0 && y + h <= 842 - Margin; y += h, h = lineHeight)
                    {
                        string line = lines[0];
                        if (ReadImageLine(line, out imageWidth, out imageHeight, out png))
                        {
                            // An image is made as small as the page's width and height (less the reserved lines) need.
                            double scale = Math.Min(1, Math.Min(width / imageWidth, (842 - Margin - top) / imageHeight));
                            h = imageHeight * scale;
                            if (y + h > 842 - Margin && page.Count > 0) break;
                            lines.RemoveAt(0);
                            page.Add(scale < 1 ? ImageLine(imageWidth * scale, h, png) : line);
                            continue;
                        }
                        // Cuts a line too wide for the page at the last character that fits; the rest goes on the next line.
                        int n = line.Length;
                        while (n > 1 && g.MeasureString(line.Substring(0, n), font).Width > width) n--;
                        lines.RemoveAt(0);
                        if (n < line.Length) lines.Insert(0, line.Substring(n));
                        page.Add(line.Substring(0, n));
                    }
                    pages.Add(page);
                } while (lines.Count > 0);
            }
            return pages;
        }

        /// <summary>An image's line: U+FFFC, its width and height in points and its PNG in base64.</summary>
        internal static string ImageLine(double width, double height, byte[] png)
        {
            return string.Format(CultureInfo.InvariantCulture, "\uFFFC{0};{1};{2}", width, height, Convert.ToBase64String(png));
        }

        private static bool ReadImageLine(string line, out double width, out double height, out byte[] png)
        {
            width = height = 0;
            png = null;
            var parts = line.StartsWith("\uFFFC") ? line.Substring(1).Split(';') : new string[0];
            if (parts.Length != 3) return false;
            width = double.Parse(parts[0], CultureInfo.InvariantCulture);
            height = double.Parse(parts[1], CultureInfo.InvariantCulture);
            png = Convert.FromBase64String(parts[2]);
            return true;
        }

        public void Dispose() { }

        /// <summary>Gives every font family the CJK font face of fonts-wqy-microhei.</summary>
        private class CjkFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) { return new FontResolverInfo("wqy-microhei", bold, italic); }

            /// <summary>PDFsharp reads no font collection: the first face's table directory is copied over the
            /// collection's header, its tables' offsets counting from the file's start as before.</summary>
            public byte[] GetFont(string faceName)
            {
                var b = File.ReadAllBytes("/usr/share/fonts/truetype/wqy/wqy-microhei.ttc");
                int face = b[12] << 24 | b[13] << 16 | b[14] << 8 | b[15], tables = b[face + 4] << 8 | b[face + 5];
                Array.Copy(b, face, b, 0, 12 + 16 * tables);
                return b;
            }
        }
    }
}
