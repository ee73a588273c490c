/*
 * Draws an owner-painted strip of TabItem entries in one of four styles and keeps the selection
 * and hover state as TabItem references. Each paint rebuilds tabButtons from TabItems, starting at
 * itemOffset, draws them for the current TabStyle, and then places or hides the two arrow buttons.
 * The mouse handlers hit-test against the rectangles from that paint. In the horizontal rectangle
 * style, pressing an arrow shifts itemOffset by one, and a 200 ms timer keeps shifting until the
 * mouse button is released. TabItemCollection passes selection, hover and clearing back to its
 * owner strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using CyvaNix.Common;

namespace LanroVik
{
    class TabArrowButton : TabButton
    {
        public EDirection Direction { get; set; }
        /// <summary>
        /// Size of the triangle, centred in ClientRect by GetArrowRect.
        /// </summary>
        public Size ArrowSize { get; set; } = Win32Helper.DpiSize(5.0, 9.0);

        public TabArrowButton(EDirection direction, Color backColor, Color foreColor)
        {
            this.Direction = direction;
            this.BackColor = backColor;
            this.ForeColor = foreColor;
        }

        public void Draw(Graphics g, SolidBrush solidBrush, Pen pen)
        {
            // OnPaint hides an arrow by giving it an empty rectangle, so nothing is drawn in that
            // case.
            if (ClientRect.IsEmpty)
            {
                return;
            }

            DrawBackground();
            switch (Direction)
            {
                case EDirection.Left:
                    DrawLeft();
                    break;
                case EDirection.Right:
                    DrawRight();
                    break;
            }

            void DrawBackground()
            {
                solidBrush.Color = BackColor;
                g.FillRectangle(solidBrush, ClientRect);
                g.DrawRectangle(pen, ClientRect);
            }

            void DrawLeft()
            {
                var arrowRect = GetArrowRect();
                var arrowX = arrowRect.X;
                var arrowY = arrowRect.Y;
                var arrowRight = arrowRect.X + arrowRect.Width;
                var arrowCY = arrowRect.Y + arrowRect.Height / 2;
                var arrowBottom = arrowRect.Y + arrowRect.Height;

                using (var path = new GraphicsPath())
                {
                    // Triangle pointing left: tip at the middle left, base on the right side.
                    path.AddLine(arrowX, arrowCY, arrowRight, arrowY);
                    path.AddLine(arrowRight, arrowY, arrowRight, arrowBottom);
                    path.AddLine(arrowRight, arrowBottom, arrowX, arrowCY);

                    solidBrush.Color = ForeColor;
                    g.FillPath(solidBrush, path);
                }
            }

            void DrawRight()
            {
                var arrowRect = GetArrowRect();

                solidBrush.Color = BackColor;
                g.FillRectangle(solidBrush, ClientRect);
                g.DrawRectangle(pen, ClientRect);
                var arrowX = arrowRect.X;
                var arrowY = arrowRect.Y;
                var arrowRight = arrowRect.X + arrowRect.Width;
                var arrowBottom = arrowRect.Y + arrowRect.Height;
                var arrowCY = arrowRect.Y + arrowRect.Height / 2;

                using (var path = new GraphicsPath())
                {
                    // Triangle pointing right: base on the left side, tip at the middle right.
                    path.AddLine(arrowX, arrowY, arrowX, arrowBottom);
                    path.AddLine(arrowX, arrowBottom, arrowRight, arrowCY);
                    path.AddLine(arrowRight, arrowCY, arrowX, arrowY);

                    solidBrush.Color = ForeColor;
                    g.FillPath(solidBrush, path);
                }
            }

            Rectangle GetArrowRect()
            {
                // Centres the arrow. For ClientRect (200, 0, 20, 24) and a 5 by 9 arrow, X is 200
                // + 15/2 = 207 and Y is 0 + 15/2 = 7, giving (207, 7, 5, 9).
                return new Rectangle(
                    this.ClientRect.X + (ClientRect.Width - ArrowSize.Width) / 2,
                    this.ClientRect.Y + (ClientRect.Height - ArrowSize.Height) / 2, ArrowSize.Width, ArrowSize.Height);
            }
        }
    }

    class TabButton
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Position in TabItems; when itemOffset is above zero it differs from the dictionary key
        /// the button is stored under.
        /// </summary>
        public int Index { get; set; }
        public Rectangle ClientRect { get; set; }
        public bool IsSelected { get; set; }
        public bool IsHover { get; set; }
    }

    public class TabItem
    {
        public TabItem(int index, string text)
        {
            Index = index;
            Text = text;
        }

        public int Index { get; set; }
        public string Text { get; set; }
        public bool IsSelected { get; set; }

        /// <summary>
        /// Caller data that SelectTabByTag matches with Equals.
        /// </summary>
        public object Tag { get; set; }
    }

    public class TabItemCollection : List<TabItem>
    {
        TabStrip owner;

        public TabItemCollection(TabStrip tabStip)
        {
            this.owner = tabStip;
        }

        /// <summary>
        /// The list indexer throws when index is out of range. Selection goes through the owner's
        /// SelectedTab setter, which raises SelectedIndexChanged when the item changes.
        /// </summary>
        public void Select(int index)
        {
            owner.SelectedTab = this[index];
        }

        public void OnHover(int index)
        {
            owner.HoverTab = this[index];
        }

        /// <summary>
        /// This hides List.Clear rather than overriding it, so the owner reset only runs when the
        /// call is made through a TabItemCollection reference.
        /// </summary>
        public new void Clear()
        {
            base.Clear();

            owner.Clear();
        }
    }

    public class TabStrip : Control
    {
        private System.ComponentModel.IContainer components;

        private Timer buttonTimer;
        private TabArrowButton moveForward;
        private TabArrowButton moveBack;
        /// <summary>
        /// 1 for forward, -1 for back, 0 for neither. It is recomputed on every mouse down and
        /// move, and the repeat timer reads it on each tick.
        /// </summary>
        private int moveDirect;
        Pen pen = new Pen(Color.Black);
        /// <summary>
        /// Holds only the tabs laid out in the last paint, keyed from 0; each value's Index gives
        /// the real item position.
        /// </summary>
        Dictionary<int, TabButton> tabButtons = new Dictionary<int, TabButton>();
        /// <summary>
        /// Index of the first item laid out; items before it are skipped, which scrolls the
        /// horizontal strip.
        /// </summary>
        int itemOffset;
        StringFormat stringFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        TabItemCollection tabItems;
        TabItem selectedTab;
        public int BorderWidth { get; set; } = 1;
        public Color BorderColor { get; set; } = Color.FromArgb(0x80, 0x80, 0x80);
        public int TextWidth { get; set; } = Win32Helper.GetDpiAwareX(20);
        public int ItemMaxWidth { get; set; } = Win32Helper.GetDpiAwareX(500);
        /// <summary>
        /// Only Vertical is used for vertical tabs and only Top for horizontal ones.
        /// </summary>
        public Padding TabPadding { get; set; } = Win32Helper.DpiPadding(2, 20, 2, 20);

        private int angle = Win32Helper.DpiW(5);

        public Color SelectedColor { get; set; } = Color.FromArgb(96, 96, 96);
        public Color HoverColor { get; set; } = Color.FromArgb(210, 210, 210);
        public Color TabColor { get; set; } = Color.FromArgb(240, 240, 240);
        public Color TextColor { get; set; } = Color.Black;
        public Color SelectedTextColor { get; set; } = Color.White;

        public TabItemCollection TabItems
        {
            get
            {
                // Created on first access, so the collection always has this strip as its owner.
                return tabItems ?? (tabItems = new TabItemCollection(this));
            }
        }

        public TabItem SelectedTab
        {
            get
            {
                // Reading the selection with items present and none chosen selects the first item,
                // which also raises SelectedIndexChanged.
                if (selectedTab == null && TabItems.Count > 0)
                {
                    TabItems.Select(0);
                }
                return selectedTab;
            }
            set
            {
                // The event fires only when the reference changes; selecting the current item
                // again raises nothing.
                var changed = value != selectedTab;
                selectedTab = value;
                if (changed)
                {
                    SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler SelectedIndexChanged;

        public void SelectFirst()
        {
            // The read is done only for the getter's side effect of selecting the first item when
            // none is selected.
            var tabPageCollection = SelectedTab;
        }

        public void SelectTabByTag(object tag)
        {
            if (tag != null)
            {
                // Find returns null when no tag matches, which clears the selection until the
                // getter next picks the first item. A null tag leaves the selection as it is.
                SelectedTab = TabItems.Find(x => tag.Equals(x.Tag));
            }

        }

        public TabItem HoverTab { get; set; }

        public TabStripStyle TabStyle { get; set; }
        public bool IsVertical => TabStyle == TabStripStyle.VerticalBevelAngle || TabStyle == TabStripStyle.VerticalRectangle;

        public int TabSpace { get; set; }
        /// <summary>
        /// True only when the last paint laid out the arrows and the style scrolls.
        /// </summary>
        public bool HasMoveButtons => !moveForward.ClientRect.IsEmpty && TabStyle == TabStripStyle.HorizontalRectangle;

        public TabStrip()
        {
            InitializeComponent();
            // Opaque stops the system from erasing the background, which is why OnPaint clears it
            // itself; ResizeRedraw repaints on every resize.
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.Opaque
                | ControlStyles.ResizeRedraw
                | ControlStyles.UserMouse
                , true);
            Init();

            void Init()
            {
                buttonTimer = new Timer { Interval = 200 };
                buttonTimer.Tick += new EventHandler(ButtonTimer_Tick);
                // The arrows take the colours the control has at construction; later BackColor or
                // ForeColor changes do not reach them.
                moveForward = new TabArrowButton(EDirection.Right, BackColor, ForeColor);
                moveBack = new TabArrowButton(EDirection.Left, BackColor, ForeColor);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Refresh repaints right away instead of waiting for a queued paint.
            Refresh();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // clear background
            e.Graphics.Clear(BackColor);
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            // HorizontalBevelAngle and VerticalRectangle use the same drawing as the other style
            // of their orientation.
            switch (TabStyle)
            {
                case TabStripStyle.VerticalBevelAngle:
                    DrawVerticalBevelAngle(e.Graphics);
                    break;
                case TabStripStyle.VerticalRectangle:
                    DrawVerticalRectangle(e.Graphics);
                    break;
                case TabStripStyle.HorizontalBevelAngle:
                    DrawHorzBevelAngle(e.Graphics);
                    break;
                case TabStripStyle.HorizontalRectangle:
                    DrawHorzRectangle(e.Graphics);
                    break;
            }

            // Move button
            if (itemOffset == 0 && !tabButtons.Any(x => !IsVisible(x.Value.ClientRect)))
            {
                moveForward.ClientRect = Rectangle.Empty;
                moveBack.ClientRect = Rectangle.Empty;
            }
            else
            {
                // With Height 30 and a scaled margin of 7, each arrow is 23 px wide: forward takes
                // the last 23 px and back the 23 px before it.
                var arrowWidth = Height - Win32Helper.GetDpiAwareX(7);
                moveForward.ClientRect = new Rectangle(ClientRectangle.Right - arrowWidth, 0, arrowWidth, Height);
                moveBack.ClientRect = new Rectangle(ClientRectangle.Right - arrowWidth * 2, 0, arrowWidth, Height);
            }
        }

        void DrawVerticalBevelAngle(Graphics g)
        {
            // Same geometry as the vertical labels: a rounded top-left corner of radius angle, and
            // a lower edge sloping up by lineHeight into the tab below.
            var borderWidth = Win32Helper.DpiW(2 * BorderWidth);
            var lineHeight = Width - angle * 2;

            // This local list shadows the field. It comes back with the selected tab last, so its
            // outline is drawn on top.
            var tabButtons = this.GetTabButtons(g, true);

            using (var solidBrush = new SolidBrush(BackColor))
            {
                foreach (var tabButton in tabButtons)
                {
                    using (var path = new GraphicsPath())
                    {
                        path.AddLine(tabButton.ClientRect.X + borderWidth + angle, tabButton.ClientRect.Y, tabButton.ClientRect.Width, tabButton.ClientRect.Y);
                        path.AddLine(tabButton.ClientRect.Width, tabButton.ClientRect.Y, tabButton.ClientRect.Width, tabButton.ClientRect.Bottom + angle);
                        path.AddLine(tabButton.ClientRect.Width, tabButton.ClientRect.Bottom + angle, tabButton.ClientRect.X + borderWidth, tabButton.ClientRect.Bottom - lineHeight);
                        path.AddLine(tabButton.ClientRect.X + borderWidth, tabButton.ClientRect.Bottom - lineHeight, tabButton.ClientRect.X + borderWidth, tabButton.ClientRect.Y + angle);
                        path.AddArc(tabButton.ClientRect.X + borderWidth, tabButton.ClientRect.Y, angle * 2, angle * 2, 180, 90);

                        // One brush is reused: first the fill colour for selected, hovered or
                        // plain, then the text colour.
                        solidBrush.Color = tabButton.IsSelected ? SelectedColor : (tabButton.IsHover ? HoverColor : TabColor);
                        pen.Color = BorderColor;
                        g.FillPath(solidBrush, path);
                        g.DrawPath(pen, path);

                        solidBrush.Color = tabButton.IsSelected ? SelectedTextColor : TextColor;
                        var textRect = new Rectangle(tabButton.ClientRect.X + angle + borderWidth, tabButton.ClientRect.Y - angle, TextWidth, tabButton.ClientRect.Height);
                        g.DrawString(tabButton.Text, Font, solidBrush, textRect, stringFormat);
                    }
                }
            }

            pen.Color = BorderColor;
            g.DrawLine(pen, ClientRectangle.Width - 1, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Bottom);
        }

        void DrawHorzBevelAngle(Graphics g)
        {
            DrawHorzRectangle(g);
        }

        void DrawHorzRectangle(Graphics g)
        {
            var tabs = this.GetTabButtons(g, false);
            using (var solidBrush = new SolidBrush(BackColor))
            {
                pen.Color = BorderColor;
                foreach (var tab in tabs)
                {
                    solidBrush.Color = tab.IsSelected ? SelectedColor : (tab.IsHover ? HoverColor : TabColor);
                    g.FillRectangle(solidBrush, tab.ClientRect);
                    g.DrawRectangle(pen, tab.ClientRect);
                    solidBrush.Color = tab.IsSelected ? SelectedTextColor : TextColor;
                    g.DrawString(tab.Text, Font, solidBrush, tab.ClientRect, stringFormat);
                }

                // A line along the top spans the whole width, including the space past the last
                // tab.
                g.DrawLine(pen, ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, ClientRectangle.Y);

                // The arrows are drawn after the tabs, so they cover any tab lying under them.
                moveForward.Draw(g, solidBrush, pen);
                moveBack.Draw(g, solidBrush, pen);
            }
        }

        void DrawVerticalRectangle(Graphics g)
        {
            DrawVerticalBevelAngle(g);
        }

        private IEnumerable<TabButton> GetTabButtons(Graphics g, bool isVertical)
        {
            var i = 0;
            // The -1 lets the first tab's left border overlap the control edge by one pixel.
            var x = TabSpace + ClientRectangle.X - 1;
            var y = TabSpace;

            tabButtons.Clear();
            for (var index = 0; index < TabItems.Count; index++)
            {
                // Skipping items before itemOffset is what scrolls the strip: the first shown item
                // starts at the left.
                if (index < itemOffset)
                {
                    continue;
                }

                var tabPage = this.TabItems[index];
                SizeF itemHeight;
                Rectangle rect;
                if (isVertical)
                {
                    itemHeight = g.MeasureString(tabPage.Text, Font, TextWidth, stringFormat);

                    rect = new Rectangle(ClientRectangle.X, y, ClientRectangle.Width, (int)itemHeight.Height + TabPadding.Vertical);
                    y += rect.Height;
                }
                else
                {
                    // Width comes from the text, limited to ItemMaxWidth. For example, text 60 px
                    // wide plus a TabPadding.Top of 20 gives an 80 px tab, and the next one starts
                    // 80 px to the right.
                    itemHeight = g.MeasureString(tabPage.Text, Font, ItemMaxWidth, stringFormat);

                    rect = new Rectangle(x, ClientRectangle.Y, (int)itemHeight.Width + TabPadding.Top, ClientRectangle.Height);
                    x += rect.Width;
                }

                var tabButton = new TabButton
                {
                    Text = tabPage.Text,
                    Index = index,
                    ClientRect = rect,
                    IsSelected = tabPage == this.SelectedTab,
                    IsHover = tabPage == this.HoverTab
                };

                // Keys run from 0 with no gaps whatever the offset, so HandleMouseEvents can look
                // them up by 0 to Count-1.
                tabButtons[i++] = tabButton;
            }
            
            return tabButtons.Values.OrderBy(it => it.IsSelected);
        }

        void HandleMouseEvents(MouseEventArgs e, bool isMouseDown)
        {
            var point = e.Location;

            // Computed before anything else, so the timer always sees where the pointer last was;
            // off the arrows it is 0.
            moveDirect = moveForward.ClientRect.Contains(point) ? 1 : (moveBack.ClientRect.Contains(point) ? -1 : 0);
            // On an arrow, hover is cleared, and a press moves one step and starts the repeat.
            // Tabs lying under the arrows are not hit-tested.
            if (HasMoveButtons && moveDirect != 0)
            {
                ClearHoverStatus();
                if (isMouseDown)
                {
                    MoveIndex(moveDirect);
                    EnableTimer();
                }

                Invalidate();
                return;
            }

            for (var i = 0; i < tabButtons.Count; i++)
            {
                // When the pointer is over empty space, hover stays on the last item until the
                // mouse leaves.
                if (tabButtons[i].ClientRect.Contains(point))
                {
                    var index = tabButtons[i].Index;
                    if (isMouseDown)
                    {
                        TabItems.Select(index);
                    }
                    else
                    {
                        TabItems.OnHover(index);
                    }
                }
            }

            Invalidate();
        }

        void MoveIndex(int isForward)
        {
            if (TabStyle != TabStripStyle.HorizontalRectangle)
            {
                return;
            }

            // Forward is refused when the last laid-out tab already ends left of the back arrow,
            // because everything fits. With no tabs the nullable compare is false, so the move
            // goes ahead.
            if (isForward > 0 && tabButtons.LastOrDefault().Value?.ClientRect.Right < moveBack.ClientRect.Left)
            {
                return;
            }

            itemOffset += isForward;
            // Keeps the offset within the item indexes. With 5 items, forward from 4 gives 5 and
            // is clamped back to 4; back from 0 gives -1 and is clamped to 0.
            itemOffset = Math.Min(Math.Max(0, itemOffset), TabItems.Count - 1);
        }

        private void ButtonTimer_Tick(object sender, EventArgs e)
        {
            // Repeats the last direction every 200 ms while the button is held; if the pointer has
            // moved off the arrows, the step is 0.
            MoveIndex(moveDirect);
            Invalidate();
        }

        private void EnableTimer()
        {
            // Checking Enabled first means a second press does not restart the interval.
            if (!buttonTimer.Enabled)
            {
                buttonTimer.Start();
            }
        }

        private void StopTimer()
        {
            buttonTimer.Stop();
        }

        bool IsVisible(Rectangle rect)
        {
            if (rect.IsEmpty)
            {
                return false;
            }

            var inVisible = true;
            if (IsVertical)
            {
                // A vertical tab counts as hidden only when it lies fully above the top or fully
                // below the height.
                inVisible = rect.Bottom < ClientRectangle.Y || rect.Top > ClientRectangle.Height;
            }
            else
            {
                // A horizontal tab counts as hidden when its midpoint falls outside the width. For
                // X 480, Width 80 and a control 500 wide, the midpoint is 520, so the arrows are
                // shown.
                inVisible = rect.Right - rect.Width / 2 < ClientRectangle.X || (rect.X + rect.Width / 2) > ClientRectangle.Width;
            }

            return !inVisible;
        }

        private void ClearHoverStatus()
        {
            HoverTab = null;
            Invalidate();
        }

        public new void Clear()
        {
            // Sets the selection field directly, so no SelectedIndexChanged is raised; nothing is
            // repainted here either.
            itemOffset = 0;
            selectedTab = null;
            HoverTab = null;
            tabButtons.Clear();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            HandleMouseEvents(e, true);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            HandleMouseEvents(e, false);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ClearHoverStatus();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing the mouse button ends the arrow auto-repeat.
            StopTimer();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // The four arrow keys are reported as input keys, so the control receives them instead
            // of them moving focus.
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Left:
                case Keys.Right:
                case Keys.Down:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The pen, string format and timer belong to this control and are released whatever
            // the value of disposing.
            pen.Dispose();
            stringFormat.Dispose();
            buttonTimer.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }
        #endregion Component Designer generated code
    }
}
