/*
 * Hosts a ScintillaNET script editor for one tactic document and ties it to a DocumentViewModel.
 * The view model raises command events (font, zoom, find, replace, comment, go-to-line, status)
 * that this control carries out on the editor, and LoadText lets it push new content in. OnLoad
 * sets up the lexer, styles and keywords, calls Init to load the text, then subscribes to the view
 * model; ManualClose removes those subscriptions and clears the caches. After Init, every text
 * change marks the document modified, refreshes the call tip and starts a background analysis
 * whose declaration tables feed autocomplete, call tips, hover tips and go-to-declaration. Font,
 * zoom and tab preferences live in the shared CUserTacticIDEDesktop singleton and are saved
 * through its Serializer.
 */
using DevExpress.Mvvm;
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using ScintillaNET;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common;
using CyvaNix;
using Log = CyvaNix.Log;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Tactic.AvalonEdit;
using ZenleTec.Modules.Tactic.config;
using ZenleTec.Modules.Tactic.Services;
using ZenleTec.Services.Tactic;
using torsafen;

namespace ZenleTec.Modules.Tactic.Views
{
    public partial class DocumentUC : UserControl, ITacticView
    {
        /// <summary>
        /// Services come from the global ServiceLocator, so the container must be configured before
        /// any instance is built. Field initializers such as _TacticManagerService run before this
        /// body.
        /// </summary>
        public DocumentUC()
        {
            InitializeComponent();
            FuncInsightService = ServiceLocator.Current.GetInstance<IFuncInsightService>();
            //初始化视图模型
            var tacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
            // The view model owns the document text and the function model that Init and the
            // analysis read (author, read-only flag).
            ViewModel = new DocumentViewModel(tacticManagerService);
            // Registering LoadText lets the view model replace the editor content later; that path
            // also clears the undo buffer.
            ViewModel.RegistorContentChangedAction(LoadText);
            //由单例控制的IDE状态，这个类的实例反序列化后由此构造
            m_IDEUserDesktop = CUserTacticIDEDesktop.Instance;
        }

        /// <summary>
        /// The service is also used off the UI thread: SciScript_GotFocus refreshes its data on a
        /// background task, and ReadFuncDeclare asks it for declarations that the document does not
        /// contain.
        /// </summary>
        public IFuncInsightService FuncInsightService { get; private set; }

        //本类的数据模型
        public ITacticDocument DocumentModel
        {
            // Returns the view model itself, so the document model and the MVVM view model are one
            // object.
            get { return ViewModel; }
        }

        #region MVVM
        public DocumentViewModel ViewModel { get; set; }
        #endregion
        /// <summary>
        /// Holds the shared IDE desktop singleton. Every DocumentUC gets the same instance in its
        /// constructor, so font and zoom changes written here are seen by all of them.
        /// </summary>
        CUserTacticIDEDesktop m_IDEUserDesktop;
        /// <summary>
        /// Set at the end of the first OnLoad. A later OnLoad returns early, so editor setup and
        /// view model subscriptions are not repeated.
        /// </summary>
        private bool bLoaded;

        /// <summary>
        /// 控件加载事件
        /// <para>本控件是EditView的载体,控件加载时将视图模型中的数据装载</para>
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without this guard a second load would subscribe every view model handler twice.
            if (bLoaded)
            {
                return;
            }
            // The shared tip form gets an owner only once, so the first document that loads
            // decides which form owns it.
            if (TBTipFuncDeclareForm.Instance.Owner == null)
            {
                TBTipFuncDeclareForm.Instance.Owner = this.FindForm();
            }
            // The author selects which user-defined function names go into keyword set 1. The
            // author stays empty when the view model, its function model or the author is missing.
            string author = string.Empty;
            if (ViewModel != null
                && ViewModel.FuncModel != null
                && ViewModel.FuncModel.Author != null)
            {
                author = ViewModel.FuncModel.Author;
            }
            // The lexer is set first. The StyleNameMap lookups in SetTheme and SetFontType use
            // this lexer's style names. The comment prefixes set below are what the LineComment,
            // LineUncomment and StreamComment commands insert.
            sciScript.Lexing.Lexer = ScintillaNET.Lexer.CppNoCase;

            sciScript.Lexing.LineCommentPrefix = "//";
            sciScript.Lexing.StreamCommentPrefix = "/*";
            sciScript.Lexing.StreamCommentSufix = "*/";
            // Set 0 holds system keywords and set 1 the author's user functions. The C++ lexer
            // draws these with the WORD and WORD2 styles that SetTheme colors.
            sciScript.Lexing.Keywords[0] = TBSchemaHelper.Instance.AllSysKeyWords;
            sciScript.Lexing.Keywords[1] = TBSchemaHelper.Instance.ReadUserFuncKeyWords(author);
            sciScript.IsBraceMatching = true;
            // Margin 1 is hidden. Margin 0, which shows line numbers, is sized later through
            // LineNumVisible.
            sciScript.Margins[1].Width = 0;
            // Completion entries are separated by tabs. Case-insensitive matching lets a typed
            // "ave" select "Average".
            sciScript.AutoComplete.ListSeparator = '\t';
            sciScript.AutoComplete.IsCaseSensitive = false;
            sciScript.AutoComplete.MaxWidth = 1000;
            sciScript.Indentation.TabWidth = m_IDEUserDesktop.TabWidth;
            // Keeps the selection highlight visible when the editor loses focus, for example while
            // a find dialog is active.
            sciScript.Selection.BackColorUnfocused = sciScript.Selection.BackColor;
            //字体/颜色  
            SetTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
            // The font is applied after the theme. SetFontType replaces each style's font and then
            // reapplies bold and the larger brace size, leaving the colors that SetTheme set.
            SetFontType(m_IDEUserDesktop.TextFont);
            sciScript.ZoomFactor = m_IDEUserDesktop.ZoomFactor;
            // Every Scintilla UpdateUI notification refreshes the row/column status through
            // NativeInterface_UpdateUI.
            sciScript.NativeInterface.UpdateUI += NativeInterface_UpdateUI;
            //文档内容载入编辑器
            Init(ViewModel.DocumentContent);
            // These subscriptions come after Init, so view model commands only reach an editor
            // that already holds the document text. ManualClose removes exactly this set.
            ViewModel.Font += HandleFont;
            ViewModel.ZoomIn += HandleZoomIn;
            ViewModel.ZoomOut += HandleZoomOut;
            ViewModel.LineInfo += HandleLineInfo;
            ViewModel.DeleteText += HandleDeleteText;
            ViewModel.TextCapitalize += HandleTextCapitalize;
            ViewModel.TextLowerCase += HandleTextLowerCase;
            ViewModel.BlockComment += HandleBlockComment;
            ViewModel.LineComment += HandleLineComment;
            ViewModel.UnLineComment += HandleUnLineComment;
            ViewModel.AutoFinished += HandleAutoFinished;
            ViewModel.GrammarHints += HandleGrammarHints;
            ViewModel.SelectAll += HandleSelectAll;
            ViewModel.SearchNext += HandleSearchNext;
            ViewModel.ReplaceSingle += HandleReplaceSingle;
            ViewModel.ReplaceAll += HandleReplaceAll;
            ViewModel.FindPre += HandleFindPre;
            ViewModel.FindNext += HandleFindNext;
            ViewModel.RefreshRowColStatusInfo += HandleCaretPositionChanged;
            ViewModel.GotoLine += HandleGotoLine;
            ViewModel.ChangeFont += HandleChangeFont;
            ViewModel.ChangeZoomFactor += HandleChangeZoomFactor;
            ViewModel.ChangeTabWidth += HandleChangeTabWidth;
            ViewModel.CurrentWord += HandleCurrentWord;
            // The list is built on a background task. Until that task finishes, m_CompleteList is
            // still the empty list created with the field.
            InitAutoCompleteList();
            // Loading text through Init enters the undo history. Clearing it stops Ctrl+Z from
            // emptying the freshly loaded document.
            sciScript.UndoRedo.EmptyUndoBuffer();
            bLoaded = true;
        }

        /// <summary>
        /// Scintilla raises UpdateUI after caret moves, selection changes and scrolling, so the
        /// status bar follows the caret without a separate handler for each.
        /// </summary>
        void NativeInterface_UpdateUI(object sender, NativeScintillaEventArgs e)
        {
            HandleCaretPositionChanged(sender, EventArgs.Empty);
        }

        /// <summary>
        /// True when the control has no window handle or is hidden. Most view model command
        /// handlers return early then, so commands raised while this document is not shown do
        /// nothing.
        /// </summary>
        private bool m_bUnloaded
        {
            get
            {
                return !IsHandleCreated || !Visible;
            }
        }

        #region Hanler ViewModel commands.改变字体、改变字号、放大缩小、行信息、增添降维、备注等等
        private void HandleFont(object sender, EventArgs e)
        {
            if (m_bUnloaded)
            {
                return;
            }
            // The Apply button applies and saves the font without closing the dialog. Only OK is
            // checked below, so pressing Cancel after Apply keeps the applied font.
            FontDialog dlg = new FontDialog();
            dlg.Apply += FontDialog_Apply;
            dlg.ShowApply = true;
            dlg.ShowColor = false;
            dlg.ShowEffects = false;
            dlg.ShowHelp = false;
            // The dialog starts from the saved desktop font, not from the fonts currently set on
            // the editor styles.
            dlg.Font = GetFont();
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            ApplyFont(dlg.Font);
        }
        private void FontDialog_Apply(object sender, EventArgs e)
        {
            // The sender is the dialog created in HandleFont, which is the only place this handler
            // is attached.
            FontDialog dlg = sender as FontDialog;
            ApplyFont(dlg.Font);
        }
        private void ApplyFont(System.Drawing.Font font)
        {
            // The font is applied to the editor first, then stored in the shared desktop settings
            // and serialized.
            SetFontType(font);
            SerializerFont(font);
        }
        /// <summary>
        /// Changes only the size of every lexer style and keeps each font family. BRACELIGHT then
        /// ends two points larger, for example 11 becomes 13 for matched braces. Reassigning
        /// LineNumVisible re-measures the line-number margin, whose width depends on the new size.
        /// </summary>
        public void SetFontSize(float _size)
        {
            foreach (var item in sciScript.Lexing.StyleNameMap)
            {
                sciScript.Styles[item.Value].Size = _size;
            }
            LineNumVisible = CUserTacticIDEDesktop.Instance.ShowLineNum;
            sciScript.Styles[sciScript.Lexing.StyleNameMap["BRACELIGHT"]].Size += 2;
        }
        /// <summary>
        /// Replaces the font of every lexer style. The bold and brace-size changes come after the
        /// loop so the per-style font assignment does not overwrite them; BRACELIGHT again ends two
        /// points above the others.
        /// </summary>
        public void SetFontType(System.Drawing.Font font)
        {
            foreach (var item in sciScript.Lexing.StyleNameMap)
            {
                sciScript.Styles[item.Value].Font = font;
            }
            sciScript.Styles[sciScript.Lexing.StyleNameMap["BRACEBAD"]].Bold = true;
            sciScript.Styles[sciScript.Lexing.StyleNameMap["BRACELIGHT"]].Bold = true;
            sciScript.Styles[sciScript.Lexing.StyleNameMap["OPERATOR"]].Bold = true;
            sciScript.Styles[sciScript.Lexing.StyleNameMap["BRACELIGHT"]].Size += 2;
            LineNumVisible = CUserTacticIDEDesktop.Instance.ShowLineNum;
        }
        private System.Drawing.Font GetFont()
        {
            return m_IDEUserDesktop.TextFont;
        }
        /// <summary>
        /// Stores the font in the shared settings, raises FontChanged and serializes the whole
        /// settings object. The settings keep the reference, so the font passed in must stay alive.
        /// </summary>
        private void SerializerFont(System.Drawing.Font font)
        {
            m_IDEUserDesktop.TextFont = font;
            m_IDEUserDesktop.FontChanged = true;
            CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
        }
        /// <summary>
        /// Shrinks the text by one point through ChangeFontSize(-1). Sizes below 8 are refused, so
        /// 8 can still go to 7 but 7 goes no lower.
        /// </summary>
        private void HandleZoomIn(object sender, EventArgs e)
        {
            if (m_bUnloaded)
            {
                return;
            }
            if (m_IDEUserDesktop.TextFont.Size < 8)//字体过小，无法看到
            {
                return;
            }
            ChangeFontSize(-1);
        }
        /// <summary>
        /// Grows the text by one point. Sizes above 50 are refused, so 50 can still reach 51.
        /// </summary>
        private void HandleZoomOut(object sender, EventArgs e)
        {
            if (m_bUnloaded)
            {
                return;
            }
            if (m_IDEUserDesktop.TextFont.Size > 50)//字体过大，无法看到
            {
                return;
            }
            ChangeFontSize(1);
        }
        /// <summary>
        /// Builds a new font that keeps the family, style, unit, GDI charset and vertical flag; a
        /// 10-point font with step -1 becomes 9 points. The new font is stored before the old one
        /// is disposed, so TextFont never refers to a disposed font. Only the style sizes change,
        /// through SetFontSize.
        /// </summary>
        private void ChangeFontSize(int step)
        {
            System.Drawing.Font _font = m_IDEUserDesktop.TextFont;
            System.Drawing.Font font = new System.Drawing.Font(_font.FontFamily, _font.Size + step, _font.Style, _font.Unit, _font.GdiCharSet, _font.GdiVerticalFont);
            SerializerFont(font);
            SetFontSize(font.Size);
            _font.Dispose();
        }
        /// <summary>
        /// Answers a query by filling the event args. MaxLine is the line count and CurrentLine is
        /// the 0-based caret line plus one. There is no m_bUnloaded check, so a hidden document
        /// still answers.
        /// </summary>
        private void HandleLineInfo(object sender, CGotoLineEventArgs e)
        {
            e.MaxLine = sciScript.Lines.Count;
            e.CurrentLine = sciScript.Caret.LineNumber + 1;
        }
        /// <summary>
        /// Removes only selected text; with an empty selection nothing happens. The context menu's
        /// Delete, by contrast, removes the character after the caret.
        /// </summary>
        private void HandleDeleteText(object sender, EventArgs e)
        {
            if (m_bUnloaded)
            {
                return;
            }
            if (sciScript.IsReadOnly)
            {
                //编辑器不能被编修！
                return;
            }
            if (sciScript.Selection.Length > 0)
            {
                sciScript.Selection.Clear();
            }
        }
        /// <summary>
        /// Scintilla's UpperCase command acts on the current selection. HandleTextLowerCase does
        /// the same with LowerCase.
        /// </summary>
        private void HandleTextCapitalize(object sender, EventArgs e)
        {
            if (m_bUnloaded)
            {
                return;
            }
            if (sciScript.IsReadOnly)
            {
                //编辑器不能被编修！
                return;
            }
            sciScript.Commands.Execute(ScintillaNET.BindableCommand.UpperCase);
        }
        private void HandleTextLowerCase(object sender, EventArgs e)
        {
            if (m_bUnloaded)
            {
                return;
            }
            if (sciScript.IsReadOnly)
            {
                //编辑器不能被编修！
                return;
            }
            sciScript.Commands.Execute(BindableCommand.LowerCase);
        }
        private void HandleBlockComment(object sender, EventArgs e)
        {
            if (m_bUnloaded)
            {
                return;
            }
            if (sciScript.IsReadOnly)
            {
                //编辑器不能被编修！
                return;
            }
            sciScript.Commands.Execute(BindableCommand.StreamComment);
        }

        /// <summary>
        /// Checks only read-only, not m_bUnloaded. It inserts the "//" prefix set in OnLoad on the
        /// selected or caret lines.
        /// </summary>
        private void HandleLineComment(object sender, EventArgs e)
        {
            if (sciScript.IsReadOnly)
            {
                //编辑器不能被编修！
                return;
            }
            sciScript.Commands.Execute(BindableCommand.LineComment);
        }

        /// <summary>
        /// Removes the "//" prefix through LineUncomment. Like HandleLineComment it checks only
        /// read-only.
        /// </summary>
        private void HandleUnLineComment(object sender, EventArgs e)
        {
            if (sciScript.IsReadOnly)
            {
                //编辑器不能被编修！
                return;
            }
            sciScript.Commands.Execute(BindableCommand.LineUncomment);
        }
        /// <summary>
        /// Opens completion on demand (Ctrl+J, the menu or the view model) for the text just left
        /// of the caret. If that character is a dot, the chain before it is joined and the dot
        /// appended again, so a word list of "a" and "b" reaches ShowComplete as "a.b.". A letter,
        /// digit or underscore completes the word there. Any other character does nothing.
        /// </summary>
        private void HandleAutoFinished(object sender, EventArgs e)
        {
            if (m_bUnloaded)
            {
                return;
            }
            if (sciScript.IsReadOnly)
            {
                //编辑器不能被编修！
                return;
            }
            char _ch = sciScript.CharAt(sciScript.Caret.Position - 1);
            if (_ch == '.' || IsFuncCodeAllowChar(_ch))
            {
                //-------得到当前这行 鼠标指针当前光标所在处 (或者当前光标所在处的前一位) ‘单词’ 开始位置、单词的列数。
                int _startPos = 0;
                int _wordCol = 0;
                var wordList = _ch == '.' ? sciScript.GetWordListOnPointChar(sciScript.Caret.Position - 1, ref _startPos, ref _wordCol) :
                    sciScript.GetWordListFromMousePosition(sciScript.Caret.Position - 1, ref _startPos, ref _wordCol);

                // Nothing recognisable before the caret, so no list is shown.
                if (wordList.Count == 0)
                {
                    return;
                }
                string word = string.Join(".", wordList);
                if (_ch == '.')
                {
                    word += _ch.ToString();
                }
                ShowComplete(sciScript, word);
            }
        }
        private void HandleGrammarHints(object sender, EventArgs e)
        {
        }
        private void HandleSelectAll(object sender, EventArgs e)
        {
            if (m_bUnloaded)
            {
                return;
            }
            sciScript.Selection.SelectAll();
        }
        /// <summary>
        /// The sender is the SearchModel itself, not an ordinary event source. A sender of another
        /// type or an empty search text is ignored, and a found range is selected.
        /// </summary>
        private void HandleFindPre(object sender, EventArgs e)
        {
            SearchModel model = sender as SearchModel;
            if (model == null || string.IsNullOrEmpty(model.SearchText))
            {
                return;
            }
            var range = sciScript.FindReplace.FindPrevious(model.SearchText, ReadSearchFlags(model));
            if (range != null)
            {
                range.Select();
            }
        }
        /// <summary>
        /// Remembers the model so F3 in sciScript_KeyDown can repeat this search later.
        /// </summary>
        private void HandleFindNext(object sender, EventArgs e)
        {
            findModel = sender;
            SearchModel model = sender as SearchModel;
            if (model == null || string.IsNullOrEmpty(model.SearchText))
            {
                return;
            }
            var range = sciScript.FindReplace.FindNext(model.SearchText, ReadSearchFlags(model));
            if (range != null)
            {
                range.Select();
            }
        }
        /// <summary>
        /// Runs the same search as HandleFindNext but does not update findModel, so F3 keeps
        /// repeating the search last run through FindNext.
        /// </summary>
        private void HandleSearchNext(object sender, EventArgs e)
        {
            SearchModel model = sender as SearchModel;
            if (model == null || string.IsNullOrEmpty(model.SearchText))
            {
                return;
            }
            var range = sciScript.FindReplace.FindNext(model.SearchText, ReadSearchFlags(model));
            if (range != null)
            {
                range.Select();
            }
        }
        /// <summary>
        /// Replaces one match, then moves on. Moving the caret to the selection start lets
        /// ReplaceNext find the match that is currently selected instead of skipping it. The code
        /// treats editor positions as UTF-8 byte offsets: the caret goes after the new text by
        /// adding its byte count, so replacing "x" with "中" puts it 3 positions past the match
        /// start. The next match is then found and selected.
        /// </summary>
        private void HandleReplaceSingle(object sender, EventArgs e)
        {
            if (sciScript.IsReadOnly)
            {
                MessageBox.Show("不可编修！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            SearchModel model = sender as SearchModel;
            if (model == null || string.IsNullOrEmpty(model.SearchText))
            {
                return;
            }
            if (this.sciScript.Selection.Length > 0)
            {
                sciScript.Caret.Position = this.sciScript.Selection.Start;
            }
            ScintillaNET.SearchFlags searchFlags = ReadSearchFlags(model);
            Range range = sciScript.FindReplace.ReplaceNext(model.SearchText, model.ReplaceTextEx, searchFlags);
            // Find highlights are cleared before searching on from the replaced text.
            sciScript.FindReplace.ClearAllHighlights();
            if (range != null)
            {
                int replaceLen = Encoding.UTF8.GetByteCount(model.ReplaceTextEx);
                sciScript.Caret.Position = range.Start + replaceLen;
                sciScript.Selection.Start = this.sciScript.Caret.Position;
                range = sciScript.FindReplace.FindNext(model.SearchText, searchFlags);
                if (range != null)
                {
                    range.Select();
                }
            }
        }

        /// <summary>
        /// Builds a regex from the search text. The text is escaped, and whole-word mode adds \b
        /// anchors only when escaping changed nothing. For example "abc" becomes "\babc\b", while
        /// "a.b" stays "a\.b" with no anchors.
        /// </summary>
        private string GetPatternText(SearchModel model)
        {
            string pattern = Regex.Escape(model.SearchText);
            if (model.EnableAllWord && string.Compare(pattern, model.SearchText) == 0)
            {
                pattern = string.Format("\\b{0}\\b", pattern);
            }
            return pattern;
        }
        /// <summary>
        /// Takes the manual branch only when the replacement contains the search text and has
        /// characters that need more than one UTF-8 byte (its byte count differs from its length).
        /// Every other case uses the library's ReplaceAll over the whole text, from 0 to
        /// TextLength.
        /// </summary>
        private void HandleReplaceAll(object sender, EventArgs e)
        {
            if (sciScript.IsReadOnly)
            {
                MessageBox.Show("不可编修！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            SearchModel model = sender as SearchModel;
            if (model == null || string.IsNullOrEmpty(model.SearchText))
            {
                return;
            }
            int replaceLen = Encoding.UTF8.GetByteCount(model.ReplaceTextEx);
            if (model.ReplaceTextEx.IndexOf(model.SearchText) != -1 && replaceLen != model.ReplaceTextEx.Length)
            {
                if (this.sciScript.Selection.Length > 0)
                {
                    sciScript.Caret.Position = this.sciScript.Selection.Start;
                }
                if (this.sciScript.Selection.Length > 0)
                {
                    sciScript.Caret.Position = this.sciScript.Selection.Start;
                }
                ScintillaNET.SearchFlags searchFlags = ReadSearchFlags(model);
                sciScript.Selection.End = sciScript.Selection.Start = sciScript.Caret.Position;
                // FindAll collects every match before any edit, so each later range still holds
                // its position from before the replacements. Each range must be shifted by how
                // much the replacements before it grew the text.
                List<Range> rangeList = sciScript.FindReplace.FindAll(model.SearchText, searchFlags);
                if (rangeList.Count > 0)
                {
                    rangeList[0].Text = model.ReplaceTextEx;
                    for (int i = 1, iMax = rangeList.Count; i < iMax; ++i)
                    {
                        Range range = rangeList[i];
                        // The shift is (replaceLen - rangeList[0].Length) * i. If
                        // rangeList[0].Length reads 2 and the replacement is 5 bytes, match i = 2
                        // moves 6 positions right. The formula treats every match as having the
                        // length of the first.
                        int shortOffset = (replaceLen - rangeList[0].Length) * i;
                        range.Start = range.Start + shortOffset;
                        range.End = range.End + shortOffset;
                        range.Text = model.ReplaceTextEx;
                    }
                }
            }
            else
            {
                sciScript.FindReplace.ReplaceAll(0, sciScript.TextLength,
                    model.SearchText, model.ReplaceTextEx,
                    ReadSearchFlags(model));
            }
            // Highlights are cleared after either branch.
            sciScript.FindReplace.ClearAllHighlights();
        }
        /// <summary>
        /// Maps the two model options to Scintilla flags. Both on gives MatchCase | WholeWord. Both
        /// off gives 0, which is a case-insensitive substring search.
        /// </summary>
        private ScintillaNET.SearchFlags ReadSearchFlags(SearchModel model)
        {
            //匹配大小写
            ScintillaNET.SearchFlags result = (model.EnableDiffCase ? ScintillaNET.SearchFlags.MatchCase : 0);
            //全字匹配
            result |= (model.EnableAllWord ? ScintillaNET.SearchFlags.WholeWord : 0);
            return result;
        }
        /// <summary>
        /// Only the active document writes to the status bar, so views that are not active do not
        /// overwrite it. Line and column are converted from 0-based to 1-based.
        /// </summary>
        private void HandleCaretPositionChanged(object sender, EventArgs e)
        {
            DocumentViewModel vm = this.ViewModel;
            if (vm != null && vm.IsActive)
            {
                vm.ChangeRowColStatusInfo(sciScript.Caret.LineNumber + 1, this.sciScript.GetColumn(sciScript.Caret.Position) + 1);
            }
        }
        private void HandleGotoLine(object sender, GotoLineModel gotoLineModel)
        {
            try
            {
                int nLineIndex = gotoLineModel.Line - 1;
                if (nLineIndex >= this.sciScript.Lines.Count || nLineIndex < 0)
                {
                    return;
                }
                Line line = sciScript.Lines[nLineIndex];
                switch (gotoLineModel.Type)
                {
                    case EGotoLineType.SelectLine://选择整行
                        sciScript.Caret.Goto(line.StartPosition);
                        line.Select();
                        break;
                    case EGotoLineType.SelectWord://选中行指定长度
                        sciScript.Caret.Goto(line.StartPosition + gotoLineModel.Col - 1);
                        sciScript.Selection.Start = sciScript.Caret.Position;
                        sciScript.Selection.Length = gotoLineModel.Length;
                        break;
                    case EGotoLineType.GotoLine://只定位到行
                        sciScript.Caret.Goto(line.StartPosition);
                        break;
                    default:
                        sciScript.Selection.Start = sciScript.Caret.Position;
                        break;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Applies a font pushed by the view model without saving it, unlike ApplyFont.
        /// </summary>
        private void HandleChangeFont(object sender, System.Drawing.Font e)
        {
            SetFontType(e);
        }
        /// <summary>
        /// Reassigning LineNumVisible re-measures margin 0 for the new zoom; see ReadMarginWidth.
        /// </summary>
        private void HandleChangeZoomFactor(object sender, int e)
        {
            this.sciScript.ZoomFactor = e;
            LineNumVisible = CUserTacticIDEDesktop.Instance.ShowLineNum;
        }
        private void HandleChangeTabWidth(object sender, int e)
        {
            this.sciScript.Indentation.TabWidth = e;
        }
        /// <summary>
        /// Answers the view model through the event args, as HandleLineInfo does.
        /// </summary>
        private void HandleCurrentWord(object sender, CCurrentWordEventArgs e)
        {
            e.Word = GetCurrentWord();
        }
        #endregion

        /// <summary>
        /// 获取当前词汇
        /// </summary>
        /// <returns></returns>
        private string GetCurrentWord()
        {
            return sciScript.GetWordFromPosition(sciScript.Caret.Position);
        }
        #region [ ScintillaNET控件 事件处理 ]
        private void sciScript_ModifiedChanged(object sender, EventArgs e)
        {
        }

        private void sciScript_StyleNeeded(object sender, StyleNeededEventArgs e)
        {
        }

        /// <summary>
        /// Runs after the user picks a completion. It adjusts the inserted text and prepares the
        /// call tip for the chosen name. inputKey is the last dot-separated segment of the accepted
        /// entry, for example "Foo" for "obj.Foo".
        /// </summary>
        private void sciScript_AutoCompleteAccepted(object sender, AutoCompleteAcceptedEventArgs e)
        {
            Console.WriteLine("scintilla_AutoCompleteAccepted:{0}", e.Text);
            //获取触发CallTip的最后一个单词
            string inputKey = e.Text.Split('.').LastOrDefault();
            if (!string.IsNullOrEmpty(inputKey))
            {
                int _startPos = -1;
                int _wordCol = -1;
                int pos = e.WordStartPosition;
                Scintilla editor = sender as Scintilla;
                Line line = editor.Lines.FromPosition(pos);
                // When WordStartPosition lies before the end of its line, it is moved back by one
                // before the word list is read. At the line end it is used unchanged.
                if (pos < line.EndPosition)
                {
                    pos -= 1;
                }
                var wordList = sciScript.GetWordListFromMousePosition(pos, ref _startPos, ref _wordCol);
                if (wordList.Count > 0)//auto-completed word
                {
                    string word = wordList[wordList.Count - 1];
                    // The code inserts the text itself only when ShowComplete last set
                    // AutomaticLengthEntered to false (three or more characters typed). The
                    // word.Length typed characters are overwritten by the entry's first
                    // word.Length characters, the rest is inserted after them, and the caret goes
                    // to the end. For typed "ave" and entry "Average", "ave" becomes "Ave", "rage"
                    // follows and the caret ends 7 positions after the word start. e.Cancel stops
                    // a second insertion.
                    if (!editor.AutoComplete.AutomaticLengthEntered && e.Text.Length >= word.Length)
                    {
                        editor.Selection.Start = e.WordStartPosition - word.Length;
                        editor.Selection.End = e.WordStartPosition;

                        editor.Selection.Text = e.Text.Substring(0, word.Length);
                        editor.InsertText(e.WordStartPosition, e.Text.Substring(word.Length));
                        editor.Caret.Position = e.WordStartPosition - word.Length + e.Text.Length;
                        editor.Selection.Start = editor.Caret.Position;
                        editor.Selection.End = editor.Caret.Position;
                        e.Cancel = true;
                    }
                }
                // For a dotted chain, the last segment is swapped for the accepted name and the
                // lowercased path is tried first. "obj.Fo" accepted as "Foo" gives "obj.foo",
                // which matches the member declarations that AnalyzeStrategyRule merges into
                // m_DtDeclares. If that key is absent, the bare name is used.
                if (wordList.Count > 1)
                {
                    wordList.RemoveAt(wordList.Count - 1);
                    wordList.Add(inputKey);
                    string key = string.Join(".", wordList).ToLower();
                    if (m_DtDeclares.ContainsKey(key))
                    {
                        m_CallTipInfo.SetInfo(key, ReadFuncDeclare(key));
                        return;
                    }
                }
                m_CallTipInfo.SetInfo(inputKey, ReadFuncDeclare(inputKey));
            }
        }

        /// <summary>
        /// Reloads keyword set 1 on every focus, so user functions added since OnLoad are
        /// highlighted. The insight service refresh runs on a background task so the UI thread is
        /// not blocked.
        /// </summary>
        private void SciScript_GotFocus(object sender, EventArgs e)
        {
            string author = string.Empty;
            if (ViewModel != null
                && ViewModel.FuncModel != null
                && ViewModel.FuncModel.Author != null)
            {
                author = ViewModel.FuncModel.Author;
            }
            sciScript.Lexing.Keywords[1] = TBSchemaHelper.Instance.ReadUserFuncKeyWords(author);
            new Task(() =>
            {
                FuncInsightService.CheckRefreshData();
            })
            .Start();
        }

        /// <summary>
        /// char.IsLetterOrDigit also accepts non-Latin letters, so Chinese identifiers count as
        /// function-name characters.
        /// </summary>
        private bool IsFuncCodeAllowChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }
        /// <summary>
        /// Collects declarations for the lowercased name, first from the document table (locking
        /// the current m_DtDeclares instance) and then from the insight service. It returns one
        /// display string per declaration. Overloads are formatted only when more than one
        /// declaration is found and formatoverload is true; SciScript_TBEditorTipsChanged passes
        /// false.
        /// </summary>
        public List<string> ReadFuncDeclare(string funcname, bool formatoverload = true)
        {
            string key = funcname.ToLower();
            List<string> calltipList = new List<string>();
            List<TBFuncDeclare> tbfuncDeclareList = new List<TBFuncDeclare>();
            lock (m_DtDeclares)
            {
                if (m_DtDeclares.ContainsKey(key))
                {
                    tbfuncDeclareList.AddRange(m_DtDeclares[key]);
                }
            }
            tbfuncDeclareList.AddRange(FuncInsightService.ReadFuncDeclare(key));
            var format = (tbfuncDeclareList.Count > 1 && formatoverload);
            foreach (var item in tbfuncDeclareList)
            {
                calltipList.Add(item.ReadDeclareAndCommentary(format));
            }
            return calltipList;
        }
        /// <summary>
        /// Counts the commas between the end of the current line and the nearest '(' to their left,
        /// giving the index of the argument being typed. The scan covers the whole line, not just
        /// the text up to the caret. "f(a, b, " gives 2, "f(" gives 0, and a line with no '(' gives
        /// -1.
        /// </summary>
        private int GetCommaCount()
        {
            string l_lastLine = SciScript.Lines.Current.Text;
            int l_nDouhao = 0;
            int i = l_lastLine.Length - 1;
            for (; i >= 0; --i)
            {
                if (l_lastLine[i] == '(')
                {
                    break;
                }
                else if (l_lastLine[i] == ',')
                {
                    ++l_nDouhao;
                }
            }
            if (i < 0)
            {
                l_nDouhao = -1;
            }
            return l_nDouhao;
        }
        /// <summary>
        /// Decides which parameter of the call tip to highlight. LightStart -2 means the line has
        /// no '(' and tells ShowCallTips to hide the tip. Otherwise the tip is reset through
        /// SetInfo, and for n commas LightStart is moved past n commas in the tip text; it ends at
        /// -1 (no highlight) when the text has fewer. LightEnd is the next comma, or the ')' for
        /// the last parameter. ShowCallTips passes ByteLightStart and ByteLightEnd, not these
        /// indexes, to the editor.
        /// </summary>
        void SetLightPos()
        {
            int l_nDouhao = GetCommaCount();
            if (l_nDouhao < 0)
            {
                m_CallTipInfo.LightStart = -2;
                return;
            }
            m_CallTipInfo.SetInfo(m_CallTipInfo.Key, m_CallTipInfo.Text);
            if (l_nDouhao == 0)
            {
                return;
            }
            // Example: tip text "f(int a, int b)", LightStart 2 after SetInfo, one comma typed.
            // LightStart jumps to the comma at 7, then to 8. LightEnd finds no further comma and
            // takes the ')' at 14.
            if (m_CallTipInfo.LightStart >= 0)
            {
                for (; l_nDouhao > 0; --l_nDouhao)
                {
                    if (m_CallTipInfo.LightStart < 0)
                    {
                        break;
                    }
                    m_CallTipInfo.LightStart = m_CallTipInfo.Text.IndexOf(',', m_CallTipInfo.LightStart);
                    if (m_CallTipInfo.LightStart >= 0)
                    {
                        ++(m_CallTipInfo.LightStart);
                    }
                    else
                    {
                        m_CallTipInfo.LightStart = -1;
                        break;
                    }
                }
            }
            if (m_CallTipInfo.LightStart >= 0)
            {
                m_CallTipInfo.LightEnd = m_CallTipInfo.Text.IndexOf(',', m_CallTipInfo.LightStart);
                if (m_CallTipInfo.LightEnd < 0)
                {
                    m_CallTipInfo.LightEnd = m_CallTipInfo.Text.IndexOf(')', m_CallTipInfo.LightStart);
                }
            }
            m_CallTipInfo.RefreshByteLightPosition();
        }
        /// <summary>
        /// One call-tip state is shared by typing, the Up/Down keys and tip-arrow clicks; Key is
        /// the name the tip was last built for.
        /// </summary>
        private CCallTipInfo m_CallTipInfo = new CCallTipInfo();
        /// <summary>
        /// A reused overload buffer that ShowCallTips clears and refills before each display.
        /// </summary>
        ScintillaNET.OverloadList callList = new ScintillaNET.OverloadList();
        /// <summary>
        /// Reacts to each typed character using the words before the caret: GetWordListOnPointChar
        /// for '.', GetWordListFromMousePosition otherwise. If those words join to an empty string,
        /// all handling stops, including hiding the tip on ')'.
        /// </summary>
        private void sciScript_CharAdded(object sender, CharAddedEventArgs e)
        {
            ScintillaNET.Scintilla editor = sender as ScintillaNET.Scintilla;
            int _startPos = 0;
            int _wordCol = 0;
            var wordList = e.Ch == '.' ? sciScript.GetWordListOnPointChar(editor.CurrentPos - 1, ref _startPos, ref _wordCol) :
                sciScript.GetWordListFromMousePosition(editor.CurrentPos - 1, ref _startPos, ref _wordCol);
            string word = string.Join(".", wordList);
            Console.WriteLine("scintilla_CharAdded:{0}, {1}", word, e.Ch);
            if (word.Length == 0)
            {
                return;
            }
            switch (e.Ch)
            {
                case '(':
                    // Typing '(' after the same name as the last tip shows that tip again without
                    // a new lookup. Otherwise the dotted, lowercased name is kept only if the
                    // document declares it under that full key; if not, the last segment alone is
                    // used, so "obj.foo" falls back to "foo". Calling sciScript_TextChanged then
                    // computes the highlight and shows the tip.
                    if (m_CallTipInfo.Enable
                        && string.Compare(word, m_CallTipInfo.Key) == 0)
                    {
                        m_CallTipInfo.Visible = true;
                        sciScript_TextChanged(sender, e);
                    }
                    else
                    {
                        var key = word.ToLower();
                        var newList = ReadFuncDeclare(key);
                        if (m_DtDeclares.ContainsKey(key))
                        {
                            m_CallTipInfo.SetInfo(key, newList);
                        }
                        else
                        {
                            key = wordList.Last().ToLower();
                            m_CallTipInfo.SetInfo(key, ReadFuncDeclare(key));
                        }
                        if (m_CallTipInfo.Enable)
                        {
                            m_CallTipInfo.Visible = true;
                            sciScript_TextChanged(sender, e);
                        }
                    }
                    break;
                case ')':
                    // A closing ')' hides the tip and clears Visible, so later text changes do not
                    // show it again.
                    if (m_CallTipInfo.Enable)
                    {
                        m_CallTipInfo.Visible = false;
                        editor.CallTip.Hide();
                    }
                    break;
                // The trailing dot makes ShowComplete treat the text as a member prefix with
                // nothing typed after it.
                case '.':
                    ShowComplete(editor, word + ".");
                    break;
                case ' ':
                    break;
                default:
                    // Letters, digits and underscores refresh the list for the word typed so far.
                    // Other characters, such as operators, leave it alone.
                    if (IsFuncCodeAllowChar(e.Ch))
                    {
                        ShowComplete(editor, word);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the completion list for the typed word and shows it a moment later. A word
        /// starting with "data" is first cut to its member part. "Data12.Cl" (dot at index 6,
        /// digits before it) becomes "Cl" and "Data." becomes empty. "Datax.Cl" stays unchanged
        /// because x is not a digit. "Data[1].Cl" passes the bracket rule, which applies only when
        /// the dot is at index 7 or later.
        /// </summary>
        private void ShowComplete(ScintillaNET.Scintilla editor, string word)
        {
            //-------取得自动完成列表。
            if (word.StartsWith("data", StringComparison.CurrentCultureIgnoreCase))
            {
                int dotIndex = word.IndexOf('.');
                if (dotIndex > 3 && dotIndex < 7)
                {
                    //允许输入小数点的表达式只能是Data[一个表数字]。即[0..9]{0,3}。其它情况不允许输入点。
                    bool isok = true;
                    for (int i = 4; i < dotIndex; ++i)
                    {
                        if (!char.IsDigit(word[i]))
                        {
                            isok = false;
                            break;
                        }
                    }
                    if (isok)
                    {
                        word = word.Substring(dotIndex + 1);
                    }
                }
                else if (dotIndex > 3 && word[4] == '[' && word[dotIndex - 1] == ']')
                {
                    word = word.Substring(dotIndex + 1);
                }
            }
            var _alAutoCompleteList = ReadAutoCompleteList(word);
            var _nAutoCompleteListCount = _alAutoCompleteList.Count;
            if (_nAutoCompleteListCount > 0)
            {
                //-------用户填写的已经含点的字符串是否结束。只有用户完成填写一个完整的函数名后，才自动弹出函数说明窗口。
                int _nLastIndexOfDot = word.LastIndexOf('.');
                int lengthEntered = word.Length;
                if (_nLastIndexOfDot != -1)
                {
                    for (int i = 0; i < _nAutoCompleteListCount; ++i)
                    {
                        _alAutoCompleteList[i] = _alAutoCompleteList[i].Substring(_nLastIndexOfDot + 1);
                    }
                    lengthEntered -= _nLastIndexOfDot + 1;
                }

                //-------
                System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
                _timer.Interval = 10;
                _timer.Tag = editor;
                _timer.Tick += (obj, ev) =>
                {
                    // With nothing typed after the dot, the whole list is shown. With three or
                    // more characters, AutomaticLengthEntered is turned off, which makes
                    // sciScript_AutoCompleteAccepted do the insertion. With one or two characters,
                    // that count is passed as the entered length and the first entry is
                    // preselected.
                    if (lengthEntered == 0)
                    {
                        editor.AutoComplete.Show(_alAutoCompleteList);
                    }
                    else if (lengthEntered >= 3)
                    {
                        editor.AutoComplete.AutomaticLengthEntered = false;
                        editor.AutoComplete.Show(_alAutoCompleteList);
                    }
                    else
                    {
                        editor.AutoComplete.AutomaticLengthEntered = true;
                        editor.AutoComplete.Show(lengthEntered, _alAutoCompleteList);
                        editor.AutoComplete.SelectedIndex = 0;
                    }
                    _timer.Stop();
                    _timer.Enabled = false;
                    _timer.Dispose();
                };
                _timer.Start();
            }
        }
        /// <summary>
        /// Changes are ignored until Init sets m_Inited, so loading the document does not mark it
        /// modified. Afterwards each change updates the call tip, sets the modified flag and queues
        /// an analysis for the caret row and column.
        /// </summary>
        private void sciScript_TextChanged(object sender, EventArgs e)
        {
            if (!m_Inited)
            {
                return;
            }
            Console.WriteLine("scintilla_TextChanged");
            ShowCallTips(sender);
            ViewModel.SetModified(true);
            int nCurrentRow = sciScript.Caret.LineNumber;
            int nCurentCol = sciScript.GetColumn(sciScript.Caret.Position);
            this.HandleTextChanged(sciScript.Text, nCurrentRow, nCurentCol);
        }
        /// <summary>
        /// Without a highlighted parameter (LightStart below 0), only the overload start index is
        /// passed. Otherwise the list is shown at the caret with the byte highlight range.
        /// </summary>
        private void ShowOverload()
        {
            if (m_CallTipInfo.LightStart < 0)
            {
                sciScript.CallTip.ShowOverload(callList, m_CallTipInfo.OverloadStartIndex);
            }
            else
            {
                sciScript.CallTip.ShowOverload(callList, sciScript.Caret.Position, m_CallTipInfo.OverloadStartIndex, m_CallTipInfo.ByteLightStart, m_CallTipInfo.ByteLightEnd);
            }
        }
        /// <summary>
        /// Does nothing unless the tip is enabled and marked visible. The highlight is computed
        /// first; -2 (no '(' on the line) hides the tip and clears Visible, so it stays hidden
        /// until '(' is typed again.
        /// </summary>
        private void ShowCallTips(object sender)
        {
            if (m_CallTipInfo.Enable && m_CallTipInfo.Visible)
            {
                SetLightPos();
                ScintillaNET.Scintilla editor = sender as ScintillaNET.Scintilla;
                if (m_CallTipInfo.LightStart == -2)
                {
                    m_CallTipInfo.Visible = false;
                    editor.CallTip.Hide();
                    return;
                }
                m_CallTipInfo.Visible = true;
                if (m_CallTipInfo.IsOverload)
                {
                    callList.Clear();
                    callList.AddRange(m_CallTipInfo.OverloadList);
                    ShowOverload();
                }
                else
                {
                    if (m_CallTipInfo.LightStart < 0)
                    {
                        editor.CallTip.Show(m_CallTipInfo.Text);
                    }
                    else
                    {
                        editor.CallTip.Show(m_CallTipInfo.Text, m_CallTipInfo.ByteLightStart, m_CallTipInfo.ByteLightEnd);
                    }
                }
            }
        }

        /// <summary>
        /// Names offered for completion after Begin. The background analysis replaces the whole
        /// list; it is never edited in place.
        /// </summary>
        private List<string> m_ParamList = new List<string>();
        /// <summary>
        /// Maps a lowercased name to the declarations found in the document, member keys included.
        /// It is also replaced as a whole, so ReadFuncDeclare locks whichever instance it currently
        /// reads.
        /// </summary>
        private Dictionary<string, List<TBFuncDeclare>> m_DtDeclares = new Dictionary<string, List<TBFuncDeclare>>();
        /// <summary>
        /// Maps a lowercased name to declaration descriptions and 1-based positions, used by hover
        /// tips and go-to-declaration. Unlike the two fields above, this instance is kept and
        /// refilled under a lock on itself.
        /// </summary>
        private Dictionary<string, List<TBGotoDelcareInfo>> ParamAndFuncDic = new Dictionary<string, List<TBGotoDelcareInfo>>();
        /// <summary>
        /// Raw output of AnalyzeStrategyText: the declared variables, plain declarations keyed by
        /// lowercased name, and member declarations keyed by prefix, a dot and the name.
        /// </summary>
        private class TBStrategyDeclareInfo
        {
            public List<TacticService.TBVarDeclareInfo> ParamList { get; set; }
            public Dictionary<string, List<TBFuncDeclare>> Declares { get; set; }
            public Dictionary<string, List<TBFuncDeclare>> MemberFuncDeclares { get; set; }

            public TBStrategyDeclareInfo()
            {
                ParamList = new List<TacticService.TBVarDeclareInfo>();
                Declares = new Dictionary<string, List<TBFuncDeclare>>();
                MemberFuncDeclares = new Dictionary<string, List<TBFuncDeclare>>();
            }
        }
        /// <summary>
        /// The lookup form built by AnalyzeStrategyRule. The constructor leaves Declares unset;
        /// AnalyzeStrategyRule sets it to the Declares dictionary of its input.
        /// </summary>
        private class TBStrategyRuleCache
        {
            /// <summary>
            /// 策略规则下声明的参数列表
            /// </summary>
            public List<string> ParamList { get; set; }
            /// <summary>
            /// 策略规则下声明的参数与函数,如Open,Show,Close等标准函数，以及事件sb_TimerStart等。
            /// Key:名称. Value:声明描述与行列
            /// </summary>
            public Dictionary<string,List<TBGotoDelcareInfo>> ParamAndFuncDic { get; set; }
            /// <summary>
            /// 可以被调用的函数.如策略文件m_ParamList，m_DtDeclares
            /// </summary>
            public Dictionary<string, List<TBFuncDeclare>> Declares { get; set; }
            public TBStrategyRuleCache()
            {
                ParamList = new List<string>();
                ParamAndFuncDic = new Dictionary<string, List<TBGotoDelcareInfo>>();
            }
        }
        /// <summary>
        /// Row and Col are 1-based when known. SciScript_TBEditorGotoDeclare treats -1 in either
        /// one as an unknown position.
        /// </summary>
        public class TBGotoDelcareInfo
        {
            public string Desc { get; set; }
            public int Row { get; set; }
            public int Col { get; set; }
        }
        /// <summary>
        /// Empty or whitespace-only text clears the completion names and declarations at once,
        /// leaving ParamAndFuncDic as it is. Otherwise the analysis runs on a background task.
        /// m_geting lets only one run at a time, so a change made during a run is skipped until a
        /// later change.
        /// </summary>
        private void HandleTextChanged(string strText, int currentRow, int currentCol)
        {
            if (string.IsNullOrWhiteSpace(strText))
            {
                m_ParamList = new List<string>();
                m_DtDeclares = new Dictionary<string, List<TBFuncDeclare>>();
                return;
            }
            if (m_geting)
            {
                return;
            }
            m_geting = true;
            new Task(() =>
            {
                try
                {
                    var strategyDeclareInfo = AnalyzeStrategyText(strText, currentRow, currentRow);
                    var tbRuleCache = AnalyzeStrategyRule(strategyDeclareInfo);
                    // Results are swapped in by reference, so readers see either the old table or
                    // the new one. ParamAndFuncDic is refilled under its lock because hover and
                    // go-to code lock it while reading.
                    this.m_ParamList = tbRuleCache.ParamList;
                    this.m_DtDeclares = tbRuleCache.Declares;
                    lock (ParamAndFuncDic)
                    {
                        ParamAndFuncDic.Clear();
                        foreach (var item in tbRuleCache.ParamAndFuncDic)
                        {
                            this.ParamAndFuncDic.Add(item.Key, item.Value);
                        }
                    }
                }
                catch (Exception exp)
                {
                    // A failed analysis is logged and the previous tables stay in place.
                    Log.Logger.Error("DocumentUC.HandleTextChanged 发生异常:", exp);
                }
                finally
                {
                    // Clearing the flag in finally makes sure a failure cannot block every later
                    // analysis.
                    m_geting = false;
                }
            })
            .Start();
        }
        /// <summary>
        /// 分析当前文件内容，把文件声明的变量和函数分门别类地进行存储
        /// </summary>
        /// <param name="doctext">文件内容</param>
        /// <param name="nRow">分析文件的期望停止行</param>
        /// <param name="nCol">分析文件期望终止列</param>
        private TBStrategyDeclareInfo AnalyzeStrategyText(string doctext, int nRow, int nCol)
        {
            // TacticService parses the text for the function's author and fills the three lists,
            // so ViewModel.FuncModel must be set. Each declaration becomes a TBFuncDeclare keyed
            // by its lowercased name; repeated names, such as overloads, are added to the same
            // list.
            TBStrategyDeclareInfo result = new TBStrategyDeclareInfo();
            List<TacticService.TBVarDeclareInfo> paramList = result.ParamList;
            Dictionary<string, List<TBFuncDeclare>> dic_Declares = result.Declares;
            Dictionary<string, List<TBFuncDeclare>> dic_MemberFuncDeclares = result.MemberFuncDeclares;

            List<TacticService.TBMemberFuncDeclares> memberFuncDelcaresList = new List<TacticService.TBMemberFuncDeclares>();
            List<CNativeStrategyDeclare> varDeclaresList = new List<CNativeStrategyDeclare>();
            TacticService.Instance.GetUserDeclareVarsName(ViewModel.FuncModel.Author, doctext, paramList, memberFuncDelcaresList, varDeclaresList, nRow, nCol);
            foreach (var item in varDeclaresList)
            {
                var declare = new TBFuncDeclare(item, this.ViewModel.FuncModel.Author, ETBDeclareMode.TBDeclareMode_Doc);
                declare.DocRow = item.declarePos.nCursorRow;
                declare.DocCol = item.declarePos.nCursorColumn;
                var key = declare.FuncName.ToLower();
                if (!dic_Declares.ContainsKey(key))
                {
                    dic_Declares.Add(key, new List<TBFuncDeclare> { declare });
                }
                else
                {
                    dic_Declares[key].Add(declare);
                }
            }
            foreach (var item in memberFuncDelcaresList)
            {
                foreach (var dcl in item.MemberFuncDeclareList)
                {
                    var declare = new TBFuncDeclare(dcl, this.ViewModel.FuncModel.Author, ETBDeclareMode.TBDeclareMode_Doc);
                    declare.DocRow = dcl.declarePos.nCursorRow;
                    declare.DocCol = dcl.declarePos.nCursorColumn;
                    // Member keys are the lowercased prefix, a dot and the function name as
                    // returned. AnalyzeStrategyRule lowercases the whole key when it merges them.
                    var key = item.Pre.ToLower() + "." + declare.FuncName;
                    if (!dic_MemberFuncDeclares.ContainsKey(key))
                    {
                        dic_MemberFuncDeclares.Add(key, new List<TBFuncDeclare>() { declare });
                    }
                    else
                    {
                        dic_MemberFuncDeclares[key].Add(declare);
                    }
                }
            }
            return result;
        }

        private TBStrategyRuleCache AnalyzeStrategyRule(TBStrategyDeclareInfo strategyDeclareInfo)
        {
            // result.Declares is the same dictionary as the input's Declares, so merging member
            // declarations below also changes strategyDeclareInfo.
            TBStrategyRuleCache result = new TBStrategyRuleCache()
            {
                Declares = strategyDeclareInfo.Declares
            };
            List<TacticService.TBVarDeclareInfo> paramList = strategyDeclareInfo.ParamList;
            Dictionary<string, List<TBFuncDeclare>> dic_Declares = strategyDeclareInfo.Declares;
            Dictionary<string, List<TBFuncDeclare>> dic_MemberFuncDeclares = strategyDeclareInfo.MemberFuncDeclares;

            List<string> varNameList = result.ParamList;
            Dictionary<string, List<TBGotoDelcareInfo>> paramAndFuncDic = result.ParamAndFuncDic;
            // Each variable adds a completion name and one description, "TName Name", with its
            // notes on a new line when present. For a repeated name only the first description is
            // kept.
            foreach (var item in paramList)
            {
                varNameList.Add(item.Name);
                var delcaredesc = new List<TBGotoDelcareInfo>();
                if (string.IsNullOrEmpty(item.Notes))
                {
                    delcaredesc.Add(new TBGotoDelcareInfo { Desc = string.Format("{0} {1}", item.TName, item.Name), Row = item.Row, Col = item.Col });
                }
                else
                {
                    delcaredesc.Add(new TBGotoDelcareInfo { Desc = string.Format("{0} {1}{2}{3}", item.TName, item.Name, Environment.NewLine, item.Notes), Row = item.Row, Col = item.Col });
                }
                var key = item.Name.ToLower();
                if (!paramAndFuncDic.ContainsKey(key))
                {
                    paramAndFuncDic.Add(key, delcaredesc);
                }
            }
            // Each plain declaration adds its name once, spelled as in its first entry. It appends
            // one description per overload under its key, even when a variable with the same name
            // already holds that key.
            foreach (var item in dic_Declares)
            {
                varNameList.Add(item.Value.First().FuncName);
                List<TBGotoDelcareInfo> delcaredesc;
                if (paramAndFuncDic.ContainsKey(item.Key))
                {
                    delcaredesc = paramAndFuncDic[item.Key];
                }
                else
                {
                    delcaredesc = new List<TBGotoDelcareInfo>();
                    if (!paramAndFuncDic.ContainsKey(item.Key))
                    {
                        paramAndFuncDic.Add(item.Key, delcaredesc);
                    }
                }
                foreach (var declare in item.Value)
                {
                    delcaredesc.Add(new TBGotoDelcareInfo { Desc = declare.ReadDeclareAndCommentary(false), Row = declare.DocRow, Col = declare.DocCol });
                }
            }
            // Member declarations are offered by their full dotted key and merged into Declares
            // under the lowercased key, appending when the key exists. This is how "obj.foo"
            // lookups in sciScript_CharAdded and sciScript_AutoCompleteAccepted find them.
            foreach (var item in dic_MemberFuncDeclares)
            {
                varNameList.Add(item.Key);
                var key = item.Key.ToLower();
                if (!dic_Declares.ContainsKey(key))
                {
                    dic_Declares.Add(key, item.Value);
                }
                else
                {
                    dic_Declares[key].AddRange(item.Value);
                }
                List<TBGotoDelcareInfo> delcaredesc;
                if (paramAndFuncDic.ContainsKey(key))
                {
                    delcaredesc = paramAndFuncDic[key];
                }
                else
                {
                    delcaredesc = new List<TBGotoDelcareInfo>();
                    if (!paramAndFuncDic.ContainsKey(key))
                    {
                        paramAndFuncDic.Add(key, delcaredesc);
                    }
                }
                foreach (var declare in item.Value)
                {
                    delcaredesc.Add(new TBGotoDelcareInfo { Desc = declare.ReadDeclareAndCommentary(false), Row = declare.DocRow, Col = declare.DocCol });
                }
            }
            return result;
        }

        #region 输入按键处理
        /// <summary>
        /// With Ctrl as the only modifier, D, B, L, U, J and S run their actions and mark the key
        /// handled. C and X put CRLF-normalized text on the clipboard but leave the key unhandled.
        /// With no modifier, Up and Down cycle overloads only while an overload call tip is open,
        /// and otherwise leave the key to the editor. F3 repeats the last FindNext.
        /// </summary>
        private void sciScript_KeyDown(object sender, KeyEventArgs e)
        {
            Console.WriteLine("scintilla_KeyDown: Handled:{0}, KeyCode:{1}, KeyData:{2}, KeyValue:{3}, Modifiers:{4}, Shift:{5}, SuppressKeyPress:{6}, Alt:{7}, Control:{8}",
                e.Handled, e.KeyCode, e.KeyData, e.KeyValue, e.Modifiers, e.Shift, e.SuppressKeyPress, e.Alt, e.Control); if (e.Modifiers == Keys.Control)
            {
                if (e.KeyCode == Keys.D)//行复制
                {
                    OnAddLine();
                    e.Handled = true;
                    return;
                }
                else if (e.KeyCode == Keys.B)//批量注释
                {
                    OnBatchCommentary();
                    e.Handled = true;
                    return;
                }
                else if (e.KeyCode == Keys.L)//单行注释
                {
                    OnAddLineCommentary();
                    e.Handled = true;
                    return;
                }
                else if (e.KeyCode == Keys.U)//取消单行注释
                {
                    OnDelLineCommentary();
                    e.Handled = true;
                    return;
                }
                else if (e.KeyCode == Keys.J)
                {
                    HandleAutoFinished(this, EventArgs.Empty);
                    e.Handled = true;
                    return;
                }
                else if (e.KeyCode == Keys.S)
                {
                    HandleSave();
                    e.Handled = true;
                    return;
                }
                //普通的复制，剪切.
                else if (e.KeyCode == Keys.C)//复制
                {
                    // Handled stays false for Copy and Cut, unlike the shortcuts above.
                    Copy();
                    return;
                }
                else if (e.KeyCode == Keys.X)//剪切
                {
                    Cut();
                    return;
                }
            }
            else if (e.Modifiers == 0)
            {
                if (e.KeyCode == Keys.Up)//上一个重载
                {
                    // Up/Down are taken over only while the editor's call tip is active and has
                    // overloads.
                    if (sciScript.CallTip.IsActive && m_CallTipInfo.IsOverload)
                    {
                        m_CallTipInfo.ReadPreOverloadIndex();
                        ShowCallTips(sciScript);
                        e.Handled = true;
                    }
                    return;
                }
                else if (e.KeyCode == Keys.Down)//下一个重载
                {
                    if (sciScript.CallTip.IsActive && m_CallTipInfo.IsOverload)
                    {
                        m_CallTipInfo.ReadNextOverloadIndex();
                        ShowCallTips(sciScript);
                        e.Handled = true;
                    }
                    return;
                }
                else if (e.KeyCode == Keys.F3 && findModel != null)//查找下一个
                {
                    HandleFindNext(findModel, EventArgs.Empty);
                    return;
                }
            }
        }
        /// <summary>
        /// The editor text is copied into the view model first, when the function model is marked
        /// modified, so the save command stores what is on screen.
        /// </summary>
        private void HandleSave()
        {
            UpdateDocContent();
            ServiceLocator.Current.GetInstance<TacticViewModel>().SaveCommand.Execute(null);
        }
        /// <summary>
        /// 行复制
        /// </summary>
        private void OnAddLine()
        {
            if (sciScript.IsReadOnly)//编辑器不能被编修！
            {
                return;
            }
            // Duplicates the caret line. On the last line, which has no line break, "abc" becomes
            // "abc", NewLine, "abc". A line ending in NewLine gets a copy without the break
            // appended. A line ending only in '\n' is rebuilt as copy, NewLine, copy. Any other
            // line is left as it is.
            if (sciScript.Caret.LineNumber != -1)
            {
                int oldCaretPosition = sciScript.Caret.Position;
                int oldSelectionLength = sciScript.Selection.Length;
                Line curLine = sciScript.Lines[sciScript.Caret.LineNumber];
                if (sciScript.Caret.LineNumber + 1 == sciScript.Lines.Count)
                {
                    curLine.Text = string.Format("{0}{1}{0}", curLine.Text, Environment.NewLine);
                }
                else
                {
                    string tmpStr = curLine.Text;
                    if (tmpStr.EndsWith(Environment.NewLine))
                    {
                        tmpStr = tmpStr.Substring(0, tmpStr.Length - Environment.NewLine.Length);
                        curLine.Text = string.Format("{0}{1}", curLine.Text, tmpStr);
                    }
                    else if (!string.IsNullOrEmpty(tmpStr) && tmpStr.Last() == '\n')
                    {
                        tmpStr = tmpStr.Substring(0, tmpStr.Length - 1);
                        curLine.Text = string.Format("{0}{1}{2}", tmpStr, Environment.NewLine, tmpStr);
                    }
                }
                // With a selection, the caret moves to the end of the line and the selection
                // collapses there. Without one, the caret returns to its old position.
                if (oldSelectionLength > 0)
                {
                    sciScript.Caret.Position = curLine.EndPosition;
                    sciScript.Selection.Start = curLine.EndPosition;
                }
                else
                {
                    sciScript.Caret.Position = oldCaretPosition;
                    sciScript.Selection.Start = oldCaretPosition;
                }

            }
        }
        /// <summary>
        /// 块注释
        /// </summary>
        private void OnBatchCommentary()
        {
            if (sciScript.Selection.Length == 0)
            {
                if (sciScript.Caret.LineNumber != -1)
                {
                    Line curLine = sciScript.Lines[sciScript.Caret.LineNumber];
                    if (sciScript.Caret.LineNumber + 1 == sciScript.Lines.Count)
                    {
                        curLine.Text = string.Format("/*{0}{1}*/{1}", curLine.Text, Environment.NewLine);
                        int position = curLine.Next.Next.StartPosition;
                        sciScript.Caret.Position = position;
                        sciScript.Selection.Start = position;
                    }
                    else
                    {
                        curLine.Text = string.Format("/*{0}*/", curLine.Text);
                        int position = curLine.Next.Next.StartPosition;
                        sciScript.Caret.Position = position;
                        sciScript.Selection.Start = position;
                    }
                }
            }
            else
            {
                HandleBlockComment(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 单行注释
        /// </summary>
        private void OnAddLineCommentary()
        {
            HandleLineComment(this, EventArgs.Empty);
        }
        /// <summary>
        /// 取消单行注释
        /// </summary>
        private void OnDelLineCommentary()
        {
            HandleUnLineComment(this, EventArgs.Empty);
        }
        #endregion

        #endregion

        #region [文件编辑处理 复制、剪切、粘贴、撤销、查找、替换 等]
        private void sciScript_Paint(object sender, PaintEventArgs e)
        {

        }
        #endregion

        #region  public方法 初始化编辑器，释放编辑器，
        /// <summary>
        /// 初始化编辑器内容
        /// </summary>
        /// <param name="src"></param>
        public void Init(string src)
        {
            // Assigning DocText loads the text and starts the first analysis through the last
            // line. This happens before m_Inited is set, so sciScript_TextChanged ignores it.
            // Read-only comes from the function model, and ManualClose removes the editor events
            // subscribed here.
            DocText = src;
            sciScript.IsReadOnly = ViewModel.FuncModel.IsReadOnly;
            sciScript.Modified = false;
            sciScript.LineWrapping.IndentMode = ScintillaNET.LineWrappingIndentMode.Indent;
            sciScript.LineWrapping.IndentSize = 1;
            sciScript.GotFocus += SciScript_GotFocus;
            sciScript.ZoomFactorChanged += SciScript_ZoomFactorChanged;
            sciScript.CallTipClick += SciScript_CallTipClick;
            sciScript.TBEditorTipsChanged += SciScript_TBEditorTipsChanged;
            sciScript.TBEditorGotoDeclare += SciScript_TBEditorGotoDeclare;
            LineNumVisible = CUserTacticIDEDesktop.Instance.ShowLineNum;
            WordspaceVisible = CUserTacticIDEDesktop.Instance.ShowWordSpace;
            m_Inited = true;
        }
        /// <summary>
        /// 转移视图时用于释放资源
        /// </summary>
        public void ManualClose()
        {
            // Removes the subscriptions made in OnLoad and Init and lets the view model release
            // its own resources. The declaration tables are cleared only when a view model exists.
            sciScript.NativeInterface.UpdateUI -= NativeInterface_UpdateUI;
            sciScript.GotFocus -= SciScript_GotFocus;
            sciScript.ZoomFactorChanged -= SciScript_ZoomFactorChanged;
            sciScript.CallTipClick -= SciScript_CallTipClick;
            sciScript.TBEditorTipsChanged -= SciScript_TBEditorTipsChanged;
            sciScript.TBEditorGotoDeclare -= SciScript_TBEditorGotoDeclare;
            if (ViewModel != null)
            {
                ViewModel.Font -= HandleFont;
                ViewModel.ZoomIn -= HandleZoomIn;
                ViewModel.ZoomOut -= HandleZoomOut;
                ViewModel.LineInfo -= HandleLineInfo;
                ViewModel.DeleteText -= HandleDeleteText;
                ViewModel.TextCapitalize -= HandleTextCapitalize;
                ViewModel.TextLowerCase -= HandleTextLowerCase;
                ViewModel.BlockComment -= HandleBlockComment;
                ViewModel.LineComment -= HandleLineComment;
                ViewModel.UnLineComment -= HandleUnLineComment;
                ViewModel.AutoFinished -= HandleAutoFinished;
                ViewModel.GrammarHints -= HandleGrammarHints;
                ViewModel.SelectAll -= HandleSelectAll;
                ViewModel.SearchNext -= HandleSearchNext;
                ViewModel.ReplaceSingle -= HandleReplaceSingle;
                ViewModel.ReplaceAll -= HandleReplaceAll;
                ViewModel.FindPre -= HandleFindPre;
                ViewModel.FindNext -= HandleFindNext;
                ViewModel.RefreshRowColStatusInfo -= HandleCaretPositionChanged;
                ViewModel.GotoLine -= HandleGotoLine;
                ViewModel.ChangeFont -= HandleChangeFont;
                ViewModel.ChangeZoomFactor -= HandleChangeZoomFactor;
                ViewModel.ChangeTabWidth -= HandleChangeTabWidth;
                ViewModel.CurrentWord -= HandleCurrentWord;

                ViewModel.ManualClose();

                m_ParamList.Clear();
                m_DtDeclares.Clear();
                ParamAndFuncDic.Clear();
            }
        }

        void SciScript_TBEditorGotoDeclare(object sender, TBEditorGotoDeclareEventArgs e)
        {
            var count = e.WordList.Count;
            var key = e.WordList[count - 1].ToLower();
            lock (this.ParamAndFuncDic)
            {
                if (this.ParamAndFuncDic.ContainsKey(key))
                {
                    var Desc = this.ParamAndFuncDic[key][0];
                    if (Desc.Row == -1 || Desc.Col == -1)
                    {
                        return;
                    }
                    Line line = sciScript.Lines[Desc.Row - 1];
                    sciScript.Caret.Goto(line.StartPosition + Desc.Col - 1);
                    sciScript.Selection.Start = sciScript.Caret.Position;
                    sciScript.Selection.Length = key.Length;
                    return;
                }
            }
            TBFuncDeclare tbfuncDeclare;
            // For names the document does not declare, the insight service decides whether the
            // function's source may be opened. Empty or hidden source opens help, a failed
            // password check stops, and otherwise IDocumentService creates a document for the
            // function. Built-ins that cannot be opened go to their help entry.
            if (this.FuncInsightService.ReadMayOpenFuncDeclare(key, this.ViewModel.FuncModel.Author, out tbfuncDeclare))
            {
                var func = _TacticManagerService.ReadFunc(tbfuncDeclare.Author, key);
                if (func == null)
                {
                    return;
                }
                if (func.IsSrcCodeEmpty || func.IsSrcCodeInvisible)
                {
                    _TacticManagerService.ExportHelpUri();
                    return;
                }
                //策略公式源码加密处理。
                var tacticViewModel = ServiceLocator.Current.GetInstance<TacticViewModel>();
                if (!tacticViewModel.CheckTacticPwd(func))
                {
                    return;
                }
                var service = ServiceLocator.Current.GetInstance<IDocumentService>();
                service.CreateTacticDocument(func);
            }
            else
            {
                var FuncDeclareList = this.FuncInsightService.ReadFuncDeclare(key);
                if (FuncDeclareList.Count > 0)//无源码的定位到内置帮助
                {
                    _TacticManagerService.ExportHelpFuncUri(FuncDeclareList[0].FuncName);
                }
            }
        }
        /// <summary>
        /// Fills the hover tip, trying sources in order: event-function declarations, then
        /// ReadFuncDeclare without overload formatting, then a fresh analysis at the hovered
        /// position. From that analysis, more than one declaration is shown as formatted overloads.
        /// Otherwise the ParamAndFuncDic descriptions are shown, which cover a single declaration
        /// too, since AnalyzeStrategyRule stores every declaration there. That entry is copied into
        /// the shared dictionary so go-to-declaration can use it.
        /// </summary>
        private void SciScript_TBEditorTipsChanged(object sender, TBEditorTipsChangedEventArgs e)
        {
            string key = e.Word.ToLower();
            if (TBSchemaHelper.Instance.EventFuncDeclares.ContainsKey(key))
            {
                e.TipsList.Add(TBSchemaHelper.Instance.EventFuncDeclares[key]);
                e.IsShow = true;
                return;
            }
            List<string> delcareList = ReadFuncDeclare(e.Word, false);
            if (delcareList.Count > 0)
            {
                e.TipsList = delcareList;
                e.IsShow = true;
                return;
            }
            // Row and column are the 0-based line and column of the hovered position.
            var range = sciScript.GetRange(e.Position, e.Position);
            int nRow = range.StartingLine.Number;
            int nCol = sciScript.GetColumn(e.Position);

            //refresh for declares
            //暂时只解析当前光标的单词
            var strategyDeclareInfo = AnalyzeStrategyText(string.Empty, nRow, nCol);
            var ruleCache = AnalyzeStrategyRule(strategyDeclareInfo);

            key = e.Word.ToLower();
            List<TBFuncDeclare> tbfuncDeclareList = new List<TBFuncDeclare>();
            {
                if (ruleCache.Declares.ContainsKey(key))
                {
                    tbfuncDeclareList.AddRange(ruleCache.Declares[key]);
                }
            }
            tbfuncDeclareList.AddRange(FuncInsightService.ReadFuncDeclare(key));
            if (tbfuncDeclareList.Count > 1)
            {
                foreach (var item in tbfuncDeclareList)
                {
                    e.TipsList.Add(item.ReadDeclareAndCommentary(true));
                }
                e.IsShow = true;
                return;
            }
            if (ruleCache.ParamAndFuncDic.ContainsKey(key))
            {
                foreach (var item in ruleCache.ParamAndFuncDic[key])
                {
                    e.TipsList.Add(item.Desc);
                }
                lock (this.ParamAndFuncDic)
                {
                    this.ParamAndFuncDic[key] = ruleCache.ParamAndFuncDic[key];
                }
                e.IsShow = true;
            }
        }

        /// <summary>
        /// The clicked arrow selects the previous or next overload. The highlight is then
        /// recomputed and written both to the event args and to the editor's call tip.
        /// </summary>
        private void SciScript_CallTipClick(object sender, CallTipClickEventArgs e)
        {
            if (e.CallTipArrow == ScintillaNET.CallTipArrow.Down)
            {
                m_CallTipInfo.ReadNextOverloadIndex();
            }
            else if (e.CallTipArrow == ScintillaNET.CallTipArrow.Up)
            {
                m_CallTipInfo.ReadPreOverloadIndex();
            }
            SetLightPos();
            e.HighlightEnd = m_CallTipInfo.ByteLightEnd;
            e.HighlightStart = m_CallTipInfo.ByteLightStart;
            sciScript.CallTip.HighlightEnd = e.HighlightEnd;
            sciScript.CallTip.HighlightStart = e.HighlightStart;
        }

        /// <summary>
        /// Saves only a real change. The settings object is the shared singleton, so a view whose
        /// zoom already equals the stored value skips saving. After a save, the margin is
        /// re-measured and TacticViewModel is asked to refresh the zoom of the other documents.
        /// </summary>
        void SciScript_ZoomFactorChanged(object sender, EventArgs e)
        {
            if (m_IDEUserDesktop.ZoomFactor != sciScript.ZoomFactor)
            {
                //缩放因子发生变化，需要更新lc 的cfg
                m_IDEUserDesktop.ZoomFactorChanged = true;
                m_IDEUserDesktop.ZoomFactor = sciScript.ZoomFactor;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
                LineNumVisible = CUserTacticIDEDesktop.Instance.ShowLineNum;
                ServiceLocator.Current.GetInstance<TacticViewModel>().RefreshOtherZoomFactors();
            }
        }


        /// <summary>
        /// Copies the editor text into the view model only when the function model is marked
        /// modified; otherwise the stored content is kept.
        /// </summary>
        public void UpdateDocContent()
        {
            if (!ViewModel.FuncModel.IsModified)
            {
                return;
            }
            ViewModel.DocumentContent = DocText;
        }
        //flag 
        private bool linenumvisible = false;
        /// <summary>
        /// True while a background analysis runs; see HandleTextChanged.
        /// </summary>
        private bool m_geting = false;
        /// <summary>
        /// Set at the end of Init; sciScript_TextChanged ignores changes until then.
        /// </summary>
        private bool m_Inited = false;
        /// <summary>
        /// Showing sets margin 0 to the width from ReadMarginWidth, and hiding sets it to 0. After
        /// font or zoom changes, other code assigns the current preference again only to re-measure
        /// the margin.
        /// </summary>
        public bool LineNumVisible
        {
            get { return linenumvisible; }
            set
            {
                linenumvisible = value;
                if (value)
                {
                    sciScript.Margins[0].Width = ReadMarginWidth();
                }
                else
                {
                    sciScript.Margins[0].Width = 0;
                }
            }
        }
        /// <summary>
        /// Measures "9999" in the line-number style, so four digits fit, and never returns less
        /// than DefaultMarginWidth. A measured 28 gives 33 and a measured 40 gives 40. A zoom
        /// factor of 0 or below skips measuring and gives 33.
        /// </summary>
        private int ReadMarginWidth()
        {
            if (sciScript.ZoomFactor > 0)
            {
                int count = sciScript.Styles.LineNumber.GetTextWidth("9999");
                if (count < DefaultMarginWidth)
                {
                    return DefaultMarginWidth;
                }
                return count;
            }
            return DefaultMarginWidth;
        }
        private const int DefaultMarginWidth = 33;
        private bool wordspacevisible = false;
        /// <summary>
        /// Switches whitespace markers on or off. Init sets it from ShowWordSpace in the desktop
        /// settings.
        /// </summary>
        public bool WordspaceVisible
        {
            get { return wordspacevisible; }
            set
            {
                wordspacevisible = value;
                if (value)
                {
                    sciScript.Whitespace.Mode = WhitespaceMode.VisibleAlways;
                }
                else
                {
                    sciScript.Whitespace.Mode = WhitespaceMode.Invisible;
                }
            }
        }
        /// <summary>
        /// Undo, Redo and Paste do nothing on a read-only editor. Copy still works there.
        /// </summary>
        public void Undo()
        {
            if (sciScript.IsReadOnly)
            {
                return;
            }
            sciScript.UndoRedo.Undo();
        }

        public void Redo()
        {
            if (sciScript.IsReadOnly)
            {
                return;
            }
            sciScript.UndoRedo.Redo();
        }

        public void Paste()
        {
            if (sciScript.IsReadOnly)
            {
                return;
            }
            sciScript.Clipboard.Paste();
        }
        /// <summary>
        /// The selection is read, with line breaks normalized, before the editor cuts it. It is
        /// then written to the clipboard again, replacing what the editor put there. SetDataObject
        /// with copy true keeps the data after the application exits, and retries 5 times, 200 ms
        /// apart, when the clipboard is busy.
        /// </summary>
        public void Cut()
        {
            if (sciScript.IsReadOnly)
            {
                return;
            }
            var text = ReadSelection();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            sciScript.Clipboard.Cut();
            System.Windows.Forms.Clipboard.SetDataObject(text, true, 5, 200);
        }
        public void Copy()
        {
            var text = ReadSelection();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            System.Windows.Forms.Clipboard.SetDataObject(text, true, 5, 200);
        }
        /// <summary>
        /// Turns every bare '\n' into "\r\n" and leaves existing "\r\n" as is. lastChar starts as a
        /// space so a leading '\n' is fixed too; "a\nb\r\nc" becomes "a\r\nb\r\nc". The builder
        /// reserves twice the length, the size when every character is '\n'.
        /// </summary>
        private string ReadSelection()
        {
            if (sciScript.Selection.Length > 0)
            {
                string oldText = sciScript.Selection.Text;
                StringBuilder builder = new StringBuilder(oldText.Length * 2);
                char lastChar = ' ';
                foreach (var item in oldText)
                {
                    if (item == '\n')
                    {
                        if (lastChar != '\r')
                        {
                            builder.Append('\r').Append(item);
                        }
                        else
                        {
                            builder.Append(item);
                        }
                    }
                    else
                    {
                        builder.Append(item);
                    }
                    lastChar = item;
                }
                return builder.ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// Opens the find dialog through TacticViewModel's SearchCommand, with this form as owner
        /// and the single-line selection as the starting text.
        /// </summary>
        public void ShowFind()
        {
            ServiceLocator.Current.GetInstance<TacticViewModel>().SearchCommand.Execute(CreateFindReplaceEventArgs());
        }
        private TBFindReplaceEventArgs CreateFindReplaceEventArgs()
        {
            return new TBFindReplaceEventArgs() { Owner = this.FindForm(), SelectedText = FindingText };
        }
        /// <summary>
        /// Replace is refused on a read-only editor; cmMain_Opening also disables its menu item
        /// then.
        /// </summary>
        public void ShowReplace()
        {
            if (sciScript.IsReadOnly)
            {
                return;
            }
            ServiceLocator.Current.GetInstance<TacticViewModel>().ReplaceCommand.Execute(CreateFindReplaceEventArgs());
        }
        /// <summary>
        /// The private setter replaces the editor text and starts an analysis through the last
        /// line. Outside code changes the text through LoadText or Init.
        /// </summary>
        public string DocText
        {
            get { return sciScript.Text; }
            private set
            {
                sciScript.Text = value;
                this.HandleTextChanged(value, sciScript.Lines.Count - 1, 0);
            }
        }
        /// <summary>
        /// Only ReAnalyzeDocText checks this switch; typing and loading always analyse.
        /// </summary>
        public bool EnableReAnalyze { get; set; } = true;
        public void ReAnalyzeDocText()
        {
            if (EnableReAnalyze)
            {
                this.HandleTextChanged(sciScript.Text, sciScript.Lines.Count - 1, 0);
            }
        }
        /// <summary>
        /// No selection, or a selection spanning more than one line, gives an empty string, so only
        /// single-line text pre-fills the search box.
        /// </summary>
        public string FindingText
        {
            get
            {
                if (sciScript.Selection.Length > 0)
                {
                    string text = sciScript.Selection.Text;
                    if (text.IndexOf('\n') != -1)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return text;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Registered in the constructor as the view model's content-changed action. Clearing the
        /// undo buffer afterwards keeps Undo from bringing back the previous content.
        /// </summary>
        public void LoadText(string src)
        {
            DocText = src;
            sciScript.UndoRedo.EmptyUndoBuffer();
        }
        public Scintilla SciScript { get { return sciScript; } }
        #endregion

        #region [自动完成]
        /// <summary>
        /// Filled on first use by IsAfterBegin with the three regexes below.
        /// </summary>
        private List<Regex> m_lsBeginRegex = new List<Regex>();
        Regex m_rgBegin = new Regex(@"\bBegin\b", RegexOptions.IgnoreCase);
        Regex m_rgDefs = new Regex(@"\bDefs\b", RegexOptions.IgnoreCase);
        Regex m_rgEvent = new Regex(@"\bEvents\b", RegexOptions.IgnoreCase);
        /// <summary>
        /// True when the first whole-word, case-insensitive match of Begin, Defs or Events starts
        /// at least 4 positions before the caret. With "Begin" at index 10, a caret at 14 or later
        /// counts; a caret below 4 never does. Each regex searches the whole text on every call.
        /// </summary>
        private bool IsAfterBegin()
        {
            if (m_lsBeginRegex.Count < 1)
            {
                m_lsBeginRegex.Add(m_rgBegin);
                m_lsBeginRegex.Add(m_rgDefs);
                m_lsBeginRegex.Add(m_rgEvent);
            }
            int nCaretPos = sciScript.Caret.Position;
            if (nCaretPos < 4)
            {
                return false;
            }
            foreach (var reg in m_lsBeginRegex)
            {
                Match m = reg.Match(sciScript.Text);
                if (m.Success && m.Index >= 0 && nCaretPos >= m.Index + 4)
                {
                    return true;
                }
            }
            return false;
        }
        private List<string> m_CompleteList = new List<string>();
        /// <summary>
        /// Builds the static list off the UI thread from TBSchemaHelper's SysAndKeywordlist plus
        /// "Data" and "Data0" through "Data99", 101 extra entries. The finished list replaces
        /// m_CompleteList in one assignment.
        /// </summary>
        private void InitAutoCompleteList()
        {
            new Task(() =>
            {
                List<string> list = new List<string>(TBSchemaHelper.Instance.SysAndKeywordlist);
                list.Add("Data");
                for (int i = 0; i < 100; ++i)
                {
                    list.Add(string.Format("Data{0}", i));
                }
                this.m_CompleteList = list;
            })
            .Start();
        }
        /// <summary>
        /// Initialized with the field, before the constructor body runs, so the service locator
        /// must already provide this service.
        /// </summary>
        private ITacticManagerService _TacticManagerService = ServiceLocator.Current.GetInstance<ITacticManagerService>();
        /// <summary>
        /// The candidates depend on IsAfterBegin. After Begin they are the static list, the
        /// document's names and the codes of compiled functions; before it, only
        /// PreBeginKeyWordList. An empty prefix returns all candidates sorted.
        /// </summary>
        public List<string> ReadAutoCompleteList(string prefix)
        {
            List<string> list = new List<string>();
            if (IsAfterBegin())
            {
                list.AddRange(m_CompleteList);
                list.AddRange(m_ParamList);
                var funcnames = _TacticManagerService.ReadAllFuncs();
                foreach (var func in funcnames)
                {
                    if (func.IsCompile)
                    {
                        list.Add(func.Code);
                    }
                }
            }
            else
            {
                list.AddRange(TBSchemaHelper.Instance.PreBeginKeyWordList);
            }
            int prefixlen = prefix.Length;
            if (prefixlen == 0)
            {
                list.Sort();
                return list;
            }
            int dotIndex = -1;
            if (prefixlen >= 3)
            {
                dotIndex = prefix.LastIndexOf('.');
            }
            List<string> result = new List<string>();
            // With three or more characters and no dot, the match is a case-insensitive substring
            // test. Names starting with the prefix come first, then names containing it elsewhere,
            // each group sorted, with at most 20 in total. For "ave", "Average" comes before
            // "MovAve".
            if (prefixlen >= 3 && dotIndex == -1)
            {
                List<string> temp = new List<string>();
                foreach (var item in list)
                {
                    if (item.Length >= prefixlen)
                    {
                        int index = item.IndexOf(prefix, StringComparison.CurrentCultureIgnoreCase);
                        if (index >= 0)
                        {
                            if (index == 0)
                            {
                                result.Add(item);
                            }
                            else
                            {
                                temp.Add(item);
                            }
                        }
                    }
                }
                result.Sort();
                if (result.Count > 20)
                {
                    result.RemoveRange(20, result.Count - 20);
                }
                else
                {
                    temp.Sort();
                    result.AddRange(temp);
                    if (result.Count > 20)
                    {
                        result.RemoveRange(20, result.Count - 20);
                    }
                }
            }
            else
            {
                // Shorter prefixes, and any prefix containing a dot, use a case-insensitive
                // starts-with test with no limit.
                foreach (var item in list)
                {
                    if (item.Length >= prefixlen)
                    {
                        if (item.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
                        {
                            result.Add(item);
                        }
                    }
                }
                result.Sort();
            }
            return result;
        }
        #endregion

        #region [菜单处理]

        /// <summary>
        /// The SearchModel last passed to HandleFindNext, stored as object so F3 can replay it.
        /// </summary>
        private object findModel;

        private void tsmUndo_Click(object sender, EventArgs e)
        {
            Undo();
        }

        private void tsmRedo_Click(object sender, EventArgs e)
        {
            Redo();
        }

        private void tsmCut_Click(object sender, EventArgs e)
        {
            Cut();
        }

        private void tsmCopy_Click(object sender, EventArgs e)
        {
            Copy();
        }

        private void tsmPaste_Click(object sender, EventArgs e)
        {
            Paste();
        }

        /// <summary>
        /// With no selection, moving right and deleting back removes the character after the caret;
        /// a selection is cleared as a whole.
        /// </summary>
        private void tsmDelete_Click(object sender, EventArgs e)// 删除
        {
            if (sciScript.IsReadOnly)//编辑器不能被编修！
            {
                return;
            }
            if (sciScript.Selection.Length == 0)
            {
                sciScript.Commands.Execute(ScintillaNET.BindableCommand.CharRight);
                sciScript.Commands.Execute(ScintillaNET.BindableCommand.DeleteBack);
            }
            else
                sciScript.Commands.Execute(ScintillaNET.BindableCommand.Clear);            
        }

        private void tsmSelectAll_Click(object sender, EventArgs e)// 全选
        {
            HandleSelectAll(sender, e);
        }

        private void tsmFind_Click(object sender, EventArgs e)
        {
            ShowFind();
        }

        private void tsmReplace_Click(object sender, EventArgs e)// 替换
        {
            ShowReplace();
        }

        private void tsmCopyLine_Click(object sender, EventArgs e)// 行复制
        {
            OnAddLine();
        }

        private void tsmSave_Click(object sender, EventArgs e)
        {
            HandleSave();
        }

        private void tsmAutoComplete_Click(object sender, EventArgs e)
        {
            HandleAutoFinished(this, EventArgs.Empty);
        }

        private void tsmLineComment_Click(object sender, EventArgs e)
        {
            OnAddLineCommentary();
        }

        private void tsmUnLineComment_Click(object sender, EventArgs e)
        {
            OnDelLineCommentary();
        }

        private void tsmBatchComment_Click(object sender, EventArgs e)
        {
            OnBatchCommentary();
        }
        /// <summary>
        /// 鼠标右键菜单项显示状态
        /// </summary>
        private void cmMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every item is disabled first, and Copy follows CanCopy, so a read-only editor offers
            // only Copy, Find and Select All (the last two are never changed here). For editable
            // text the editing items are enabled, Delete only with a selection, while Undo, Redo,
            // Cut and Paste follow the editor's state.
            tsmUndo.Enabled = false;
            tsmRedo.Enabled = false;
            tsmCut.Enabled = false;
            tsmCopy.Enabled = sciScript.Clipboard.CanCopy;
            tsmPaste.Enabled = false;
            tsmDelete.Enabled = false;
            tsmReplace.Enabled = false;
            tsmCopyLine.Enabled = false;
            tsmSave.Enabled = false;
            tsmAutoComplete.Enabled = false;
            tsmBathComment.Enabled = false;
            tsmLineComment.Enabled = false;
            tsmUnLineComment.Enabled = false;
            if (sciScript.IsReadOnly)
            {
                return;
            }
            tsmReplace.Enabled = true;
            tsmCopyLine.Enabled = true;
            tsmSave.Enabled = true;
            tsmAutoComplete.Enabled = true;
            tsmBathComment.Enabled = true;
            tsmLineComment.Enabled = true;
            tsmUnLineComment.Enabled = true;
            if (sciScript.Selection.Length > 0)
            {
                tsmDelete.Enabled = true;
            }
            tsmUndo.Enabled = sciScript.UndoRedo.CanUndo;
            tsmRedo.Enabled = sciScript.UndoRedo.CanRedo;
            tsmCut.Enabled = sciScript.Clipboard.CanCut;
            tsmPaste.Enabled = sciScript.Clipboard.CanPaste;
        }
        #endregion

        #region 主题
        /// <summary>
        /// 按主题设置语法高亮颜色
        /// </summary>
        public void SetTheme(ThemeType themeType)
        {
            // Sets foreground colors by lexer style name. WORD and WORD2 color keyword sets 0 and
            // 1 loaded in OnLoad. Only ThemeType.Dark takes the first branch.
            if (themeType == ThemeType.Dark)
            {
                sciScript.Styles[sciScript.Lexing.StyleNameMap["COMMENT"]].ForeColor = System.Drawing.Color.Green;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["COMMENTLINE"]].ForeColor = System.Drawing.Color.Green;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["WORD"]].ForeColor = System.Drawing.Color.Blue;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["WORD2"]].ForeColor = System.Drawing.Color.DarkRed;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["BRACEBAD"]].ForeColor = System.Drawing.Color.Black;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["BRACELIGHT"]].ForeColor = System.Drawing.Color.Blue;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["CONTROLCHAR"]].ForeColor = System.Drawing.Color.Green;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["DEFAULT"]].ForeColor = System.Drawing.Color.Green;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["DOCUMENT_DEFAULT"]].ForeColor = System.Drawing.Color.Red;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["STRING"]].ForeColor = System.Drawing.Color.LightSeaGreen;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["NUMBER"]].ForeColor = System.Drawing.Color.Red;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["OPERATOR"]].ForeColor = System.Drawing.Color.Fuchsia;
            }
            else
            {
                sciScript.Styles[sciScript.Lexing.StyleNameMap["COMMENT"]].ForeColor = System.Drawing.Color.Green;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["COMMENTLINE"]].ForeColor = System.Drawing.Color.Green;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["WORD"]].ForeColor = System.Drawing.Color.Blue;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["WORD2"]].ForeColor = System.Drawing.Color.DarkRed;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["BRACEBAD"]].ForeColor = System.Drawing.Color.Black;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["BRACELIGHT"]].ForeColor = System.Drawing.Color.Blue;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["CONTROLCHAR"]].ForeColor = System.Drawing.Color.Green;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["DEFAULT"]].ForeColor = System.Drawing.Color.Green;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["DOCUMENT_DEFAULT"]].ForeColor = System.Drawing.Color.Red;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["STRING"]].ForeColor = System.Drawing.Color.LightSeaGreen;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["NUMBER"]].ForeColor = System.Drawing.Color.Red;
                sciScript.Styles[sciScript.Lexing.StyleNameMap["OPERATOR"]].ForeColor = System.Drawing.Color.Fuchsia;
            }
        }
        #endregion

    }
}
