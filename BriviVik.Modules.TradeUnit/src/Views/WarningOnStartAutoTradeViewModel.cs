/*
 * Bindable view model that loads its warning text once at construction and holds a new risk-manage
 * setting object.
 */
using DevExpress.Mvvm;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    public class WarningOnStartAutoTradeViewModel : BindableBase
    {
        public WarningOnStartAutoTradeViewModel()
        {
            WarningText = NormalCommon.GetAutoTradeWarningText();
            SysSettingModel = new ZenleTec.Modules.Entities.Sys.CRiskManageSetting();
        }

        public ZenleTec.Modules.Entities.Sys.CRiskManageSetting SysSettingModel { get; set; }
        public string WarningText
        {
            // BindableBase stores the value and raises change notification when it changes.
            get { return GetProperty(() => WarningText); }
            set { SetProperty(() => WarningText, value); }
        }
    }
}
