// Stand-in for the DevExpress rich-edit document server (DevExpress.XtraRichEdit), written from the report
// export's calls, no vendor code. The document holds plain text: paragraphs end with '\n', a new section
// starts with '\f', positions are character offsets. Character and paragraph formatting is accepted and
// kept on the range but not laid out; an appended image stands on a line of its own as U+FFFC (the i-th
// U+FFFC is Images[i]); HTML is added as its text. Fields keep
// their code; updating a TOC field writes the TC entries' texts after it. ExportToPdf writes NO PDF: it
// writes the document's text (UTF-8) laid out on A4 pages as the PDF stand-in prints them (a section starts a
// page and goes on over as many as its text fills; an image is a line of U+FFFC, its size in points and its PNG
// in base64, as the PDF stand-in reads it), '\f' between pages, each page's text preceded by its
// section's header text and followed by its footer (a section without one has the previous section's), whose
// PAGE and NUMPAGES fields show the page's number and the count of pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public enum PdfBookmarkDisplayMode { Default, None, Bookmarks }

    public class BookmarkOptions { public PdfBookmarkDisplayMode DisplayBookmarksInPdfNavigationPane { get; set; } }
    public class RichEditDocumentServerOptions { public BookmarkOptions Bookmarks { get; } = new BookmarkOptions(); }

    public class RichEditDocumentServer : IDisposable
    {
        public Document Document { get; } = new Document();
        public RichEditDocumentServerOptions Options { get; } = new RichEditDocumentServerOptions();
        public void BeginUpdate() { Document.BeginUpdate(); }
        public void EndUpdate() { Document.EndUpdate(); }

        /// <summary>Writes the document's text (see the file comment: not a PDF).</summary>
        public void ExportToPdf(Stream stream, DevExpress.XtraPrinting.PdfExportOptions options)
        {
            var w = new StreamWriter(stream, new UTF8Encoding(false));
            var parts = Document.TextWithImages().Split('\f');
            var pages = new List<Tuple<SubDocument, string, SubDocument>>();
            SubDocument header = null, footer = null;
            for (int i = 0; i < parts.Length; i++)
            {
                // A section without a header or footer of its own shows the previous section's (they are linked).
                var section = i < Document.Sections.Count ? Document.Sections[i] : null;
                header = section?.header ?? header;
                footer = section?.footer ?? footer;
                // The section's text goes on as many pages as it fills, each keeping room for the header and the footer.
                int reserved = (header == null ? 0 : header.Text.Split('\n').Length) + (footer == null ? 0 : footer.Text.Split('\n').Length);
                foreach (var lines in DevExpress.Pdf.PdfDocumentProcessor.Paginate(parts[i], reserved))
                    pages.Add(Tuple.Create(header, string.Join("\n", lines), footer));
            }
            for (int p = 0; p < pages.Count; p++)
            {
                if (p > 0) w.Write('\f');
                if (pages[p].Item1 != null) w.WriteLine(pages[p].Item1.Text);
                w.Write(pages[p].Item2);
                if (pages[p].Item3 != null) w.Write("\n" + pages[p].Item3.TextWithPageFields(p + 1, pages.Count));
            }
            w.Flush();
        }

        public void Dispose() { }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public enum ParagraphAlignment { Left, Right, Center, Justify }
    public enum HeaderFooterType { First, Odd, Primary = Odd, Even }

    public class DocumentPosition
    {
        internal readonly int pos;
        internal DocumentPosition(int pos) { this.pos = pos; }
        public int ToInt() { return pos; }
    }

    public class DocumentRange
    {
        internal DocumentRange(int start, int length) { Start = new DocumentPosition(start); End = new DocumentPosition(start + length); Length = length; }
        public DocumentPosition Start { get; private set; }
        public DocumentPosition End { get; private set; }
        public int Length { get; private set; }
    }

    public class CharacterProperties { public bool? Bold { get; set; } public float? FontSize { get; set; } internal DocumentRange range; }
    public class ParagraphProperties { public ParagraphAlignment? Alignment { get; set; } internal DocumentRange range; }

    public class Paragraph
    {
        internal Paragraph(DocumentRange range) { Range = range; }
        public DocumentRange Range { get; private set; }
        public ParagraphAlignment Alignment { get; set; }
    }

    public class ParagraphCollection : List<Paragraph>
    {
        private readonly SubDocument doc;
        internal ParagraphCollection(SubDocument doc) { this.doc = doc; }
        /// <summary>Starts a new empty paragraph at the end of the document.</summary>
        public Paragraph Append()
        {
            if (doc.text.Length > 0) doc.text.Append('\n');
            var p = new Paragraph(new DocumentRange(doc.text.Length, 0));
            Add(p);
            return p;
        }
    }

    public class Field
    {
        private readonly SubDocument doc;
        internal Field(SubDocument doc, DocumentRange range, string code) { this.doc = doc; Range = range; Code = code; }
        public DocumentRange Range { get; internal set; }
        public string Code { get; private set; }
        /// <summary>A TOC field lists the texts of the document's TC fields after it; other fields keep their text.</summary>
        public void Update()
        {
            if (!Code.TrimStart().StartsWith("TOC", StringComparison.OrdinalIgnoreCase)) return;
            var entries = doc.Fields.Select(f => Regex.Match(f.Code, "^\\s*TC\\s+\"([^\"]*)\"")).Where(m => m.Success).Select(m => m.Groups[1].Value).ToList();
            var text = string.Join("\n", entries);
            int at = Range.Start.pos;
            doc.text.Remove(at, Range.Length).Insert(at, text);
            Range = new DocumentRange(at, text.Length);
        }
    }

    public class FieldCollection : List<Field>
    {
        private readonly SubDocument doc;
        internal FieldCollection(SubDocument doc) { this.doc = doc; }
        public Field Create(DocumentRange range) { var f = new Field(doc, range, doc.text.ToString(range.Start.pos, range.Length)); Add(f); return f; }
        public Field Create(DocumentPosition start, string code) { var f = new Field(doc, new DocumentRange(start.pos, 0), code); Add(f); return f; }
        public void Update() { foreach (var f in new List<Field>(this)) f.Update(); }
    }

    public class OfficeImage { internal OfficeImage(Image image) { NativeImage = image; } public Image NativeImage { get; private set; } }

    public class DocumentImage
    {
        internal DocumentImage(Image image)
        {
            Image = new OfficeImage(image);
            // Document units are 1/300 inch. A new bitmap has 96 dpi on Windows; Mono's GDI+ gives it none (0).
            Size = new SizeF(image.Width * 300f / (image.HorizontalResolution > 0 ? image.HorizontalResolution : 96), image.Height * 300f / (image.VerticalResolution > 0 ? image.VerticalResolution : 96));
        }
        public OfficeImage Image { get; private set; }
        public SizeF Size { get; private set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
    }

    public class DocumentImageCollection : List<DocumentImage>
    {
        private readonly SubDocument doc;
        internal DocumentImageCollection(SubDocument doc) { this.doc = doc; }
        /// <summary>Adds the image at the end of the document, on a line of its own.</summary>
        public DocumentImage Append(Image image)
        {
            if (doc.text.Length > 0 && doc.text[doc.text.Length - 1] != '\n' && doc.text[doc.text.Length - 1] != '\f') doc.text.Append('\n');
            doc.text.Append(Document.ImageMark);
            var i = new DocumentImage(image); Add(i); return i;
        }
    }

    /// <summary>Text of a document, header or footer.</summary>
    public class SubDocument
    {
        internal readonly StringBuilder text = new StringBuilder();
        internal readonly List<CharacterProperties> characters = new List<CharacterProperties>();
        internal readonly List<ParagraphProperties> paragraphFormats = new List<ParagraphProperties>();
        public SubDocument() { Paragraphs = new ParagraphCollection(this); Fields = new FieldCollection(this); }
        public string Text { get { return text.ToString(); } }
        /// <summary>The text with its PAGE and NUMPAGES fields showing the given page number and count.</summary>
        internal string TextWithPageFields(int page, int pages)
        {
            var result = new StringBuilder(Text);
            foreach (var f in Fields.OrderByDescending(f => f.Range.Start.pos))
            {
                var code = f.Code.Trim().ToUpperInvariant();
                if (code == "PAGE" || code == "NUMPAGES") result.Remove(f.Range.Start.pos, f.Range.Length).Insert(f.Range.Start.pos, code == "PAGE" ? page : pages);
            }
            return result.ToString();
        }
        public ParagraphCollection Paragraphs { get; private set; }
        public FieldCollection Fields { get; private set; }
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public DocumentRange InsertText(DocumentPosition pos, string value) { text.Insert(pos.pos, value ?? ""); return new DocumentRange(pos.pos, (value ?? "").Length); }
        public DocumentRange AppendText(string value) { return InsertText(new DocumentPosition(text.Length), value); }
        public DocumentRange AppendSingleLineText(string value) { return AppendText((value ?? "").Replace("\n", " ")); }
        public DocumentRange CreateRange(int start, int length) { return new DocumentRange(start, length); }
        public DocumentRange CreateRange(DocumentPosition start, int length) { return new DocumentRange(start.pos, length); }
        public CharacterProperties BeginUpdateCharacters(DocumentRange range) { return new CharacterProperties { range = range }; }
        public void EndUpdateCharacters(CharacterProperties properties) { characters.Add(properties); }
        public ParagraphProperties BeginUpdateParagraphs(DocumentRange range) { return new ParagraphProperties { range = range }; }
        public void EndUpdateParagraphs(ParagraphProperties properties) { paragraphFormats.Add(properties); }
    }

    public class Document : SubDocument
    {
        internal const char ImageMark = '\uFFFC';
        public Document() { Sections = new SectionCollection { new Section() }; Images = new DocumentImageCollection(this); }
        public SectionCollection Sections { get; private set; }
        public DocumentImageCollection Images { get; private set; }
        /// <summary>The text with each image's mark given its line: the mark, the image's size in points (as scaled) and its PNG in base64.</summary>
        internal string TextWithImages()
        {
            var result = new StringBuilder();
            string text = Text;
            int next = 0;
            for (int at = 0; at < text.Length; at++)
            {
                if (text[at] != ImageMark || next >= Images.Count) { result.Append(text[at]); continue; }
                var image = Images[next++];
                using (var png = new MemoryStream())
                {
                    image.Image.NativeImage.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                    result.Append(DevExpress.Pdf.PdfDocumentProcessor.ImageLine(image.Size.Width * image.ScaleX * 72 / 300, image.Size.Height * image.ScaleY * 72 / 300, png.ToArray()));
                }
                // Text after the image goes on the next line.
                if (at + 1 < text.Length && text[at + 1] != '\n' && text[at + 1] != '\f') result.Append('\n');
            }
            return result.ToString();
        }
        public Section AppendSection() { text.Append('\f'); var s = new Section(); Sections.Add(s); return s; }
        /// <summary>Adds the HTML's text (tags dropped, entities decoded) as paragraphs.</summary>
        public DocumentRange AppendHtmlText(string html)
        {
            var body = Regex.Replace(html ?? "", "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            body = Regex.Replace(body, "<(br|/p|/tr|/div|/h\\d)[^>]*>", "\n", RegexOptions.IgnoreCase);
            body = System.Net.WebUtility.HtmlDecode(Regex.Replace(body, "<[^>]+>", ""));
            if (text.Length > 0 && text[text.Length - 1] != '\n') text.Append('\n');
            return AppendText(body);
        }
    }

    public class SectionCollection : List<Section> { }

    public class SectionPage
    {
        private PaperKind paperKind = PaperKind.Letter;
        public float Width { get; set; } = 2550;
        public float Height { get; set; } = 3300;
        public PaperKind PaperKind
        {
            get { return paperKind; }
            set { paperKind = value; if (value == PaperKind.A4) { Width = 2480; Height = 3508; } else if (value == PaperKind.Letter) { Width = 2550; Height = 3300; } }
        }
    }

    public class SectionMargins { public float Left { get; set; } = 300; public float Right { get; set; } = 300; public float Top { get; set; } = 300; public float Bottom { get; set; } = 300; }

    public class Section
    {
        internal SubDocument header, footer;
        public SectionPage Page { get; } = new SectionPage();
        public SectionMargins Margins { get; } = new SectionMargins();
        public bool HasFooter(HeaderFooterType type) { return footer != null; }
        public bool HasHeader(HeaderFooterType type) { return header != null; }
        public SubDocument BeginUpdateHeader(HeaderFooterType type) { return header ?? (header = new SubDocument()); }
        public void EndUpdateHeader(SubDocument document) { }
        public SubDocument BeginUpdateFooter(HeaderFooterType type) { return footer ?? (footer = new SubDocument()); }
        public void EndUpdateFooter(SubDocument document) { }
    }
}
