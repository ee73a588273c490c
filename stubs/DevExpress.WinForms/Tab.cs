// Stand-in for DevExpress WinForms (DevExpress.XtraTab, .XtraTabbedMdi and their painters): tab control on
// TabControl, MDI tabs drawn by a small painter; no vendor code, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public enum TabHeaderLocation { Top, Bottom, Left, Right }
    public enum TabOrientation { Default, Horizontal, Vertical }
    public enum ClosePageButtonShowMode { Default, InAllTabPageHeaders, InActiveTabPageHeader, InActiveTabPageHeaderAndOnMouseHover, InAllTabPagesAndTabControlHeader, InTabControlHeader }
    public enum TabButtonShowMode { Default, Always, WhenNeeded, Never }
    public enum PageAppearance { Default }

    public interface IXtraTabPage
    {
        string Text { get; }
        Image Image { get; }
        bool PageEnabled { get; }
        bool PageVisible { get; }
    }

    public class PageAppearances
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
        public AppearanceObject HeaderActive { get; } = new AppearanceObject();
        public AppearanceObject HeaderHotTracked { get; } = new AppearanceObject();
        public AppearanceObject HeaderDisabled { get; } = new AppearanceObject();
        public AppearanceObject PageClient { get; } = new AppearanceObject();
    }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
        public bool Cancel { get; set; }
    }

    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    /// <summary>A page of an XtraTabControl; a hidden page (PageVisible false) leaves the tab row.</summary>
    public class XtraTabPage : TabPage, IXtraTabPage
    {
        private bool visible = true;
        private XtraTabControl owner;
        public XtraTabPage() { UseVisualStyleBackColor = true; }
        public PageAppearances Appearance { get; } = new PageAppearances();
        public Image Image { get; set; }
        public string Tooltip { get; set; }
        public bool PageEnabled { get { return Enabled; } set { Enabled = value; } }
        public DefaultBoolean ShowCloseButton { get; set; }
        public XtraTabControl TabControl { get { return Parent as XtraTabControl ?? owner; } }
        public bool PageVisible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                if (!value && Parent is XtraTabControl tc) { owner = tc; owner.HidePage(this); }
                else if (value && owner != null) owner.ShowPage(this);
            }
        }
    }

    /// <summary>A tab control whose pages are XtraTabPages.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        private readonly List<XtraTabPage> order = new List<XtraTabPage>();
        private XtraTabPage lastPage;
        private TabHeaderLocation headerLocation;

        public XtraTabControl()
        {
            ControlAdded += (s, e) => { if (e.Control is XtraTabPage p && !order.Contains(p)) order.Add(p); };
        }

        public PageAppearances AppearancePage { get; } = new PageAppearances();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public TabOrientation HeaderOrientation { get; set; }
        public DefaultBoolean ShowTabHeader { get { return showHeader; } set { showHeader = value; if (value == DefaultBoolean.False) { Appearance2(); } } }
        private DefaultBoolean showHeader = DefaultBoolean.Default;
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
        public DefaultBoolean ShowHeaderFocus { get; set; }
        public DefaultBoolean ShowToolTips { get; set; }
        public DefaultBoolean MultiLine { get { return Multiline ? DefaultBoolean.True : DefaultBoolean.False; } set { Multiline = value == DefaultBoolean.True; } }
        public TabButtonShowMode HeaderButtonsShowMode { get; set; }
        public int TabPageWidth { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStylePage { get; set; }
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public TabHeaderLocation HeaderLocation
        {
            get { return headerLocation; }
            set { headerLocation = value; Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top; }
        }
        public new XtraTabPageCollection TabPages { get { return new XtraTabPageCollection(this); } }
        public XtraTabPageCollection Pages { get { return TabPages; } }
        // Mono keeps the selected index when disposal takes the pages away (an MDI child as its main form closes), where
        // its SelectedTab would throw: no page is selected then.
        public XtraTabPage SelectedTabPage { get { return SelectedIndex < TabCount ? SelectedTab as XtraTabPage : null; } set { SelectedTab = value; } }
        public int SelectedTabPageIndex { get { return SelectedIndex; } set { SelectedIndex = value; } }
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        public event EventHandler CloseButtonClick;

        private void Appearance2() { base.Appearance = TabAppearance.FlatButtons; ItemSize = new Size(0, 1); SizeMode = TabSizeMode.Fixed; }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (SelectedPageChanging == null || e.Cancel) return;
            var args = new TabPageChangingEventArgs(lastPage, e.TabPage as XtraTabPage);
            SelectedPageChanging(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            var prev = lastPage;
            lastPage = SelectedTabPage;
            if (prev != lastPage) SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, lastPage));
        }

        protected override void OnCreateControl() { base.OnCreateControl(); lastPage = SelectedTabPage; }

        internal void HidePage(XtraTabPage page) { base.TabPages.Remove(page); }

        internal void ShowPage(XtraTabPage page)
        {
            int index = 0;
            foreach (var p in order) { if (p == page) break; if (p.PageVisible && p.Parent == this) index++; }
            base.TabPages.Insert(Math.Min(index, base.TabPages.Count), page);
        }

        internal IEnumerable<XtraTabPage> AllPages { get { return order.Where(p => p.Parent == this || !p.PageVisible); } }
    }

    /// <summary>The pages of an XtraTabControl, hidden ones included.</summary>
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl owner;
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }
        private TabControl.TabPageCollection Shown { get { return ((TabControl)owner).TabPages; } }
        public int Count { get { return owner.AllPages.Count(); } }
        public XtraTabPage this[int index] { get { return owner.AllPages.ElementAt(index); } }
        public XtraTabPage Add(string text) { var p = new XtraTabPage { Text = text }; Add(p); return p; }
        public void Add(XtraTabPage page) { Shown.Add(page); }
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        public void Insert(int index, XtraTabPage page) { Shown.Insert(index, page); }
        public void Remove(XtraTabPage page) { Shown.Remove(page); }
        public void RemoveAt(int index) { Remove(this[index]); }
        public void Clear() { Shown.Clear(); }
        public bool Contains(XtraTabPage page) { return owner.AllPages.Contains(page); }
        public int IndexOf(XtraTabPage page) { return owner.AllPages.ToList().IndexOf(page); }
        public IEnumerator<XtraTabPage> GetEnumerator() { return owner.AllPages.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public class TabHeaderInfo
    {
        public TabOrientation RealPageOrientation { get; set; } = TabOrientation.Horizontal;
        public TabHeaderLocation HeaderLocation { get; set; }
        public bool IsLeftLocation { get { return HeaderLocation == TabHeaderLocation.Left; } }
        public bool IsTopLocation { get { return HeaderLocation == TabHeaderLocation.Top; } }
        public List<BaseTabPageViewInfo> AllPages { get; } = new List<BaseTabPageViewInfo>();
    }

    public class TabPropertiesEx
    {
        public bool AllowHtmlDraw { get; set; }
    }

    /// <summary>Where the tab headers of a tab control lie.</summary>
    public class BaseTabControlViewInfo
    {
        public TabHeaderInfo HeaderInfo { get; } = new TabHeaderInfo();
        public TabPropertiesEx PropertiesEx { get; } = new TabPropertiesEx();
        public bool FillPageClient { get; set; }
        public Rectangle Bounds { get; set; }
        public Rectangle PageClientBounds { get; set; }
        public IXtraTabPage SelectedPage { get; set; }
        public IXtraTabPage HotPage { get; set; }

        /// <summary>Lays the headers of the pages out left to right in the bounds.</summary>
        public void Calc(Graphics g, IEnumerable<IXtraTabPage> pages, Font font)
        {
            HeaderInfo.AllPages.Clear();
            int x = Bounds.Left;
            foreach (var p in pages)
            {
                if (!p.PageVisible) continue;
                int w = (int)g.MeasureString(p.Text ?? "", font).Width + 20;
                HeaderInfo.AllPages.Add(new BaseTabPageViewInfo(p) { Bounds = new Rectangle(x, Bounds.Top, w, Bounds.Height), Text = new Rectangle(x + 4, Bounds.Top, w - 8, Bounds.Height) });
                x += w;
            }
            PageClientBounds = new Rectangle(Bounds.Left, Bounds.Bottom, Bounds.Width, 0);
        }

        public IXtraTabPage PageAt(Point pt) { return HeaderInfo.AllPages.FirstOrDefault(i => i.Bounds.Contains(pt))?.Page; }
    }

    public class BaseTabPageViewInfo
    {
        public BaseTabPageViewInfo(IXtraTabPage page) { Page = page; }
        public IXtraTabPage Page { get; private set; }
        public Rectangle Bounds { get; set; }
        public Rectangle Text { get; set; }
        public AppearanceObject PaintAppearance { get; set; } = new AppearanceObject();
        public bool UseHotkeyPrefixDrawModeOverride { get; set; }
        public HotkeyPrefix HotkeyPrefixDrawModeOverride { get; set; }
        public bool IsActiveState { get; set; }
    }
}

namespace DevExpress.XtraTab.Drawing
{
    public class TabDrawArgs
    {
        public TabDrawArgs(GraphicsCache cache, BaseTabControlViewInfo viewInfo, Rectangle bounds) { Cache = cache; ViewInfo = viewInfo; Bounds = bounds; }
        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get { return Cache.Graphics; } }
        public BaseTabControlViewInfo ViewInfo { get; private set; }
        public Rectangle Bounds { get; private set; }
    }

    /// <summary>Draws the tab headers: a box per page and its text.</summary>
    public class BaseTabPainter
    {
        public BaseTabPainter(object tabControl) { TabControl = tabControl; }
        public object TabControl { get; private set; }

        public virtual void Draw(TabDrawArgs e)
        {
            foreach (var pInfo in e.ViewInfo.HeaderInfo.AllPages)
            {
                bool active = pInfo.Page == e.ViewInfo.SelectedPage;
                pInfo.IsActiveState = active;
                e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.Control, pInfo.Bounds);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, pInfo.Bounds.X, pInfo.Bounds.Y, pInfo.Bounds.Width - 1, pInfo.Bounds.Height - 1);
                DrawHeaderPageText(e, pInfo);
            }
        }

        protected virtual void DrawHeaderPageText(TabDrawArgs e, BaseTabPageViewInfo pInfo)
        {
            var app = pInfo.PaintAppearance;
            using (var b = new SolidBrush(CheckHeaderPageForeColor(e, pInfo))) using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                e.Graphics.DrawString(pInfo.Page.Text, app.GetFont(), b, pInfo.Text, sf);
        }

        protected virtual Color CheckHeaderPageForeColor(TabDrawArgs e, BaseTabPageViewInfo pInfo)
        {
            var c = pInfo.PaintAppearance.ForeColor;
            return c.IsEmpty ? SystemColors.ControlText : c;
        }

        protected HKeyPrefix GetHKeyPrefix(HotkeyPrefix prefix)
        {
            return prefix == HotkeyPrefix.None ? HKeyPrefix.None : prefix == HotkeyPrefix.Hide ? HKeyPrefix.Hide : HKeyPrefix.Show;
        }
    }

    public class SkinTabPainter : BaseTabPainter
    {
        public SkinTabPainter(object tabControl) : base(tabControl) { }
    }
}

namespace DevExpress.XtraTabbedMdi
{
    using DevExpress.XtraTab;

    public enum CloseTabOnMiddleClick { Never, OnMouseDown, OnMouseUp }
    public enum SetNextMdiChildMode { Default, TabControl, Windows }

    public class MdiTabPageEventArgs : EventArgs
    {
        public MdiTabPageEventArgs(XtraMdiTabPage page) { Page = page; }
        public XtraMdiTabPage Page { get; private set; }
    }

    public delegate void MdiTabPageEventHandler(object sender, MdiTabPageEventArgs e);

    public class FloatEventArgs : EventArgs
    {
        public FloatEventArgs(Form child) { ChildForm = child; }
        public Form ChildForm { get; private set; }
    }

    public class FloatingCancelEventArgs : FloatEventArgs
    {
        public FloatingCancelEventArgs(Form child) : base(child) { }
        public bool Cancel { get; set; }
    }

    public delegate void FloatEventHandler(object sender, FloatEventArgs e);
    public delegate void FloatingCancelEventHandler(object sender, FloatingCancelEventArgs e);

    /// <summary>The tab of one MDI child.</summary>
    public class XtraMdiTabPage : IXtraTabPage
    {
        public XtraMdiTabPage(XtraTabbedMdiManager manager, Form mdiChild) { TabControl = manager; MdiChild = mdiChild; }
        public XtraTabbedMdiManager TabControl { get; private set; }
        public Form MdiChild { get; private set; }
        public string Text { get { return MdiChild?.Text ?? ""; } set { if (MdiChild != null) MdiChild.Text = value; } }
        public Image Image { get; set; }
        public bool PageEnabled { get; set; } = true;
        public bool PageVisible { get; set; } = true;
        public bool Pinned { get; set; }
        public string Tooltip { get; set; }
        public DefaultBoolean ShowCloseButton { get; set; }
        public PageAppearances Appearance { get; } = new PageAppearances();
    }

    public class XtraMdiTabPageCollection : IEnumerable<XtraMdiTabPage>
    {
        private readonly List<XtraMdiTabPage> pages = new List<XtraMdiTabPage>();
        private readonly XtraTabbedMdiManager manager;
        internal XtraMdiTabPageCollection(XtraTabbedMdiManager manager) { this.manager = manager; }
        public int Count { get { return pages.Count; } }
        public XtraMdiTabPage this[int index] { get { return pages[index]; } }
        public XtraMdiTabPage this[Form form] { get { return pages.FirstOrDefault(p => p.MdiChild == form); } }
        public void Add(XtraMdiTabPage page) { if (!pages.Contains(page)) { pages.Add(page); manager.OnPageAdded(page); } }
        public void Remove(XtraMdiTabPage page) { if (pages.Remove(page)) manager.OnPageRemoved(page); }
        public void RemoveAt(int index) { Remove(pages[index]); }
        public int IndexOf(XtraMdiTabPage page) { return pages.IndexOf(page); }
        public IEnumerator<XtraMdiTabPage> GetEnumerator() { return pages.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A page that is dragged; during a drag it lends its view info and painter.</summary>
    public class DragDropDrawTabControl
    {
        public BaseTabControlViewInfo ViewInfo { get; set; }
        public DragDropTabView View { get; set; }
    }

    public class DragDropTabView
    {
        public BaseTabPainter CreatePainter(object tabControl) { return new SkinTabPainter(tabControl); }
    }

    /// <summary>
    /// Shows the MDI children of its parent form as tabs in a strip at the top of the parent; a tab
    /// click activates its child; Float makes a child a top-level form and Dock takes it back.
    /// </summary>
    public class XtraTabbedMdiManager : Component, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        private Form mdiParent;
        private HeaderStrip header;
        private XtraMdiTabPage selected;
        private int docking;
        private DragDropDrawTabControl dragDropPainterOverride;
        private BaseTabPainter painter;
        private int updateCount;

        public XtraTabbedMdiManager() { Pages = new XtraMdiTabPageCollection(this); painter = new SkinTabPainter(this); }
        public XtraTabbedMdiManager(IContainer container) : this() { container?.Add(this); }

        public XtraMdiTabPageCollection Pages { get; private set; }
        public List<Form> FloatForms { get; } = new List<Form>();
        public PageAppearances AppearancePage { get; } = new PageAppearances();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public DevExpress.XtraBars.BarManager MdiManager { get; set; }
        public TabHeaderLocation HeaderLocation { get; set; }
        public TabOrientation HeaderOrientation { get; set; }
        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }
        public CloseTabOnMiddleClick CloseTabOnMiddleClick { get; set; }
        public DevExpress.XtraBars.BarAndDockingController Controller { get; set; }
        public DefaultBoolean FloatOnDrag { get; set; }
        public DefaultBoolean FloatOnDoubleClick { get; set; }
        public DefaultBoolean ShowHeaderFocus { get; set; }
        public DefaultBoolean ShowToolTips { get; set; }
        public DefaultBoolean AllowDragDrop { get; set; }
        public DefaultBoolean UseFormIconAsPageImage { get; set; }
        public SetNextMdiChildMode SetNextMdiChildMode { get; set; }
        public TabButtonShowMode HeaderButtonsShowMode { get; set; }
        public int TabPageWidth { get; set; }
        public bool PinPageButtonShowMode { get; set; }

        public event EventHandler SelectedPageChanged;
        public event MdiTabPageEventHandler PageAdded;
        public event MdiTabPageEventHandler PageRemoved;
        public event FloatEventHandler EndFloating;
        public event FloatingCancelEventHandler BeginFloating;
        public event FloatingCancelEventHandler BeginDocking;
        public event FloatEventHandler EndDocking;
        public event EventHandler FloatMDIChildActivated;
        public event MouseEventHandler MouseUp;
        public event EventHandler FloatMDIChildDeactivated;

        public Form MdiParent
        {
            get { return mdiParent; }
            set
            {
                if (mdiParent == value) return;
                mdiParent = value;
                if (mdiParent == null) return;
                header = new HeaderStrip(this) { Dock = DockStyle.Top, Height = 26 };
                mdiParent.Controls.Add(header);
                mdiParent.MdiChildActivate += (s, e) => { Sync(); KeepSizes(); };
            }
        }

        public XtraMdiTabPage SelectedPage
        {
            get { return selected; }
            set
            {
                if (selected == value) return;
                selected = value;
                if (value?.MdiChild != null && value.MdiChild.MdiParent != null) { value.MdiChild.Activate(); value.MdiChild.WindowState = FormWindowState.Maximized; }
                header?.Invalidate();
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Adds a page for each new MDI child and selects the active one.</summary>
        private void Sync()
        {
            if (mdiParent == null) return;
            foreach (var child in mdiParent.MdiChildren)
                if (Pages[child] == null)
                {
                    var page = new XtraMdiTabPage(this, child);
                    child.FormClosing += (s, e) => MdiCloseLast((Form)s);
                    child.FormClosed += (s, e) => Pages.Remove(page);
                    child.TextChanged += (s, e) => header?.Invalidate();
                    child.SizeChanged += (s, e) => KeepSizes();
                    Pages.Add(page);
                }
            var active = mdiParent.ActiveMdiChild;
            if (active != null) SelectedPage = Pages[active];
            header?.Invalidate();
        }

        internal void OnPageAdded(XtraMdiTabPage page) { PageAdded?.Invoke(this, new MdiTabPageEventArgs(page)); header?.Invalidate(); }
        // Mono raises no MdiChildActivate for the child left active when the selected one closes: its page is selected here.
        internal void OnPageRemoved(XtraMdiTabPage page)
        {
            if (selected == page) { selected = null; SelectedPage = Pages[mdiParent?.ActiveMdiChild]; }
            PageRemoved?.Invoke(this, new MdiTabPageEventArgs(page));
            header?.Invalidate();
        }

        /// <summary>Takes a child out of the parent as a top-level form at the location.</summary>
        public void Float(XtraMdiTabPage page, Point location)
        {
            var form = page.MdiChild;
            var e = new FloatingCancelEventArgs(form);
            BeginFloating?.Invoke(this, e);
            if (e.Cancel) return;
            Pages.Remove(page);
            DropMdiHandlers(form);
            form.MdiParent = null;
            form.WindowState = FormWindowState.Normal;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = location;
            if (!FloatForms.Contains(form)) FloatForms.Add(form);
            form.FormClosed += (s, a) => FloatForms.Remove(form);
            form.Activated += (s, a) => FloatMDIChildActivated?.Invoke(form, EventArgs.Empty);
            form.Deactivate += (s, a) => FloatMDIChildDeactivated?.Invoke(form, EventArgs.Empty);
            form.Show();
            EndFloating?.Invoke(this, new FloatEventArgs(form));
        }

        /// <summary>
        /// Mono's MDI window manager leaves its handlers on a form taken out of its parent, and they read
        /// MdiParent (null then) when the form is shown again, moves, or is resized or renamed: they are
        /// taken off before the form leaves.
        /// </summary>
        private static void DropMdiHandlers(Form form)
        {
            var events = Events(form);
            foreach (var key in typeof(Control).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Concat(typeof(Form).GetFields(BindingFlags.NonPublic | BindingFlags.Static)).Where(f => f.FieldType == typeof(object)).Select(f => f.GetValue(null)))
                foreach (var handler in MdiHandlers(events, key))
                    events.RemoveHandler(key, handler);
        }

        /// <summary>
        /// Mono's MDI window manager disposes a closed child in its Closed handler, the first one, so the handles of the
        /// page's modules were gone while its own Closed handlers (a chart leaving the data centre's events) still ran;
        /// Windows disposes the form after them. As the child closes, that handler is moved behind them.
        /// </summary>
        private static void MdiCloseLast(Form form)
        {
            var events = Events(form);
            var key = typeof(Form).GetField("ClosedEvent", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            foreach (var handler in MdiHandlers(events, key))
            {
                events.RemoveHandler(key, handler);
                events.AddHandler(key, handler);
            }
        }

        /// <summary>
        /// Mono's MDI window manager restores the maximized child that another one's activation replaces to the bounds it had
        /// before (300 x 300 at first), so the page behind the selected one shrank and grew back at each tab switch; the
        /// pages of the tabbed manager all keep the size of the tab area. As a child is activated or resized, the restore
        /// bounds of each maximized child are its bounds.
        /// </summary>
        private void KeepSizes()
        {
            foreach (var form in Pages.Select(p => p.MdiChild).Where(f => f.WindowState == FormWindowState.Maximized))
            {
                var manager = typeof(Form).GetField("window_manager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                manager.GetType().GetProperty("NormalBounds", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, form.Bounds);
            }
        }

        // A form's event handlers, and those of them under a key that Mono's MDI window manager added.
        private static EventHandlerList Events(Form form)
        {
            return (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static IEnumerable<Delegate> MdiHandlers(EventHandlerList events, object key)
        {
            return events[key]?.GetInvocationList().Where(d => d.Target?.GetType().Name == "MdiWindowManager").ToList() ?? Enumerable.Empty<Delegate>();
        }

        /// <summary>Puts a floating form back as an MDI child.</summary>
        public void Dock(Form form, XtraTabbedMdiManager manager)
        {
            var e = new FloatingCancelEventArgs(form);
            BeginDocking?.Invoke(this, e);
            if (e.Cancel) return;
            FloatForms.Remove(form);
            form.MdiParent = manager.MdiParent;
            form.Show();
            manager.Sync();
            EndDocking?.Invoke(this, new FloatEventArgs(form));
        }

        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() { if (updateCount > 0) updateCount--; if (updateCount == 0) header?.Invalidate(); }
        public void LayoutChanged() { header?.Invalidate(); }

        protected BaseTabControlViewInfo ViewInfo { get; } = new BaseTabControlViewInfo();
        protected BaseTabPainter Painter { get { return painter; } }
        protected Rectangle Bounds { get { return header?.ClientRectangle ?? Rectangle.Empty; } }
        protected bool GetDrawEmptyPageClient() { return false; }

        protected virtual void DrawTabBackground(TabDrawArgs e) { e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds); }

        /// <summary>Paints the tab headers.</summary>
        protected virtual void DrawNC(DXPaintEventArgs e)
        {
            using (var cache = new GraphicsCache(e.Graphics))
            {
                var args = new TabDrawArgs(cache, ViewInfo, Bounds);
                DrawTabBackground(args);
                Painter.Draw(args);
            }
        }

        private void PaintHeader(PaintEventArgs e)
        {
            ViewInfo.Bounds = Bounds;
            ViewInfo.SelectedPage = selected;
            ViewInfo.HeaderInfo.HeaderLocation = HeaderLocation;
            ViewInfo.Calc(e.Graphics, Pages.Where(p => p.PageVisible), header.Font);
            foreach (var info in ViewInfo.HeaderInfo.AllPages)
                info.PaintAppearance = info.Page == selected && AppearancePage.HeaderActive.Options.UseForeColor ? AppearancePage.HeaderActive : AppearancePage.Header;
            DrawNC(new DXPaintEventArgs(e));
        }

        private class HeaderStrip : Control
        {
            private readonly XtraTabbedMdiManager manager;
            public HeaderStrip(XtraTabbedMdiManager manager) { this.manager = manager; DoubleBuffered = true; SetStyle(ControlStyles.ResizeRedraw, true); }
            protected override void OnPaint(PaintEventArgs e) { manager.PaintHeader(e); }
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (manager.ViewInfo.PageAt(e.Location) is XtraMdiTabPage page) manager.SelectedPage = page;
            }
            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                manager.MouseUp?.Invoke(manager, e);
                if (e.Button == MouseButtons.Middle && manager.CloseTabOnMiddleClick == CloseTabOnMiddleClick.OnMouseUp && manager.ViewInfo.PageAt(e.Location) is XtraMdiTabPage page && !page.Pinned)
                    page.MdiChild.Close();
            }
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>An off-screen buffer for one paint: drawn in the target's coordinates, copied to the same place (Mono's
    /// BufferedGraphics draws at the buffer's own origin, so a repaint of part of a strip showed it shifted there).</summary>
    public class XtraBufferedGraphics : IDisposable
    {
        private readonly Graphics target;
        private readonly Rectangle bounds;
        private readonly Bitmap bitmap;
        internal XtraBufferedGraphics(Graphics target, Rectangle bounds)
        {
            this.target = target;
            this.bounds = bounds;
            bitmap = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
            Graphics = Graphics.FromImage(bitmap);
            Graphics.TranslateTransform(-bounds.X, -bounds.Y);
        }
        public Graphics Graphics { get; }
        public void Render() { target.DrawImageUnscaled(bitmap, bounds.Location); }
        public void RenderFrame(Rectangle r) { Render(); }
        public void Dispose() { Graphics.Dispose(); bitmap.Dispose(); }
    }

    public class XtraBufferedGraphicsManager
    {
        public static XtraBufferedGraphicsManager Current { get; } = new XtraBufferedGraphicsManager();
        public XtraBufferedGraphics Allocate(Graphics target, Rectangle bounds) { return new XtraBufferedGraphics(target, bounds); }
    }
}
