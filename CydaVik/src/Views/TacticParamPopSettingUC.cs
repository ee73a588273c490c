using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.KChart.Views;

namespace CydaVik.Services
{
    /// <summary>
    /// 公式参数弹出设置 (CModuleService.ShowTacticParamPopSetting): PlainViewModelPanel 编辑 TacticParamPopSettingModel, 确定/取消关闭对话框.
    /// </summary>
    public class TacticParamPopSettingUC : BaseUserControl
    {
        public TacticParamPopSettingUC()
        {
            Size = new Size(360, 240);
            var grid = new PlainViewModelPanel { Dock = DockStyle.Fill, SelectedObject = ViewModel };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            var btnOk = new Button { Text = "确定", DialogResult = DialogResult.OK };
            btnOk.Click += (s, e) => Close(DialogResult.OK);
            btnCancel.Click += (s, e) => Close(DialogResult.Cancel);
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(btnOk);
            Controls.Add(grid);
            Controls.Add(panel);
        }

        public TacticParamPopSettingModel ViewModel { get; } = new TacticParamPopSettingModel();

        private void Close(DialogResult result)
        {
            Form form = FindForm();
            if (form == null) return;
            form.DialogResult = result;
            form.Close();
        }
    }

    /// <summary>
    /// 枚举型参数: 值从 ParamEnums 中选.
    /// </summary>
    public class TacticEnumParamPopSettingUC : TacticParamPopSettingUC
    {
    }

    /// <summary>
    /// 日期(dateOnly)或日期时间型参数: 须在 Init 前定下 IsDateParam/IsDateTimeParam.
    /// </summary>
    public class TacticDateTimeParamPopSettingUC : TacticParamPopSettingUC
    {
        public TacticDateTimeParamPopSettingUC(bool dateOnly)
        {
            ViewModel.IsDateParam = dateOnly;
            ViewModel.IsDateTimeParam = !dateOnly;
        }
    }
}
