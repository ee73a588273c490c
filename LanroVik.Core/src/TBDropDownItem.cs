#region

using System.Windows.Forms;

#endregion

namespace LanroVik.Core {
  /// <summary>
  ///   下拉框中显示的项目（TBDropDown 宿主的内容），值改变时通知下拉框
  /// </summary>
  public class TBDropDownItem : UserControl {
    public event ValueChangedDelegate ValueChanged;

    protected virtual void OnValueChanged(object value) {
      ValueChanged?.Invoke(this, value);
    }
  }
}
