/*
 * Lays out and paints a toolbar with a scrollable run of items on the left, the MoreBarItems item,
 * and a group of RightItems at the right edge. CalcLayout first fixes the left edge of
 * MoreBarItems from the room the right items need, then places the left items, advancing only from
 * BarItemOffset on. OnPaint recomputes the layout when ReCalcLayout is set, then draws the
 * background, the border, the items, the Down check items a second time, and MoreBarItems last.
 * ScrollBarItem changes BarItemOffset and re-runs layout and painting, and hit testing checks the
 * base items before RightItems.
 */
namespace LanroVik.ExtendToolBar
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using CyvaNix.Common;

    /// <summary>
    /// 工具条类
    /// </summary>
    public class TBToolBar : BarBase
    {
        /// <summary>
        /// 最右边的BarItem清单
        /// </summary>
        private BarItemCollection rightItems;

        /// <summary>
        /// Created in InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// 最右边的BarItem集合
        /// </summary>
        public BarItemCollection RightItems
        {
            get
            {
                // Created on first access, so RightItems never returns null and callers may add to
                // it at any time.
                if (this.rightItems == null)
                {
                    this.rightItems = new BarItemCollection(this);
                }

                return this.rightItems;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public TBToolBar()
        {
            this.InitializeComponent();
            this.Dock = DockStyle.Top;
            // UserPaint with Opaque skips background erasing, so OnPaint must cover every pixel,
            // which it does by filling the whole client rectangle. OptimizedDoubleBuffer avoids
            // flicker, and ResizeRedraw repaints on every resize.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// 通过指定坐标获取BarItem
        /// </summary>
        /// <param name="pt">指定的坐标</param>
        /// <returns></returns>
        protected override BarItemBase GetBarItemByPoint(Point pt)
        {
            // Base items are tested first, so where a left item and a right item overlap the left
            // one wins; null means no item lies at the point.
            var re = base.GetBarItemByPoint(pt);
            if (re != null)
            {
                return re;
            }

            return this.GetBarItemByPoint(this.RightItems, pt);
        }

        /// <summary>
        /// 滚动BarItem
        /// </summary>
        /// <param name="isLeft">小于0向左，大于零向右</param>
        protected override void ScrollBarItem(int isLeft)
        {
            // Scrolling right stops once the last item already ends left of the More item, so the
            // bar cannot scroll past its content. An empty Items list leaves nothing to scroll.
            if (isLeft > 0)
            {
                var barItem = this.Items.LastOrDefault();
                if (barItem == null || barItem.Bound.Right < this.MoreBarItems.Bound.Left)
                {
                    return;
                }
            }

            // Example: offset 0 and a left scroll of -1 give -1, which CheckBarItemOffset clamps
            // back to 0; the layout is then recalculated and the bar repainted.
            this.BarItemOffset += isLeft;
            this.BarItemOffset = this.CheckBarItemOffset(this.BarItemOffset);
            this.CalcLayout();
            this.Invalidate();
        }

        /// <summary>
        /// 检查BarItem偏移值是否正确
        /// </summary>
        /// <param name="orgOffset">原始值</param>
        /// <returns></returns>
        protected override int CheckBarItemOffset(int orgOffset)
        {
            var ct = this.Items.Count;
            // The result lies in 0..Count-1, and is 0 with an empty Items list.
            return Math.Max(0, Math.Min(this.BarItemOffset, ct - 1));
        }

        /// <summary>
        /// 重新计算布局
        /// </summary>
        protected override void CalcLayout()
        {
            base.CalcLayout();

            if (this.Items == null && this.RightItems == null)
            {
                return;
            }

            var x = 0;
            var y = 0;
            x += this.BorderWidth;
            // The left edge of MoreBarItems is the client's right edge minus its width, the total
            // width of visible RightItems, and a DPI-scaled two-pixel margin. Example: right edge
            // 500, More width 20, right items 80 and a margin of 2 give 398.
            this.minLeftNextBar = this.ClientRectangle.Right - this.GetBarItemWidth(this.MoreBarItems) - this.GetRightBarPanelWidth() - Win32Helper.GetDpiAwareX(2);

            this.MoreBarItems.Clear();
            // Centres the item vertically inside the border: with Height 30, item height 24 and
            // BorderWidth 1, y is 1+3 = 4.
            y = this.BorderWidth + ((this.Height - this.MoreBarItems.Height) / 2);
            Rectangle mre = new Rectangle(this.minLeftNextBar, y, this.GetBarItemWidth(this.MoreBarItems), this.MoreBarItems.Height);
            this.MoreBarItems.Bound = mre;

            // 计算左边的项
            for (var i = 0; i < this.VisibleItems.Length; i++)
            {
                var bbi = this.VisibleItems[i];
                y = this.BorderWidth + ((this.Height - bbi.Height) / 2);
                bbi.Bound = new Rectangle(x, y, this.GetBarItemWidth(bbi), bbi.Height);

                // Every visible item receives a Bound, but x advances only from BarItemOffset on,
                // so items scrolled off share the start position of the first item shown. Example:
                // with offset 2 and widths 30, 40 and 50, items 0 to 2 all start at x =
                // BorderWidth and item 3 starts 50 pixels later.
                if (i >= this.BarItemOffset)
                {
                    x += bbi.Bound.Width;

                    if (bbi.IsExpand)
                    {
                        // Expanded items lay out their children inline right after themselves, and
                        // x moves past them.
                        this.CalcChildBarItem(bbi, ref x);
                    }

                    this.CheckUpdateStatus(bbi);
                }
            }

            // 计算右边的项
            x = this.minLeftNextBar + this.GetBarItemWidth(this.MoreBarItems);
            // Right items start just after MoreBarItems; hidden ones take no space, matching
            // GetRightBarPanelWidth, which sums only visible widths.
            for (var i = 0; i < this.RightItems.Count; i++)
            {
                var bbi = this.RightItems[i];
                if (!bbi.Visible)
                {
                    continue;
                }

                var barWidth = this.GetBarItemWidth(bbi);
                var r = new Rectangle(x, y, barWidth, bbi.Height);
                bbi.Bound = r;
                x += barWidth;
                if (bbi.IsExpand)
                {
                    this.CalcChildBarItem(bbi, ref x);
                }
            }

            // Clearing the flag stops OnPaint from recomputing the layout until something sets it
            // again.
            this.ReCalcLayout = false;
        }

        private int GetRightBarPanelWidth()
        {
            return this.RightItems.Where(it => it.Visible).Sum(it => this.GetBarItemWidth(it));
        }

        /// <summary>
        /// 计算子BarItem位置
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="x"></param>
        private void CalcChildBarItem(BarItemBase parent, ref int x)
        {
            // Children are placed in a row at the parent's top edge; x is passed by reference so
            // that the caller continues after the last child.
            for (var ci = 0; ci < parent.Items.Count; ci++)
            {
                var cbi = parent.Items[ci];
                cbi.Bound = new Rectangle(x, parent.Bound.Top, this.GetBarItemWidth(cbi), cbi.Height);
                x += cbi.Bound.Width;
            }
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            void DrawBarItems(IEnumerable<BarItemBase> items)
            {
                foreach (var bbi in items)
                {
                    // An item is painted only when it is both Visible and IsDisplay.
                    if (bbi.Visible && bbi.IsDisplay)
                    {
                        bbi.PaintBarItem(pe);
                    }
                }
            }

            void DrawSelectedBarItems(IEnumerable<BarItemBase> items)
            {
                var selectedItems = new List<BarItemBase>();
                foreach (var bbi in items)
                {
                    // Check items in the Down state are painted a second time after all the
                    // others, so they end up on top of neighbouring items.
                    if (bbi is CheckBarItem cbi && cbi.Down)
                    {
                        selectedItems.Add(bbi);
                    }
                }

                DrawBarItems(selectedItems);
            }

            base.OnPaint(pe);

            // The layout is recomputed here when flagged, before any item is painted from its
            // Bound.
            if (this.ReCalcLayout)
            {
                this.CalcLayout();
            }

            var gp = pe.Graphics;

            // 先绘制背景和边框
            Rectangle rc = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width, this.ClientRectangle.Height);
            using (var br = new SolidBrush(this.BackColor))
            {
                gp.FillRectangle(br, rc);
            }

            if (this.BorderWidth > 0)
            {
                var brc = rc;
                using (var bp = new Pen(this.BorderColor, this.BorderWidth))
                {
                    gp.DrawRectangle(bp, brc);
                }
            }

            // 再绘制所有按钮
            var allItems = new List<BarItemBase>();
            // Only items from BarItemOffset on are painted; earlier ones keep a Bound but are not
            // drawn.
            for (var i = this.BarItemOffset; i < this.Items.Count; i++)
            {
                allItems.Add(this.Items[i]);
            }

            DrawBarItems(allItems);
            DrawBarItems(this.RightItems);

            // 最后绘制选择中的
            DrawSelectedBarItems(allItems);
            DrawSelectedBarItems(this.RightItems);

            // MoreBarItems is painted last, over any left item that reaches into its area.
            if (this.MoreBarItems.Visible)
            {
               this.MoreBarItems.PaintBarItem(pe);
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true; base.Dispose always runs.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
