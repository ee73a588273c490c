/*
 * Wraps one AccountInfo as a bindable row for the multi-account login list, and raises
 * PropertyChanged on every setter call. The password, save-password and auto-login settings write
 * straight through to the wrapped AccountInfo. Selection, the chosen channel and the state text
 * are kept in this object.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Mvvm;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Modules.Entities.TradingAccount
{
    /// <summary>
    /// 多账户登录的模型定义
    /// </summary>
    public class TradingAccountLoginModel:INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty AccountInfo so that the parameterless constructor still has an object
        /// for the pass-through properties to use.
        /// </summary>
        private AccountInfo accountInfo = new AccountInfo();

        private bool bSelected;
        private ChannelID selectedChannelID;
        private string state;

        public TradingAccountLoginModel()
        {
            State = "本地";
            Channels = new ObservableCollection<ChannelID>();
        }

        public TradingAccountLoginModel(AccountInfo info)
        {
            State = "本地";
            // A null info becomes an empty AccountInfo. A non-null one is kept by reference, so
            // password and login flags changed here alter the caller's object.
            accountInfo = (null != info) ? info : new AccountInfo();

            // The channels are copied into a new collection, so adding or removing items here
            // leaves accountInfo.Channels unchanged.
            Channels = new ObservableCollection<ChannelID>(accountInfo.Channels);
            // The active channel wins only if it has a non-empty name; otherwise the first channel
            // is used. With no channels, SelectedChannelID stays null and SelectedChannelName
            // reads as empty.
            if (null != accountInfo.ActiveChannel && !string.IsNullOrEmpty(accountInfo.ActiveChannel.Name))
            {
                SelectedChannelID = accountInfo.ActiveChannel;
            }
            else if (accountInfo.Channels.Count > 0)
                SelectedChannelID = accountInfo.Channels[0];
            // The row's checkbox starts checked for accounts with a saved password.
            IsSelect = accountInfo.IsSavePwd ? true : false;
        }

        /// <summary>
        /// 账户信息
        /// </summary>
        public AccountInfo AccountInfo { get { return accountInfo; } }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect
        {
            get { return bSelected; }
            set { bSelected = value; OnNotifyPropertyChanged("IsSelect"); }
        }

        /// <summary>
        /// 经纪商名字
        /// </summary>
        public string BrokerName { get { return AccountInfo.AccountID.BrokeID.Name; } }

        /// <summary>
        /// 交易账户
        /// </summary>
        public string Account { get { return AccountInfo.AccountID.Code; } }
        /// <summary>
        /// 账户名字
        /// </summary>
        public string Name { get { return AccountInfo.AccountID.Name; } }
        /// <summary>
        /// 选中的渠道名字
        /// </summary>
        public string SelectedChannelName
        {
            get
            {
                return null != selectedChannelID ? selectedChannelID.Name :
                    string.Empty;
            }
        }
        /// <summary>
        /// 选择的渠道
        /// </summary>
        public ChannelID SelectedChannelID
        {
            get { return selectedChannelID; }
            set
            {
                selectedChannelID = value;
                OnNotifyPropertyChanged("SelectedChannelID");
                // SelectedChannelName is derived from this field, so both names are announced to
                // keep bound views in step.
                OnNotifyPropertyChanged("SelectedChannelName");
            }
        }
        /// <summary>
        /// 账户状态
        /// </summary>
        public string State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
                OnNotifyPropertyChanged("State");
            }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string PassWord
        {
            get { return AccountInfo.Password; }
            set
            {
                AccountInfo.Password = value;
                OnNotifyPropertyChanged("PassWord");
            }
        }

        /// <summary>
        /// 是否保存密码
        /// </summary>
        public bool IsSavePassWord
        {
            get
            {
                if (!AccountInfo.IsSavePwd)
                {
                    return false;
                }

                return true;
            }
            set
            {
                 AccountInfo.IsSavePwd = value;
                OnNotifyPropertyChanged("IsSavePassWord");
            }
        }

        public bool IsAutoLogin
        {
            get
            {
                if (!AccountInfo.IsAutoLogin)
                {
                    return false;
                }

                return true;
            }
            set
            {
                AccountInfo.IsAutoLogin = value;
                OnNotifyPropertyChanged("IsAutoLogin");
            }
        }
        /// <summary>
        /// 渠道列表
        /// </summary>
        public ObservableCollection<ChannelID> Channels { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnNotifyPropertyChanged(string info)
        {
            // Copying the handler first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(info));
        }
    }
}
