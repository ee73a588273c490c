/*
 * Lets a dialog attach a chosen trade server address to a trade account in a login view model's
 * account list. The constructor takes the account and that login model, and the view sets
 * SelectTradeAddress. The add command writes the address into every matching entry of the login
 * model's TradeAccList and then asks the dialog to close. Cancelling closes the dialog without
 * touching the list.
 */
using DevExpress.Mvvm;
using BriviVik.Entities;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Smart.ViewModels
{
    /// <summary>
    /// 增加交易IP
    /// </summary>
    public class AddTradeIpViewModel : ViewModelCore
    {
        /// <summary>
        /// 交易账号实体
        /// </summary>
        private TradeUserEntity tradeUser;

        /// <summary>
        /// 选择的交易IP地址
        /// </summary>
        private string selectTradeAddress;

        /// <summary>
        /// The add command edits the entries of this model's TradeAccList. tradeUser supplies only
        /// the AccountIndex to match against.
        /// </summary>
        private TradeLoginViewModel tradeLoginModel;

        public AddTradeIpViewModel(TradeUserEntity tradeAcc, TradeLoginViewModel tradeLoginModel)
        {
            tradeUser = tradeAcc;
            this.tradeLoginModel = tradeLoginModel;
        }

        public TradeUserEntity TradeUser
        {
            get { return tradeUser; }
            set { tradeUser = value; }
        }

        public string SelectTradeAddress
        {
            get { return selectTradeAddress; }
            set
            {
                // Skipping an equal value avoids raising PropertyChanged when the view writes back
                // the same address.
                if (value == selectTradeAddress)
                    return;

                selectTradeAddress = value;
                RaisePropertyChanged(nameof(SelectTradeAddress));
            }
        }

        private DelegateCommand changePwdCmd;
        public DelegateCommand ChangePwdCmd => changePwdCmd ?? (changePwdCmd = new DelegateCommand(ChangeTradeUserPwdCmdExecute));

        private DelegateCommand cancelWindowCmd;

        /// <summary>
        /// Closes with the same DialogEventArgs(true) used after a successful add, so that argument
        /// alone does not tell the two outcomes apart.
        /// </summary>
        public DelegateCommand CancelWindowCmd => cancelWindowCmd ?? (cancelWindowCmd = new DelegateCommand(() =>
        {
            OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(true));
        }));

        /// <summary>
        /// 添加交易IP地址
        /// </summary>
        private void ChangeTradeUserPwdCmdExecute()
        {
            // With no address chosen the command does nothing and the dialog stays open.
            if (string.IsNullOrEmpty(SelectTradeAddress))
                return;

            var tradeUserList = tradeLoginModel.TradeAccList;
            foreach (TradeUserEntity item in tradeUserList)
            {
                // Matching is by AccountIndex, so every entry with that index is updated, not only
                // the first. The code does not itself check whether TradeAddr already holds the
                // address.
                if (item.AccountIndex.Equals(tradeUser.AccountIndex))
                {
                    item.TradeServerDesc = SelectTradeAddress;
                    item.TradeAddr.Add(SelectTradeAddress);
                    item.IsAddIP = true;
                }
            }
            OnClosingRequest(new BriviVik.Modules.Common.DialogEventArgs(true));
        }
    }
}
