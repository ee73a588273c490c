/*
 * Holds a backup password and its confirmation as change-notifying bound properties. Check
 * validates them in a fixed order: the password must be non-empty, it must equal the confirmation,
 * and it must pass IsStrong. At the first failure it shows a Windows Forms message box and returns
 * false. ActivedPwd keeps the outcome of the last Check, and CopyFrom and Clear copy or reset all
 * three values together.
 */
using DevExpress.Mvvm;
using System.Windows.Forms;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    public class BackupPwdViewModel : ViewModelBase
    {
        public BackupPwdViewModel()
        {
        }

        public string NewPwd
        {
            get { return GetProperty(() => NewPwd); }
            set { SetProperty(() => NewPwd, value); }
        }

        public string OkNewPwd
        {
            get { return GetProperty(() => OkNewPwd); }
            set { SetProperty(() => OkNewPwd, value); }
        }

        public bool ActivedPwd { get; set; }

        public bool Check()
        {
            // Reset before any test so every early return reports false rather than a result left
            // over from an earlier call.
            ActivedPwd = false;
            if (string.IsNullOrEmpty(NewPwd))
            {
                MessageBox.Show("备份密码不为空！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return ActivedPwd;
            }
            if (NewPwd != OkNewPwd)
            {
                MessageBox.Show("备份密码与确认密码输入不一致！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return ActivedPwd;
            }
            if (!CyvaNix.Common.NormalCommon.IsStrong(NewPwd))
            {
                // The numbers 6 and 16 are only arguments to the prompt format; the rule itself is
                // whatever IsStrong applies.
                MessageBox.Show(string.Format(BriviVik.Common.Resources.StrongPasswordPromptFormatString,6,16), "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return ActivedPwd;
            }
            ActivedPwd = true;
            return ActivedPwd;
        }

        public void CopyFrom(BackupPwdViewModel src)
        {
            ActivedPwd = src.ActivedPwd;
            NewPwd = src.NewPwd;
            OkNewPwd = src.OkNewPwd;
        }

        public void Clear()
        {
            ActivedPwd = false;
            NewPwd = string.Empty;
            OkNewPwd = string.Empty;
        }
    }
}
