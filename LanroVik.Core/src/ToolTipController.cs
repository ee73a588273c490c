/*
 * Tracks which registered control the mouse is over and, on each mouse move, asks
 * GetActiveObjectInfo subscribers what object lies under the pointer, showing a ToolTip when that
 * object changes. AddControlCore hooks enter, move and leave. Enter sets ActiveControl; move fills
 * one reused GetActiveObjectInfoEventArgs and passes its Info to SetActiveObjectInfo; leave hides
 * the tip and clears ActiveControl. GetActiveObjectInfoEventArgs and ToolTipControlInfo carry the
 * control, the mouse point and the tip text between the controller and its subscribers.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace LanroVik.Core {
  public class GetActiveObjectInfoEventArgs {
    private Control selectedControl;
    private Point controlMousePosition;
    private ToolTipControlInfo info;

    public GetActiveObjectInfoEventArgs() { }

    /// <summary>
    /// Info defaults to null, so each call clears any Info a handler set on the previous move;
    /// handlers must set it again every time.
    /// </summary>
    public void SetArgs(Control selectedControl, Point controlMousePosition, ToolTipControlInfo info = null) {
      this.selectedControl = selectedControl;
      this.controlMousePosition = controlMousePosition;
      this.info = info;
    }

    public Control SelectedControl { get { return selectedControl; } }

    public Point ControlMousePosition { get { return controlMousePosition; } }

    public ToolTipControlInfo Info { get { return info; } set { info = value; } }
  }

  public class ToolTipControlInfo {
    private string title;
    private string text;
    private object tipObject;
    private Point toolTipPosition;

    /// <summary>
    ///   提示标题
    /// </summary>
    public string Title { get { return title; } set { this.title = value; } }

    /// <summary>
    ///   提示内容
    /// </summary>
    public string Text { get { return text; } set { this.text = value; } }

    /// <summary>
    ///   关联对象
    /// </summary>
    public object TipObject { get { return tipObject; } set { this.tipObject = value; } }

    /// <summary>
    ///   设置提示在控件哪个位置弹出 
    /// </summary>
    public Point ToolTipPosition { get { return toolTipPosition; } set { this.toolTipPosition = value; } }

    /// <summary>
    /// The default info has a null TipObject, which SetActiveObjectInfo never shows.
    /// </summary>
    public ToolTipControlInfo() : this(null, "") { }

    public ToolTipControlInfo(object tipObject, string text) : this(tipObject, text, "") { }

    public ToolTipControlInfo(object tipObject, string text, string title) {
      this.tipObject = tipObject;
      this.text = text;
      this.title = title;
    }
  }

  public delegate void GetActiveObjectInfoEventHandler(object sender, GetActiveObjectInfoEventArgs e);

  public class ToolTipController : Component {
    private static readonly object GetActiveObjectInfoKey = new object();
    private Control activeControl;
    private ToolTipControlInfo activeObjectInfo;
    private ToolTip innerTooltip;
    private GetActiveObjectInfoEventArgs args;

    public Control ActiveControl { get { return activeControl; } set { activeControl = value; } }

    public ToolTipControlInfo ActiveObjectInfo { get { return this.activeObjectInfo; } }

    public string CurrentToolTipText {
      get {
        if (ActiveControl != null && this.ActiveObjectInfo != null) {
          return this.ActiveObjectInfo.Text;
        }
        return string.Empty;
      }
    }
    public string CurrentToolTipTitle {
      get {
        if (ActiveControl != null && this.ActiveObjectInfo != null) {
          return this.ActiveObjectInfo.Title;
        }
        return string.Empty;
      }
    }

    public ToolTip InnerTooltip { get { return innerTooltip; } }

    public event GetActiveObjectInfoEventHandler GetActiveObjectInfo {
      add { Events.AddHandler(GetActiveObjectInfoKey, value); }
      remove { Events.RemoveHandler(GetActiveObjectInfoKey, value); }
    }

    public ToolTipController() {
      innerTooltip = new ToolTip();
    }

    public void AddControlCore(Control control) {
      control.MouseEnter += OnHitControlMouseEnter;
      control.MouseLeave += OnHitControlMouseLeave;
      control.MouseMove += OnHitControlMouseMove;
    }

    private void OnHitControlMouseEnter(object sender, EventArgs e) {
      var ctrl = sender as Control;
      if (ctrl != null) {
        ActiveControl = ctrl;
      }
    }

    private void OnHitControlMouseLeave(object sender, EventArgs e) {
      HideHint();

      ActiveControl = null;
    }

    public void RemoveControlCore(Control control) {
      control.MouseEnter -= OnHitControlMouseEnter;
      control.MouseLeave -= OnHitControlMouseLeave;
      control.MouseMove -= OnHitControlMouseMove;

      ActiveControl = null;
    }

    /// <summary>
    /// The sender is not used; ActiveControl, set on MouseEnter, names the control in the args. An
    /// empty ToolTipPosition, meaning (0, 0), is replaced by the mouse point, so a tip cannot be
    /// placed exactly at the origin.
    /// </summary>
    private void OnHitControlMouseMove(object sender, MouseEventArgs e) {
      if (args == null) {
        args = new GetActiveObjectInfoEventArgs();
      }
      args.SetArgs(ActiveControl, e.Location);

      OnGetActiveObjectInfo(args);

      if (args.Info != null) {
        if (args.Info.ToolTipPosition.IsEmpty) {
          args.Info.ToolTipPosition = args.ControlMousePosition;
        }
      }

      SetActiveObjectInfo(args.Info);
    }

    /// <summary>
    /// Two infos count as the same when they are one instance or their TipObjects are identical or
    /// Equals, so moving within one object does not show the tip again. Two distinct infos that
    /// both have a null TipObject also match.
    /// </summary>
    private bool IsTheSameObjectInfo(ToolTipControlInfo info) {
      if (ActiveObjectInfo == info) {
        return true;
      }
      if ((ActiveObjectInfo != null && info != null) && (ActiveObjectInfo.TipObject == info.TipObject)) {
        return true;
      }
      if ((ActiveObjectInfo != null && info != null) && Equals(ActiveObjectInfo.TipObject, info.TipObject)) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// A changed info is stored, then shown only if a control is active and the info has a
    /// TipObject; with no active control the tip is hidden. A null info while a control is active
    /// neither shows nor hides anything.
    /// </summary>
    protected virtual void SetActiveObjectInfo(ToolTipControlInfo info) {
      if (IsTheSameObjectInfo(info)) {
        return;
      }
      activeObjectInfo = info;    

      if (ActiveControl != null) {
        if ((ActiveObjectInfo != null) && (ActiveObjectInfo.TipObject != null)) {
          ShowHint();
        }
      } else {
        HideHint();
      }
    }

    protected virtual void OnGetActiveObjectInfo(GetActiveObjectInfoEventArgs e) {
      var h = (GetActiveObjectInfoEventHandler)Events[GetActiveObjectInfoKey];
      if (h != null) {
        h(this, e);
      }
    }

    /// <summary>
    /// Needs a created handle and a non-empty title or text. The title is assigned only when
    /// non-empty, so an earlier title stays on the ToolTip. The tip shows at ToolTipPosition for
    /// 3000 ms.
    /// </summary>
    protected void ShowHint() {
      bool CanShowToolTip() {
        if (ActiveObjectInfo != null) {
          if (!string.IsNullOrEmpty(ActiveObjectInfo.Title) || !string.IsNullOrEmpty(ActiveObjectInfo.Text)) {
            return true;
          }
        }
        return false;
      }

      if ((activeControl == null) || !activeControl.IsHandleCreated) {
        return;
      }

      if (CanShowToolTip()) {
        if (!string.IsNullOrEmpty(CurrentToolTipTitle)) {
          InnerTooltip.ToolTipTitle = CurrentToolTipTitle;
        }
        InnerTooltip.Active = true;
        InnerTooltip.Show(CurrentToolTipText, activeControl, ActiveObjectInfo.ToolTipPosition, 3000);
      }
    }

    /// <summary>
    /// Clears all tips, hides the one on the active control and deactivates the ToolTip; ShowHint
    /// activates it again.
    /// </summary>
    protected void HideHint() {
      InnerTooltip.RemoveAll();

      if (activeControl != null) {
        InnerTooltip.Hide(activeControl);
      }

      InnerTooltip.Active = false;
    }

    /// <summary>
    /// Unhooks only the currently active control; other registered controls keep their handlers.
    /// </summary>
    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
      innerTooltip?.Dispose();
      if (ActiveControl != null) {
        RemoveControlCore(ActiveControl);
      }
    }
  }
}
