using System;
using System.Windows.Forms;
using BriviVik.Modules.Entities;

namespace CalvaVia.View.SubItems
{
    /// <summary>
    /// 定时保存工作区设置: 间隔(毫秒)与启动/停止
    /// </summary>
    public class FrmInputRate : UserControl
    {
        private readonly NumericUpDown numRate;
        private readonly CheckBox ckbStart;

        public FrmInputRate(int rate, bool showStatus)
        {
            Height = 90;
            Width = 300;
            Controls.Add(new Label { Text = "间隔(分钟):", Left = 10, Top = 12, Width = 80 });
            numRate = new NumericUpDown { Left = 95, Top = 10, Width = 80, Minimum = 1, Maximum = 1440 };
            numRate.Value = Math.Max(1, Math.Min(1440, rate / 60000));
            Controls.Add(numRate);
            ckbStart = new CheckBox { Text = "启动", Left = 190, Top = 10, Visible = showStatus };
            Controls.Add(ckbStart);
            var ok = new Button { Text = "确定", Left = 95, Top = 45, Width = 80 };
            ok.Click += (s, e) =>
            {
                var form = FindForm();
                if (form != null)
                    form.DialogResult = DialogResult.OK;
            };
            Controls.Add(ok);
        }

        /// <summary>间隔,毫秒(与计时器 Interval 相同)</summary>
        public int Rate => (int)numRate.Value * 60000;

        public EStartStatus Status
        {
            get => ckbStart.Checked ? EStartStatus.Start : EStartStatus.Stop;
            set => ckbStart.Checked = value == EStartStatus.Start;
        }
    }
}
