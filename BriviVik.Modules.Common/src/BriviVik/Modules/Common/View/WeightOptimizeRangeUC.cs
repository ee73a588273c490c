using System;
using System.Windows.Forms;
using BriviVik.Modules.Common.ViewModel.Common;

namespace BriviVik.Modules.Common.View
{
    /// <summary>
    /// 优化范围设置：原始值或区间（最小值、最大值）；确定时检查区间。
    /// </summary>
    public class WeightOptimizeRangeUC : UserControl
    {
        private readonly RadioButton rbOrignal = new RadioButton { Text = "原始值", Left = 10, Top = 10, AutoSize = true };
        private readonly RadioButton rbRange = new RadioButton { Text = "区间", Left = 10, Top = 40, AutoSize = true };
        private readonly NumericUpDown nudMin = new NumericUpDown { Left = 80, Top = 38, Width = 80, DecimalPlaces = 3, Maximum = 100000 };
        private readonly NumericUpDown nudMax = new NumericUpDown { Left = 180, Top = 38, Width = 80, DecimalPlaces = 3, Maximum = 100000 };
        private readonly Button btnOk = new Button { Text = "确定(&O)", DialogResult = DialogResult.OK, Left = 104, Top = 76 };
        private readonly Button btnCancel = new Button { Text = "取消(&C)", DialogResult = DialogResult.Cancel, Left = 185, Top = 76 };

        public WeightOptimizeRangeViewModel ViewModel { get; }

        public WeightOptimizeRangeUC()
        {
            Size = new System.Drawing.Size(275, 110);
            Controls.AddRange(new Control[] { rbOrignal, rbRange, nudMin, nudMax, btnOk, btnCancel });
            ViewModel = new WeightOptimizeRangeViewModel();
            btnOk.Click += BtnOk_Click;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            rbOrignal.DataBindings.Add("Checked", ViewModel, "EnableOrignal", false, DataSourceUpdateMode.OnPropertyChanged);
            rbRange.DataBindings.Add("Checked", ViewModel, "EnableRange", false, DataSourceUpdateMode.OnPropertyChanged);
            nudMin.DataBindings.Add("Value", ViewModel, "Min", false, DataSourceUpdateMode.OnPropertyChanged);
            nudMax.DataBindings.Add("Value", ViewModel, "Max", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            string error = ViewModel.CheckParamOk();
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(error, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                FindForm().DialogResult = DialogResult.None;
            }
        }
    }
}
