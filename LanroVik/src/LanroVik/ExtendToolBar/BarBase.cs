/*
 * BarBase is a WinForms control that draws and hit-tests its own lightweight bar items instead of
 * hosting them as child controls. Mouse events are routed to the item under the cursor through
 * GetBarItemByPoint. lastMouseActiveBarItem tracks the hovered item so each item gets paired enter
 * and leave events, and the same lookup supplies the tooltip controller. Layout and scrolling are
 * empty virtual hooks for subclasses, and items that run past minLeftNextBar are moved into the
 * MoreBarItems overflow item. Item drop-downs are shown by wrapping the item's control in a
 * ToolStripControlHost inside one reused ToolStripDropDown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanroVik.Core;
using CyvaNix.Common;

namespace LanroVik.ExtendToolBar
{
    public class BarBase : Control
    {
        /// <summary>
        /// Scroll offset of the items; reset to 0 on every client size change.
        /// </summary>
        private int barItemOffset;
        private ToolTipController barItemTooltip;
        /// <summary>
        /// Item currently under the mouse. It is set in OnMouseMove, cleared in HandleMouseLeave,
        /// and tried first by GetBarItemByPoint.
        /// </summary>
        protected BarItemBase lastMouseActiveBarItem;
        /// <summary>
        /// Right-edge limit for CheckUpdateStatus; subclasses set it, and at 0 every item with a
        /// positive right edge overflows.
        /// </summary>
        protected int minLeftNextBar = 0;
        private ToolStripControlHost controlHost;
        private ToolStripDropDown internalDropDown;

        protected BarItemCollection items;
        /// <summary>
        /// Centered format used only when measuring captions in GetCaptionWidth.
        /// </summary>
        private StringFormat stringFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        /// <summary>
        /// Set to true on size change; this class only raises the flag and does not read it.
        /// </summary>
        internal bool ReCalcLayout { get; set; }

        public int BarItemOffset
        {
            get => barItemOffset;
            set
            {
                if (value == barItemOffset)
                    return;
                barItemOffset = value;
            }
        }

        /// <summary>
        /// Created lazily with this bar as owner on first access.
        /// </summary>
        public BarItemCollection Items => items ?? (items = new BarItemCollection(this));

        /// <summary>
        /// Builds a new array on every access, so callers get a snapshot.
        /// </summary>
        public BarItemBase[] VisibleItems => Items.Where(x => x.Visible).ToArray();

        public int ItemMaxWidth { get; set; } = Win32Helper.GetDpiAwareX(500);  //默认按钮的最大宽度500像素

        /// <summary>
        /// Overflow item created in the constructor, so ButtonType and the hit-test code may use it
        /// without a null check.
        /// </summary>
        public MoreBarItem MoreBarItems { get; private set; }

        public MoreItemType ButtonType
        {
            get => MoreBarItems.ButtonType;
            set
            {
                if (value == MoreBarItems.ButtonType)
                    return;
                MoreBarItems.ButtonType = value;
            }
        }

        public int BorderWidth { get; set; } = 1;
        public Color BorderColor { get; set; } = SystemColors.ControlDark;
        public Color CheckedBorderColor { get; set; } = Color.Red;
        public Color CheckedForeColor { get; set; } = Color.Red;

        internal ToolStripControlHost ControlHost { get => controlHost; set => controlHost = value; }
        /// <summary>
        /// Created on first use and reused by every ShowDropDown call.
        /// </summary>
        internal ToolStripDropDown InternalDropDown
        {
            get
            {
                if (internalDropDown == null)
                {
                    internalDropDown = new ToolStripDropDown();
                }
                return internalDropDown;
            }
        }

        /// <summary>
        /// Two pixels scaled for DPI, used as the height gap of MoreBarItems and as the tooltip
        /// offset.
        /// </summary>
        int offset2 = Win32Helper.GetDpiAwareX(2);

        public BarBase()
        {
            BackColor = SystemColors.ControlLight;

            barItemTooltip = new ToolTipController();
            barItemTooltip.GetActiveObjectInfo += BarItemTooltip_GetActiveObjectInfo;
            // Registers this control so GetActiveObjectInfo is raised for it.
            barItemTooltip.AddControlCore(this);

            MoreBarItems = new MoreBarItem { Caption = "更多", Visible = false, ButtonType = MoreItemType.Menu, Margin = Win32Helper.DpiPadding(3, 0, 3, 0) };
            MoreBarItems.LeftButtonClick += MoreBarItems_LeftButtonClick;
            MoreBarItems.RightButtonClick += MoreBarItems_RightButtonClick;
            MoreBarItems.Owner = this;
        }

        protected override void OnHandleCreated(EventArgs e)    //控件句柄创建完毕后触发事件，主要用于需要使用结构大小的需求
        {
            base.OnHandleCreated(e);

            // The width is set here and not in the constructor because caption measurement returns
            // 0 until a handle exists. Menu style measures the caption, and any other style uses
            // 30.
            MoreBarItems.Width = Win32Helper.GetDpiAwareX(MoreBarItems.ButtonType == MoreItemType.Menu ? GetBarItemWidth(MoreBarItems) : 30);
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // A resize invalidates scrolling, so the offset starts again from 0.
            BarItemOffset = 0;
            // The height is set only while it is still non-positive, so later resizes keep the
            // first value of Height minus offset2.
            if (MoreBarItems.Height <= 0)
            {
                MoreBarItems.Height = Height - offset2;
            }
        }

        private void MoreBarItems_LeftButtonClick(object sender, EventArgs e)
        {
            ScrollBarItem(-1);
        }

        private void MoreBarItems_RightButtonClick(object sender, EventArgs e)
        {
            ScrollBarItem(1);
        }

        /// <summary>
        /// An explicit Width wins, and 0 means the width is derived from the paint style. For
        /// example, Width 80 gives 80, while Width 0 with Caption style gives the measured caption
        /// width.
        /// </summary>
        protected int GetBarItemWidth(BarItemBase barItem)
        {
            int w = 0;
            if (barItem.Width == 0)
            {
                w = GetBarItemWidthByPaintStyle(barItem);
            }
            else
            {
                w = barItem.Width;
            }
            return w;
        }
        /// <summary>
        /// 计算按钮应有的宽度
        /// </summary>
        /// <param name="barItem"></param>
        /// <returns></returns>
        protected int GetBarItemWidthByPaintStyle(BarItemBase barItem)
        {
            // Returns 0 before the handle exists, because CreateGraphics needs one. The caption
            // wraps at ItemMaxWidth, is truncated to int, then gets the scaled 1 pixel and
            // Padding.Horizontal added. For example, 40.7 becomes 40 plus those two.
            int GetCaptionWidth()
            {
                int capWidth = 0;
                if (!IsHandleCreated)
                {
                    return capWidth;
                }
                SizeF sf = new SizeF();
                using (Graphics g = CreateGraphics())
                {
                    sf = g.MeasureString(barItem.Caption, Font, ItemMaxWidth, stringFormat);
                }
                capWidth = (int)sf.Width + Win32Helper.GetDpiAwareX(1) + barItem.Padding.Horizontal;
                return capWidth;
            }
            // Padding.Horizontal is added even when there is no image.
            int GetImageWidth()
            {
                int imgW = 0;
                if (barItem.HasImage)
                {
                    imgW = barItem.Image.Width;
                }
                imgW += barItem.Padding.Horizontal;
                return imgW;
            }
            int w = 0;
            // CaptionImage sums both helpers, so the padding is counted twice. A PaintStyle not
            // listed here yields 0.
            switch (barItem.PaintStyle)
            {
                case BarItemDrawStype.Standard:
                case BarItemDrawStype.Caption:
                    w = GetCaptionWidth();
                    break;
                case BarItemDrawStype.Image:
                    w = GetImageWidth();
                    break;
                case BarItemDrawStype.CaptionImage:
                    w = GetCaptionWidth();
                    w += GetImageWidth();
                    break;
            }
            return w;
        }

        /// <summary>
        /// An item past the limit is hidden and moved to the overflow item. Otherwise it is shown
        /// only if Visible, and an invisible item keeps its previous IsDisplay.
        /// </summary>
        protected void CheckUpdateStatus(BarItemBase checkBarItem)
        {
            if (checkBarItem.Bound.Right > minLeftNextBar)
            {
                checkBarItem.IsDisplay = false;
                //此操作导致这个按钮消失（查看定义，在BarItemCollection中有定义）
                MoreBarItems.Add(checkBarItem);
            }
            else
            {
                if (checkBarItem.Visible)
                {
                    checkBarItem.IsDisplay = true;
                }
            }
        }

        /// <summary>
        /// Receives -1 from the overflow left button and 1 from the right button; the base does
        /// nothing.
        /// </summary>
        protected virtual void ScrollBarItem(int isLeft)
        {
        }

        /// <summary>
        /// The base ignores orgOffset and always returns 0.
        /// </summary>
        protected virtual int CheckBarItemOffset(int orgOffset) { return 0; }
        #region 鼠标操作相关
        /// <summary>
        /// Lookup order is the cached hovered item, then the item tree, then the overflow item when
        /// it is visible and displayed; null if nothing matches.
        /// </summary>
        protected virtual BarItemBase GetBarItemByPoint(Point pt)
        {
            BarItemBase barItem = null;
            if (lastMouseActiveBarItem != null)
            {
                // The owner check keeps a cached item that no longer belongs to this bar from
                // being returned.
                if (lastMouseActiveBarItem.Bound.Contains(pt)
                 && lastMouseActiveBarItem.Owner == this)
                {
                    return lastMouseActiveBarItem;
                }
            }
            barItem = GetBarItemByPoint(Items, pt);
            if (barItem != null)
                return barItem;
            if (MoreBarItems.Visible && MoreBarItems.IsDisplay)
            {
                if (MoreBarItems.Bound.Contains(pt))
                {
                    barItem = MoreBarItems;
                }
            }
            return barItem;
        }

        /// <summary>
        /// Depth-first search that tests an item before its children and stops at the first match.
        /// An item that is hidden or not displayed is skipped together with its whole subtree.
        /// </summary>
        protected BarItemBase GetBarItemByPointInList(IEnumerable<BarItemBase> items, Point pt)
        {
            BarItemBase barItem = null;
            foreach (BarItemBase childBarItem in items)
            {
                if (!childBarItem.Visible || !childBarItem.IsDisplay)
                    continue;
                if (childBarItem.Bound.Contains(pt))
                {
                    barItem = childBarItem;
                    break;
                }

                barItem = GetChildBarItemByPoint(childBarItem, pt);
                if (barItem != null)
                {
                    break;
                }
            }
            return barItem;
        }

        protected BarItemBase GetBarItemByPoint(BarItemCollection barItems, Point pt)
        {
            BarItemBase barItem = null;
            // Yields null while the control is hidden or the collection is null.
            if (!Visible || barItems is null)
                return barItem;
            return GetBarItemByPointInList(barItems, pt);
        }

        /// <summary>
        /// Descends only into expanded parents that have children, so collapsed subtrees never
        /// match.
        /// </summary>
        protected BarItemBase GetChildBarItemByPoint(BarItemBase parent, Point pt)
        {
            BarItemBase barItem = null;
            if (parent.Items.Count == 0)
                return barItem;
            if (!parent.IsExpand)
                return barItem;
            foreach (BarItemBase childBarItem in parent.Items)
            {
                if (!childBarItem.Visible || !childBarItem.IsDisplay)
                    continue;
                if (childBarItem.Bound.Contains(pt))
                {
                    barItem = childBarItem;
                    break;
                }

                barItem = GetChildBarItemByPoint(childBarItem, pt);
                if (barItem != null)
                {
                    break;
                }
            }
            return barItem;
        }
        #endregion

        /// <summary>
        /// Provides a tooltip only for this control, placed below the hovered item. For example, an
        /// item at (10,5) with height 24 and offset2 2 gives (12,33).
        /// </summary>
        private void BarItemTooltip_GetActiveObjectInfo(object sender, GetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != this)
                return;
            BarItemBase barItem = GetBarItemByPoint(e.ControlMousePosition);
            if (barItem == null)
                return;
            var info = new ToolTipControlInfo(barItem, barItem.Hint);

            if (info != null)
            {
                Point p = barItem.Bound.Location;
                p.Offset(offset2, barItem.Height + offset2 * 2);
                info.ToolTipPosition = p;
                e.Info = info;
            }
        }

        /// <summary>
        /// 重新计算布局
        /// </summary>
        protected virtual void CalcLayout()
        {
        }

        /// <summary>
        /// Any change to the collection triggers a full layout pass.
        /// </summary>
        public virtual void Items_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            CalcLayout();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            BarItemBase item = GetBarItemByPoint(e.Location);
            if (item != null)
            {
                item.FireEvent(e, BarItemEventType.MouseDown);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            BarItemBase item = GetBarItemByPoint(e.Location);
            if (item != null)
            {
                item.FireEvent(e, BarItemEventType.MouseUp);
            }
        }


        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            BarItemBase item = GetBarItemByPoint(e.Location);
            if (item != null)
            {
                item.FireEvent(e, BarItemEventType.DoubleClick);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            BarItemBase item = GetBarItemByPoint(e.Location);

            // Events fire only when the hovered item changes, and the old item's leave fires
            // before the new item's enter.
            if (item != lastMouseActiveBarItem)
            {
                HandleMouseLeave(e);
                lastMouseActiveBarItem = item;
                if (lastMouseActiveBarItem != null)
                {
                    lastMouseActiveBarItem.FireEvent(e, BarItemEventType.MouseEnter);
                }
            }

        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            HandleMouseLeave(e);

        }

        private void HandleMouseLeave(EventArgs e)
        {
            if (lastMouseActiveBarItem == null)
                return;
            // The finally block clears the cached item even if a leave handler throws, so the
            // leave is not raised again for it.
            try
            {
                lastMouseActiveBarItem.FireEvent(e, BarItemEventType.MouseLeave);
            }
            finally
            {
                lastMouseActiveBarItem = null;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Layout is only flagged here and carried out later.
            ReCalcLayout = true;
        }

        /// <summary>
        /// Each call replaces the hosted control. AutoSize off keeps the control's own size, and
        /// the location is relative to this bar.
        /// </summary>
        internal void ShowDropDown(BarItemBase item)
        {
            InternalDropDown.Items.Clear();
            ControlHost = new ToolStripControlHost(item.DropDownControl) { AutoSize = false };
            InternalDropDown.Items.Add(ControlHost);
            InternalDropDown.Show(this, item.DropDownLocation);
        }

        /// <summary>
        /// Items are cleared and disposed, then the tooltip reference is dropped and the host and
        /// drop-down are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (items is object)
            {
                items.Clear();
                items.Dispose();
            }
            barItemTooltip = null;
            if (ControlHost is object)
                ControlHost.Dispose();
            if (InternalDropDown is object)
            {
                InternalDropDown.Items.Clear();
                InternalDropDown.Dispose();
            }
        }
    }
}
