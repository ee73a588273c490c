/*
 * Builds DevExpress rich-edit report documents. Sections are set to A4 with fixed side margins, a
 * primary footer gets a centred "current page / total pages" line made of two fields, and centred
 * bold titles, plain body lines and numbered catalogue entries are appended. The table of contents
 * is a TOC field that collects the TC fields AppendCatalogue writes after each entry, matched
 * through one shared identifier. Header and footer edits go through HeaderDocument, whose using
 * block ends the edit it began, while body edits are grouped between BeginUpdate and EndUpdate on
 * the document.
 */
using System;
using System.Linq;
using System.Drawing.Printing;
using DevExpress.XtraRichEdit.API.Native;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    /// <summary>
    /// Document extensions.
    /// </summary>
    public static class DocumentExtensions
    {
        /// <summary>
        /// Left and right margins applied by SetMargin. The top and bottom margins are left as the
        /// section already has them.
        /// </summary>
        private const float MarginLeft = 177;
        private const float MarginRight = 177;
        public const float TitleFontSize = 20f;
        private const string TitleField = "TITLE";
        private const string PageField = "PAGE";
        private const string NumPagesField = "NUMPAGES";
        private const float BodyFontSize = 10f;
        /// <summary>
        /// Written into the \f switch of both the TOC field and every TC field, so the table
        /// collects only the entries that carry this same identifier.
        /// </summary>
        private const string TCIdentity = "bvz";
        /// <summary>
        /// Catalogue font size falls by 3 per extra level and is clamped at 10: one level gives 18,
        /// two give 15, three give 12, and four or more give 10.
        /// </summary>
        private const float MinCatalogueFontSize = 10f;
        private const float MaxCatalogueFontSize = 18f;
        private const float LevelDecreaseCatalogueFontSize = 3f;

        /// <summary>
        /// Footer text. The words PAGE and NUMPAGES in it are turned into fields in place, so they
        /// must keep the spelling of PageField and NumPagesField.
        /// </summary>
        private static readonly string PageCombination = "PAGE / NUMPAGES";

        private enum HeaderFooter
        {
            Header = 0,
            Footer = 1
        }

        /// <summary>
        /// Opens a header or footer SubDocument for editing when constructed, and Dispose closes it
        /// with the matching End call, so it must be disposed for the edit to finish.
        /// </summary>
        private class HeaderDocument : IHeaderDocument, IDisposable
        {
            private readonly Section section;
            private readonly HeaderFooter type;

            public HeaderDocument(Section section, HeaderFooter type, HeaderFooterType headerFooterType)
            {
                this.section = section;

                this.type = type;
                // The same type flag later tells Dispose whether to call EndUpdateHeader or
                // EndUpdateFooter, so the begin and end calls always pair.
                Doc = IsHeader ? section.BeginUpdateHeader(headerFooterType) : section.BeginUpdateFooter(headerFooterType);
            }

            private bool IsHeader => type == HeaderFooter.Header;

            public SubDocument Doc { get; }

            public void Dispose()
            {
                if (IsHeader)
                {
                    section.EndUpdateHeader(Doc);
                }
                else
                {
                    section.EndUpdateFooter(Doc);
                }
            }
        }

        /// <summary>
        /// 设置纸张大小.
        /// </summary>
        /// <param name="section">
        /// The section.
        /// </param>
        private static void SetPageKind(this Section section)
        {
            section.Page.PaperKind = PaperKind.A4;
        }

        /// <summary>
        ///     设置页边距
        /// </summary>
        /// <param name="section"></param>
        private static void SetMargin(this Section section)
        {
            section.Margins.Left = MarginLeft;
            section.Margins.Right = MarginRight;
        }

        public static Section AppendAndSetSection(this Document document)
        {
            var section = document.AppendSection();
            section.SetCommonSetting();
            return section;
        }

        public static void SetCommonSetting(this Section section)
        {
            section.SetPageKind();
            section.SetMargin();
        }

        /// <summary>
        /// Same A4 paper as SetCommonSetting, but with a wider left margin of 354 and a right
        /// margin of 250 instead of 177 on each side.
        /// </summary>
        public static void SetTCSetting(this Section section)
        {
            section.Page.PaperKind = PaperKind.A4;
            section.Margins.Left = 354;
            section.Margins.Right = 250;
        }

        /// <summary>
        /// Add page footer if missing.
        /// </summary>
        /// <param name="section">
        /// The section.
        /// </param>
        public static void AddHeaderFooter(this Section section)
        {
            // Only the primary footer is checked, and an existing one is left untouched, so
            // repeated calls do not add a second page line.
            if (!section.HasFooter(HeaderFooterType.Primary))
            {
                section.SetPageFooter();
            }
        }

        /// <summary>
        /// Document page content max width.
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public static float GetPageContentMaxWidth(this Section section)
        {
            // Width left between the side margins, in the same units as the page and margin
            // values.
            return section.Page.Width - section.Margins.Left - section.Margins.Right;
        }

        /// <summary>
        /// Document page content max height.
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public static float GetPageContentMaxHeight(this Section section)
        {
            return section.Page.Height - section.Margins.Top - section.Margins.Bottom;
        }

        /// <summary>
        /// Current section.
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static Section GetCurrentSection(this Document document)
        {
            // Sections are appended at the end, so the last one is where new content and settings
            // apply.
            return document.Sections.Last();
        }

        /// <summary>
        /// Set document title header.
        /// </summary>
        /// <param name="section"></param>
        /// <param name="title"></param>
        public static void SetTitleHeader(this Section section, string title)
        {
            using (var header = new HeaderDocument(section, HeaderFooter.Header, HeaderFooterType.Primary))
            {
                var document = header.Doc;
                var headerRange = document.AppendSingleLineText(title);
                var headerProperties = document.BeginUpdateParagraphs(headerRange);
                document.EndUpdateParagraphs(headerProperties);
            }
        }

        /// <summary>
        /// Document append line.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="text"></param>
        /// <param name="align"></param>
        /// <param name="bold"></param>
        /// <param name="fontSize"></param>
        /// <returns></returns>
        public static DocumentRange AppendLine(
            this Document document, 
            string text,
            ParagraphAlignment align,
            bool bold,
            float fontSize)
        {
            // The paragraph alignment and the character formatting both apply to this appended
            // range only, and the returned range covers the text without the line break.
            var range = document.AppendSingleLineText(text);
            var properties = document.BeginUpdateParagraphs(range);

            properties.Alignment = align;
            document.EndUpdateParagraphs(properties);

            var charProperties = document.BeginUpdateCharacters(range);

            charProperties.Bold = bold;
            charProperties.FontSize = fontSize;
            document.EndUpdateCharacters(charProperties);

            // Starts a new empty paragraph so the next appended text does not share this line's
            // formatting.
            document.AppendLine();
            return range;
        }

        /// <summary>
        /// Set document title.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="title"></param>
        public static void SetTitle(this Document document, string title)
        {
            document.BeginUpdate();

            // The title is inserted at the start of a freshly appended paragraph, so the centring
            // and the bold 20pt formatting cover only the title.
            var paragraph = document.Paragraphs.Append();
            paragraph.Alignment = ParagraphAlignment.Center;
            var txtRange = document.InsertText(paragraph.Range.Start, title);
            var charProperties = document.BeginUpdateCharacters(txtRange);
            
            charProperties.Bold = true;
            charProperties.FontSize = TitleFontSize;
            document.EndUpdateCharacters(charProperties);

            document.EndUpdate();
        }

        /// <summary>
        /// Set page footer.
        /// </summary>
        /// <param name="section"></param>
        public static void SetPageFooter(this Section section)
        {
            using (var header = new HeaderDocument(section, HeaderFooter.Footer, HeaderFooterType.Primary))
            {
                var document = header.Doc;
                // The text goes in as plain words first. Each word is then replaced by a field,
                // and the PAGE field comes first because the NUMPAGES position is worked out from
                // how much it grows.
                var headerRange = document.AppendSingleLineText(PageCombination);
                var headerProperties = document.BeginUpdateParagraphs(headerRange);

                headerProperties.Alignment = ParagraphAlignment.Center;
                document.EndUpdateParagraphs(headerProperties);

                document.BeginUpdate();

                // IndexOf finds PAGE at offset 0 and NUMPAGES at offset 7 in the footer text.
                var range = document.CreateRange(headerRange.Start.ToInt() + PageCombination.IndexOf(PageField), PageField.Length);
                var endIndex = range.End.ToInt();
                // Turning the word into a field moves its end, and dif records the shift. If the
                // field ends 3 positions later than the plain word did, dif is 3 and NUMPAGES is
                // looked for at 3 + 7 = 10.
                var dif = document.Fields.Create(range).Range.End.ToInt() - endIndex;
                var index = dif + PageCombination.IndexOf(NumPagesField);
                var numPageRange = document.CreateRange(index, NumPagesField.Length);
                var _ = document.Fields.Create(numPageRange);

                document.EndUpdate();
            }
        }

        /// <summary>
        /// Append text.
        /// </summary>
        /// <param name="document">Document.</param>
        /// <param name="text">Text.</param>
        public static void AppendBodyLine(this Document document, string text)
        {
            document.AppendLine(text, ParagraphAlignment.Left, false, BodyFontSize);
        }

        /// <summary>
        /// 设置文档目录.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="title"></param>
        public static void AddTOC(this Document document, string title)
		{
			document.BeginUpdate();
            var paragraph = document.Paragraphs.Append();
            paragraph.Alignment = ParagraphAlignment.Center;
            var txtRange = document.InsertText(paragraph.Range.Start, title);
            var properties = document.BeginUpdateCharacters(txtRange);
            properties.Bold = true;
            properties.FontSize = TitleFontSize;
		    document.EndUpdateCharacters(properties);
            var para = document.Paragraphs.Append();
            // The \h switch makes the entries hyperlinks, and \f limits the table to TC fields
            // with the same identifier. Update fills the table once, at creation.
            document.Fields.Create(para.Range.Start, $"TOC \\h \\f {TCIdentity} ").Update();
            document.EndUpdate();
		}

		/// <summary>
		/// 向文档目录中添加一行.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="text"></param>
		/// <param name="levels"></param>
		public static void AppendCatalogue(this Document document, string text, params int[] levels)
		{
		    // A null or empty levels array throws ArgumentException, because both the entry number
		    // and the TOC level come from it.
		    if (levels.IsNullOrEmpty())
		    {
		        throw new ArgumentException("levels 不能为空");
		    }
            string Construct()
		    {
                // Levels {2} with text "Costs" give "2. Costs", and levels {2, 1} give "2.1
                // Costs".
                string indexDelimiter = (levels.Length == 1 ? ". " : " ");
                return string.Join(".", levels) + indexDelimiter + text;
            }

		    var entryText = Construct();

            document.BeginUpdate();
            var paragraph = document.Paragraphs.Append();
            paragraph.Alignment = ParagraphAlignment.Left;
            var range = document.InsertText(paragraph.Range.Start, entryText);
            var properties = document.BeginUpdateCharacters(range);
            // Only top-level entries are bold. Levels {2, 1} give a font size of max(10, 18 - 1 *
            // 3) = 15.
            properties.Bold = levels.Length == 1;
            properties.FontSize =  Math.Max(MinCatalogueFontSize, MaxCatalogueFontSize - Math.Max(levels.Length - 1, 0) * LevelDecreaseCatalogueFontSize);
            document.EndUpdateCharacters(properties);

            //Create TC fields
            document.Fields.Create(range.End, $"TC \"{entryText}\" \\f {TCIdentity} \\l {levels.Length} ").Update();
            // The TC field just created sits at the end of the entry text, and its \l value equals
            // the number of levels, so the table nests entries by depth.
            document.EndUpdate();
        }

        /// <summary>文档添加换行</summary>
        public static void AppendLine(this Document document)
        {
            // Appends an empty paragraph. The formatted AppendLine overload calls this to end its
            // line.
            document.Paragraphs.Append();
        }
    }
}
