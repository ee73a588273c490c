namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 清理缓存：删除保留天数以前的日志
    /// </summary>
    public class CleanUC : DataSettingsUCBase
    {
        private readonly NumericUpDown nudDays = new NumericUpDown { Minimum = 0, Maximum = 365, Value = 30, Width = 60 };

        public CleanUC()
        {
            OptionsPanel.Controls.Add(new Label { Text = "保留天数", AutoSize = true });
            OptionsPanel.Controls.Add(nudDays);
            OptionsPanel.Controls.Add(BtnStart);
        }

        protected override OperationParamBase CreateParam()
        {
            // The days typed in the box count even where Mono's NumericUpDown has not taken them yet.
            if (decimal.TryParse(nudDays.Text, out var typed)) nudDays.Value = Math.Max(nudDays.Minimum, Math.Min(nudDays.Maximum, typed));
            return new CleanParam { Name = "清理缓存", Groups = ExportUC.LogGroups, ReserveLifeTime = TimeSpan.FromDays((double)nudDays.Value) };
        }
    }
}
