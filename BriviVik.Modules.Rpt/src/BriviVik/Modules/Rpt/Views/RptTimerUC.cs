using System;
using System.Windows.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.Interfaces.Rpt;

namespace BriviVik.Modules.Rpt.Views
{
    /// <summary>
    /// 定时报告：PlainViewModelPanel 编辑报告选项，“保存设置”写入设置并交给服务，“立即生成”手动运行一次，进度显示在下方。
    /// </summary>
    public class RptTimerUC : BaseUserControl
    {
        private readonly PlainViewModelPanel propertyOption = new PlainViewModelPanel { Dock = DockStyle.Fill };
        private readonly ListBox lstAccounts = new ListBox { Dock = DockStyle.Right, Width = 180 };
        private readonly Label lblProgress = new Label { Dock = DockStyle.Bottom, Height = 20 };

        public RptTimerViewModel ViewModel { get; private set; }

        public RptTimerUC()
        {
            ModuleItemInfo = ModuleItemConstant.RptTimer.Clone() as ModuleItem;
            ViewModel = new RptTimerViewModel();
            Controls.Add(propertyOption);
            Controls.Add(lstAccounts);
            Controls.Add(lblProgress);
            var toolBar = new ToolStrip { Dock = DockStyle.Top };
            toolBar.Items.Add("保存设置", null, (s, e) => { propertyOption.CommitEdits(); ViewModel.SetOption(ViewModel.OptionModel); RefreshAccounts(); });
            toolBar.Items.Add("立即生成", null, (s, e) => ViewModel.Run());
            Controls.Add(toolBar);
            propertyOption.SelectedObject = ViewModel.OptionModel;
            ViewModel.ProgressChanged += ViewModel_ProgressChanged;
            RefreshAccounts();
        }

        private void RefreshAccounts()
        {
            lstAccounts.Items.Clear();
            foreach (var item in ViewModel.RptAccountCheckModel.CheckItems)
            {
                lstAccounts.Items.Add(item.Caption);
            }
        }

        private void ViewModel_ProgressChanged(object sender, RptTimerProgressEventArgs e)
        {
            Action show = () => lblProgress.Text = e.Msg + " " + e.Percent + "%";
            if (InvokeRequired) BeginInvoke(show); else show();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ViewModel != null)
            {
                ViewModel.ProgressChanged -= ViewModel_ProgressChanged;
                ViewModel.Close();
                ViewModel = null;
            }
            base.Dispose(disposing);
        }
    }
}
