// Stand-in for ScintillaNET.Scintilla, the code editor control: a RichTextBox that keeps the text,
// lines, selection, styles (C-like colouring by keyword lists), key commands, auto-complete and
// call tips with the members the client's editors call. Positions are character offsets.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ScintillaNET
{
    public class Scintilla : RichTextBox, ISupportInitialize
    {
        private int zoomFactor;
        private bool colorizing;
        private char pendingChar;

        public Scintilla()
        {
            WordWrap = false;
            AcceptsTab = true;
            DetectUrls = false;
            ShortcutsEnabled = false;
            HideSelection = false;
            Lexing = new Lexing(this);
            Styles = new StyleCollection(this);
            Margins = new MarginCollection();
            LineWrapping = new LineWrapping();
            Indentation = new Indentation();
            Whitespace = new Whitespace();
            Lines = new LineCollection(this);
            Selection = new Selection(this);
            Caret = new Caret(this);
            UndoRedo = new UndoRedo(this);
            Clipboard = new EditorClipboard(this);
            Commands = new Commands(this);
            NativeInterface = new NativeInterface();
            FindReplace = new FindReplace(this);
            AutoComplete = new AutoComplete(this);
            CallTip = new CallTip(this);
            Font = Styles.Default.Font;
        }

        public event EventHandler<CharAddedEventArgs> CharAdded;
        public event EventHandler<AutoCompleteAcceptedEventArgs> AutoCompleteAccepted;
        public event EventHandler<StyleNeededEventArgs> StyleNeeded;
        public event EventHandler<CallTipClickEventArgs> CallTipClick;
        public event EventHandler<MarginClickEventArgs> MarginClick;
        public event EventHandler ZoomFactorChanged;

        public Lexing Lexing { get; private set; }
        public StyleCollection Styles { get; private set; }
        public MarginCollection Margins { get; private set; }
        public LineWrapping LineWrapping { get; private set; }
        public Indentation Indentation { get; private set; }
        public Whitespace Whitespace { get; private set; }
        public new LineCollection Lines { get; private set; }
        public Selection Selection { get; private set; }
        public Caret Caret { get; private set; }
        public UndoRedo UndoRedo { get; private set; }
        public EditorClipboard Clipboard { get; private set; }
        public Commands Commands { get; private set; }
        public NativeInterface NativeInterface { get; private set; }
        public FindReplace FindReplace { get; private set; }
        public AutoComplete AutoComplete { get; private set; }
        public CallTip CallTip { get; private set; }
        public bool IsBraceMatching { get; set; }
        public bool IsReadOnly { get { return ReadOnly; } set { ReadOnly = value; } }

        /// <summary>Points added to every style's font size.</summary>
        public new int ZoomFactor
        {
            get { return zoomFactor; }
            set
            {
                if (zoomFactor != value)
                {
                    zoomFactor = value;
                    StyleChanged(Lexing.StyleNameMap["DOCUMENT_DEFAULT"]);
                    ZoomFactorChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Length of the selection in characters, read from the selected text (Mono's
        /// SelectionLength counts each line end twice).
        /// </summary>
        internal int SelLength { get { return SelectedText.Length; } }

        /// <summary>The caret: the end of the selection.</summary>
        public int CurrentPos { get { return SelectionStart + SelLength; } }

        public void BeginInit() { }
        public void EndInit() { }

        public char CharAt(int position)
        {
            var text = Text;
            return position >= 0 && position < text.Length ? text[position] : '\0';
        }

        public Range GetRange(int start, int end) { return new Range(start, end, this); }

        public void InsertText(int position, string text)
        {
            Select(position, 0);
            SelectedText = text;
        }

        /// <summary>Column of a position, with tabs counted to the next tab stop.</summary>
        public int GetColumn(int position)
        {
            var text = Text;
            var column = 0;
            for (var i = LineStart(LineFromPosition(position)); i < position && i < text.Length; i++)
            {
                column = text[i] == '\t' ? (column / Indentation.TabWidth + 1) * Indentation.TabWidth : column + 1;
            }
            return column;
        }

        /// <summary>The run of word characters (letters, digits, '_') around a position.</summary>
        public string GetWordFromPosition(int position)
        {
            var text = Text;
            var start = WordStart(position);
            var end = Math.Max(start, Math.Min(position, text.Length));
            while (end < text.Length && IsWordChar(text[end]))
            {
                end++;
            }
            return text.Substring(start, end - start);
        }

        public int PositionFromPoint(int x, int y) { return GetCharIndexFromPosition(new Point(x, y)); }
        public int PointXFromPosition(int position) { return GetPositionFromCharIndex(position).X; }
        public int PointYFromPosition(int position) { return GetPositionFromCharIndex(position).Y; }

        internal static bool IsWordChar(char c) { return char.IsLetterOrDigit(c) || c == '_'; }

        internal int WordStart(int position)
        {
            var text = Text;
            var start = Math.Max(0, Math.Min(position, text.Length));
            while (start > 0 && IsWordChar(text[start - 1]))
            {
                start--;
            }
            return start;
        }

        internal int LineCount
        {
            get
            {
                var count = 1;
                foreach (var c in Text)
                {
                    if (c == '\n') count++;
                }
                return count;
            }
        }

        /// <summary>Start of a line; past the last line this is the document length.</summary>
        internal int LineStart(int line)
        {
            var text = Text;
            var pos = 0;
            for (var i = 0; i < line; i++)
            {
                var next = text.IndexOf('\n', pos);
                if (next < 0) return text.Length;
                pos = next + 1;
            }
            return pos;
        }

        internal int LineFromPosition(int position)
        {
            var text = Text;
            var line = 0;
            for (var i = 0; i < position && i < text.Length; i++)
            {
                if (text[i] == '\n') line++;
            }
            return line;
        }

        internal void RaiseAutoCompleteAccepted(AutoCompleteAcceptedEventArgs e) { AutoCompleteAccepted?.Invoke(this, e); }
        internal void RaiseCallTipClick(CallTipClickEventArgs e) { CallTipClick?.Invoke(this, e); }

        protected virtual void OnMarginClick(MarginClickEventArgs e) { MarginClick?.Invoke(this, e); }

        internal void ExecuteCommand(BindableCommand command)
        {
            var pos = CurrentPos;
            switch (command)
            {
                case BindableCommand.CharRight:
                    Select(Math.Min(TextLength, pos + 1), 0);
                    break;
                case BindableCommand.DeleteBack:
                    if (SelLength == 0 && pos > 0) Select(pos - 1, 1);
                    SelectedText = string.Empty;
                    break;
                case BindableCommand.Clear:
                    if (SelLength == 0 && pos < TextLength) Select(pos, 1);
                    SelectedText = string.Empty;
                    break;
                case BindableCommand.UpperCase:
                    ReplaceSelection(SelectedText.ToUpper());
                    break;
                case BindableCommand.LowerCase:
                    ReplaceSelection(SelectedText.ToLower());
                    break;
                case BindableCommand.StreamComment:
                    ReplaceSelection(Lexing.StreamCommentPrefix + SelectedText + Lexing.StreamCommentSufix);
                    break;
                case BindableCommand.LineComment:
                case BindableCommand.LineUncomment:
                    CommentLines(command == BindableCommand.LineComment);
                    break;
                case BindableCommand.Copy: Copy(); break;
                case BindableCommand.Cut: Cut(); break;
                case BindableCommand.Paste: Clipboard.Paste(); break;
                case BindableCommand.Undo: Undo(); break;
                case BindableCommand.Redo: Redo(); break;
                case BindableCommand.SelectAll: SelectAll(); break;
            }
        }

        private void ReplaceSelection(string text)
        {
            var start = SelectionStart;
            SelectedText = text;
            Select(start, text.Length);
        }

        /// <summary>Adds or removes the line comment prefix at the start of each selected line.</summary>
        private void CommentLines(bool comment)
        {
            var prefix = Lexing.LineCommentPrefix ?? "//";
            var first = LineFromPosition(SelectionStart);
            var last = LineFromPosition(Math.Max(SelectionStart, CurrentPos - (SelLength > 0 ? 1 : 0)));
            var range = GetRange(LineStart(first), LineStart(last + 1));
            var sb = new StringBuilder();
            foreach (var line in range.Text.Split('\n'))
            {
                var body = line;
                if (comment)
                {
                    body = line.Length > 0 ? prefix + line : line;
                }
                else if (line.TrimStart().StartsWith(prefix))
                {
                    var at = line.IndexOf(prefix, StringComparison.Ordinal);
                    body = line.Remove(at, prefix.Length);
                }
                sb.Append(body).Append('\n');
            }
            sb.Length--;
            var start = range.Start;
            range.Text = sb.ToString();
            Select(start, sb.Length);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (AutoComplete.HandleKey(e.KeyData))
            {
                e.SuppressKeyPress = true;
                return;
            }
            base.OnKeyDown(e);
            if (e.Handled)
            {
                return;
            }
            BindableCommand command;
            if (Commands.TryGetBinding(e.KeyData, out command))
            {
                ExecuteCommand(command);
                e.SuppressKeyPress = true;
            }
            else if (e.KeyData == Keys.Return && !ReadOnly)
            {
                // The new line is made here, so a subclass sees it once base.OnKeyDown returns.
                SelectedText = "\n";
                e.SuppressKeyPress = true;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && !char.IsControl(e.KeyChar) && !ReadOnly)
            {
                pendingChar = e.KeyChar;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (colorizing)
            {
                return;
            }
            var line = LineFromPosition(CurrentPos);
            ColorizeRange(LineStart(Math.Max(0, line - 1)), LineStart(line + 1));
            base.OnTextChanged(e);
            NativeInterface.RaiseUpdateUI(this);
            if (pendingChar != '\0')
            {
                var ch = pendingChar;
                pendingChar = '\0';
                CharAdded?.Invoke(this, new CharAddedEventArgs(ch));
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!colorizing)
            {
                NativeInterface.RaiseUpdateUI(this);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            AutoComplete.Cancel();
            base.OnMouseDown(e);
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                colorizing = true;
                base.Text = value;
                colorizing = false;
                Colorize();
                base.OnTextChanged(EventArgs.Empty);
            }
        }

        internal void StyleChanged(int style)
        {
            if (style == Lexing.StyleNameMap["DOCUMENT_DEFAULT"])
            {
                Font = Styles.Default.Font;
                ForeColor = Styles.Default.ForeColor;
            }
            Colorize();
        }

        internal void SetBackColor(int start, int length, Color color)
        {
            ApplyFormat(start, length, () => SelectionBackColor = color);
        }

        /// <summary>Colours the whole document from the lexer's styles.</summary>
        internal void Colorize()
        {
            if (Lexing != null && Styles != null)
            {
                ColorizeRange(0, TextLength);
            }
        }

        private void ApplyFormat(int start, int length, Action apply)
        {
            var wasColorizing = colorizing;
            var selStart = SelectionStart;
            var selLength = SelLength;
            colorizing = true;
            try
            {
                Select(start, length);
                apply();
                Select(selStart, selLength);
            }
            finally
            {
                colorizing = wasColorizing;
            }
        }

        /// <summary>
        /// C-like colouring: comments, strings, numbers, words of keyword set 0 (WORD) and 1 (WORD2),
        /// operators; everything else takes the default colour.
        /// </summary>
        private void ColorizeRange(int from, int to)
        {
            if (Lexing.Lexer == Lexer.Null || colorizing || from >= to)
            {
                return;
            }
            var text = Text;
            to = Math.Min(to, text.Length);
            ApplyFormat(from, to - from, () => SelectionColor = Styles.Default.ForeColor);
            var map = Lexing.StyleNameMap;
            var i = from;
            while (i < to)
            {
                var c = text[i];
                var start = i;
                string style = null;
                if (c == '/' && i + 1 < text.Length && text[i + 1] == '/')
                {
                    i = text.IndexOf('\n', i);
                    i = i < 0 ? text.Length : i;
                    style = "COMMENTLINE";
                }
                else if (c == '/' && i + 1 < text.Length && text[i + 1] == '*')
                {
                    i = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = i < 0 ? text.Length : i + 2;
                    style = "COMMENT";
                }
                else if (c == '"' || c == '\'')
                {
                    i++;
                    while (i < text.Length && text[i] != c && text[i] != '\n') i++;
                    i = Math.Min(text.Length, i + 1);
                    style = "STRING";
                }
                else if (char.IsDigit(c))
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '.')) i++;
                    style = "NUMBER";
                }
                else if (IsWordChar(c))
                {
                    while (i < text.Length && IsWordChar(text[i])) i++;
                    var word = text.Substring(start, i - start);
                    // The case-insensitive lexer matches keywords in any case.
                    var sets = Lexing.Lexer == Lexer.CppNoCase ? Lexing.Keywords.Sets : Lexing.Keywords.ExactSets;
                    if (sets[0] != null && sets[0].Contains(word)) style = "WORD";
                    else if (sets[1] != null && sets[1].Contains(word)) style = "WORD2";
                }
                else
                {
                    i++;
                    if (char.IsPunctuation(c) || char.IsSymbol(c)) style = "OPERATOR";
                }
                if (style != null)
                {
                    var color = Styles[map[style]].ForeColor;
                    ApplyFormat(start, i - start, () => SelectionColor = color);
                }
            }
        }
    }
}
