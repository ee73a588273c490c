/*
 * Extends the Scintilla editor with tactic-script behaviour: hover tips, Ctrl+click
 * go-to-declaration, same-word highlighting, and custom Delete and Enter handling. Mouse moves and
 * Ctrl+clicks map the pointer to a character with ReadMousePosition. The editor then walks
 * backwards over the line to collect the dotted identifier chain ending there, such as ["obj",
 * "Method"]. Hover words are raised through TBEditorTipsChanged, whose handler fills the overload
 * list, and the result is drawn in an embedded TBTipPanel; Ctrl+click words go out through
 * TBEditorGotoDeclare. A TBEditorTipsArgs instance holds the hover state across events, and clicks
 * or unmodified keys hide the tip.
 */
namespace ZenleTec.Modules.Tactic.Views
{
    using Microsoft.Practices.ServiceLocation;
    using ScintillaNET;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using BriviVik.Common;
    using ZenleTec.Modules.Interfaces.Tactic;
    using ZenleTec.Modules.Tactic.config;
    using CyvaNix.Common;

    public class TBTacticEditor : Scintilla
    {
        #region 变量

        /// <summary>
        /// Hover state for this editor, created in the constructor around TipPanel.
        /// </summary>
        private TBEditorTipsArgs editorTipsArgs;
        #endregion

        #region 事件
        /// <summary>
        /// Raised on hover with a candidate word. The handler sets TipsList and IsShow on the args,
        /// which the editor reads back to decide whether to show the panel.
        /// </summary>
        public event EventHandler<TBEditorTipsChangedEventArgs> TBEditorTipsChanged;


        /// <summary>
        /// Raised on mouse-up while only Ctrl is held, carrying the dotted word chain under the
        /// pointer.
        /// </summary>
        public event EventHandler<TBEditorGotoDeclareEventArgs> TBEditorGotoDeclare;

        #endregion

        #region 构造函数


        /// <summary>重新编写各个组件</summary>
        public TBTacticEditor()
        {
            // With these default bindings removed, Scintilla no longer runs its own commands for
            // these keys; Delete is instead emulated in OnKeyDown.
            this.Commands.RemoveBinding(Keys.F, Keys.Control);
            this.Commands.RemoveBinding(Keys.H, Keys.Control);
            this.Commands.RemoveBinding(Keys.Delete);
            this.Commands.RemoveBinding(Keys.C, Keys.Control);
            this.Commands.RemoveBinding(Keys.X, Keys.Control);
            this.Commands.RemoveBinding(Keys.G, Keys.Control);
            this.Commands.RemoveBinding(Keys.F3);

            // TipPanel is set by its field initializer before this body runs, so it can be added
            // here as a child; the tip is therefore drawn inside the editor's client area.
            this.Controls.Add(this.TipPanel);

            editorTipsArgs = new TBEditorTipsArgs(this.TipPanel);

            TipPanel.BackColor = this.CallTip.BackColor;
        }

        TBTipPanel TipPanel = new TBTipPanel(); 
        #endregion

        #region 重载方法

        /// <summary>重载屏幕放下按键操作 </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Selected text that does not begin with "//" once trimmed is searched as a whole
            // word. Its matches are highlighted only when there is more than one; every other case
            // clears the highlights.
            if (this.Selection.Length > 0 && e.Clicks >= 1 && !this.Selection.Text.Trim().StartsWith("//"))
            {
                var ranges = this.FindReplace.FindAll(this.Selection.Text, SearchFlags.WholeWord);
                if (ranges != null && ranges.Count > 1)
                {
                    this.FindReplace.HighlightAll(ranges);
                }
                else
                {
                    this.FindReplace.ClearAllHighlights();
                }
            }
            else
            {
                this.FindReplace.ClearAllHighlights();
            }

            // A left click hides a visible tip and marks it as dismissed, which OnMouseMove uses
            // to avoid reopening it at the same spot.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                this.editorTipsArgs.MouseDown();
            }


            base.OnMouseDown(e);
        }

        /// <summary>重写鼠标双击 </summary>
        /// <param name="e">The e.</param>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Requires Ctrl alone, because Ctrl+Shift or Ctrl+Alt does not equal Keys.Control
            // exactly.
            if (Control.ModifierKeys != Keys.Control)
                return;

            var p = ReadMousePosition(e);
            if (p != null)
            {
                int wordstart = 0, wordend = 0;
                // An empty list means no identifier was found at the pointer, so no event is
                // raised.
                var wordlist = GetWordListFromMousePosition(p.Position, ref wordstart, ref wordend);
                if (wordlist.Count == 0)
                {
                    return;
                }

                // Word joins the segments with dots, so ["obj", "Method"] becomes "obj.Method";
                // the start and end describe the last segment only.
                var gotoDeclareArgs = new TBEditorGotoDeclareEventArgs(string.Join(".", wordlist), wordstart, wordend, wordlist);
                this.TBEditorGotoDeclare?.Invoke(this, gotoDeclareArgs);
            }



            base.OnMouseUp(e);
        }

        /// <summary>重写鼠标移动事件, 显示编辑器建议</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!this.editorTipsArgs.IsValid())
            {
                return;
            }
            // After a click dismissed the tip, small pointer movements are ignored. leftspc is 1.5
            // times the width of "w", scaled by Win32Helper.ScaleX, so with an 8-pixel "w" at
            // scale 1.0 the pointer must move more than 12 pixels from Location on either axis
            // before hover resumes.
            if (this.editorTipsArgs.MouseLeftDown)
            {
                var rowHeight = Styles.Default.GetTextWidth("w");
                var leftspc = (int)(1.5 * rowHeight * Win32Helper.ScaleX);
                if (e.X - leftspc < editorTipsArgs.Location.X && editorTipsArgs.Location.X < e.X + leftspc && e.Y - leftspc < editorTipsArgs.Location.Y && editorTipsArgs.Location.Y < e.Y + leftspc)
                {
                    return;
                }
            }


            var p = ReadMousePosition(e);
            if (p != null)
            {
                int wordstart = 0, wordend = 0;

                var i = p.Position;

                // Moves forward to the end of the token under the pointer so the backward walk
                // collects the whole identifier, not only the part left of the pointer. The loop
                // stops at the first delimiter, and the decrement after it steps back onto the
                // token's last character.
                var ch = this.CharAt(i);
                while (true)
                {
                    bool isFound = true;
                    switch (ch)
                    {
                        case '\0': // Null character.
                        case '\t': // Tab.
                        case '\n': // Line feed.
                        case '\r': // Carriage return.
                        case ' ': // Space
                        case '(':
                        case ')':
                        case ',':
                        case ';':
                        case '<':
                        case '=':
                        case '>':
                        case '[':
                        case ']':
                            isFound = false;
                            break;
                        default: i++; ch = this.CharAt(i); break;
                    }
                    if (!isFound)
                    {
                        break;
                    }
                }
                i--;
                p.Position = i;
                var wordlist = GetWordListFromMousePosition(p.Position, ref wordstart, ref wordend);

                var word = string.Join(".", wordlist);

                // Skips work when the tip already shows this word, and when a click dismissed the
                // tip at this same position.
                if (string.Compare(editorTipsArgs.Word, word) == 0 && editorTipsArgs.IsShow)
                {
                    return;
                }

                if (editorTipsArgs.Position == p.Position && editorTipsArgs.MouseLeftDown)
                {
                    return;
                }
                // Update also clears MouseLeftDown, so once the pointer reaches another position a
                // dismissed tip can appear again.
                editorTipsArgs.Update(p.Position, word);

                // Empty words, words over 60 characters and words with non-ASCII characters hide
                // the tip. The UTF-8 byte count equals the length only when every character is
                // ASCII; "a.b" gives 3 and 3.
                if (string.IsNullOrEmpty(word) || word.Length > 60 || Encoding.UTF8.GetByteCount(word) != word.Length)
                {
                    if (editorTipsArgs.IsShow)
                        editorTipsArgs.HideTips();
                    return;
                }

                // Places the tip one pixel below the line: for a character at y = 40 with a
                // 15-pixel font, the location's Y is 56.
                var tipsChangedArgs = new TBEditorTipsChangedEventArgs(new Point(p.X, p.Y + Styles.Default.Font.Height + 1), p.Position, word);

                this.TBEditorTipsChanged?.Invoke(this, tipsChangedArgs);

                // A visible tip is hidden first and then repositioned and refilled with the new
                // list.
                if (tipsChangedArgs.IsShow)
                {
                    editorTipsArgs.HideTips();

                    this.editorTipsArgs.ShowTips(tipsChangedArgs.Location, this.ClientRectangle, tipsChangedArgs.TipsList);
                }
                else
                {
                    editorTipsArgs.HideTips();
                }

            }
            else
            {
                editorTipsArgs.HideTips();
            }
        }
        #endregion

        
        /// <summary>
        /// 重写键盘事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Any unmodified key dismisses a visible tip, the same way a left click does.
            if (e.Modifiers == Keys.None)
            {
                this.editorTipsArgs.MouseDown();
            }

            // Stands in for the removed Delete binding. With no selection and the caret before the
            // end, it moves right one character and deletes backwards, which removes the character
            // after the caret; with a selection it clears the selection. SuppressKeyPress stops
            // further handling of the key.
            if (e.Modifiers == Keys.None && e.KeyCode == Keys.Delete)
            {
                if (this.Selection.Length == 0)
                {
                    if (this.CurrentPos < this.TextLength)
                    {
                        this.Commands.Execute(BindableCommand.CharRight); // 右移一个字符
                        this.Commands.Execute(BindableCommand.DeleteBack); // 删除光标前的字符
                    }
                }
                else
                {
                    this.Commands.Execute(BindableCommand.Clear); // 清除当前选择的字符串
                }

                e.SuppressKeyPress = true; // 阻止默认命令执行
            }
            else if (e.Modifiers == Keys.None && e.KeyCode == Keys.Return && !this.AutoComplete.IsActive && this.Selection.Length == 0)
            {
                // Enter with no modifier, no open autocomplete list and no selection is handled
                // here to control indentation. addTab is set when the character just before the
                // caret is '{'.
                bool addTab = false;
                if (this.CurrentPos > 0)
                {
                    addTab = this.CharAt(this.CurrentPos - 1) == '{';
                }

                // Deals with Scintilla's auto indent already having created indentation on the new line,
                // but then us adding it again.

                var line = this.Lines.Current; // Line that caret was previously on
                // sbSpace collects the leading tabs and spaces of the caret's line.
                sbSpace.Clear();

                // Get current indentation
                var lineText = line.Text;
                for (var i = 0; i < lineText.Length; i++)
                {
                    var c = lineText[i];
                    if (c != '\t' && c != ' ')
                        break;

                    sbSpace.Append(c);
                }

                var lBack = string.Empty;
                // lBack is the text from the caret to the end of the line, which Enter moves to
                // the new line; it stays empty when the caret is at the end.
                if (this.Caret.Position < line.EndPosition)
                {
                    lBack = this.GetRange(this.Caret.Position, line.EndPosition).Text;
                }

                // Computes the target caret offset on the new line: the caret plus the newline
                // length plus the copied indentation, and one more when a tab is added. A caret at
                // 20 with "\r\n" and four spaces of indentation gives 26, or 27 after '{'.
                var position = this.Caret.Position + Environment.NewLine.Length + this.sbSpace.Length; // Length of indentation, Scintilla added when we create a new line
                // The base handler inserts the line break first. The new line's text is then
                // replaced, so its indentation is exactly sbSpace (plus a tab after '{') followed
                // by lBack.
                base.OnKeyDown(e);

                line = this.Lines.Current; // We're now on this line
                // After '{' the new line gets one extra tab. If the moved text begins with "}",
                // that text goes to a further line at the original indentation, so "{|}" becomes
                // an indented blank line between the braces.
                if (addTab)
                {
                    position++;
                    if (lBack.Length == 0)
                        line.Text = string.Format("{0}\t", this.sbSpace.ToString());
                    else if (lBack.StartsWith("}"))
                        line.Text = string.Format("{0}\t{1}{0}{2}", this.sbSpace.ToString(), Environment.NewLine, lBack);
                    else
                        line.Text = string.Format("{0}\t{1}", this.sbSpace.ToString(), lBack);
                }
                else
                {
                    line.Text = string.Format("{0}{1}", this.sbSpace.ToString(), lBack);
                }
                // Move caret to end of indentation
                this.Caret.Position = position;
                this.Selection.Start = position;
                e.Handled = true;
                // Returning here keeps base.OnKeyDown below from handling the key a second time.
                return;
            }

            base.OnKeyDown(e);
        }

        #region 行预处理部分
        /// <summary>
        /// Reusable indentation buffer for Enter handling, cleared at the start of each use.
        /// </summary>
        private StringBuilder sbSpace = new StringBuilder(128);


        /// <summary>重写行预处理</summary>
        protected override void OnMarginClick(MarginClickEventArgs e)
        {
            base.OnMarginClick(e);
        }

        #endregion

        #region 代码比较
        private int PositionWhenMarginClick = -1;

        #endregion

        #region 编辑器建议
        /// <summary>
        /// Reusable buffer for GetWordListOnPointChar that holds the segment being built in reading
        /// order; it is cleared before and after each use.
        /// </summary>
        readonly List<char> listCacheChr = new List<char>(256);

        /// <summary>
        /// 读取鼠标位置
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public TBMousePositionInfo ReadMousePosition(MouseEventArgs e)
        {
            // Accepts the pointer only if it lies in a box around the nearest character. The box
            // runs from one "w" width left of the character's x to just under one width right of
            // it, and one font height down from its y. With x = 100, y = 40, an 8-pixel "w" and a
            // 15-pixel font, the box spans x 92 to 106 and y 40 to 53. Outside the box null is
            // returned, for example over blank space well past a line's end.
            var position = this.PositionFromPoint(e.X, e.Y);
            var tagertX = this.PointXFromPosition(position);
            var tagertY = this.PointYFromPosition(position);
            var rowHeight = Styles.Default.GetTextWidth("w"); ;
            var rect = new Rectangle(tagertX - rowHeight, tagertY, 2 * rowHeight - 1, Styles.Default.Font.Height - 1);
            if (rect.Contains(e.Location))
            {
                return new TBMousePositionInfo()
                {
                    Position = position,
                    X = tagertX,
                    Y = tagertY
                };
            }

            return null;
        }

        /// <summary>
        /// 读取单词区间
        /// </summary>
        /// <param name="position"></param>
        /// <param name="word"></param>
        /// <returns></returns>
        private Range ReadWordRange(int position, string word)
        {
            // Finds the range of the word ending at position. It steps off a '.', then scans back
            // at most word.Length + 1 characters for '.', a space or the line start, and takes the
            // character after it as the start. If none of these is met, the start stays at
            // position; an empty word gives an empty range at position.
            var ch = this.CharAt(position);
            if (ch == '.')
            {
                position--;
            }

            var wordend = position;
            var wordstart = position;
            var line = this.Lines.FromPosition(position);


            if (!string.IsNullOrEmpty(word))
            {
                var count = word.Length + 1;
                for (var i = 0; i < count; i++)
                {
                    position--;
                    if (position < line.StartPosition)
                    {
                        wordstart = position + 1;
                        break;
                    }

                    ch = this.CharAt(position);
                    if (ch == '.' || ch == ' ')
                    {
                        wordstart = position + 1;
                        break;
                    }
                }

                wordend = wordstart + word.Length;
            }

            return this.GetRange(wordstart, wordend);
        }

        /// <summary>
        /// 读取指定位置的所有单词, 以list列表返回
        /// </summary>
        /// <param name="position"></param>
        /// <param name="wordstart"></param>
        /// <param name="wordend"></param>
        /// <returns></returns>
        public List<string> GetWordListOnPointChar(int position, ref int wordstart, ref int wordend)
        {
            // Walks left from position to the line start, prepending characters to listCacheChr. A
            // '.' closes a segment and inserts it at the front of the result, while the first
            // space or tab after some text closes the last segment and stops the walk. For "x =
            // a.b" with position on 'b' the result is ["a", "b"]. wordstart and wordend are set
            // only once, so they bracket "b", the rightmost segment.
            var wordlist = new List<string>();

            var ch = this.CharAt(position);
            if (ch == '.')
            {
                position--;
            }
            wordend = wordstart = position;
            var line = this.Lines.FromPosition(position);
            listCacheChr.Clear();
            var startSet = false;
            while (position >= line.StartPosition)
            {
                ch = this.CharAt(position--);
                if (ch == ' ' || ch == '\t')
                {
                    // Leading whitespace is skipped, including when only ']' has been collected so
                    // far.
                    if (this.listCacheChr.Count == 0 || (this.listCacheChr.Count == 1 && this.listCacheChr[0] == ']'))
                    {
                        continue;
                    }
                    else
                    {
                        if (!startSet)
                        {
                            startSet = true;
                            // position has already been decremented past this character, so +2
                            // points back at the first character of the word.
                            wordstart = position + 2;
                            wordend = wordstart + this.listCacheChr.Count;
                        }

                        wordlist.Insert(0, new string(this.listCacheChr.ToArray()));
                        this.listCacheChr.Clear();
                        break;
                    }
                }
                else if (ch == '.')
                {
                    // Consecutive dots add no empty segment.
                    if (this.listCacheChr.Count != 0)
                    {
                        if (!startSet)
                        {
                            startSet = true;
                            wordstart = position + 2;
                            wordend = wordstart + this.listCacheChr.Count;
                        }

                        wordlist.Insert(0, new string(this.listCacheChr.ToArray()));
                        this.listCacheChr.Clear();
                    }
                }
                else
                {
                    this.listCacheChr.Insert(0, ch);
                }
            }
            // Reaching the line start leaves position one before it, so adding 1 marks the line's
            // first character as the start.
            if (this.listCacheChr.Count > 0)
            {
                if (!startSet)
                {
                    startSet = true;
                    wordstart = position + 1;
                    wordend = wordstart + this.listCacheChr.Count;
                }

                wordlist.Insert(0, new string(listCacheChr.ToArray()));
                listCacheChr.Clear();
            }
            return wordlist;
        }

        /// <summary>
        /// 读取鼠标点击位置的单词, 并以list列表返回
        /// </summary>
        /// <param name="position"></param>
        /// <param name="wordstart"></param>
        /// <param name="wordend"></param>
        /// <returns></returns>
        public List<string> GetWordListFromMousePosition(int position, ref int wordstart, ref int wordend)
        {
            // Snaps position to the last character of the token, then reads the rightmost segment
            // with GetTBWordFromPosition. It finds where that segment starts by scanning back up
            // to its UTF-8 byte count plus one for '.', a space or the line start. If that scan
            // stopped on a '.', GetWordListFromPosition prepends the qualifiers, so pointing into
            // "Method" in "obj.Method" gives ["obj", "Method"].
            var result = new List<string>();

            var ch = this.CharAt(position);
            if (ch == '.')
            {
                position--;
            }
            position = EnsurePosition(position);
            wordend = wordstart = position;
            var line = this.Lines.FromPosition(position);

            var prep = position;
            var word = GetTBWordFromPosition(position, line.StartPosition, ref prep);

            if (!string.IsNullOrEmpty(word))
            {
                result.Insert(0, word);
                // 获取单词的start 与 end
                var count = Encoding.UTF8.GetByteCount(word) + 1;
                for (var i = 0; i < count; i++)
                {
                    position--;
                    if (position < line.StartPosition)
                    {
                        wordstart = position + 1;
                        break;
                    }

                    ch = this.CharAt(position);
                    if (ch == '.' || ch == ' ')
                    {
                        wordstart = position + 1;
                        break;
                    }
                }
                // wordend is wordstart plus the word's UTF-8 byte count, which for an ASCII word
                // is the index just past it.
                wordend = wordstart + Encoding.UTF8.GetByteCount(word);

                if (ch == '.' && position > line.StartPosition)
                {
                    GetWordListFromPosition(position, line.StartPosition, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Advances to the last character before the next delimiter on the line: whitespace, NUL,
        /// brackets, '.', '=', '&lt;', '&gt;', ',' or parentheses. In "abc(x", starting from 'a',
        /// it returns the index of 'c'; if position itself is a delimiter, it is returned
        /// unchanged.
        /// </summary>
        private int EnsurePosition(int position)
        {
            var line = this.Lines.FromPosition(position);
            var i = position;
            for (; i <= line.EndPosition; i++)
            {
                var ch = this.CharAt(i);
                if (ch == ' ' || ch == '\t' || ch == '\r' || ch == '\n' || ch == 0 || ch == '[' || ch == ']' || ch == '.' || ch == '=' || ch == '(' || ch == ')' || ch == '<' || ch == '>' || ch == ',')
                {
                    break;
                }
            }
            if (i > position)
            {
                return i - 1;
            }
            return i;
        }

        /// <summary>
        /// Prepends one segment per call and recurses leftwards through dotted qualifiers until it
        /// reaches the line start (flagposition), a '(' or a space. Recursion continues only when
        /// the read moved the position and stayed after the line start, so a read that consumed
        /// nothing ends the chain.
        /// </summary>
        private void GetWordListFromPosition(int position, int flagposition, List<string> wordlist)
        {
            if (position <= flagposition)
                return;

            var ch = this.CharAt(position);
            if (ch == '(' || ch == ' ')
            {
                return;
            }

            if (ch == '.')
            {
                position--;
            }

            var prep = position;
            var word = GetTBWordFromPosition(position, flagposition, ref prep);
            if (!string.IsNullOrEmpty(word))
            {
                wordlist.Insert(0, word);
                if (prep > flagposition && prep != position)
                {
                    GetWordListFromPosition(prep, flagposition, wordlist);
                }
            }
        }

        /// <summary>
        /// Builds one segment right to left from position and returns in preposition where it
        /// stopped, so callers can continue from there. Brackets are added one character at a time,
        /// so an indexer such as "list[i]" stays in the segment. Other characters are taken a whole
        /// word at a time through GetWordFromPosition, and position moves back by the word's UTF-8
        /// byte count.
        /// </summary>
        private string GetTBWordFromPosition(int position, int flagposition, ref int preposition)
        {
            var sb = new StringBuilder(128);

            while (position >= flagposition)
            {
                var ch = this.CharAt(position);
                // Leading whitespace is skipped, and whitespace right after a lone ']' is kept;
                // after any other text, whitespace ends the segment, as do '.', '=' and '"'.
                if (ch == ' ' || ch == '\t' || ch == '\r' || ch == '\n' || ch == 0)
                {
                    if (sb.Length == 0)
                        position--;
                    else if (sb.Length == 1 && sb[0] == ']')
                    {
                        position--;
                        sb.Insert(0, ch);
                        continue;
                    }
                    else
                        break;
                }
                else if (ch == '.' || ch == '=')
                {
                    break;
                }
                else if (ch == '[' || ch == ']')
                {
                    sb.Insert(0, ch);
                    position--;
                    continue;
                }
                else if (ch == '(' || ch == '<')
                {
                    // A '(' or '<' is skipped when the word at that position starts with the same
                    // character. Otherwise the word there ends the segment, and it joins the
                    // segment only if nothing has been collected yet.
                    var w = GetWordFromPosition(position);
                    if (!string.IsNullOrEmpty(w) && w[0] == ch)
                    {
                        position--;
                    }
                    else
                    {
                        if (sb.Length > 0)
                            break; // 排除左边的小括号

                        var cCount = Encoding.UTF8.GetByteCount(w);
                        position -= cCount;
                        sb.Insert(0, w);
                        break;
                    }
                }
                else if (ch == '"')
                {
                    break;
                }
                else
                {
                    //取一个单词
                    var w = GetWordFromPosition(position);
                    // Stops when no word is found or on '>', ';' or ','. When the character is
                    // ')', the word read there is added and then the segment ends.
                    if (string.IsNullOrEmpty(w) || ch == '>' || ch == ';' || ch == ',')
                    {
                        break;
                    }

                    var count = Encoding.UTF8.GetByteCount(w);
                    position -= count;
                    sb.Insert(0, w);

                    if (ch == ')')
                    {
                        break;
                    }
                }
            }
            preposition = position;
            return sb.ToString();
        }

        #endregion

    }
}
