/*
 * Provides a toolbar item with two styles selected by ButtonType. In the Menu style, a click opens
 * a context menu built from the bar items passed to Add or AddRange. Each of those is mirrored by
 * a ToolStripMenuItem whose Tag points back to it, so menu clicks are forwarded to that bar item's
 * PerformItemClick. In the other style, the item is painted as two filled triangles in its left
 * and right halves, and a click inside either triangle's rectangle raises LeftButtonClick or
 * RightButtonClick. The constructor wires ItemClick and the menu's Opened and Closed events, which
 * keep IsShowDropDown in step with the menu.
 */
namespace LanroVik.ExtendToolBar
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// 更多BarItem。有两种风格供切换
    /// </summary>
    public class MoreBarItem : ButtonBarItem
    {
        /// <summary>
        /// Maps each added bar item to the menu item created for it; the same bar item can be added
        /// only once, since Dictionary.Add throws on a duplicate key.
        /// </summary>
        private Dictionary<BarItemBase, ToolStripMenuItem> innerBarItems = new Dictionary<BarItemBase, ToolStripMenuItem>();
        private ContextMenuStrip context = new ContextMenuStrip();
        /// <summary>
        /// Set by Context_Opened and cleared by Context_Closed, so it is true only while the menu
        /// is on screen.
        /// </summary>
        private bool isShowDropDown;
        private MoreItemType buttonType;

        /// <summary>
        /// 左边按钮单击事件
        /// </summary>
        public event EventHandler LeftButtonClick;

        /// <summary>
        /// 右边按钮单击事件
        /// </summary>
        public event EventHandler RightButtonClick;

        /// <summary>
        /// 内部的BarItem集合
        /// </summary>
        internal Dictionary<BarItemBase, ToolStripMenuItem> InnerBarItems => this.innerBarItems;

        /// <summary>
        /// 是否正在显示下拉菜单
        /// </summary>
        public bool IsShowDropDown => this.isShowDropDown;

        /// <summary>
        /// 箭头大小
        /// </summary>
        private Size ArrowSize { get; set; } = new Size(5, 9);

        /// <summary>
        /// 按钮类型
        /// </summary>
        public MoreItemType ButtonType
        {
            get => this.buttonType;

            set
            {
                // Assigning the same value returns early; otherwise the value is only stored, and
                // the new style takes effect on the next click or paint.
                if (value == this.buttonType)
                {
                   return;
                }

                this.buttonType = value;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MoreBarItem()
        {
            // ItemClick is handled here so that the current style decides between opening the menu
            // and testing the two arrow rectangles.
            this.ItemClick += this.MoreBarItem_ItemClick;
            this.context.Opened += this.Context_Opened;
            this.context.Closed += this.Context_Closed;
        }

        /// <summary>
        /// 菜单显示后的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Context_Opened(object sender, EventArgs e)
        {
            this.isShowDropDown = true;
        }

        /// <summary>
        /// 菜单关闭后的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Context_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.isShowDropDown = false;
        }

        /// <summary>
        /// 增加子项
        /// </summary>
        /// <param name="barItem"></param>
        public void Add(BarItemBase barItem)
        {
            // Caption, Hint and the bar item itself are copied into the menu item; Mi_Click uses
            // the Tag to find the bar item again.
            var mi = new ToolStripMenuItem
            {
                Text = barItem.Caption,
                ToolTipText = barItem.Hint,
                Tag = barItem
            };
            if (barItem is CheckBarItem cbi)
            {
                // Checked state is copied once here; Mi_Click copies it again after each click.
                mi.Checked = cbi.Checked;
            }

            mi.Click += this.Mi_Click;
            // A separator (the text "-" creates a ToolStripSeparator) is added only when the menu
            // already has items, so the menu never starts with one.
            if (barItem.BeginGroup && this.context.Items.Count > 0)
            {
                this.context.Items.Add("-");
            }

            this.context.Items.Add(mi);
            // This runs after the menu item is appended, so a duplicate bar item throws here with
            // its menu item already in the menu.
            this.innerBarItems.Add(barItem, mi);

            // Adding any item makes this item visible; Clear hides it again.
            this.Visible = true;
        }

        /// <summary>
        /// 增加多个子项
        /// </summary>
        /// <param name="barItems"></param>
        public void AddRange(BarItemBase[] barItems)
        {
            // Items are added in array order, so separators follow the same BeginGroup rule as
            // single Add calls; a null array throws in foreach.
            foreach (BarItemBase bbi in barItems)
            {
                this.Add(bbi);
            }
        }

        /// <summary>
        /// 清除所有子项
        /// </summary>
        public void Clear()
        {
            this.innerBarItems.Clear();
            // Every Tag, separators included, is set to null before removal, so the removed menu
            // items no longer reference bar items.
            foreach (var item in this.context.Items)
            {
                ((ToolStripItem)item).Tag = null;
            }

            this.context.Items.Clear();

            this.Visible = false;
        }

        /// <summary>
        /// 子项单击处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mi_Click(object sender, EventArgs e)
        {
            // Both type tests fall through silently, so a click on an item without a BarItemBase
            // tag does nothing.
            if (sender is ToolStripMenuItem mi)
            {
                if (mi.Tag is BarItemBase bbi)
                {
                   // PerformItemClick runs the bar item's own click logic first, which for a
                   // CheckBarItem can change Checked; the menu check mark is then refreshed from
                   // it.
                   bbi.PerformItemClick();
                   if (bbi is CheckBarItem cbi)
                   {
                       mi.Checked = cbi.Checked;
                   }
                }
            }
        }

        /// <summary>
        /// 重写ItemClick的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoreBarItem_ItemClick(object sender, BarItemClickEventArgs e)
        {
            if (this.ButtonType == MoreItemType.Menu)
            {
                // 当在菜单处点击的时候显示下拉菜单
               this.context.Show(this.owner, new Point(this.Bound.X + this.BorderPadding.Left, this.Bound.Y + this.Bound.Height + (this.BorderWidth * 2) - this.BorderPadding.Bottom));
                return;
            }

            // In the arrow style, only clicks inside a triangle's bounding rectangle count. A
            // click beside or between them raises nothing, and the left test is checked first.
            var leftRect = this.GetLeftArrowRect();
            var rightRect = this.GetRightArrowRect();

            if (leftRect.Contains(e.Location))
            {
                this.RaiseLeftButtonClick(e);
                return;
            }

            if (rightRect.Contains(e.Location))
            {
                this.RaiseRightButtonClick(e);
            }
        }

        /// <summary>
        /// Passes the click arguments through so that handlers receive the click location.
        /// </summary>
        private void RaiseLeftButtonClick(BarItemClickEventArgs e)
        {
            if (this.LeftButtonClick != null)
            {
                this.LeftButtonClick(this, e);
            }
        }

        private void RaiseRightButtonClick(BarItemClickEventArgs e)
        {
            if (this.RightButtonClick != null)
            {
                this.RightButtonClick(this, e);
            }
        }

        /// <summary>
        /// 绘制
        /// </summary>
        /// <param name="pe"></param>
        public override void PaintBarItem(PaintEventArgs pe)
        {
            if (this.ButtonType == MoreItemType.Menu)
            {
                // 菜单风格的绘制
                base.PaintBarItem(pe);
                return;
            }

            // 箭头风格的绘制

            var gp = pe.Graphics;

            using (var br = new SolidBrush(this.BackColor))
            {
                gp.FillRectangle(br, this.Bound);
            }

            // The pen draws only the border rectangle. The triangles are filled with arrowBrush,
            // whose colour DrawLeft and DrawRight set to ForeColor before filling.
            using (var arrowPen = new Pen(this.BorderColor, this.BorderWidth))
            {
                using (var arrowBrush = new SolidBrush(this.ForeColor))
                {
                    gp.DrawRectangle(arrowPen, this.Bound);
                    this.DrawLeft(gp, arrowPen, arrowBrush);
                    this.DrawRight(gp, arrowPen, arrowBrush);
                }
            }
        }

        /// <summary>
        /// 绘制左边项
        /// </summary>
        /// <param name="g"></param>
        /// <param name="arrowPen"></param>
        /// <param name="arrowBrush"></param>
        private void DrawLeft(Graphics g, Pen arrowPen, SolidBrush arrowBrush)
        {
            // Builds a triangle pointing left: the tip is at the middle of the left edge and the
            // base runs along the right edge of the arrow rectangle. With rectangle (107,11,5,9)
            // the points are (107,15), (112,11) and (112,20).
            var leftRect = this.GetLeftArrowRect();
            var sx = leftRect.X;
            var sy = leftRect.Y;
            var ex = leftRect.X + (leftRect.Width);
            var mey = leftRect.Y + (leftRect.Height / 2);
            var ey = leftRect.Y + (leftRect.Height);

            using (var gp = new GraphicsPath())
            {
                gp.AddLine(sx, mey, ex, sy);
                gp.AddLine(ex, sy, ex, ey);
                gp.AddLine(ex, ey, sx, mey);
                arrowBrush.Color = this.ForeColor;
                g.FillPath(arrowBrush, gp);
            }
        }

        /// <summary>
        /// 绘制右边项
        /// </summary>
        /// <param name="g"></param>
        /// <param name="arrowPen"></param>
        /// <param name="arrowBrush"></param>
        private void DrawRight(Graphics g, Pen arrowPen, SolidBrush arrowBrush)
        {
            // Mirror of DrawLeft: the base runs along the left edge and the tip is at the middle
            // of the right edge. With (127,11,5,9) the points are (127,11), (127,20) and (132,15).
            var rightRect = this.GetRightArrowRect();
            var sx = rightRect.X;
            var sy = rightRect.Y;
            var ex = rightRect.X + rightRect.Width;
            var ey = rightRect.Y + rightRect.Height;
            var mey = rightRect.Y + (rightRect.Height / 2);

            using (var gp = new GraphicsPath())
            {
                gp.AddLine(sx, sy, sx, ey);
                gp.AddLine(sx, ey, ex, mey);
                gp.AddLine(ex, mey, sx, sy);
                arrowBrush.Color = this.ForeColor;
                g.FillPath(arrowBrush, gp);
            }
        }

        /// <summary>
        /// 获取左边箭头区域
        /// </summary>
        /// <returns></returns>
        private Rectangle GetLeftArrowRect()
        {
            // Centres ArrowSize inside the left half of Bound. Example: Bound (100,4,40,24) and
            // the default 5 by 9 size give pw 20, X = 100+(20-5)/2 = 107 and Y = 4+(24-9)/2 = 11,
            // so (107,11,5,9); integer division drops the odd pixel.
            var pw = this.Bound.Width / 2;
            return new Rectangle(this.Bound.X + ((pw - this.ArrowSize.Width) / 2), this.Bound.Y + ((this.Bound.Height - this.ArrowSize.Height) / 2), this.ArrowSize.Width, this.ArrowSize.Height);
        }

        /// <summary>
        /// 获取右边箭头区域
        /// </summary>
        /// <returns></returns>
        private Rectangle GetRightArrowRect()
        {
            // Applies the same centring to the right half, offset by pw; the same example gives X
            // = 100+20+7 = 127, so (127,11,5,9).
            var pw = this.Bound.Width / 2;
            return new Rectangle(this.Bound.X + pw + ((pw - this.ArrowSize.Width) / 2), this.Bound.Y + ((this.Bound.Height - this.ArrowSize.Height) / 2), this.ArrowSize.Width, this.ArrowSize.Height);
        }
    }
}
