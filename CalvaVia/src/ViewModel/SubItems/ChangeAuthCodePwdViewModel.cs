/*
 * Lets the signed-in user change their auth-code password. The view fills the old, new and
 * confirmation fields, then calls ChangeAuthCodePassword, which validates the entries, compares
 * the old password with the stored one, and saves the new one through the persister, showing a
 * message box at the first failure.
 */
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.DAL;
using CyvaNix.Common;

namespace CalvaVia.ViewModel.SubItems
{
    public class ChangeAuthCodePwdViewModel : ViewModelCore
    {
        private string orgPwd;
        /// <summary>
        /// Only OrgPwd raises change notification; NewPwd and OkNewPwd do not.
        /// </summary>
        public string OrgPwd
        {
            get { return orgPwd; }
            set
            {
                orgPwd = value;
                RaisePropertyChanged("OrgPwd");
            }
        }
        public string NewPwd { get; set; }
        public string OkNewPwd { get; set; }

        /// <summary>
        /// Created once with the view model and used for both the lookup and the update.
        /// </summary>
        private readonly IAuthCodePersister persister = PersisterExtensions.GetAuthCodePersister();

        /// <summary>
        /// Returns true only when every check passes and the update succeeds.
        /// </summary>
        public bool ChangeAuthCodePassword()
        {
            if (string.IsNullOrEmpty(NewPwd))
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, string.Format("请确保新密码不为空！"));
                return false;
            }
            // Ordinal comparison, so a difference in case or spacing counts as a mismatch.
            if (NewPwd != OkNewPwd)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, string.Format("新密码与确认密码输入不一致！"));
                return false;
            }
            var info = persister.Get(SysGlobals.CurrentUser.UserName);
            // The stored password is decrypted and compared with the typed old password.
            if (info != null && DesEncrypt.GetDecryptPwd(info.Password) != OrgPwd)
            {
                ClientMessage.ShowMessage("失败", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, "旧密码不正确,请重新输入!");
                return false;
            }
            var rst = persister.UpdatePassword(SysGlobals.CurrentUser.UserName, NewPwd);
            // Any nonzero errCode from the update is treated as failure.
            if (rst.errCode != 0)
            {
                ClientMessage.ShowMessage("失败", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, "密码修改失败!");
                return false;
            }

            return true;
        }
    }
}
