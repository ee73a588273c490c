namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System.Windows.Forms;

    /// <summary>
    /// 还原：从备份包还原设置
    /// </summary>
    public class DataSettingsRestoreUC : DataSettingsUCBase
    {
        private readonly TextBox tbZipPath;
        private readonly TextBox tbPwd;

        public DataSettingsRestoreUC()
        {
            tbZipPath = AddOption("备份文件", string.Empty);
            tbPwd = AddOption("密码", string.Empty, 120);
            tbPwd.UseSystemPasswordChar = true;
            OptionsPanel.Controls.Add(BtnStart);
        }

        protected override OperationParamBase CreateParam()
        {
            return new RestoreParam { Name = "还原", ZipPath = tbZipPath.Text, ZipPwd = tbPwd.Text };
        }
    }
}
