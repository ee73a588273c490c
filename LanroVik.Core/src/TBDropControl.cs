/*
 * Combines an embedded borderless TextBox with a painted arrow strip on the right, forming a
 * combo-box-like host for a TBDropDown popup that a subclass supplies through CreateDropDown. The
 * constructor builds the designer container, turns on redraw on resize, then wires and adds the
 * TextBox. The TextBox's key and text events are raised again through this control's own Events
 * list. A click raises DropDownBefore and DropDown, then DropDownClick when it lands in the arrow
 * strip or FullSelectMode is on. Size, padding and font changes lay the TextBox out again, and
 * painting draws the border and the arrow.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

#endregion

namespace LanroVik.Core {
  public partial class TBDropControl : Control {
    /// <summary>
    /// Keys into the inherited Events list; each custom event below stores its handlers under one
    /// of these objects.
    /// </summary>
    private static readonly object TextChangedKey = new object();
    private static readonly object DropDownClickKey = new object();
    private static readonly object DropDownBeforeKey = new object();
    private static readonly object DropDownKey = new object();
    private static readonly object DropDownClosedKey = new object();
    private static readonly object KeyDownKey = new object();
    private static readonly object KeyUpKey = new object();
    /// <summary>
    ///   下拉按钮箭头的宽度
    /// </summary>
    private int directW = CyvaNix.Common.Win32Helper.DpiW(7.0);
    /// <summary>
    ///   下拉按钮箭头的高度
    /// </summary>
    private int directH = CyvaNix.Common.Win32Helper.DpiH(5.0);
    /// <summary>
    ///   箭头离右边的偏移
    /// </summary>
    private int offsetX = CyvaNix.Common.Win32Helper.DpiW(4.0);
    /// <summary>
    /// Stays null until the DropDownContainer getter first runs; IsDroppedDown reads this field
    /// directly, so checking it never creates the popup.
    /// </summary>
    private TBDropDown dropDownContainer;
    private bool fullSelectMode;
    private TextBox innerText = new TextBox();
    private ComboBoxStyle dropDownStyle = ComboBoxStyle.DropDown;
    private int borderWidth = 1;
    private Color borderColor = Color.Black;

    public TBDropControl() {
      InitializeComponent();
      SetStyle(ControlStyles.ResizeRedraw, true);
      InitUI();
    }

    public event EventHandler TextChanged {
      add { Events.AddHandler(TextChangedKey, value); }
      remove { Events.RemoveHandler(TextChangedKey, value); }
    }

    public event EventHandler DropDownClick {
      add { Events.AddHandler(DropDownClickKey, value); }
      remove { Events.RemoveHandler(DropDownClickKey, value); }
    }

    public event EventHandler DropDownBefore {
      add { Events.AddHandler(DropDownBeforeKey, value); }
      remove { Events.RemoveHandler(DropDownBeforeKey, value); }
    }

    public event EventHandler DropDown {
      add { Events.AddHandler(DropDownKey, value); }
      remove { Events.RemoveHandler(DropDownKey, value); }
    }

    public event EventHandler DropDownClosed {
      add { Events.AddHandler(DropDownClosedKey, value); }
      remove { Events.RemoveHandler(DropDownClosedKey, value); }
    }

    // ReSharper disable once InconsistentNaming
    public event KeyEventHandler KeyDown {
      add { Events.AddHandler(KeyDownKey, value); }
      remove { Events.RemoveHandler(KeyDownKey, value); }
    }

    // ReSharper disable once InconsistentNaming
    public event KeyEventHandler KeyUp {
      add { Events.AddHandler(KeyUpKey, value); }
      remove { Events.RemoveHandler(KeyUpKey, value); }
    }

    /// <summary>
    ///   控件显示的文字
    /// </summary>
    public TextBox InnerText { get { return innerText; } }

    /// <summary>
    ///   获取一个值,该值指示是否显示了该下拉框
    /// </summary>
    public bool IsDroppedDown {
      get { return dropDownContainer != null && dropDownContainer.Visible; }
    }

    /// <summary>
    ///   获取或设置文字
    /// </summary>
    [DefaultValue(""), Category("Appearance"), Description("指定与此控件关联的文字")]
    public override string Text {
      get { return InnerText.Text; }
      set { InnerText.Text = value; }
    }

    /// <summary>
    ///   下拉窗体
    /// </summary>
    public TBDropDown DropDownContainer {
      // Created lazily: the base CreateDropDown does nothing, so the result stays null unless an
      // override assigns the container. Handlers are hooked only on this first-creation path; a
      // container given through the setter is not wired here.
      get {
        if (dropDownContainer == null) {
          CreateDropDown();

          if (dropDownContainer != null) {
            dropDownContainer.Enabled = !ReadOnly;
            dropDownContainer.ValueChanged += DropDownContainer_ValueChanged;
            dropDownContainer.VisibleChanged += DropDownContainer_VisibleChanged;
            dropDownContainer.Closed += DropDownContainer_Closed;
          }
        }
        return dropDownContainer;
      }
      set { dropDownContainer = value; }
    }

    internal bool FullSelectMode { get { return fullSelectMode; } set { fullSelectMode = value; } }

    /// <summary>
    ///   显示下拉框时用的样式
    /// </summary>
    public ComboBoxStyle DropDownStyle {
      get { return dropDownStyle; }
      set {
        if (dropDownStyle != value) {
          dropDownStyle = value;
          // The TextBox is shown only for the DropDown style; other styles leave just the painted
          // surface and arrow.
          innerText.Visible = value == ComboBoxStyle.DropDown;
          Invalidate();
        }
      }
    }

    /// <summary>
    ///   获取或设置一个值,该值指示该控件是否是只读的
    ///   If ReadOnly = true then BackColor = DarkGray;
    /// </summary>
    [DefaultValue(false), Category("Behavior"), Description("设置是否只读")]
    public bool ReadOnly {
      get { return InnerText.ReadOnly; }
      set {
        InnerText.ReadOnly = value;
        // Reading DropDownContainer here can trigger its lazy creation, so setting ReadOnly may
        // build the popup.
        if (DropDownContainer != null) {
          DropDownContainer.Enabled = !value;
        }
        InnerText.BackColor = value ? Color.DarkGray : TextBackColor;
      }
    }

    /// <summary>
    ///   边框宽度
    /// </summary>
    public int BorderWidth { get { return borderWidth; } set { borderWidth = value; } }

    /// <summary>
    ///   边框颜色
    /// </summary>
    public Color BorderColor { get { return borderColor; } set { borderColor = value; } }

    public Color TextBackColor { get { return InnerText.BackColor; } set { InnerText.BackColor = value; } }

    public override Color ForeColor {
      get { return base.ForeColor; }
      set {
        base.ForeColor = value;
        InnerText.ForeColor = value;
      }
    }

    /// <summary>
    ///   获取右下角下拉按钮显示的区域，该区域获取的原理是根据设定的内部内补值
    ///   加上客户端区域计算得到。
    /// </summary>
    public Rectangle DrawImageRect {
      // The strip is as wide as Padding.Right and as tall as the client area; with InitUI's right
      // padding of 30 on a 120-wide control it spans x 90 to 120.
      get {
        var w = Padding.Right;
        return new Rectangle(ClientRectangle.Right - w, ClientRectangle.Top, w, ClientRectangle.Height);
      }
    }

    /// <summary>
    ///   为确保与之相关的Hander存在
    /// </summary>
    private void InitUI() {
      // 设置文本内补
      Padding = new Padding(0, 0, 30, 2);
      InnerText.BackColor = Color.White;
      InnerText.ForeColor = Color.Black;
      InnerText.Text = string.Empty;

      InnerText.KeyDown += InnerText_KeyDown;
      InnerText.KeyUp += InnerText_KeyUp;
      InnerText.TextChanged += InnerText_TextChanged;
      // Borderless, so the frame that OnPaint draws around the whole control is the only visible
      // border.
      InnerText.BorderStyle = BorderStyle.None;
      InnerText.Invalidate();
      Controls.Add(InnerText);
    }

    /// <summary>
    ///   创建一个下拉部分控件
    /// </summary>
    protected virtual void CreateDropDown() { }

    /// <summary>
    /// Raises this control's KeyDown and KeyUp with this control as sender, so their subscribers
    /// see typing in the inner box.
    /// </summary>
    private void InnerText_KeyDown(object sender, KeyEventArgs e) {
      (Events[KeyDownKey] as KeyEventHandler)?.Invoke(this, e);
    }

    private void InnerText_KeyUp(object sender, KeyEventArgs e) {
      (Events[KeyUpKey] as KeyEventHandler)?.Invoke(this, e);
    }

    /// <summary>
    /// Raises this control's TextChanged with the TextBox as sender and the original args, then
    /// repaints.
    /// </summary>
    private void InnerText_TextChanged(object sender, EventArgs e) {
      Text = InnerText.Text;
      (Events[TextChangedKey] as EventHandler)?.Invoke(sender, e);
      Invalidate();
    }

    /// <summary>
    /// DropDownBefore and DropDown fire on every click, before the hit test. The point is then read
    /// from the current mouse position: with Width 120 and Padding.Right 30, an x of 91 or more
    /// raises DropDownClick, while 90 or less falls through to the normal Click unless
    /// FullSelectMode is set.
    /// </summary>
    protected override void OnClick(EventArgs e) {
      (Events[DropDownBeforeKey] as EventHandler)?.Invoke(this, e);
      (Events[DropDownKey] as EventHandler)?.Invoke(this, e);
      var pt = PointToClient(MousePosition);

      if (FullSelectMode || (pt.X > (Width - Padding.Right))) {
        (Events[DropDownClickKey] as EventHandler)?.Invoke(this, e);
      } else {
        base.OnClick(e);
      }
    }

    /// <summary>
    /// Focus given to the outer control, and mouse presses on it, are passed to the TextBox so
    /// typing goes to the inner box.
    /// </summary>
    protected override void OnGotFocus(EventArgs e) {
      base.OnGotFocus(e);
      InnerText.Focus();
    }

    protected override void OnMouseDown(MouseEventArgs e) {
      base.OnMouseDown(e);
      InnerText.Focus();
    }

    /// <summary>
    /// Does nothing here; subclasses override it to react when the popup reports a new value.
    /// </summary>
    protected virtual void DropDownContainer_ValueChanged(object sender, object value) {}

    /// <summary>
    /// Repaints whenever the popup shows or hides.
    /// </summary>
    private void DropDownContainer_VisibleChanged(object sender, EventArgs e) {
      Invalidate();
    }

    /// <summary>
    /// Raises DropDownClosed with null event args, then returns focus to the TextBox and selects
    /// all of its text.
    /// </summary>
    private void DropDownContainer_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
      (Events[DropDownClosedKey] as EventHandler)?.Invoke(this, null);
      InnerText.Focus();
      InnerText.SelectAll();
    }

    protected override void OnPaint(PaintEventArgs pe) {
      base.OnPaint(pe);
      // One pixel smaller in width and height so that DrawRectangle's right and bottom edges fall
      // inside the client area.
      var cellRect = new Rectangle(ClientRectangle.X,
                                   ClientRectangle.Y,
                                   ClientRectangle.Width - 1,
                                   ClientRectangle.Height - 1);

      using (var brush = new SolidBrush(BackColor)) {
        pe.Graphics.FillRectangle(brush, cellRect);
      }
      if (Enabled) {
        using (var pen = new Pen(BorderColor, BorderWidth)) {
          pe.Graphics.DrawRectangle(pen, cellRect);
        }
        InnerText.BackColor = ReadOnly ? Color.DarkGray : Color.Black;
      } else {
        using (var pen = new Pen(BorderColor, BorderWidth)) {
          pe.Graphics.DrawRectangle(pen, cellRect);
        }
        InnerText.BackColor = Color.DarkGray;
      }
      // Drawn last, on top of the filled background, inside the right padding strip.
      DarwDropDownButton(pe.Graphics, DrawImageRect);
    }

    /// <summary>
    /// Draws a filled downward triangle whose top edge runs from p1 to p2, ending offsetX from the
    /// strip's right side, with apex p3 lying directH below. Vertical centring uses the control's
    /// Height, not cellRect's; the two match when cellRect is DrawImageRect. Example: if directW is
    /// 7, p3 sits 4 pixels (7 / 2 + 1) left of p2.
    /// </summary>
    protected virtual void DarwDropDownButton(Graphics g, Rectangle cellRect) {
      var offsetY = (Height - directH) / 2;
      g.SmoothingMode = SmoothingMode.AntiAlias;
      using (var pen = new Pen(ForeColor)) {
        using (var brush = new SolidBrush(ForeColor)) {
          using (var path = new GraphicsPath()) {
            var p1 = new Point { X = cellRect.Right - offsetX - directW, Y = cellRect.Y + offsetY };
            var p2 = new Point { X = cellRect.Right - offsetX, Y = cellRect.Y + offsetY };
            var p3 = new Point { X = cellRect.Right - offsetX - ((directW / 2) + 1), Y = cellRect.Y + offsetY + directH };

            path.AddLine(p1, p3);
            path.AddLine(p3, p2);
            path.AddLine(p2, p1);

            if (path != null) {
              g.FillPath(brush, path);
              g.DrawPath(pen, path);
            }
          }
        }
      }
    }

    protected override void OnPaddingChanged(EventArgs e) {
      base.OnPaddingChanged(e);
      DoSizeChanged();
    }

    protected override void OnSizeChanged(EventArgs e) {
      base.OnSizeChanged(e);
      DoSizeChanged();
    }

    /// <summary>
    /// Centres the TextBox vertically and shifts it down by the border width: with Height 24, a
    /// TextBox height of 20 and BorderWidth 1, Top is 1 + 2 = 3. Its width is the control width
    /// minus both horizontal paddings, so it stops before the arrow strip.
    /// </summary>
    private void DoSizeChanged() {
      InnerText.Top = BorderWidth + ((Height - InnerText.Height) / 2);
      InnerText.Left = BorderWidth + Padding.Left;
      InnerText.Width = Width - Padding.Left - Padding.Right;
    }

    /// <summary>
    /// The TextBox takes the font first because its height follows the font. The control height is
    /// then derived from it, for example 20 + 1 * 2 + 5 = 27, and that Height change runs
    /// OnSizeChanged and DoSizeChanged again.
    /// </summary>
    protected override void OnFontChanged(EventArgs e) {
      base.OnFontChanged(e);
      InnerText.Font = Font;
      DoSizeChanged();
      Height = InnerText.Height + (BorderWidth * 2) + 5;
      Invalidate();
    }

    /// <summary>
    /// Only the designer container is disposed; the popup reference is cleared, but the popup
    /// itself is not disposed here.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      dropDownContainer = null;
      base.Dispose(disposing);
    }
  }

  public partial class TBDropControl {
    /// <summary>
    ///   Required designer variable.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Creates the designer components container that Dispose releases.
    /// </summary>
    private void InitializeComponent() {
      components = new Container();
    }
  }
}
