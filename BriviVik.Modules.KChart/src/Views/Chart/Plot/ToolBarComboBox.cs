/*
 * A drop-down that rebuilds its own item list from a stored source list as the user types, and
 * keeps a flag that other code reads through IsIgnore. SetItemsFunc stores the source list and an
 * optional text selector, then fills Items. On each edit, OnTextUpdate refills Items with the
 * source items whose text contains the typed text, either directly or through the
 * ChineseSpellEvent converter, and then opens the list. ProcessCmdKey sets the flag during arrow
 * navigation, and on Escape it restores the selection captured when the list opened.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanroVik;

namespace BriviVik.Modules.KChart.Views.Chart.Plot
{
    public class ToolBarComboBox : ComboBoxEx
    {
        private const int WM_KEYDOWN = 0x0100;

        /// <summary>
        /// Full source list, stored by reference in SetItemsFunc. It is null until then, and while
        /// it is null OnTextUpdate does nothing.
        /// </summary>
        private ArrayList aryItems;

        /// <summary>
        /// Optional selector that turns an item into its match text. When it is null, getItemText
        /// falls back to ToString.
        /// </summary>
        private Func<object, string> GetItemTextFunc;

        /// <summary>
        /// True after Up or Down and during the Escape restore. False after any other key and
        /// whenever the list closes.
        /// </summary>
        private bool isEnter = false;
        public bool IsIgnore
        {
            get { return isEnter; }
        }
        /// <summary>
        /// Optional converter from an item's text to another spelling. Its result is lower-cased
        /// and searched for the lower-cased typed text, so this path ignores case while the direct
        /// match does not.
        /// </summary>
        public event Func<string, string> ChineseSpellEvent;
        /// <summary>
        /// Selection captured each time the list opens, so that Escape can put it back.
        /// </summary>
        private int lastSelectedIndex = -1;
        private object lastSelectedItem = null;

        #region Method
        public ToolBarComboBox()
        {
            InitializeComponent();

            this.DropDown += PlotToolComboBox_DropDown;
            this.DropDownClosed += PlotToolComboBox_DropDownClosed;
        }

        private void PlotToolComboBox_DropDown(object sender, EventArgs e)
        {
            lastSelectedIndex = this.SelectedIndex;
            lastSelectedItem = this.SelectedItem;
        }

        private void PlotToolComboBox_DropDownClosed(object sender, EventArgs e)
        {
            this.isEnter = false;
        }

        /// <summary>
        /// Only key-down messages are inspected, and every message is still passed to the base
        /// afterwards. Return raises OnSelectedIndexChanged even when the index did not change.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == WM_KEYDOWN)
            {
                if (keyData == Keys.Up || keyData == Keys.Down)
                {
                    isEnter = true;
                }
                else
                {
                    this.isEnter = false;
                    if (keyData == Keys.Return)
                    {
                        this.OnSelectedIndexChanged(new EventArgs());
                    }
                    else if (keyData == Keys.Escape)
                    {
                        this.isEnter = true;
                        // The remembered item is looked up again in the current Items, which may
                        // be filtered. If it was null or is no longer listed, the index is -1 and
                        // the selection clears.
                        this.SelectedIndex = this.lastSelectedItem == null ? -1 : this.Items.IndexOf(this.lastSelectedItem);
                        this.isEnter = false;
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            this.isEnter = false;
        }

        /// <summary>
        /// 初始化项
        /// </summary>
        /// <param name="ary">源列表</param>
        /// <param name="func">获取文本时调用的方法</param>
        public void SetItemsFunc(ArrayList ary, Func<object, string> func = null)
        {
            // Built-in autocomplete and formatting are switched off so that only OnTextUpdate
            // decides what Items holds.
            if (this.AutoCompleteMode != AutoCompleteMode.None)
            {
                this.AutoCompleteMode = AutoCompleteMode.None;
            }

            if (this.AutoCompleteSource != AutoCompleteSource.None)
            {
                this.AutoCompleteSource = AutoCompleteSource.None;
            }

            if (this.FormattingEnabled)
            {
                this.FormattingEnabled = false;
            }

            // Because the list is kept by reference, later changes to ary show up in the next
            // filter pass but not in Items before then.
            aryItems = ary;
            this.GetItemTextFunc = func;

            this.Items.Clear();
            foreach (object item in aryItems)
            {
                this.Items.Add(item);
            }
        }

        private string getItemText(object item)
        {
            if (this.GetItemTextFunc != null)
            {
                return this.GetItemTextFunc(item);
            }
            else
            {
                return item.ToString();
            }
        }

        /// <summary>
        /// Any exception while reading Text yields an empty string, which OnTextUpdate treats as no
        /// filter.
        /// </summary>
        private string getCurrentText()
        {
            try
            {
                return this.Text;
            }
            catch
            {
                return string.Empty;
            }
        }

        protected override void OnTextUpdate(EventArgs e)
        {
            if (aryItems == null)
            {
                return;
            }

            // The caret position is saved before Items is cleared and refilled, and it is put back
            // at the end.
            int currpos = this.SelectionStart;

            this.Items.Clear();
            string currentText = getCurrentText();
            if (string.IsNullOrEmpty(currentText))
            {
                this.BeginUpdate();
                foreach (object item in aryItems)
                {
                    this.Items.Add(item);
                }
                this.EndUpdate();
            }
            else
            {
                string lowerText = currentText.ToLower();

                foreach (object item in aryItems)
                {
                    string itemText = getItemText(item);

                    // Example with items Gold and Silver: typing ol keeps Gold through the direct
                    // match. Typing OL keeps Gold only if the converter's lower-cased output
                    // contains ol.
                    if (itemText.Contains(currentText) || (ChineseSpellEvent!= null && ChineseSpellEvent(itemText).ToLower().Contains(lowerText)))
                    {
                        this.Items.Add(item);
                    }
                }
            }
            // The list is opened after every edit, even when nothing matched. The base event is
            // raised only after Items reflects the new text.
            this.DroppedDown = true;
            this.Cursor = Cursors.Default;
            base.OnTextUpdate(e);
            this.SelectionStart = currpos;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        System.ComponentModel.IContainer components = null;
        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
