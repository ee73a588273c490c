using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Model;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 选股分组下拉面板：按行列出可见的分组，点击一项即选中并关闭所在的弹出框
    /// </summary>
    public class QuoteThirdBlocks : UserControl
    {
        private const int MaxColumns = 5;
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(2) };
        private List<StockSelectGroupSetting> typeItemList = new List<StockSelectGroupSetting>();

        public QuoteThirdBlocks()
        {
            BackColor = Color.White;
            Controls.Add(panel);
        }

        /// <summary>
        /// 选中项改变
        /// </summary>
        public event EventHandler SelectedItemChanged;

        /// <summary>
        /// 当前选中的分组
        /// </summary>
        public StockSelectGroupSetting SelectedTypeItem { get; set; }

        /// <summary>
        /// 内容应有的宽度（由GetContentSize算出）
        /// </summary>
        public int CorrectWidth { get; private set; }

        /// <summary>
        /// 全部分组，只列出其中可见的
        /// </summary>
        public List<StockSelectGroupSetting> TypeItemList
        {
            get { return typeItemList; }
            set
            {
                typeItemList = value ?? new List<StockSelectGroupSetting>();
                panel.Controls.Clear();
                foreach (var tie in typeItemList.Where(it => it.IsVisible))
                {
                    var btn = new Button { Text = tie.GroupText, AutoSize = true, Tag = tie, Margin = new Padding(1), FlatStyle = FlatStyle.Flat };
                    if (SelectedTypeItem != null && tie.Seq == SelectedTypeItem.Seq)
                        btn.BackColor = SystemColors.Highlight;
                    btn.Click += Item_Click;
                    panel.Controls.Add(btn);
                }
            }
        }

        private void Item_Click(object sender, EventArgs e)
        {
            SelectedTypeItem = (StockSelectGroupSetting)((Control)sender).Tag;
            (Parent as ToolStripDropDown)?.Close();
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 按每行最多MaxColumns项计算内容大小，并把面板设为该大小
        /// </summary>
        public Size GetContentSize()
        {
            int width = 0, height = 0, rowWidth = 0, rowHeight = 0, col = 0;
            foreach (Control c in panel.Controls)
            {
                var s = c.GetPreferredSize(Size.Empty);
                if (col == MaxColumns)
                {
                    height += rowHeight;
                    rowWidth = rowHeight = col = 0;
                }
                rowWidth += s.Width + c.Margin.Horizontal;
                rowHeight = Math.Max(rowHeight, s.Height + c.Margin.Vertical);
                width = Math.Max(width, rowWidth);
                col++;
            }
            height += rowHeight;
            CorrectWidth = width + panel.Padding.Horizontal;
            Size = new Size(CorrectWidth, height + panel.Padding.Vertical);
            return Size;
        }
    }
}
