/*
 * Backs a change-login-password dialog. OrgPwd, NewPwd and OkNewPwd are bound inputs. The
 * ChgLoginPwd command validates them, builds a torsafen.NativeChangePwd for the configured user
 * and sends it through the futures DataManager's AuthenService. A successful change and
 * CancelWindowCmd both ask the view to close through OnClosingRequest. A rejected change keeps the
 * dialog open and shows an error message.
 */
using DevExpress.Mvvm;
using BriviVik.Modules.Common.ViewModels;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    public class ChangPwdViewModel : ViewModelCore
    {
        #region private field

        string orgPwd;

        string newPwd;

        string okNewPwd;

        DelegateCommand chgLoginPwd;

        DelegateCommand cancelWindowCmd;
        #endregion

        #region Property
        /// <summary>
        /// Only OrgPwd raises PropertyChanged; NewPwd and OkNewPwd just store the value, so setting
        /// those two from code does not refresh a bound view.
        /// </summary>
        public string OrgPwd
        {
            get
            {
                return this.orgPwd;
            }
            set
            {
                this.orgPwd = value;
                this.RaisePropertyChanged("OrgPwd");
            }
        }

        public string NewPwd
        {
            get
            {
                return this.newPwd;
            }

            set
            {
                this.newPwd = value;
            }
        }
        public string OkNewPwd
        {
            get
            {
                return this.okNewPwd;
            }

            set
            {
                this.okNewPwd = value;
            }
        }

        /// <summary>
        /// Created on first read and reused afterwards, so every binding gets the same command
        /// instance.
        /// </summary>
        public DelegateCommand ChgLoginPwd
        {
            get
            {
                return chgLoginPwd ?? (chgLoginPwd = new DelegateCommand(ChgLoginPwdExecute));
            }
        }

        public DelegateCommand CancelWindowCmd
        {
            get
            {
                return cancelWindowCmd ?? (cancelWindowCmd = new DelegateCommand(CancelWindowCmdExecute));
            }
        }
        #endregion

        #region constructor
        public ChangPwdViewModel()
        {
        }
        #endregion

        #region command method
        /// <summary>
        /// Checks run in a fixed order: original present, new present, new differs from original,
        /// new equals the confirmation, then IsStrong. The first failure shows its warning and
        /// returns before any request is built.
        /// </summary>
        private void ChgLoginPwdExecute()
        {
            if (string.IsNullOrEmpty(this.OrgPwd))
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning,
                            string.Format("请输入原始密码！", ""));
                return;
            }

            if (string.IsNullOrEmpty(this.NewPwd))
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning,
                            string.Format("请确保新密码不为空！", ""));
                return;
            }

            // String == is an ordinal, case-sensitive comparison, so "Abc" and "abc" count as
            // different passwords here.
            if (this.NewPwd == this.OrgPwd)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning,
                            string.Format("新密码与旧密码不能相同！", ""));
                return;
            }

            if (this.NewPwd != this.OkNewPwd)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning,
                            string.Format("新密码与确认密码输入不一致！", ""));
                return;
            }

            if (!CyvaNix.Common.NormalCommon.IsStrong(this.NewPwd))
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning,
                              string.Format(BriviVik.Common.Resources.StrongPasswordPromptFormatString, 6, 16));
                return;
            }
            torsafen.NativeChangePwd NativeChangePwd = new torsafen.NativeChangePwd();
            NativeChangePwd.userName = BriviVik.Common.AppConfig.Instance.User.Code;
            NativeChangePwd.password = this.OrgPwd;
            NativeChangePwd.newPassword = this.NewPwd;
            NativeChangePwd.encrypt = string.Empty;
            // mode is "a" only when the general settings mark real trading and DefineHelper does
            // not report IsTBSmart; otherwise it stays empty, as do encrypt and role.
            NativeChangePwd.mode = BriviVik.Common.SysGlobals.GlSysSettings.SysBaseSettings.SysGeneralSettins.IsRealTrade && !DefineHelper.Instance.IsTBSmart ? "a" : string.Empty;
            NativeChangePwd.role = string.Empty;

            torsafen.NativeError error = BriviVik.Modules.Services.Futures.DataManager.Instance.AuthenService.ChangePassword(NativeChangePwd);

            // Success is decided only by error.no being EN_OK; error.note is shown in either
            // branch.
            if (error.no == torsafen.NativeErrCode.EN_OK)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning,
                            string.Format("密码修改成功: {0}", error.note));

                this.OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(true));
                return;
            }

            // The dialog is not closed here, so the user can correct the inputs and run the
            // command again.
            ClientMessage.ShowMessage("失败", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error,
                          string.Format("密码修改失败: {0}", error.note));
        }

        /// <summary>
        /// Closes the dialog without sending any change request.
        /// </summary>
        private void CancelWindowCmdExecute()
        {
            this.OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(true));
        }
        #endregion

    }
}
