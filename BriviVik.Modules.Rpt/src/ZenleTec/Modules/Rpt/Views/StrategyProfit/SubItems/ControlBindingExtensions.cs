using System.Windows.Forms;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit.SubItems
{
    internal static class ControlBindingExtensions
    {
        /// <summary>
        /// 把控件属性绑定到数据源成员，数据源属性一变即更新
        /// </summary>
        public static Binding AddBinding(this Control control, string propertyName, object dataSource, string dataMember)
        {
            return control.DataBindings.Add(propertyName, dataSource, dataMember, false, DataSourceUpdateMode.OnPropertyChanged);
        }
    }
}
