/*
 * Wraps a TBDropDownItem in a ToolStripDropDown popup and sizes the popup to the item. It forwards
 * the item's ValueChanged with the popup as sender. Before each opening it copies the item's
 * Region, so the popup takes the item's shape. Its Show overloads place it under a rectangle of a
 * target control and keep it within that control's screen working area.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace LanroVik.Core {
  public delegate void ValueChangedDelegate(object sender, object value);

  public partial class TBDropDown : ToolStripDropDown {
    private TBDropDownItem dropDownItem;

    public event ValueChangedDelegate ValueChanged;

    /// <summary>
    ///   工具栏项目
    /// </summary>
    public TBDropDownItem DropDownItem { get { return dropDownItem; } }

    public TBDropDown(TBDropDownItem dropDownItem) {
      InitializeComponent();
      Padding = new Padding(1, 0, 1, 0);
      Size = dropDownItem.Size;
      this.dropDownItem = dropDownItem;
      this.dropDownItem.ValueChanged += DropDownItem_ValueChanged;
      // AutoSize is off so the host keeps the item's size instead of measuring it.
      var host = new ToolStripControlHost(this.dropDownItem) { AutoSize = false };
      Items.Add(host);
    }

    private void DropDownItem_ValueChanged(object sender, object value) {
      ValueChanged?.Invoke(this, value);
    }

    /// <summary>
    /// Swaps in a clone of the item's region and disposes the old one only after the replacement is
    /// assigned; a null item region leaves the current Region as it is.
    /// </summary>
    public void UpdateRegion() {
      if (dropDownItem.Region != null) {
        var old = Region;
        Region = dropDownItem.Region.Clone();
        if (old != null) {
          old.Dispose();
        }
      }
    }

    protected override void OnOpening(CancelEventArgs e) {
      base.OnOpening(e);
      UpdateRegion();
    }

    /// <summary>
    ///   让 ToolStripDropDown 显示在控件的正下方
    /// </summary>
    /// <param name="control"></param>
    public void Show(Control control) {
      if (control == null) {
        return;
      }
      Show(control, control.ClientRectangle, new Point(0, 0));
    }

    /// <summary>
    ///   让 ToolStripDropDown 显示到指定位置
    /// </summary>
    /// <param name="control"></param>
    /// <param name="rect"></param>
    /// <param name="offset"></param>
    public void Show(Control control, Rectangle rect, Point offset) {
      if (control == null) {
        return;
      }
      // Starts at the rect's bottom-left in screen coordinates. A popup that would pass the right
      // edge is pulled left to end there, and one that would pass the bottom flips above. For
      // example, with a rect height of 20, a popup height of 200, a screen y of 1020 and a
      // working-area bottom of 1040, y becomes 1020 - 220 = 800, so the popup ends where the rect
      // begins. The point goes back to client coordinates for the base Show.
      var point = control.PointToScreen(new Point(rect.Left, rect.Top + rect.Height));
      var sc = Screen.FromControl(control).WorkingArea;

      point.X += offset.X;
      point.Y += offset.Y;

      if ((point.X + Size.Width) > sc.Left + sc.Width) {
        point.X = (sc.Left + sc.Width) - Size.Width;
      }
      if ((point.Y + Size.Height) > (sc.Top + sc.Height)) {
        point.Y = point.Y - (Size.Height + rect.Height);
      }
      point = control.PointToClient(point);
      Show(control, point, ToolStripDropDownDirection.BelowRight);
    }

    protected override void OnPaint(PaintEventArgs pe) {
      base.OnPaint(pe);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }

  public partial class TBDropDown {
    /// <summary>
    ///   Required designer variable.
    /// </summary>
    private IContainer components;

    private void InitializeComponent() {
      components = new Container();
    }
  }
}
