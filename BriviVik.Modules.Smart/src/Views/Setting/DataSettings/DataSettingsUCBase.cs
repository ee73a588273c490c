namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.Drawing;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows.Forms.Controls;

    /// <summary>
    /// 数据设置页的共同部分：选项区、开始按钮、进度条、信息框与当前文件；由 BackupProgressUC 执行操作
    /// </summary>
    public class DataSettingsUCBase : UserControl
    {
        protected readonly FlowLayoutPanel OptionsPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(8) };
        protected readonly Button BtnStart = new Button { Text = "开始", AutoSize = true };
        private readonly ProgressBarEx progBar = new ProgressBarEx { Dock = DockStyle.Top, Height = 20 };
        private readonly Label lbDetail = new Label { Dock = DockStyle.Top, Height = 20, AutoEllipsis = true };
        private readonly TextBox tbInfo = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

        public DataSettingsUCBase()
        {
            Size = new Size(560, 360);
            Controls.Add(tbInfo);
            Controls.Add(lbDetail);
            Controls.Add(progBar);
            Controls.Add(OptionsPanel);
            BtnStart.Click += async (s, e) => await RunAsync();
        }

        protected TextBox AddOption(string caption, string value, int width = 320)
        {
            OptionsPanel.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
            var tb = new TextBox { Text = value, Width = width };
            OptionsPanel.Controls.Add(tb);
            return tb;
        }

        /// <summary>
        /// 本页的操作参数；返回 null 表示不执行
        /// </summary>
        protected virtual OperationParamBase CreateParam() => null;

        internal async Task<OperationParamBase> RunAsync()
        {
            var param = CreateParam();
            if (param == null)
                return null;
            BtnStart.Enabled = false;
            try
            {
                using (var progress = new BackupProgressUC(progBar, tbInfo, lbDetail, param, null, false))
                {
                    await progress.RunAsync();
                }
            }
            finally
            {
                BtnStart.Enabled = true;
            }
            return param;
        }
    }
}
