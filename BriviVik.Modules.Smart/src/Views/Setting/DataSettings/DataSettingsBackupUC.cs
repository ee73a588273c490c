namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// 备份：把当前用户的设置打成（可加密码的）备份包
    /// </summary>
    public class DataSettingsBackupUC : DataSettingsUCBase
    {
        /// <summary>
        /// 备份的目录清单：当前用户的配置目录
        /// </summary>
        internal static readonly Group[] BackupGroups =
        {
            new Group
            {
                Description = "用户设置",
                Items = new[] { new PathItem { Path = PathConsts.AppRootMark + @"\users\" + PathConsts.UserMark, Description = "用户配置" } }
            }
        };

        private readonly TextBox tbDestDir;
        private readonly TextBox tbPwd;

        internal BackupMode Mode { get; set; }

        public DataSettingsBackupUC()
        {
            tbDestDir = AddOption("备份目录", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "backup"));
            tbPwd = AddOption("密码", string.Empty, 120);
            tbPwd.UseSystemPasswordChar = true;
            OptionsPanel.Controls.Add(BtnStart);
        }

        protected override OperationParamBase CreateParam()
        {
            return new BackupParam
            {
                Name = Mode == BackupMode.BeforeUpgrade ? "升级前备份" : "备份",
                Groups = BackupGroups,
                DestDir = tbDestDir.Text,
                DestPwd = tbPwd.Text
            };
        }
    }
}
