using System;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Interfaces.Sys;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// 图表数据刷新范围设置：最近若干根、最近若干天或全部数据，存入系统设置。
    /// </summary>
    public class ChartDataRefreshSettingForm : Form
    {
        private readonly RadioButton rdbBars = new RadioButton { Text = "最近K线根数", Left = 12, Top = 14, AutoSize = true };
        private readonly RadioButton rdbDays = new RadioButton { Text = "最近天数", Left = 12, Top = 44, AutoSize = true };
        private readonly RadioButton rdbAll = new RadioButton { Text = "全部数据", Left = 12, Top = 74, AutoSize = true };
        private readonly NumericUpDown nudBars = new NumericUpDown { Left = 120, Top = 12, Width = 90, Maximum = 1000000 };
        private readonly NumericUpDown nudDays = new NumericUpDown { Left = 120, Top = 42, Width = 90, Maximum = 100000 };

        public ChartDataRefreshSettingForm()
        {
            Text = "数据刷新设置";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new System.Drawing.Size(230, 140);
            Button btnOK = new Button { Text = "确定", Left = 40, Top = 104 };
            Button btnCancel = new Button { Text = "取消", Left = 125, Top = 104, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { rdbBars, nudBars, rdbDays, nudDays, rdbAll, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            var service = ServiceLocator.Current.GetInstance<ISysSettingService>();
            var range = service.SystemSetting.DataRefreshRange;
            nudBars.Value = Math.Min(nudBars.Maximum, Math.Max(0, range.RefreshBarSamples));
            nudDays.Value = Math.Min(nudDays.Maximum, Math.Max(0, range.RefreshDays));
            rdbBars.Checked = range.RefreshType == NativeRefreshType.eLatestBars;
            rdbDays.Checked = range.RefreshType == NativeRefreshType.eLatestDays;
            rdbAll.Checked = range.RefreshType == NativeRefreshType.eAllData;
            btnOK.Click += (s, e) =>
            {
                range.RefreshType = rdbBars.Checked ? NativeRefreshType.eLatestBars : rdbDays.Checked ? NativeRefreshType.eLatestDays : NativeRefreshType.eAllData;
                range.RefreshBarSamples = (int)nudBars.Value;
                range.RefreshDays = (int)nudDays.Value;
                service.SerializerSysSettings();
                DialogResult = DialogResult.OK;
            };
        }
    }
}
