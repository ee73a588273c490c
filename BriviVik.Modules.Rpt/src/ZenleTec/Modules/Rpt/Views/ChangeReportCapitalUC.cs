using System.Windows.Forms;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 修改最大投入资金（单位：万元）
    /// </summary>
    public class ChangeReportCapitalUC : UserControl
    {
        private readonly NumericUpDown spinCapital = new NumericUpDown { Maximum = decimal.MaxValue, DecimalPlaces = 2, Left = 100, Top = 12, Width = 160 };

        public ChangeReportCapitalViewModel ViewModel { get; private set; }

        public ChangeReportCapitalUC()
        {
            ViewModel = new ChangeReportCapitalViewModel();
            Size = new System.Drawing.Size(300, 90);
            Controls.Add(new Label { Text = "资金(万元)", Left = 12, Top = 15, AutoSize = true });
            Controls.Add(spinCapital);
            RptDialogButtons.Add(this, () =>
            {
                ViewModel.Capital = (double)spinCapital.Value;
                return true;
            });
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            spinCapital.Value = (decimal)ViewModel.Capital;
        }
    }
}
