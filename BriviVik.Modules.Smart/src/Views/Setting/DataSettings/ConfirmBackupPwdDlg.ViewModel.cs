/*
 * Checks a password typed for an encrypted backup archive: Init hands over the ZipFile, and Check
 * reports an empty or wrong password in a message box. NeedShowExitDlg stays true until a password
 * is accepted.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System.Windows.Forms;
    using ICSharpCode.SharpZipLib.Zip;
    using BriviVik.Common;
    using DevExpress.Mvvm;

    public class ConfirmBackupPwdViewModel : ViewModelBase
    {
        private ZipFile zipFile;

        public bool NeedShowExitDlg { get; set; } = true;
        public ConfirmBackupPwdViewModel(){}

        public string NewPwd
        {
            get { return this.GetProperty(() => this.NewPwd); }
            set { this.SetProperty(() => this.NewPwd, value); }
        }

        public string MD5 { get; set; }

        #region Methods

        public void Init(ZipFile zipFile)
        {
            this.zipFile = zipFile;
            this.NeedShowExitDlg = true;
        }

        /// <summary>
        /// 核对密码是否一致
        /// </summary>
        /// <returns>true:核对成功，false:核对失败</returns>
        public bool Check()
        {
            if (string.IsNullOrEmpty(this.NewPwd))
            {
                MessageBox.Show("解密密码不可为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // The archive keeps this password even when the check fails, so a later read uses the
            // last one tried.
            zipFile.Password = NewPwd;
            bool mdFlag;
            var metaContext = zipFile.GetMetadata(out mdFlag);
            // A true flag from GetMetadata is treated as a wrong password.
            if (mdFlag)
            {
                MessageBox.Show("解密密码不正确，请重先输入！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Cleared only on success, so callers see true until a password has been accepted.
            this.NeedShowExitDlg = false;

            return true;
        }
        #endregion
    }
}
