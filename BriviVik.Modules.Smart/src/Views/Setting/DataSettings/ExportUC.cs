namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// 导出日志：把最近若干天的日志打包到指定目录
    /// </summary>
    public class ExportUC : DataSettingsUCBase
    {
        internal static readonly Group[] LogGroups =
        {
            new Group { Description = "日志", Items = new[] { new PathItem { Path = PathConsts.AppRootMark + @"\log", Description = "客户端日志" } } }
        };

        private readonly TextBox tbDestDir;
        private readonly NumericUpDown nudDays = new NumericUpDown { Minimum = 1, Maximum = 365, Value = 7, Width = 60 };

        public ExportUC()
        {
            tbDestDir = AddOption("导出目录", Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            OptionsPanel.Controls.Add(new Label { Text = "天数", AutoSize = true });
            OptionsPanel.Controls.Add(nudDays);
            OptionsPanel.Controls.Add(BtnStart);
        }

        protected override OperationParamBase CreateParam()
        {
            return new ExportParam { Name = "导出日志", Groups = LogGroups, DestDir = tbDestDir.Text, FileLifeTime = (int)nudDays.Value };
        }
    }
}
