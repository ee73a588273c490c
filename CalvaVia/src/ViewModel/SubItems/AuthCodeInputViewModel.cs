/*
 * Checks a typed password against the current user's stored authorization code password. The
 * stored value is read through the auth code persister, decrypted, and compared with the input. On
 * a mismatch an error message box is shown.
 */
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Services.DAL;
using CyvaNix.Common;
using BriviVik.Common;

namespace CalvaVia.ViewModel.SubItems
{
    public class AuthCodeInputViewModel : ViewModelCore
    {
        private string password;

        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                RaisePropertyChanged("Password");
            }
        }

        public bool ValidatePwd()
        {
            var persister = this.GetAuthCodePersister();
            // InitAndGet is passed the current user's name and core password, and its result is
            // used without a null check.
            var authCodeInfo = persister.InitAndGet(SysGlobals.CurrentUser.UserName, SysGlobals.CurrentUser.GetPwdToCore());

            // This is a plain string comparison, so case and whitespace must match exactly.
            if (Password != DesEncrypt.GetDecryptPwd(authCodeInfo.Password))
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, "密码不正确，请重新输入!");
                return false;
            }
            return true;
        }
    }
}
