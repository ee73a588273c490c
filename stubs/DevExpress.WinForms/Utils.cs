// Stand-in for DevExpress WinForms (DevExpress.Utils): appearances, alignments, tool tips; no vendor code, written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum ToolTipAnchor { Default, Object, Cursor }
    public enum ToolTipType { Default, Standard, SuperTip, Flyout }
    public enum Locations { Default, Top, Bottom, Left, Right }

    /// <summary>Text options of an appearance.</summary>
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public Trimming Trimming { get; set; }
        public WordWrap WordWrap { get; set; }
        public HKeyPrefix HotkeyPrefix { get; set; }

        /// <summary>Maps the options to a GDI+ string format.</summary>
        public StringFormat GetStringFormat()
        {
            var sf = new StringFormat();
            sf.Alignment = ToAlignment(HAlignment);
            sf.LineAlignment = VAlignment == VertAlignment.Top ? StringAlignment.Near : VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;
            if (WordWrap != WordWrap.Wrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
            if (Trimming == Trimming.EllipsisCharacter) sf.Trimming = StringTrimming.EllipsisCharacter;
            return sf;
        }

        public static StringAlignment ToAlignment(HorzAlignment h)
        {
            return h == HorzAlignment.Center ? StringAlignment.Center : h == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
        }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
    }

    /// <summary>Look of a part: colours, font and text options.</summary>
    public class AppearanceObject
    {
        private static Font defaultFont = Control.DefaultFont;
        private Font font;
        private Color foreColor, backColor, borderColor;

        public static Font DefaultFont { get { return defaultFont; } set { defaultFont = value ?? Control.DefaultFont; } }

        public AppearanceObject() { TextOptions = new TextOptions(); Options = new AppearanceOptions(); }

        public Font Font { get { return font ?? DefaultFont; } set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Options.UseBorderColor = !value.IsEmpty; OnChanged(); } }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
        public Image Image { get; set; }
        public TextOptions TextOptions { get; private set; }
        public AppearanceOptions Options { get; private set; }
        public bool UseFont { get { return Options.UseFont; } set { Options.UseFont = value; } }
        public bool UseForeColor { get { return Options.UseForeColor; } set { Options.UseForeColor = value; } }
        public bool UseBackColor { get { return Options.UseBackColor; } set { Options.UseBackColor = value; } }
        public bool UseBorderColor { get { return Options.UseBorderColor; } set { Options.UseBorderColor = value; } }
        public bool UseTextOptions { get { return Options.UseTextOptions; } set { Options.UseTextOptions = value; } }
        public bool UseImage { get { return Options.UseImage; } set { Options.UseImage = value; } }
        public event EventHandler Changed;

        protected void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        public StringFormat GetStringFormat() { return TextOptions.GetStringFormat(); }
        public Font GetFont() { return Font; }
        public Color GetForeColor() { return ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor; }
        public Color GetBackColor() { return BackColor; }
        public Brush GetForeBrush(GraphicsCache cache) { return new SolidBrush(GetForeColor()); }
        public Brush GetBackBrush(GraphicsCache cache) { return new SolidBrush(BackColor); }
        public Pen GetBackPen(GraphicsCache cache) { return new Pen(BackColor); }
        public FontStyle FontStyleDelta { get; set; }

        public void Assign(AppearanceObject source)
        {
            if (source == null) return;
            font = source.font; foreColor = source.foreColor; backColor = source.backColor; borderColor = source.borderColor;
            BackColor2 = source.BackColor2; Image = source.Image;
            TextOptions.HAlignment = source.TextOptions.HAlignment; TextOptions.VAlignment = source.TextOptions.VAlignment;
            TextOptions.WordWrap = source.TextOptions.WordWrap; TextOptions.Trimming = source.TextOptions.Trimming;
            Options.UseFont = source.Options.UseFont; Options.UseForeColor = source.Options.UseForeColor;
            Options.UseBackColor = source.Options.UseBackColor; Options.UseTextOptions = source.Options.UseTextOptions;
            OnChanged();
        }

        public void Reset() { font = null; foreColor = backColor = borderColor = Color.Empty; Options = new AppearanceOptions(); TextOptions = new TextOptions(); OnChanged(); }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            using (var b = new SolidBrush(GetForeColor())) using (var sf = GetStringFormat())
                cache.Graphics.DrawString(text, Font, b, bounds, sf);
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds, Brush brush)
        {
            using (var sf = GetStringFormat()) cache.Graphics.DrawString(text, Font, brush, bounds, sf);
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds, Brush brush, StringFormat format)
        {
            cache.Graphics.DrawString(text, Font, brush, bounds, format);
        }

        public void DrawBackground(GraphicsCache cache, Rectangle bounds)
        {
            if (!BackColor.IsEmpty) using (var b = new SolidBrush(BackColor)) cache.Graphics.FillRectangle(b, bounds);
        }

        public SizeF CalcTextSize(GraphicsCache cache, string text, int width)
        {
            return cache.Graphics.MeasureString(text, Font, width);
        }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    public class AppearanceObjectEx : AppearanceObject { }

    /// <summary>Default look of a part, passed to painters.</summary>
    public class AppearanceDefault
    {
        public AppearanceDefault() { }
        public AppearanceDefault(Color foreColor, Color backColor) { ForeColor = foreColor; BackColor = backColor; }
        public AppearanceDefault(Color foreColor, Color backColor, HorzAlignment hAlignment) : this(foreColor, backColor) { HAlignment = hAlignment; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public HorzAlignment HAlignment { get; set; }
        public Font Font { get; set; }
    }

    /// <summary>How a value is shown: a format string applied to numbers or dates.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
        public IFormatProvider Format { get; set; }

        public string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return "";
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is IFormattable f)
            {
                string fs = FormatString;
                if (fs.Contains("{")) return string.Format(Format, fs, value);
                return f.ToString(fs, Format);
            }
            return value.ToString();
        }

        public void Assign(FormatInfo info) { FormatType = info.FormatType; FormatString = info.FormatString; Format = info.Format; }
    }

    public class KeyShortcut
    {
        public static readonly KeyShortcut Empty = new KeyShortcut(Keys.None);
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; private set; }
        public bool IsExist { get { return Key != Keys.None; } }
        public override string ToString() { return Key == Keys.None ? "" : new KeysConverter().ConvertToString(Key); }
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageList list = new ImageList();
        private ImageCollectionStreamer imageStream;
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageList.ImageCollection Images { get { return list.Images; } }
        public Size ImageSize { get { return list.ImageSize; } set { list.ImageSize = value; } }
        /// <summary>The designer's images: they fill the list.</summary>
        public ImageCollectionStreamer ImageStream { get { return imageStream; } set { imageStream = value; if (value?.Stream != null) list.ImageStream = value.Stream; } }
        public void AddImage(Image image) { list.Images.Add(image); }
    }

    /// <summary>The designer's serialized image list (a Windows Forms image list stream).</summary>
    [Serializable]
    public class ImageCollectionStreamer { internal ImageListStreamer Stream; }

    public enum PopupToolWindowAnchor { TopLeft, TopRight, BottomLeft, BottomRight, Center, Left, Top, Right, Bottom, Manual }

    public class FlyoutPanelOptions
    {
        public PopupToolWindowAnchor AnchorType { get; set; }
        public int HorzIndent { get; set; }
        public int VertIndent { get; set; }
        public bool CloseOnOuterClick { get; set; }
        public Point Location { get; set; }
    }

    public class FlyoutPanelState { public FlyoutPanelToolForm Form { get; internal set; } }

    /// <summary>A panel shown in a small tool window over its owner control.</summary>
    public class FlyoutPanel : Panel
    {
        public FlyoutPanel() { Visible = false; }
        public FlyoutPanelOptions Options { get; } = new FlyoutPanelOptions();
        public Control OwnerControl { get; set; }
        public FlyoutPanelState FlyoutPanelState { get; } = new FlyoutPanelState();
        public bool IsPopupOpen { get { return FlyoutPanelState.Form != null && FlyoutPanelState.Form.Visible; } }
        public event EventHandler Shown;
        public event EventHandler Hidden;

        protected virtual FlyoutPanelToolForm CreateToolFormCore(Control owner, FlyoutPanel content, FlyoutPanelOptions options) { return new FlyoutPanelToolForm(owner, content, options); }

        public void ShowPopup()
        {
            var form = FlyoutPanelState.Form;
            if (form == null || form.IsDisposed) form = FlyoutPanelState.Form = CreateToolFormCore(OwnerControl, this, Options);
            if (!form.CanShow()) return;
            form.ShowFlyout();
            Shown?.Invoke(this, EventArgs.Empty);
        }

        public void HidePopup() { if (IsPopupOpen) { FlyoutPanelState.Form.Hide(); Hidden?.Invoke(this, EventArgs.Empty); } }
    }

    /// <summary>The tool window that shows a flyout panel next to its owner.</summary>
    public class FlyoutPanelToolForm : Form
    {
        private readonly Control owner;
        private readonly FlyoutPanel flyoutPanel;
        private readonly FlyoutPanelOptions options;

        public FlyoutPanelToolForm(Control owner, FlyoutPanel flyoutPanel, FlyoutPanelOptions options)
        {
            this.owner = owner; this.flyoutPanel = flyoutPanel; this.options = options;
            FormBorderStyle = FormBorderStyle.None; ShowInTaskbar = false; StartPosition = FormStartPosition.Manual;
            Size = flyoutPanel.Size;
        }

        protected virtual bool CanDisplayFlyout(Form form) { return form != null && form.Visible; }
        internal bool CanShow() { return CanDisplayFlyout(owner?.FindForm() ?? owner as Form); }

        internal void ShowFlyout()
        {
            if (flyoutPanel.Parent != this) { flyoutPanel.Dock = DockStyle.Fill; flyoutPanel.Visible = true; Controls.Add(flyoutPanel); }
            UpdateLocation();
            var f = owner?.FindForm() ?? owner as Form;
            if (!Visible) { if (f != null) Show(f); else Show(); }
        }

        /// <summary>Puts the window at the anchor corner of the owner, indented.</summary>
        public void UpdateLocation()
        {
            if (owner == null) return;
            var r = owner.RectangleToScreen(owner.ClientRectangle);
            int h = options.HorzIndent, v = options.VertIndent;
            switch (options.AnchorType)
            {
                case PopupToolWindowAnchor.TopRight: Location = new Point(r.Right - Width - h, r.Top + v); break;
                case PopupToolWindowAnchor.BottomLeft: Location = new Point(r.Left + h, r.Bottom - Height - v); break;
                case PopupToolWindowAnchor.BottomRight: Location = new Point(r.Right - Width - h, r.Bottom - Height - v); break;
                case PopupToolWindowAnchor.Center: Location = new Point(r.Left + (r.Width - Width) / 2, r.Top + (r.Height - Height) / 2); break;
                case PopupToolWindowAnchor.Manual: Location = options.Location; break;
                default: Location = new Point(r.Left + h, r.Top + v); break;
            }
        }
    }

    public class FlyoutPanelControl : Panel
    {
        public FlyoutPanel FlyoutPanel { get; set; }
    }

    public class SuperToolTip
    {
        public System.Collections.Generic.List<object> Items { get; } = new System.Collections.Generic.List<object>();
    }

    /// <summary>What the tool tip shows for the object under the mouse.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }
        public ToolTipControlInfo(object tipObject, string text) { Object = tipObject; Text = text; }
        public ToolTipControlInfo(object tipObject, string text, string title) : this(tipObject, text) { Title = title; }
        public string ToolTip { get { return Text; } set { Text = value; } }
        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipIconType IconType { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public Point ToolTipPosition { get; set; }
        public bool Interval { get; set; }
    }

    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, object selectedObject, ToolTipControlInfo info, Point controlMousePosition)
        {
            SelectedControl = control; SelectedObject = selectedObject; Info = info; ControlMousePosition = controlMousePosition;
        }
        public Control SelectedControl { get; private set; }
        public object SelectedObject { get; set; }
        public ToolTipControlInfo Info { get; set; }
        public Point ControlMousePosition { get; private set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs() { }
        public string ToolTip { get; set; }
        public string Title { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public ToolTipIconType IconType { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public bool ShowBeak { get; set; }
        public object SelectedObject { get; set; }
        public Control SelectedControl { get; set; }
        public bool AutoHide { get; set; }
    }

    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom }

    /// <summary>Shows tool tips on the controls it is attached to; asks GetActiveObjectInfo what to show under the mouse.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip tip = new ToolTip();
        private static ToolTipController defaultController;
        private object lastObject;

        public ToolTipController() { }
        public ToolTipController(IContainer container) { container?.Add(this); }

        public static ToolTipController DefaultController { get { return defaultController ?? (defaultController = new ToolTipController()); } }
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
        public event EventHandler<ToolTipControllerShowEventArgs> BeforeShow;
        public bool AllowHtmlText { get; set; }
        public bool Active { get { return tip.Active; } set { tip.Active = value; } }
        public int InitialDelay { get { return tip.InitialDelay; } set { tip.InitialDelay = value; } }
        public int AutoPopDelay { get { return tip.AutoPopDelay; } set { tip.AutoPopDelay = value; } }
        public int ReshowDelay { get { return tip.ReshowDelay; } set { tip.ReshowDelay = value; } }
        public bool KeepWhileHovered { get; set; }
        public bool Rounded { get; set; }
        public bool ShowBeak { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public ToolTipIconType IconType { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceTitle { get; } = new AppearanceObject();

        /// <summary>Starts watching the mouse on the control.</summary>
        public void SetToolTip(Control control, string text) { tip.SetToolTip(control, text); }

        public void AddClientControl(Control control)
        {
            control.MouseMove += (s, e) => OnClientMouseMove(control, e.Location);
            control.MouseLeave += (s, e) => HideHint();
        }

        public void RemoveClientControl(Control control) { }

        private void OnClientMouseMove(Control control, Point pt)
        {
            var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, null, null, pt);
            GetActiveObjectInfo?.Invoke(this, e);
            if (e.Info == null || string.IsNullOrEmpty(e.Info.Text)) { HideHint(); return; }
            if (Equals(e.Info.Object, lastObject)) return;
            lastObject = e.Info.Object;
            tip.ToolTipTitle = e.Info.Title ?? "";
            tip.Show(e.Info.Text, control, pt.X + 12, pt.Y + 18);
        }

        public void ShowHint(string text) { ShowHint(text, Cursor.Position); }

        public void ShowHint(string text, Point screenPoint)
        {
            var form = Form.ActiveForm;
            if (form == null) return;
            var p = form.PointToClient(screenPoint);
            tip.Show(text, form, p.X + 12, p.Y + 18);
        }

        public void ShowHint(ToolTipControllerShowEventArgs args)
        {
            BeforeShow?.Invoke(this, args);
            ShowHint(args.ToolTip);
        }

        public void ShowHint(ToolTipControlInfo info) { ShowHint(info.Text); }

        public void HideHint()
        {
            lastObject = null;
            foreach (Form f in Application.OpenForms) tip.Hide(f);
        }

        public ToolTipControllerShowEventArgs CreateShowArgs() { return new ToolTipControllerShowEventArgs(); }

        protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
    }

    public class OptionsLayoutBase
    {
        public string LayoutVersion { get; set; }
    }

    public enum HKeyPrefix { Default, None, Show, Hide }

    public class StringPainter
    {
        public static StringPainter Default { get; } = new StringPainter();
        public void DrawString(GraphicsCache cache, AppearanceObject appearance, string text, Rectangle bounds) { appearance.DrawString(cache, text, bounds); }
        public void DrawString(GraphicsCache cache, AppearanceObject appearance, string text, Rectangle bounds, TextOptions options, object painter) { appearance.DrawString(cache, text, bounds); }
    }

    public class FrozenAppearance : AppearanceObject
    {
        public FrozenAppearance() { }
        public FrozenAppearance(AppearanceObject source) { Assign(source); }
    }

    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e) { return e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta); }
    }

    public class WaitDialogForm : Form
    {
        public WaitDialogForm() : this("") { }
        public WaitDialogForm(string caption) : this(caption, "") { }
        public WaitDialogForm(string caption, string title)
        {
            Text = title; FormBorderStyle = FormBorderStyle.FixedToolWindow; StartPosition = FormStartPosition.CenterScreen; Size = new Size(260, 80);
            Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Show(); Application.DoEvents();
        }
        public void SetCaption(string caption) { Controls[0].Text = caption; Application.DoEvents(); }
    }
}

namespace DevExpress.Utils.Drawing
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>Cache of drawing objects around a Graphics.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics g) { Graphics = g; }
        public GraphicsCache(PaintEventArgs e) { Graphics = e.Graphics; PaintArgs = e; }
        public GraphicsCache(DXPaintEventArgs e) { Graphics = e.Graphics; }
        public Graphics Graphics { get; private set; }
        public PaintEventArgs PaintArgs { get; private set; }
        public Brush GetSolidBrush(Color color) { return new SolidBrush(color); }
        public Pen GetPen(Color color) { return new Pen(color); }
        public Pen GetPen(Color color, int width) { return new Pen(color, width); }
        public Font GetFont(Font font, FontStyle style) { return new Font(font, style); }
        public void FillRectangle(Brush brush, Rectangle r) { Graphics.FillRectangle(brush, r); }
        public void FillRectangle(Color color, Rectangle r) { using (var b = new SolidBrush(color)) Graphics.FillRectangle(b, r); }
        public void DrawRectangle(Pen pen, Rectangle r) { Graphics.DrawRectangle(pen, r); }
        public void DrawLine(Pen pen, Point a, Point b) { Graphics.DrawLine(pen, a, b); }
        public void DrawImage(Image image, Rectangle r) { Graphics.DrawImage(image, r); }
        public void DrawString(string s, Font font, Brush brush, Rectangle r, StringFormat sf) { Graphics.DrawString(s, font, brush, r, sf); }
        public void DrawVString(string s, Font font, Brush brush, Rectangle r, StringFormat sf, int angle)
        {
            if (angle == 0) { Graphics.DrawString(s, font, brush, r, sf); return; }
            var state = Graphics.Save();
            Graphics.TranslateTransform(r.Left + r.Width / 2f, r.Top + r.Height / 2f);
            Graphics.RotateTransform(angle);
            var rr = angle % 180 == 0 ? new RectangleF(-r.Width / 2f, -r.Height / 2f, r.Width, r.Height) : new RectangleF(-r.Height / 2f, -r.Width / 2f, r.Height, r.Width);
            Graphics.DrawString(s, font, brush, rr, sf);
            Graphics.Restore(state);
        }
        public SizeF CalcTextSize(string s, Font font, StringFormat sf, int maxWidth) { return Graphics.MeasureString(s, font, maxWidth, sf); }
        public void Dispose() { }
    }

    public class DXPaintEventArgs : EventArgs
    {
        public DXPaintEventArgs(PaintEventArgs e) { Graphics = e.Graphics; ClipRectangle = e.ClipRectangle; }
        public Graphics Graphics { get; private set; }
        public Rectangle ClipRectangle { get; private set; }
    }

    public enum ObjectState { Normal = 0, Hot = 1, Pressed = 2, Disabled = 4, Selected = 8 }

    public class ObjectInfoArgs
    {
        public System.Drawing.Rectangle Bounds { get; set; }
        public ObjectState State { get; set; }
        public GraphicsCache Cache { get; set; }
        public System.Drawing.Graphics Graphics { get { return Cache?.Graphics; } }
    }

    public class GraphicsInfoArgs : ObjectInfoArgs { }
    public class ObjectPainter
    {
        /// <summary>Draws the object's background in its bounds.</summary>
        public virtual void DrawObject(ObjectInfoArgs e) { if (e.Graphics != null) e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds); }
        public static void DrawObject(GraphicsCache cache, ObjectPainter painter, ObjectInfoArgs e) { e.Cache = cache; painter?.DrawObject(e); }
    }
}

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem() { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, System.EventHandler click) : this(caption) { Click += click; }
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public System.Drawing.Image Image { get; set; }
        public event System.EventHandler Click;
        public void PerformClick() { Click?.Invoke(this, System.EventArgs.Empty); }
    }

    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem() { }
        public DXMenuCheckItem(string caption, bool check) : base(caption) { Checked = check; }
        public DXMenuCheckItem(string caption, bool check, System.Drawing.Image image, System.EventHandler checkedChanged) : base(caption) { Checked = check; Image = image; CheckedChanged += checkedChanged; }
        public bool Checked { get; set; }
        public event System.EventHandler CheckedChanged;
    }

    public interface IDXMenuManager { }

    public class DXMenuItemCollection : System.Collections.ObjectModel.Collection<DXMenuItem> { }

    public class DXPopupMenu : DXMenuItem
    {
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
    }

    public class DXSubMenuItem : DXPopupMenu
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) { Caption = caption; }
    }
}

namespace DevExpress.Utils.Win { public class TopFormBase : System.Windows.Forms.Form { } }
namespace DevExpress.Utils.Controls { public interface IXtraResizableControl { } }
namespace DevExpress.Utils.Text { public class StringInfo { } }
namespace DevExpress.Utils.VisualEffects { public class AdornerUIManager : System.ComponentModel.Component { } }
namespace DevExpress.Utils.Serializing.Helpers { public class XtraPropertyInfo { } }
namespace DevExpress.Utils.MVVM
{
    /// <summary>Keeps the view model of a view, by type.</summary>
    public class MVVMContext : System.ComponentModel.Component
    {
        private readonly System.Collections.Generic.Dictionary<System.Type, object> models = new System.Collections.Generic.Dictionary<System.Type, object>();
        public System.Windows.Forms.ContainerControl ContainerControl { get; set; }
        public System.Type ViewModelType { get; set; }
        public void SetViewModel(System.Type viewModelType, object viewModel) { models[viewModelType] = viewModel; }
        public object GetViewModel(System.Type viewModelType) { object m; return models.TryGetValue(viewModelType, out m) ? m : null; }
    }
}
namespace DevExpress.Utils.MVVM.Services { public class DocumentManagerService { } }
