/*
 * Drives a dialog that changes a trade account's password. The view fills OldPassword,
 * NewPassword, OkNewPassword and PIN. The change command checks the new password locally, finds
 * the trade channel for the account's seat, and sends the change through DataManager's trade
 * center. Only when the call returns error code 0 are the new password and PIN written onto the
 * account entity and pushed with UpdateToClr before the dialog closes. Otherwise an error box
 * shows the returned message and the dialog stays open.
 */
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Entities;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;


namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// 修改交易密码
    /// </summary>
    public class ChangeTradePwdViewModel : ViewModelCore
    {
        /// <summary>
        /// 交易账号实体
        /// </summary>
        private TradeUserEntity tradeUser;
        public TradeUserEntity TradeUser
        {
            get { return tradeUser; }
        }

        /// <summary>
        /// 当前登录账号
        /// </summary>
        public string LogInUser
        {
            // Null-conditional, so a dialog built with a null account shows an empty login name
            // instead of throwing here.
            get { return tradeUser?.LogInUser; }
        }

        /// <summary>
        /// 旧密码
        /// </summary>
        string oldPassword = string.Empty;
        /// <summary>
        /// These setters raise no change notification, so values flow from the view into the model,
        /// but a change made in code would not be announced to the view.
        /// </summary>
        public string OldPassword
        {
            get { return oldPassword; }
            set { oldPassword = value; }
        }

        /// <summary>
        /// 新密码
        /// </summary>
        string newPassword = string.Empty;
        public string NewPassword
        {
            get { return newPassword; }
            set { newPassword = value; }
        }

        /// <summary>
        /// 新密码(确认)
        /// </summary>
        string okNewPassword = string.Empty;
        public string OkNewPassword
        {
            get { return okNewPassword; }
            set { okNewPassword = value; }
        }

        /// <summary>
        /// PIN
        /// </summary>
        string pin = string.Empty;
        public string PIN
        {
            get { return pin; }
            set { pin = value; }
        }

        public ChangeTradePwdViewModel(TradeUserEntity tradeAcc)
        {
            tradeUser = tradeAcc;
        }

        private DelegateCommand changePwdCmd;
        public DelegateCommand ChangePwdCmd => changePwdCmd ?? (changePwdCmd = new DelegateCommand(ChangeTradeUserPwdCmdExecute));

        private DelegateCommand cancelWindowCmd;

        public DelegateCommand CancelWindowCmd => cancelWindowCmd ?? (cancelWindowCmd = new DelegateCommand(() =>
        {
            OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(true));
        }));

        /// <summary>
        /// 修改交易账户密码
        /// </summary>
        private void ChangeTradeUserPwdCmdExecute()
        {
            // The checks run in this order: an empty new password is rejected before the
            // confirmation is compared. The old password and PIN are not checked here and may be
            // empty.
            if (string.IsNullOrEmpty(NewPassword))
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "新密码设置不能为空!");
                return;
            }

            if (!NewPassword.Equals(OkNewPassword))
            {
                CyvaNix.Common.ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "新密码和确认密码必须一致!");
                return;
            }

            // The channel is picked by a case-sensitive string.Compare of its seat with the
            // account's seat, and the first match wins.
            torsafen.TradeChannel channel = TradeUser.Channels.Find(c => string.Compare(c.seat, TradeUser.Seat) == 0);
            // When no channel matches, one is built from the account's stored TradeChannelId and
            // Seat so the request can still be sent.
            if(channel == null)
            {
                //历史账户列表里的数据就不用获取通道列表了
                channel = new torsafen.TradeChannel
                {
                    id = TradeUser.TradeChannelId,
                    seat = tradeUser.Seat
                };
            }

            torsafen.CallResult result = DataManager.Instance.TradeCenterClr.ChangePassword(TradeUser.AccountIndex, channel, OldPassword, NewPassword, PIN);//修改交易密码

            // Success is judged by errCode alone. Any non-zero code, even with an empty errMsg,
            // goes to the error branch.
            if (result.errCode == 0)
            {

                TradeUser.Password = NewPassword;
                TradeUser.PIN = PIN;
                // The entity is updated only after the call succeeded, so a failed change leaves
                // the stored password and PIN as they were.
                TradeUser.UpdateToClr(true);

                OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(true));
            }
            else
            {
                CyvaNix.Common.ClientMessage.ShowMessage("错误", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error, string.Format("密码修改失败: {0}", result.errMsg));
            }
        }
    }
}
