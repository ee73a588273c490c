// Stand-in for the DevExpress PDF document processor (DevExpress.Pdf), written from the report export's
// calls, no vendor code. It does NOT read or write PDF: LoadDocument takes the text the rich-edit
// stand-in's ExportToPdf wrote, one page per '\f'-separated part (each page A4, 595 x 842 points). Text
// drawn with CreateGraphics and added to a page's foreground is kept as that page's stamped text; attached
// files are kept. SaveDocument writes, as UTF-8 text: each page's text followed by a line
// "[watermark] <text>" per stamped string, pages separated by '\f', then per attachment a line
// "[attachment] <file name> | <description> | <creation date>" and its data in base64 on the next line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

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
        internal readonly List<string> foreground = new List<string>();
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

    /// <summary>Collects the strings drawn on it; measuring uses a screen-resolution GDI+ surface.</summary>
    public class PdfGraphics : IDisposable
    {
        private readonly Bitmap bitmap = new Bitmap(1, 1);
        private readonly Graphics measure;
        private readonly List<string> drawn = new List<string>();
        internal PdfGraphics() { measure = Graphics.FromImage(bitmap); }
        public SizeF MeasureString(string text, Font font) { return measure.MeasureString(text, font); }
        public void TranslateTransform(float dx, float dy) { }
        public void RotateTransform(float degree) { }
        public void DrawString(string text, Font font, Brush brush, RectangleF layout, PdfStringFormat format) { drawn.Add(text); }
        public void AddToPageForeground(PdfPage page, float dpiX, float dpiY) { page.foreground.AddRange(drawn); drawn.Clear(); }
        public void Dispose() { measure.Dispose(); bitmap.Dispose(); }
    }

    public class PdfDocumentProcessor : IDisposable
    {
        private readonly List<PdfFileAttachment> attachments = new List<PdfFileAttachment>();
        public PdfDocument Document { get; private set; } = new PdfDocument();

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
            using (var w = new StreamWriter(path, false, new UTF8Encoding(false)))
            {
                for (int i = 0; i < Document.Pages.Count; i++)
                {
                    if (i > 0) w.Write('\f');
                    var page = Document.Pages[i];
                    w.Write(page.text);
                    foreach (var s in page.foreground) w.Write("\n[watermark] " + s);
                }
                foreach (var a in attachments)
                {
                    w.Write("\n[attachment] " + a.FileName + " | " + a.Description + " | " + a.CreationDate);
                    w.Write("\n" + Convert.ToBase64String(a.Data ?? new byte[0]));
                }
            }
        }

        public void Dispose() { }
    }
}
