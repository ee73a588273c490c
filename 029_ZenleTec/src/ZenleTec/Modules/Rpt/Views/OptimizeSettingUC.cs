using System;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 优化任务属性：PlainViewModelPanel 显示 OptimizeViewModel，确定执行 OkCommand，模型经 CloseFormAction 关闭窗体。
    /// </summary>
    public class OptimizeSettingUC : UserControl
    {
        private readonly PlainViewModelPanel propertyGrid = new PlainViewModelPanel { Dock = DockStyle.Fill };

        public OptimizeViewModel ViewModel { get; private set; }

        /// <param name="bResearch">由策略研究打开</param>
        public OptimizeSettingUC(bool bResearch)
        {
            ViewModel = new OptimizeViewModel();
            Size = new System.Drawing.Size(520, 480);
            Controls.Add(propertyGrid);
            RptDialogButtons.Add(this, () =>
            {
                propertyGrid.CommitEdits();
                ViewModel.OkCommand.Execute(null);
                return false;
            });
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ViewModel.CloseFormAction = () => FindForm().DialogResult = DialogResult.OK;
            propertyGrid.SelectedObject = ViewModel;
        }
    }
}
