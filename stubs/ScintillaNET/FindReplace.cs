// Stand-in for ScintillaNET's find/replace helper: plain-text search with SearchFlags, wrapping at
// the document ends, and background highlighting of found ranges.
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace ScintillaNET
{
    public class FindReplace
    {
        private readonly Scintilla owner;
        private readonly List<Range> highlights = new List<Range>();

        internal FindReplace(Scintilla owner)
        {
            this.owner = owner;
            HighlightColor = Color.FromArgb(255, 230, 150);
        }

        public Color HighlightColor { get; set; }

        private static Regex Pattern(string text, SearchFlags flags, bool backward)
        {
            var pattern = Regex.Escape(text);
            if ((flags & SearchFlags.WholeWord) != 0)
            {
                pattern = @"(?<![\w])" + pattern + @"(?![\w])";
            }
            var options = (flags & SearchFlags.MatchCase) != 0 ? RegexOptions.None : RegexOptions.IgnoreCase;
            return new Regex(pattern, backward ? options | RegexOptions.RightToLeft : options);
        }

        /// <summary>First match after the caret, else the first one from the top.</summary>
        public Range FindNext(string text, SearchFlags flags)
        {
            var regex = Pattern(text, flags, false);
            var doc = owner.Text;
            var m = regex.Match(doc, System.Math.Min(owner.CurrentPos, doc.Length));
            if (!m.Success)
            {
                m = regex.Match(doc);
            }
            return m.Success ? new Range(m.Index, m.Index + m.Length, owner) : null;
        }

        /// <summary>Last match before the selection, else the last one in the document.</summary>
        public Range FindPrevious(string text, SearchFlags flags)
        {
            var regex = Pattern(text, flags, true);
            var doc = owner.Text;
            var m = regex.Match(doc, 0, System.Math.Min(owner.SelectionStart, doc.Length));
            if (!m.Success)
            {
                m = regex.Match(doc);
            }
            return m.Success ? new Range(m.Index, m.Index + m.Length, owner) : null;
        }

        public List<Range> FindAll(string text, SearchFlags flags)
        {
            var result = new List<Range>();
            foreach (Match m in Pattern(text, flags, false).Matches(owner.Text))
            {
                result.Add(new Range(m.Index, m.Index + m.Length, owner));
            }
            return result;
        }

        /// <summary>Replaces the next match (see FindNext) and returns where it was.</summary>
        public Range ReplaceNext(string text, string replace, SearchFlags flags)
        {
            var range = FindNext(text, flags);
            if (range != null)
            {
                range.Text = replace;
            }
            return range;
        }

        public void ReplaceAll(int start, int end, string text, string replace, SearchFlags flags)
        {
            var ranges = FindAll(text, flags);
            // From the last match backwards, so earlier positions stay valid.
            for (var i = ranges.Count - 1; i >= 0; i--)
            {
                if (ranges[i].Start >= start && ranges[i].End <= end)
                {
                    ranges[i].Text = replace;
                }
            }
        }

        public void HighlightAll(List<Range> ranges)
        {
            ClearAllHighlights();
            foreach (var range in ranges)
            {
                owner.SetBackColor(range.Start, range.Length, HighlightColor);
                highlights.Add(range);
            }
        }

        public void ClearAllHighlights()
        {
            foreach (var range in highlights)
            {
                owner.SetBackColor(range.Start, range.Length, owner.BackColor);
            }
            highlights.Clear();
        }
    }
}
