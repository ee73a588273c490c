using System.Windows.Forms;
using BelriVia.Core.View.Setting;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Model;

namespace BelriVia.Core.Common
{
    /// <summary>
    /// 主窗体之外打开的公共窗口：系统设置、消息中心。
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 以对话框打开系统设置，并选中 moduleItem 所在的设置页。
        /// </summary>
        public static void ShowSysSettings(ModuleItem moduleItem)
        {
            var settings = new Settings();
            settings.SetSelectedModuleType(moduleItem);
            FormHelper.DialogUserControl(settings, new FormOptions(settings.Text, settings.Size, true, AppHelper.MainForm));
        }

        /// <summary>
        /// 打开消息中心（历史消息）。
        /// </summary>
        public static void ShowQueryHistoryMsg()
        {
            FormHelper.ShowForm(ModuleItemConstant.QueryHistoryMsgUC, null, AppHelper.MainForm);
        }
    }
}
