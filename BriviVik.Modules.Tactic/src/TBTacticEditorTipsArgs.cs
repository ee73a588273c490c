/*
 * Holds the hover-tip state shared between the editor and its tip panel, plus the event argument
 * types the editor raises. TBEditorTipsArgs remembers the last position and word, whether the tip
 * is shown and whether a click dismissed it; the editor compares against these to skip repeated
 * work. The event args carry data out to handlers, and for tips they also carry the overload list
 * and the show decision back in.
 */
namespace ZenleTec.Modules.Tactic.Views
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    internal class TBEditorTipsArgs
    {
        /// <summary>
        /// 编辑器读取鼠标的时间
        /// </summary>
        public DateTime TipsDT { get; private set; }

        /// <summary>
        /// Stays -1 until the first Update.
        /// </summary>
        public int Position { get; private set; } = -1;

        public string Word { get; private set; } = string.Empty;

        public TBEditorTipsArgs(TBTipPanel tipPanel)
        {
            this.TipsDT = System.DateTime.Now;
            this.TipPanel = tipPanel;
        }

        /// <summary> 编辑器提示建议显示的位置 </summary>
        public Point Location { get; set; }

        /// <summary> 编辑器提示的面板 </summary>
        TBTipPanel TipPanel { get; set; }

        /// <summary> 鼠标左键是否按下 </summary>
        public bool MouseLeftDown { get; set; }

        /// <summary> 编辑器提示是否显示 </summary>
        public bool IsShow { get; set; }


        /// <summary>
        /// Always returns true, so the editor's hover path never stops on this check.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }


        /// <summary> 更新 </summary>
        /// <param name="position">The position.</param>
        /// <param name="word">The word.</param>
        public void Update(int position, string word)
        {
            // Clears the dismissed flag as well as recording the new position and word.
            this.MouseLeftDown = false;
            this.Position = position;
            this.Word = word;
        }

        /// <summary> 显示提示建议</summary>
        /// <param name="location">The location.</param>
        /// <param name="listOverLoad">The list over load.</param>
        public void ShowTips(Point location, Rectangle clientRect, List<string> listOverLoad)
        {
            this.TipPanel.ShowTips(location, clientRect, listOverLoad);
            this.IsShow = true;
        }


        /// <summary> 隐藏提示建议 </summary>
        public void HideTips()
        {
            this.IsShow = false;
            this.TipPanel.HideTips();
        }

        /// <summary> 鼠标按下时, 自动移除显示提示 </summary>
        public void MouseDown()
        {
            // 当有显示的对话框, 并且鼠标是按下左键时, 将会隐藏.

            if (this.IsShow)
            {
                // Only a visible tip is dismissed. The flag records that a click or key caused the
                // dismissal, so hovering at the same place does not reopen it.
                this.MouseLeftDown = true;
                this.HideTips();
            }
        }
    }


    public class TBEditorTipsChangedEventArgs : EventArgs
    {
        public int Position { get; private set; } = -1;

        public string Word { get; private set; } = string.Empty;

        /// <summary>
        /// 函数的重载列表
        /// </summary>
        public List<string> TipsList { get; set; } = new List<string>();

        public TBEditorTipsChangedEventArgs(Point location, int position, string word)
        {
            this.Location = location;
            this.Position = position;
            this.Word = word;
        }

        /// <summary>
        /// Set by the TBEditorTipsChanged handler; the editor shows the panel only when it is true.
        /// </summary>
        public bool IsShow { get; set; }

        public Point Location { get; private set; }
    }

    public class TBEditorGotoDeclareEventArgs : EventArgs
    {
        public string Word { get; private set; } = string.Empty;
        public TBEditorGotoDeclareEventArgs(string word, int wordstart, int wordend, List<string> wordlist)
        {
            this.Word = word;
            this.WordStart = wordstart;
            this.WordEnd = wordend;
            this.WordList = wordlist;
        }

        /// <summary>
        /// WordStart and WordEnd delimit the last segment of WordList, as computed by
        /// GetWordListFromMousePosition.
        /// </summary>
        public int WordStart { get; set; }

        public int WordEnd { get; set; }

        public List<string> WordList { get; private set; }
    }

    /// <summary>
    /// A character position plus the client pixel coordinates of that character, as returned by
    /// ReadMousePosition.
    /// </summary>
    public class TBMousePositionInfo
    {
        public int Position { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }
}
