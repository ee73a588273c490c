// Stand-in for DevExpress WinForms (DevExpress.XtraBars): bar manager, bars, items and popup menus built
// on ToolStrip/ContextMenuStrip; a click on an item raises ItemClick with that item. No vendor code,
// written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using BorderStyles = DevExpress.XtraEditors.Controls.BorderStyles;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    [Flags] public enum BarCanDockStyle { None = 0, Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    [Flags] public enum BarLinkUserDefines { None = 0, Caption = 1, Glyph = 2, PaintStyle = 4, Width = 8, KeyTip = 16 }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarStaticItemSize { None, Content, Spring }
    public enum CheckBoxVisibility { None, BeforeText, AfterText }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarManagerCategory
    {
        public BarManagerCategory() { }
        public BarManagerCategory(string name, Guid guid) { Name = name; Guid = guid; }
        public string Name { get; set; }
        public Guid Guid { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class BarManagerCategoryCollection : List<BarManagerCategory>
    {
        public void AddRange(BarManagerCategory[] items) { base.AddRange(items); }
    }

    public class BarItemImageOptions
    {
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public int ImageIndex { get; set; } = -1;
        public int LargeImageIndex { get; set; } = -1;
        public Image SvgImage { get; set; }
        public Size SvgImageSize { get; set; }
    }

    public class BarItemAppearances : IDisposable
    {
        public void Dispose() { }
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();
    }

    /// <summary>A command shown by links in bars and menus.</summary>
    public class BarItem : Component, IBindableComponent
    {
        private BindingContext bindingContext;
        private ControlBindingsCollection dataBindings;
        private string caption = "";
        private bool enabled = true;
        private BarItemVisibility visibility;
        private readonly List<ToolStripItem> shown = new List<ToolStripItem>();

        public BarManager Manager { get; set; }
        public string Caption { get { return caption; } set { caption = value ?? ""; Update(); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Enabled { get { return enabled; } set { enabled = value; Update(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; Update(); } }
        public string Hint { get; set; }
        public object Tag { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public Image Glyph { get { return ImageOptions.Image; } set { ImageOptions.Image = value; Update(); } }
        public Image LargeGlyph { get { return ImageOptions.LargeImage; } set { ImageOptions.LargeImage = value; } }
        public int ImageIndex { get { return ImageOptions.ImageIndex; } set { ImageOptions.ImageIndex = value; } }
        public BarShortcut ItemShortcut { get; set; } = BarShortcut.Empty;
        public string ShortcutKeyDisplayString { get; set; }
        public BarManagerCategory Category { get; set; }
        public Guid CategoryGuid { get; set; }
        public BarItemAppearances ItemAppearance { get; } = new BarItemAppearances();
        public AppearanceObject Appearance { get { return ItemAppearance.Normal; } }
        public SuperToolTip SuperTip { get; set; }
        public int Width { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarItemLinkCollection Links { get; } = new BarItemLinkCollection();
        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemPress;
        public event ItemClickEventHandler ItemDoubleClick;
        public Size Size { get { return new Size(Width, 22); } set { Width = value.Width; } }
        public BorderStyles Border { get; set; }
        public BarItemAppearances ItemInMenuAppearance { get; } = new BarItemAppearances();
        public ControlBindingsCollection DataBindings { get { return dataBindings ?? (dataBindings = new ControlBindingsCollection(this)); } }
        public BindingContext BindingContext { get { return bindingContext ?? (bindingContext = new BindingContext()); } set { bindingContext = value; } }

        /// <summary>Raises ItemClick on the item and on its manager, as a click on it does.</summary>
        public void PerformClick() { PerformClick(Links.Count > 0 ? Links[0] : null); }

        internal void PerformClick(BarItemLink link)
        {
            if (!Enabled) return;
            var e = new ItemClickEventArgs(this, link);
            OnClick(e);
            ItemPress?.Invoke(Manager, e);
            ItemClick?.Invoke(Manager, e);
            Manager?.RaiseItemClick(e);
        }

        protected virtual void OnClick(ItemClickEventArgs e) { }

        internal virtual ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            var ti = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            ti.Click += (s, e) => PerformClick(link);
            return Track(ti, link);
        }

        internal ToolStripItem Track(ToolStripItem ti, BarItemLink link)
        {
            ti.Tag = link;
            if (link != null) link.Shown = ti;
            shown.Add(ti);
            ti.Disposed += (s, e) => shown.Remove(ti);
            Apply(ti, link);
            return ti;
        }

        /// <summary>Shows the item's state on each tool strip item that stands for it.</summary>
        protected void Update() { foreach (var ti in shown.ToArray()) Apply(ti, ti.Tag as BarItemLink); }

        protected virtual void Apply(ToolStripItem ti, BarItemLink link)
        {
            var style = link != null && link.UserPaintStyle.HasValue ? link.UserPaintStyle.Value : PaintStyle;
            var image = ImageOptions.Image ?? (ImageIndex >= 0 && Manager?.Images is ImageList il && ImageIndex < il.Images.Count ? il.Images[ImageIndex] : null);
            ti.Text = link?.UserCaption ?? Caption;
            ti.Image = style == BarItemPaintStyle.Caption ? null : image;
            ti.DisplayStyle = ti is ToolStripMenuItem || ti is ToolStripLabel || image == null || style == BarItemPaintStyle.CaptionGlyph ? ToolStripItemDisplayStyle.ImageAndText
                : style == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
            ti.ToolTipText = Hint;
            ti.Enabled = Enabled;
            ti.Visible = Visibility != BarItemVisibility.Never && (link == null || link.Visible);
            ti.Alignment = Alignment == BarItemLinkAlignment.Right || link?.Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            if (Width > 0 && !(ti is ToolStripMenuItem)) { ti.AutoSize = false; ti.Width = Width; }
            if (!Appearance.ForeColor.IsEmpty) ti.ForeColor = Appearance.ForeColor;
        }

        public void Refresh() { Update(); }
    }

    public class BarShortcut
    {
        public static readonly BarShortcut Empty = new BarShortcut(Keys.None);
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; private set; }
    }

    public class BarButtonItem : BarItem
    {
        private bool down;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) { Caption = caption; manager?.Items.Add(this); }
        public BarButtonStyle ButtonStyle { get; set; }
        public bool ActAsDropDown { get; set; }
        public bool DropDownEnabled { get; set; } = true;
        public object DropDownControl { get; set; }
        public bool AllowAllUp { get; set; }
        public int GroupIndex { get; set; }
        public bool Down { get { return down; } set { down = value; Update(); } }
        public event EventHandler DownChanged;

        protected override void OnClick(ItemClickEventArgs e)
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown) { Down = !Down || (GroupIndex != 0 && !AllowAllUp); DownChanged?.Invoke(this, EventArgs.Empty); }
        }

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            if (ButtonStyle != BarButtonStyle.DropDown || inMenu) return base.CreateToolStripItem(link, inMenu);
            var split = ActAsDropDown ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripSplitButton();
            if (split is ToolStripSplitButton sb) sb.ButtonClick += (s, e) => PerformClick(link);
            split.DropDownOpening += (s, e) =>
            {
                if (DropDownControl is PopupMenu pm) { split.HideDropDown(); pm.ShowPopup(split.Owner.PointToScreen(new Point(split.Bounds.Left, split.Bounds.Bottom))); }
                else if (DropDownControl is PopupControlContainer pc) { split.HideDropDown(); pc.ShowPopup(split.Owner.PointToScreen(new Point(split.Bounds.Left, split.Bounds.Bottom))); }
            };
            split.DropDownItems.Add(new ToolStripSeparator { Visible = false });
            return Track(split, link);
        }

        protected override void Apply(ToolStripItem ti, BarItemLink link)
        {
            base.Apply(ti, link);
            if (ti is ToolStripButton b) b.Checked = Down;
            if (ti is ToolStripMenuItem m) m.Checked = Down;
        }
    }

    public class BarCheckItem : BarItem
    {
        private bool isChecked;
        public BarCheckItem() { }
        public BarCheckItem(BarManager manager, bool check) { isChecked = check; manager?.Items.Add(this); }
        public bool Checked { get { return isChecked; } set { if (isChecked == value) return; isChecked = value; Update(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null)); } }
        public bool BindableChecked { get { return Checked; } set { Checked = value; } }
        public int GroupIndex { get; set; }
        public CheckBoxVisibility CheckBoxVisibility { get; set; }
        public event ItemClickEventHandler CheckedChanged;

        protected override void OnClick(ItemClickEventArgs e)
        {
            if (GroupIndex != 0 && Checked) return;
            Checked = !Checked;
            if (GroupIndex != 0 && Manager != null)
                foreach (var other in Manager.Items.OfType<BarCheckItem>().Where(i => i != this && i.GroupIndex == GroupIndex)) other.Checked = false;
        }

        protected override void Apply(ToolStripItem ti, BarItemLink link)
        {
            base.Apply(ti, link);
            if (ti is ToolStripButton b) b.Checked = Checked;
            if (ti is ToolStripMenuItem m) m.Checked = Checked;
        }
    }

    public class BarStaticItem : BarItem
    {
        public BarStaticItemSize AutoSize { get; set; } = BarStaticItemSize.Content;
        public StringAlignment TextAlignment { get; set; }
        public int LeftIndent { get; set; }
        public int RightIndent { get; set; }
        public bool AllowHtmlText { get; set; }

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            var l = AutoSize == BarStaticItemSize.Spring ? new ToolStripStatusLabel { Spring = true } : new ToolStripLabel();
            l.Click += (s, e) => PerformClick(link);
            return Track(l, link);
        }
    }

    /// <summary>An item that holds links of other items: a drop-down in bars, a sub-menu in menus.</summary>
    public class BarSubItem : BarItem, IBarLinksHolder
    {
        public BarSubItem() { ItemLinks = new BarItemLinkCollection(this); }
        public BarSubItem(BarManager manager, string caption) : this() { Caption = caption; manager?.Items.Add(this); }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public MenuDrawing MenuDrawing { get; set; }
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item); }
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public void ClearLinks() { ItemLinks.Clear(); }
        public void RemoveLink(BarItemLink link) { ItemLinks.Remove(link); }
        void IBarLinksHolder.ApplyPersistInfo() { ItemLinks.FromPersistInfo(LinksPersistInfo); }

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            ((IBarLinksHolder)this).ApplyPersistInfo();
            var dd = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            dd.DropDownItems.Add(new ToolStripSeparator());
            dd.DropDownOpening += (s, e) =>
            {
                Popup?.Invoke(this, EventArgs.Empty);
                dd.DropDownItems.Clear();
                BarManager.AddLinks(dd.DropDownItems, ItemLinks, true);
            };
            dd.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            return Track(dd, link);
        }
    }

    public enum MenuDrawing { Default, Office2000, Office2003 }

    /// <summary>An item that hosts an editor made from its repository item.</summary>
    public class BarEditItem : BarItem
    {
        private object editValue;
        private readonly List<DevExpress.XtraEditors.BaseEdit> editors = new List<DevExpress.XtraEditors.BaseEdit>();
        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; } = 100;
        public int EditHeight { get; set; }
        public bool CanOpenEdit { get; set; } = true;
        public event EventHandler EditValueChanged;
        public event EventHandler ShownEditor;
        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                foreach (var ed in editors) ed.EditValue = value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
        {
            var editor = Edit != null ? Edit.CreateEditor() : new DevExpress.XtraEditors.TextEdit();
            if (Edit != null) editor.Properties.Assign(Edit);
            editor.Width = EditWidth;
            editor.EditValue = editValue;
            editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
            editors.Add(editor);
            var host = new ToolStripControlHost(editor) { AutoSize = false, Width = EditWidth, Height = Math.Max(20, editor.Height) };
            ShownEditor?.Invoke(this, EventArgs.Empty);
            if (!string.IsNullOrEmpty(Caption) && !inMenu)
            {
                // The caption stands before the editor, as a label.
                host.Disposed += (s, e) => editors.Remove(editor);
            }
            return Track(host, link);
        }

        protected override void Apply(ToolStripItem ti, BarItemLink link)
        {
            ti.Enabled = Enabled;
            ti.Visible = Visibility != BarItemVisibility.Never && (link == null || link.Visible);
            ti.ToolTipText = Hint;
        }
    }

    /// <summary>One place where an item shows, with per-link settings.</summary>
    public class BarItemLink
    {
        public BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; private set; }
        public bool BeginGroup { get; set; }
        public bool Visible { get; set; } = true;
        public string UserCaption { get; set; }
        public BarItemPaintStyle? UserPaintStyle { get; set; }
        public int Width { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public string Caption { get { return UserCaption ?? Item.Caption; } set { UserCaption = value; } }
        public BarItemPaintStyle PaintStyle { get { return UserPaintStyle ?? Item.PaintStyle; } set { UserPaintStyle = value; } }
        public void Focus() { }

        /// <summary>Where the link shows on screen (its first tool strip item).</summary>
        public Rectangle ScreenBounds
        {
            get
            {
                var ti = Shown;
                if (ti?.Owner == null) return Rectangle.Empty;
                return new Rectangle(ti.Owner.PointToScreen(ti.Bounds.Location), ti.Bounds.Size);
            }
        }

        internal ToolStripItem Shown { get; set; }
    }

    public class BarItemLinkCollection : System.Collections.ObjectModel.Collection<BarItemLink>
    {
        private readonly object owner;
        public BarItemLinkCollection() { }
        internal BarItemLinkCollection(object owner) { this.owner = owner; }
        public BarItemLink Add(BarItem item) { return Add(item, false); }
        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = new BarItemLink(item) { BeginGroup = beginGroup };
            base.Add(link);
            item.Links.Add(link);
            return link;
        }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public BarItemLink Insert(int index, BarItem item)
        {
            var link = new BarItemLink(item);
            base.Insert(index, link);
            return link;
        }
        public bool Contains(BarItem item) { return this.Any(l => l.Item == item); }
        public void Remove(BarItem item) { foreach (var l in this.Where(l => l.Item == item).ToList()) base.Remove(l); }
        internal void FromPersistInfo(LinksInfo info)
        {
            foreach (LinkPersistInfo p in info)
                if (p.Item != null && !this.Any(l => l.Item == p.Item))
                {
                    var link = Add(p.Item, p.BeginGroup);
                    if ((p.UserDefine & BarLinkUserDefines.PaintStyle) != 0) link.UserPaintStyle = p.PaintStyle;
                    if ((p.UserDefine & BarLinkUserDefines.Width) != 0) link.Width = p.Width;
                    if (!string.IsNullOrEmpty(p.UserCaption)) link.UserCaption = p.UserCaption;
                    link.Visible = p.Visible;
                }
            info.Clear();
        }
    }

    /// <summary>What the designer writes for each link: the item and its link settings.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; Visible = true; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item) { UserDefine = userDefine; PaintStyle = paintStyle; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, bool beginGroup, BarItem item, bool visible) : this(item, beginGroup) { UserDefine = userDefine; Visible = visible; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string keyTip, bool beginGroup, bool mostRecentlyUsed, bool visible, int width)
            : this(item, beginGroup) { UserDefine = userDefine; Visible = visible; Width = width; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string keyTip, bool beginGroup, bool mostRecentlyUsed, bool visible, int width, Image glyph, BarItemPaintStyle paintStyle)
            : this(userDefine, item, keyTip, beginGroup, mostRecentlyUsed, visible, width) { PaintStyle = paintStyle; }
        public BarItem Item { get; set; }
        public bool BeginGroup { get; set; }
        public bool Visible { get; set; }
        public BarLinkUserDefines UserDefine { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public int Width { get; set; }
        public string UserCaption { get; set; }
    }

    public class LinksInfo : CollectionBase
    {
        public LinkPersistInfo this[int index] { get { return (LinkPersistInfo)List[index]; } }
        public int Add(LinkPersistInfo info) { return List.Add(info); }
        public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) List.Add(i); }
    }

    internal interface IBarLinksHolder { void ApplyPersistInfo(); }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawBorder { get; set; } = true;
        public bool DrawDragBorder { get; set; } = true;
        public bool RotateWhenVertical { get; set; } = true;
        public bool AllowRename { get; set; }
        public bool UseWholeRow { get; set; }
        public bool MultiLine { get; set; }
        public bool DrawSizeGrip { get; set; }
    }

    /// <summary>A tool bar; shown as a ToolStrip in the dock control its DockStyle names.</summary>
    public class Bar : IBarLinksHolder
    {
        private ToolStrip strip;
        private bool visible = true;
        public Bar() { ItemLinks = new BarItemLinkCollection(this); }
        public Bar(BarManager manager) : this() { manager?.Bars.Add(this); }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; Text = name; }
        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public int Offset { get; set; }
        public DefaultBoolean HideWhenMerging { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public AppearanceObject BarAppearance { get; } = new AppearanceObject();
        public bool IsMainMenu { get { return Manager?.MainMenu == this; } }
        public bool IsStatusBar { get { return Manager?.StatusBar == this; } }
        public bool Visible { get { return visible; } set { visible = value; if (strip != null) strip.Visible = value; } }
        public BarItemLink AddItem(BarItem item) { var l = ItemLinks.Add(item); Rebuild(); return l; }
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); Rebuild(); }
        public void ClearLinks() { ItemLinks.Clear(); Rebuild(); }
        public void RemoveLink(BarItemLink link) { ItemLinks.Remove(link); Rebuild(); }
        public ToolStrip GetBarControl() { return strip; }
        void IBarLinksHolder.ApplyPersistInfo() { ItemLinks.FromPersistInfo(LinksPersistInfo); }

        internal void Rebuild()
        {
            if (strip == null) return;
            strip.SuspendLayout();
            strip.Items.Clear();
            BarManager.AddLinks(strip.Items, ItemLinks, false);
            strip.ResumeLayout();
        }

        /// <summary>Builds the ToolStrip and puts it in its dock control.</summary>
        internal void Show(BarDockControl dock)
        {
            ((IBarLinksHolder)this).ApplyPersistInfo();
            if (strip == null)
            {
                strip = IsStatusBar ? new StatusStrip { SizingGrip = false } : IsMainMenu ? new MenuStrip() : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
                strip.Dock = dock.Dock == System.Windows.Forms.DockStyle.Left || dock.Dock == System.Windows.Forms.DockStyle.Right ? System.Windows.Forms.DockStyle.Left : System.Windows.Forms.DockStyle.Top;
                if (dock is StandaloneBarDockControl || !IsMainMenu && !IsStatusBar) strip.AutoSize = true;
                // a bar wider than its dock wraps its items to further rows (Mono's overflow button lays them over each other)
                if (!(dock is StandaloneBarDockControl) && !IsMainMenu && !IsStatusBar && strip.Dock == System.Windows.Forms.DockStyle.Top) strip.LayoutStyle = ToolStripLayoutStyle.Flow;
                if (!BarAppearance.BackColor.IsEmpty) strip.BackColor = BarAppearance.BackColor;
                strip.Visible = visible;
                strip.Tag = this;
            }
            Rebuild();
            if (strip.Parent != dock) dock.Controls.Add(strip);
        }
    }

    public class Bars : System.Collections.ObjectModel.Collection<Bar>
    {
        private readonly BarManager manager;
        internal Bars(BarManager manager) { this.manager = manager; }
        public new void Add(Bar bar) { bar.Manager = manager; base.Add(bar); }
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        public Bar this[string name] { get { return this.FirstOrDefault(b => b.BarName == name); } }
    }

    public class BarItems : System.Collections.ObjectModel.Collection<BarItem>
    {
        private readonly BarManager manager;
        internal BarItems(BarManager manager) { this.manager = manager; }
        public new void Add(BarItem item) { item.Manager = manager; if (!Contains(item)) base.Add(item); }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public BarItem this[string name] { get { return this.FirstOrDefault(i => i.Name == name); } }
        public BarItem FindById(int id) { return this.FirstOrDefault(i => i.Id == id); }
    }

    public class BarDockControls : System.Collections.ObjectModel.Collection<BarDockControl>
    {
        private readonly BarManager manager;
        internal BarDockControls(BarManager manager) { this.manager = manager; }
        public new void Add(BarDockControl c) { c.Manager = manager; if (!Contains(c)) base.Add(c); }
        public void AddRange(BarDockControl[] items) { foreach (var i in items) Add(i); }
    }

    public class BarAndDockingController : Component
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) { container?.Add(this); }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
    }

    /// <summary>Owns the bars, items and dock controls of a form.</summary>
    public partial class BarManager : Component, ISupportInitialize
    {
        private int initCount;
        private bool built;

        public BarManager() { Bars = new Bars(this); Items = new BarItems(this); DockControls = new BarDockControls(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }

        public Bars Bars { get; private set; }
        public BarItems Items { get; private set; }
        public BarDockControls DockControls { get; private set; }
        public BarManagerCategoryCollection Categories { get; } = new BarManagerCategoryCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public Control Form { get; set; }
        public int MaxItemId { get; set; }
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public bool AllowCustomization { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public bool AllowMoveBarOnToolbar { get; set; }
        public bool ShowFullMenus { get; set; }
        public bool ShowScreenTipsInToolbars { get; set; }
        public bool AutoSaveInRegistry { get; set; }
        public bool CloseButtonAffectAllTabs { get; set; }
        public BarAndDockingController Controller { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemPress;

        internal void RaiseItemClick(ItemClickEventArgs e) { ItemPress?.Invoke(this, e); ItemClick?.Invoke(this, e); }

        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0) initCount--; if (initCount == 0) Build(); }
        public void BeginUpdate() { initCount++; }
        public void EndUpdate() { EndInit(); }
        public void ForceInitialize() { Build(); }

        /// <summary>Puts each bar in the dock control matching its DockStyle.</summary>
        internal void Build()
        {
            foreach (var bar in Bars)
            {
                BarDockControl dock = bar.DockStyle == BarDockStyle.Standalone ? bar.StandaloneBarDockControl
                    : DockControls.FirstOrDefault(d => !(d is StandaloneBarDockControl) && d.Dock == ToDock(bar.DockStyle));
                if (dock != null) bar.Show(dock);
            }
            built = true;
        }

        internal void EnsureBuilt() { if (!built && initCount == 0) Build(); }

        private static DockStyle ToDock(BarDockStyle s)
        {
            switch (s) { case BarDockStyle.Left: return DockStyle.Left; case BarDockStyle.Right: return DockStyle.Right; case BarDockStyle.Bottom: return DockStyle.Bottom; default: return DockStyle.Top; }
        }

        internal static void AddLinks(ToolStripItemCollection target, IEnumerable<BarItemLink> links, bool inMenu)
        {
            foreach (var link in links.ToList())
            {
                if (link.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(link.Item.CreateToolStripItem(link, inMenu));
            }
        }

        /// <summary>The link under a screen point, if any.</summary>
        public BarItemLink GetLinkByPoint(Point screenPoint) { return null; }
    }

    /// <summary>The strip along a form edge that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        private BarManager manager;
        public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public BarManager Manager { get { return manager; } set { if (manager == value) return; manager = value; manager?.DockControls.Add(this); } }
        public bool IsVertical { get { return Dock == DockStyle.Left || Dock == DockStyle.Right; } }
        protected override void OnCreateControl() { base.OnCreateControl(); manager?.EnsureBuilt(); }
    }

    public class StandaloneBarDockControl : BarDockControl
    {
        public StandaloneBarDockControl() { AutoSize = false; }
        public bool AutoSizeInLayoutControl { get; set; }
        public bool IsVerticalDock { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>A context menu of bar items, shown as a ContextMenuStrip.</summary>
    public class PopupMenu : Component, IBarLinksHolder, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        private ContextMenuStrip menu;
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(this); }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }
        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public MenuDrawing MenuDrawing { get; set; }
        public string MenuCaption { get; set; }
        public bool ShowCaption { get; set; }
        public bool Visible { get { return menu != null && menu.Visible; } }
        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item); }
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public void ClearLinks() { ItemLinks.Clear(); }
        public void RemoveLink(BarItemLink link) { ItemLinks.Remove(link); }
        void IBarLinksHolder.ApplyPersistInfo() { ItemLinks.FromPersistInfo(LinksPersistInfo); }

        public void ShowPopup(Point screenPoint) { ShowPopup(Manager, screenPoint); }

        public void ShowPopup(BarManager manager, Point screenPoint)
        {
            var e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            if (e.Cancel) return;
            ((IBarLinksHolder)this).ApplyPersistInfo();
            menu?.Dispose();
            menu = new ContextMenuStrip();
            BarManager.AddLinks(menu.Items, ItemLinks, true);
            menu.Closed += (s, a) => CloseUp?.Invoke(this, EventArgs.Empty);
            Popup?.Invoke(this, EventArgs.Empty);
            menu.Show(screenPoint);
        }

        public void HidePopup() { menu?.Close(); }
    }

    /// <summary>A panel shown as a drop-down.</summary>
    public class PopupControlContainer : Panel, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public PopupControlContainer() { Visible = false; }
        public PopupControlContainer(IContainer container) : this() { container?.Add(this); }
        private ToolStripDropDown dropDown;
        public BarManager Manager { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowSizeGrip { get; set; }
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public bool CloseOnLostFocus { get; set; } = true;
        public new BorderStyles BorderStyle { get; set; }
        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public void ShowPopup(Point screenPoint) { ShowPopup(Manager, screenPoint); }

        public void ShowPopup(BarManager manager, Point screenPoint)
        {
            if (dropDown == null)
            {
                dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoClose = CloseOnOuterMouseClick };
                Visible = true;
                dropDown.Items.Add(new ToolStripControlHost(this) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = Size });
                dropDown.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            }
            Popup?.Invoke(this, EventArgs.Empty);
            dropDown.Show(screenPoint);
        }

        public void HidePopup() { dropDown?.Close(); }
    }

}

namespace DevExpress.XtraBars.Alerter
{
    public enum AlertFormDisplaySpeed { Slow, Moderate, Fast }
    public enum AlertFormShowingEffect { FadeIn, SlideHorizontal, SlideVertical, MoveHorizontal, MoveVertical }
    public enum AlertFormLocation { TopLeft, TopRight, BottomLeft, BottomRight }

    public class AlertButton
    {
        public AlertButton() { }
        public AlertButton(Image image) { Image = image; }
        public string Name { get; set; }
        public string Hint { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
    }

    public class AlertButtonClickEventArgs : EventArgs
    {
        public AlertButtonClickEventArgs(AlertButton button, AlertInfo info, Form form) { Button = button; Info = info; AlertForm = form; }
        public AlertButton Button { get; private set; }
        public AlertInfo Info { get; private set; }
        public Form AlertForm { get; private set; }
        public string ButtonName { get { return Button?.Name; } }
    }

    public delegate void AlertButtonClickEventHandler(object sender, AlertButtonClickEventArgs e);

    public class AlertInfo
    {
        public AlertInfo(string caption, string text) { Caption = caption; Text = text; }
        public string Caption { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
    }

    public class AlertFormEventArgs : EventArgs
    {
        public AlertFormEventArgs(Form form) { AlertForm = form; }
        public Form AlertForm { get; private set; }
    }

    public delegate void AlertFormEventHandler(object sender, AlertFormEventArgs e);

    public class AlertFormClosingEventArgs : AlertFormEventArgs
    {
        public AlertFormClosingEventArgs(Form form, CloseReason reason) : base(form) { CloseReason = reason; }
        public CloseReason CloseReason { get; private set; }
        public bool Cancel { get; set; }
    }

    public delegate void AlertFormClosingEventHandler(object sender, AlertFormClosingEventArgs e);

    public class AlertButtonCollection : List<AlertButton> { }

    /// <summary>Shows small alert windows at the bottom right of the screen.</summary>
    public class AlertControl : Component, DevExpress.Skins.XtraForm.ISupportLookAndFeel, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public AlertControl() { }
        public AlertControl(IContainer container) { container?.Add(this); }
        public AlertButtonCollection Buttons { get; } = new AlertButtonCollection();
        public int AutoFormDelay { get; set; } = 7000;
        public bool AutoHeight { get; set; }
        public AlertFormDisplaySpeed FormDisplaySpeed { get; set; }
        public AlertFormShowingEffect FormShowingEffect { get; set; }
        public AlertFormLocation FormLocation { get; set; } = AlertFormLocation.BottomRight;
        public int FormMaxCount { get; set; }
        public bool ShowPinButton { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;
        public bool AllowHtmlText { get; set; }
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public AppearanceObject AppearanceText { get; } = new AppearanceObject();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public bool IgnoreChildren { get { return true; } }
        public event AlertButtonClickEventHandler ButtonClick;
        public event AlertFormEventHandler FormLoad;
        public event AlertFormEventHandler BeforeFormShow;
        public event AlertFormClosingEventHandler FormClosing;
        public event EventHandler<AlertClickEventArgs> AlertClick;

        public void Show(Form owner, string caption, string text) { Show(owner, new AlertInfo(caption, text)); }
        public void Show(Form owner, string caption, string text, Image image) { Show(owner, new AlertInfo(caption, text) { Image = image }); }

        public void Show(Form owner, AlertInfo info)
        {
            var form = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, TopMost = true, StartPosition = FormStartPosition.Manual, Text = info.Caption, Size = new Size(300, 110) };
            var label = new Label { Text = info.Text, Dock = DockStyle.Fill, Padding = new Padding(6) };
            label.Click += (s, e) => AlertClick?.Invoke(this, new AlertClickEventArgs(info, form));
            form.Controls.Add(label);
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 26, FlowDirection = FlowDirection.RightToLeft };
            foreach (var b in Buttons)
            {
                var button = b;
                var wb = new Button { Text = b.Hint ?? b.Name, Image = b.Image, AutoSize = true };
                wb.Click += (s, e) => ButtonClick?.Invoke(this, new AlertButtonClickEventArgs(button, info, form));
                bar.Controls.Add(wb);
            }
            if (Buttons.Count > 0) form.Controls.Add(bar);
            var area = Screen.PrimaryScreen.WorkingArea;
            form.Location = new Point(area.Right - form.Width - 4, area.Bottom - form.Height - 4);
            form.FormClosing += (s, e) => FormClosing?.Invoke(this, new AlertFormClosingEventArgs(form, e.CloseReason));
            var timer = new Timer { Interval = Math.Max(1000, AutoFormDelay) };
            timer.Tick += (s, e) => { timer.Dispose(); if (!form.IsDisposed) form.Close(); };
            BeforeFormShow?.Invoke(this, new AlertFormEventArgs(form));
            form.Load += (s, e) => { FormLoad?.Invoke(this, new AlertFormEventArgs(form)); timer.Start(); };
            form.Show(owner);
        }
    }

    public class AlertClickEventArgs : EventArgs
    {
        public AlertClickEventArgs(AlertInfo info, Form form) { Info = info; AlertForm = form; }
        public AlertInfo Info { get; private set; }
        public Form AlertForm { get; private set; }
    }
}
