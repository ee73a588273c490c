// Stand-in for the DevExpress filter-string criteria the grid and tree apply to their rows (written from the
// callers, no vendor code). It reads the forms the client builds: [Field] = 'a', <>, >, <, >=, <=,
// Contains([Field], 'a'), joined with and / or, Not(...) and parentheses. A row passes a comparison when
// the cell's display text or value matches the literal (numbers compare as numbers).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DevExpress.Data.Filtering
{
    internal sealed class FilterCriteria
    {
        private readonly Func<Func<string, object>, Func<string, string>, bool> test;
        private FilterCriteria(Func<Func<string, object>, Func<string, string>, bool> test) { this.test = test; }

        /// <summary>Whether a row passes: value gives a field's value, text its display text.</summary>
        public bool Fit(Func<string, object> value, Func<string, string> text) { return test(value, text); }

        public static FilterCriteria Parse(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            var p = new Parser(s);
            var c = p.Or();
            p.Skip();
            if (p.Pos < s.Length) throw new FormatException("Unexpected text in filter: " + s.Substring(p.Pos));
            return c;
        }

        private sealed class Parser
        {
            private readonly string s;
            public int Pos;
            public Parser(string s) { this.s = s; }
            public void Skip() { while (Pos < s.Length && char.IsWhiteSpace(s[Pos])) Pos++; }
            private bool Word(string w)
            {
                Skip();
                if (string.Compare(s, Pos, w, 0, w.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
                int end = Pos + w.Length;
                if (char.IsLetter(w[0]) && end < s.Length && char.IsLetterOrDigit(s[end])) return false;
                Pos = end;
                return true;
            }
            private void Expect(string w) { if (!Word(w)) throw new FormatException("Expected '" + w + "' at " + Pos + " in filter: " + s); }

            public FilterCriteria Or()
            {
                var l = And();
                while (Word("or")) { var a = l; var b = And(); l = new FilterCriteria((v, t) => a.Fit(v, t) || b.Fit(v, t)); }
                return l;
            }
            private FilterCriteria And()
            {
                var l = Unary();
                while (Word("and")) { var a = l; var b = Unary(); l = new FilterCriteria((v, t) => a.Fit(v, t) && b.Fit(v, t)); }
                return l;
            }
            private FilterCriteria Unary()
            {
                if (Word("not")) { var a = Unary(); return new FilterCriteria((v, t) => !a.Fit(v, t)); }
                if (Word("(")) { var a = Or(); Expect(")"); return a; }
                if (Word("contains"))
                {
                    Expect("("); var f = Field(); Expect(","); var lit = Literal(); Expect(")");
                    return new FilterCriteria((v, t) => (t(f) ?? "").IndexOf(lit, StringComparison.OrdinalIgnoreCase) >= 0);
                }
                var field = Field();
                string op = Word("<>") ? "<>" : Word(">=") ? ">=" : Word("<=") ? "<=" : Word("=") ? "=" : Word(">") ? ">" : Word("<") ? "<" : null;
                if (op == null) throw new FormatException("Expected an operator at " + Pos + " in filter: " + s);
                var literal = Literal();
                return new FilterCriteria((v, t) =>
                {
                    int r = Compare(v(field), t(field), literal);
                    switch (op)
                    {
                        case "=": return r == 0;
                        case "<>": return r != 0;
                        case ">": return r > 0;
                        case "<": return r < 0;
                        case ">=": return r >= 0;
                        default: return r <= 0;
                    }
                });
            }
            private string Field()
            {
                Expect("[");
                int end = s.IndexOf(']', Pos);
                if (end < 0) throw new FormatException("Unclosed [ in filter: " + s);
                var f = s.Substring(Pos, end - Pos);
                Pos = end + 1;
                return f;
            }
            private string Literal()
            {
                Skip();
                if (Pos < s.Length && s[Pos] == '\'')
                {
                    var sb = new System.Text.StringBuilder();
                    for (Pos++; Pos < s.Length; Pos++)
                    {
                        if (s[Pos] != '\'') { sb.Append(s[Pos]); continue; }
                        if (Pos + 1 < s.Length && s[Pos + 1] == '\'') { sb.Append('\''); Pos++; continue; }
                        Pos++;
                        return sb.ToString();
                    }
                    throw new FormatException("Unclosed quote in filter: " + s);
                }
                int start = Pos;
                while (Pos < s.Length && (char.IsLetterOrDigit(s[Pos]) || s[Pos] == '.' || s[Pos] == '-')) Pos++;
                if (Pos == start) throw new FormatException("Expected a value at " + Pos + " in filter: " + s);
                return s.Substring(start, Pos - start);
            }
        }

        /// <summary>Equal when the display text or the value's text is the literal; otherwise ordered as numbers if both are, else as text.</summary>
        private static int Compare(object value, string text, string literal)
        {
            string valueText = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (text == literal || valueText == literal) return 0;
            decimal a, b;
            if (decimal.TryParse(literal, NumberStyles.Any, CultureInfo.InvariantCulture, out b)
                && (decimal.TryParse(valueText, NumberStyles.Any, CultureInfo.InvariantCulture, out a) || decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out a)))
                return a.CompareTo(b);
            return string.Compare(text ?? valueText ?? "", literal, StringComparison.CurrentCulture);
        }
    }
}
