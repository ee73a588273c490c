// Stand-in for ScintillaNET: the helper objects a Scintilla control hands out (lexing, styles,
// margins, lines, ranges, selection, caret, undo, clipboard and key commands).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ScintillaNET
{
    public class Lexing
    {
        private readonly Scintilla owner;
        private Lexer lexer;
        public Lexing(Scintilla owner)
        {
            this.owner = owner;
            Keywords = new KeywordCollection(owner);
            StyleNameMap = new Dictionary<string, int>();
            // One style number per name; numbers past the last name are free for the predefined styles.
            foreach (var name in new[] { "DEFAULT", "COMMENT", "COMMENTLINE", "NUMBER", "WORD", "STRING", "OPERATOR",
                "IDENTIFIER", "WORD2", "DOCUMENT_DEFAULT", "LINENUMBER", "BRACELIGHT", "BRACEBAD", "CONTROLCHAR",
                "INDENTGUIDE", "CALLTIP", "LASTPREDEFINED", "MAX" })
            {
                StyleNameMap[name] = StyleNameMap.Count;
            }
        }
        public Lexer Lexer { get { return lexer; } set { lexer = value; owner.Colorize(); } }
        public string LineCommentPrefix { get; set; }
        public string StreamCommentPrefix { get; set; }
        public string StreamCommentSufix { get; set; }
        public KeywordCollection Keywords { get; private set; }
        public Dictionary<string, int> StyleNameMap { get; private set; }
    }

    /// <summary>Keyword sets: set 0 takes the WORD style, set 1 the WORD2 style.</summary>
    public class KeywordCollection
    {
        private readonly Scintilla owner;
        private readonly string[] lists = new string[9];
        internal readonly HashSet<string>[] Sets = new HashSet<string>[9];
        internal readonly HashSet<string>[] ExactSets = new HashSet<string>[9];
        internal KeywordCollection(Scintilla owner) { this.owner = owner; }
        public string this[int index]
        {
            get { return lists[index]; }
            set
            {
                lists[index] = value;
                var words = (value ?? string.Empty).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Sets[index] = new HashSet<string>(words, StringComparer.OrdinalIgnoreCase);
                ExactSets[index] = new HashSet<string>(words);
                owner.Colorize();
            }
        }
    }

    public class Style
    {
        private readonly Scintilla owner;
        private readonly int number;
        private Color foreColor = Color.Black;
        internal Style(Scintilla owner, int number)
        {
            this.owner = owner;
            this.number = number;
            FontName = "Consolas";
            Size = 10f;
        }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; owner.StyleChanged(number); } }
        public string FontName { get; set; }
        public float Size { get; set; }
        public bool Bold { get; set; }
        public Font Font
        {
            get { return new Font(FontName, Math.Max(1f, Size + owner.ZoomFactor), Bold ? FontStyle.Bold : FontStyle.Regular); }
            set
            {
                FontName = value.Name;
                Size = value.Size;
                Bold = value.Bold;
                owner.StyleChanged(number);
            }
        }
        public int GetTextWidth(string text)
        {
            using (var font = Font)
            {
                return TextRenderer.MeasureText(text, font, System.Drawing.Size.Empty, TextFormatFlags.NoPadding).Width;
            }
        }
    }

    public class StyleCollection
    {
        private readonly Scintilla owner;
        private readonly Dictionary<int, Style> styles = new Dictionary<int, Style>();
        internal StyleCollection(Scintilla owner) { this.owner = owner; }
        public Style this[int index]
        {
            get
            {
                Style style;
                if (!styles.TryGetValue(index, out style))
                {
                    styles[index] = style = new Style(owner, index);
                }
                return style;
            }
        }
        private Style Named(string name) { return this[owner.Lexing.StyleNameMap[name]]; }
        public Style Default { get { return Named("DOCUMENT_DEFAULT"); } }
        public Style LineNumber { get { return Named("LINENUMBER"); } }
        public Style BraceLight { get { return Named("BRACELIGHT"); } }
        public Style BraceBad { get { return Named("BRACEBAD"); } }
        public Style ControlChar { get { return Named("CONTROLCHAR"); } }
        public Style IndentGuide { get { return Named("INDENTGUIDE"); } }
        public Style CallTip { get { return Named("CALLTIP"); } }
        public Style LastPredefined { get { return Named("LASTPREDEFINED"); } }
        public Style Max { get { return Named("MAX"); } }
    }

    public class Margin
    {
        public int Width { get; set; }
        public int AutoToggleMarkerNumber { get; set; }
        public bool IsClickable { get; set; }
    }

    public class MarginCollection
    {
        private readonly Margin[] margins = { new Margin(), new Margin(), new Margin() };
        public Margin this[int index] { get { return margins[index]; } }
        public Margin Margin1 { get { return margins[1]; } }
        public Margin Margin2 { get { return margins[2]; } }
    }

    public class LineWrapping
    {
        public LineWrappingVisualFlags VisualFlags { get; set; }
        public LineWrappingIndentMode IndentMode { get; set; }
        public int IndentSize { get; set; }
    }

    public class Indentation
    {
        public Indentation() { TabWidth = 4; }
        public int TabWidth { get; set; }
    }

    public class Whitespace
    {
        public WhitespaceMode Mode { get; set; }
    }

    /// <summary>One line of the document; its text includes the line end.</summary>
    public class Line
    {
        private readonly Scintilla owner;
        internal Line(Scintilla owner, int number)
        {
            this.owner = owner;
            Number = number;
        }
        public int Number { get; private set; }
        public int StartPosition { get { return owner.LineStart(Number); } }
        public int EndPosition { get { return owner.LineStart(Number + 1); } }
        public string Text
        {
            get { return owner.GetRange(StartPosition, EndPosition).Text; }
            set { owner.GetRange(StartPosition, EndPosition).Text = value; }
        }
        public Line Next { get { return new Line(owner, Number + 1); } }
        public void Select() { owner.GetRange(StartPosition, EndPosition).Select(); }
    }

    public class LineCollection
    {
        private readonly Scintilla owner;
        internal LineCollection(Scintilla owner) { this.owner = owner; }
        public int Count { get { return owner.LineCount; } }
        public Line this[int index] { get { return new Line(owner, index); } }
        public Line Current { get { return FromPosition(owner.CurrentPos); } }
        public Line FromPosition(int position) { return new Line(owner, owner.LineFromPosition(position)); }
    }

    /// <summary>A stretch of the document between two positions.</summary>
    public class Range
    {
        private readonly Scintilla owner;
        public Range(int start, int end, Scintilla owner)
        {
            this.owner = owner;
            Start = start;
            End = end;
        }
        public int Start { get; set; }
        public int End { get; set; }
        public int Length { get { return End - Start; } }
        public string Text
        {
            get
            {
                var text = owner.Text;
                var start = Math.Max(0, Math.Min(Start, text.Length));
                return text.Substring(start, Math.Max(0, Math.Min(End, text.Length) - start));
            }
            set
            {
                owner.Select(Start, Length);
                owner.SelectedText = value ?? string.Empty;
                End = Start + (value ?? string.Empty).Length;
            }
        }
        public Line StartingLine { get { return owner.Lines.FromPosition(Start); } }
        public void Select()
        {
            owner.Select(Start, Length);
            owner.ScrollToCaret();
        }
    }

    public class Selection
    {
        private readonly Scintilla owner;
        internal Selection(Scintilla owner)
        {
            this.owner = owner;
            BackColor = SystemColors.Highlight;
            BackColorUnfocused = SystemColors.Highlight;
        }
        public Color BackColor { get; set; }
        public Color BackColorUnfocused { get; set; }
        public int Start
        {
            get { return owner.SelectionStart; }
            set { owner.Select(value, Math.Max(0, End - value)); }
        }
        public int End
        {
            get { return owner.SelectionStart + owner.SelLength; }
            set
            {
                var start = Math.Min(owner.SelectionStart, value);
                owner.Select(start, value - start);
            }
        }
        public int Length
        {
            get { return owner.SelLength; }
            set { owner.SelectionLength = value; }
        }
        public string Text { get { return owner.SelectedText; } set { owner.SelectedText = value ?? string.Empty; } }
        public void Clear() { owner.SelectedText = string.Empty; }
        public void SelectAll() { owner.SelectAll(); }
    }

    public class Caret
    {
        private readonly Scintilla owner;
        internal Caret(Scintilla owner) { this.owner = owner; }
        /// <summary>Setting the caret drops the selection.</summary>
        public int Position { get { return owner.CurrentPos; } set { owner.Select(value, 0); } }
        public int LineNumber { get { return owner.LineFromPosition(owner.CurrentPos); } }
        public void Goto(int position)
        {
            owner.Select(position, 0);
            owner.ScrollToCaret();
        }
    }

    public class UndoRedo
    {
        private readonly Scintilla owner;
        internal UndoRedo(Scintilla owner) { this.owner = owner; }
        public bool CanUndo { get { return owner.CanUndo; } }
        public bool CanRedo { get { return owner.CanRedo; } }
        public void Undo() { owner.Undo(); }
        public void Redo() { owner.Redo(); }
        public void EmptyUndoBuffer() { owner.ClearUndo(); }
    }

    public class EditorClipboard
    {
        private readonly Scintilla owner;
        internal EditorClipboard(Scintilla owner) { this.owner = owner; }
        public bool CanCopy { get { return owner.SelLength > 0; } }
        public bool CanCut { get { return owner.SelLength > 0 && !owner.ReadOnly; } }
        public bool CanPaste { get { return !owner.ReadOnly && System.Windows.Forms.Clipboard.ContainsText(); } }
        public void Copy() { owner.Copy(); }
        public void Cut() { owner.Cut(); }
        public void Paste() { owner.Paste(DataFormats.GetFormat(DataFormats.UnicodeText)); }
    }

    /// <summary>Key bindings of the editor commands; a removed binding lets the key reach the host.</summary>
    public class Commands
    {
        private readonly Scintilla owner;
        private readonly Dictionary<Keys, BindableCommand> bindings = new Dictionary<Keys, BindableCommand>();
        internal Commands(Scintilla owner)
        {
            this.owner = owner;
            bindings[Keys.Control | Keys.C] = BindableCommand.Copy;
            bindings[Keys.Control | Keys.X] = BindableCommand.Cut;
            bindings[Keys.Control | Keys.V] = BindableCommand.Paste;
            bindings[Keys.Control | Keys.Z] = BindableCommand.Undo;
            bindings[Keys.Control | Keys.Y] = BindableCommand.Redo;
            bindings[Keys.Control | Keys.A] = BindableCommand.SelectAll;
            bindings[Keys.Delete] = BindableCommand.Clear;
        }
        public void RemoveBinding(Keys key) { bindings.Remove(key); }
        public void RemoveBinding(Keys key, Keys modifiers) { bindings.Remove(key | modifiers); }
        internal bool TryGetBinding(Keys keyData, out BindableCommand command) { return bindings.TryGetValue(keyData, out command); }
        public void Execute(BindableCommand command) { owner.ExecuteCommand(command); }
    }

    public class NativeInterface
    {
        public event EventHandler<NativeScintillaEventArgs> UpdateUI;
        internal void RaiseUpdateUI(object sender) { UpdateUI?.Invoke(sender, new NativeScintillaEventArgs()); }
    }
}
