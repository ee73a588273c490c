using System.Windows.Forms;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 选择已完成的优化报告：列出 ScreeningFinishedDatas，确定时执行 OkCommand。
    /// </summary>
    public class OpenOptimizeReportUC : UserControl
    {
        private readonly ListBox lstReports = new ListBox { Dock = DockStyle.Fill };

        public OpenOptimizeReportViewModel ViewModel { get; set; }

        public OpenOptimizeReportUC()
        {
            Size = new System.Drawing.Size(420, 300);
            Controls.Add(lstReports);
            lstReports.SelectedIndexChanged += (s, e) => ViewModel.SelectedData = lstReports.SelectedItem as COptimizeRptArgs;
            lstReports.DoubleClick += (s, e) => ViewModel.OpenCommand?.Execute(lstReports.SelectedItem);
            RptDialogButtons.Add(this, () =>
            {
                ViewModel.OkCommand.Execute(null);
                return ViewModel.bResultOK;
            });
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            lstReports.DisplayMember = "ShowName";
            lstReports.DataSource = ViewModel.ScreeningFinishedDatas;
        }
    }
}
