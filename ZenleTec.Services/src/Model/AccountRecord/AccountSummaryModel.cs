/*
 * Wraps one native investor-account summary for data binding. Each Ser* money figure reads and
 * writes a field of the NativeInvestorAccount in OriginalData and raises PropertyChanged under its
 * own name. Values such as Available, WithdrawQuota and Risk are stored as received, and none of
 * the formulas in the doc comments are evaluated here. Copy refreshes an existing instance from
 * another model through the setters, so OriginalData keeps its identity and each change is
 * announced.
 */
using System.ComponentModel;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Services.Model.AccountRecord
{
    //账户摘要数据对象
    public class AccountSummaryModel : IAccountModel, IAccountFunction<AccountSummaryModel>, INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves SerInvestorAccountID at its default, so AccountDesc depends on it being assigned
        /// first.
        /// </summary>
        public AccountSummaryModel()
        {
            OriginalData = new NativeInvestorAccount();
        }
        /// <summary>
        /// Stores src itself as OriginalData, so setter writes change the caller's object. Unlike
        /// the position model, there is no goods key to derive.
        /// </summary>
        public AccountSummaryModel(NativeInvestorAccountID accountID, NativeInvestorAccount src)
        {
            SerInvestorAccountID = new InvestorAccountID(accountID);
            OriginalData = src;
        }
        /// <summary>
        /// Builds a new InvestorAccountID from src's rather than sharing src's instance. It then
        /// sets seventeen figures through their setters, each raising one notification; the account
        /// ID assignment raises none.
        /// </summary>
        public void Copy(AccountSummaryModel src)
        {
            SerInvestorAccountID = new InvestorAccountID(src.SerInvestorAccountID);
            SerAvailable = src.SerAvailable;
            SerCloseProfit = src.SerCloseProfit;
            SerCommission = src.SerCommission;
            SerCurrMargin = src.SerCurrMargin;
            SerDeposit = src.SerDeposit;
            SerFrozenCash = src.SerFrozenCash;
            SerFrozenCommission = src.SerFrozenCommission;
            SerFrozenMargin = src.SerFrozenMargin;
            SerPositionProfit = src.SerPositionProfit;
            SerPreBalance = src.SerPreBalance;
            SerWithdraw = src.SerWithdraw;
            SerWithdrawQuota = src.SerWithdrawQuota;
            SerDynamicAmount = src.SerDynamicAmount;
            SerMaintainAmount = src.SerMaintainAmount;
            SerNetLever = src.SerNetLever;
            SerLeverRate = src.SerLeverRate;
            SerRisk = src.SerRisk;
        }

        /// <summary>
        /// Assigned only in the constructors, so setters always mutate this same object in place.
        /// </summary>
        public NativeInvestorAccount OriginalData
        {
            get;
            private set;
        }

        //账户ID
        public InvestorAccountID SerInvestorAccountID { get; set; }
        /// <summary>
        /// 账户描述
        /// </summary>
        public string AccountDesc
        {
            // Reads Desc through SerInvestorAccountID on every call. That auto-property raises no
            // notification, so a bound AccountDesc is not refreshed when the ID is replaced.
            get { return SerInvestorAccountID.Desc; }
        }
        /// <summary>
        /// 总可用资金
        /// 
        /// 可用资金（包括：权益*最大可垫资比例+浮动盈亏 – 冻结保证金 – 冻结手续费 – 冻结金额  + 追加保证金）
        /// Available=原始权益+平仓盈亏-持仓保证金-手续费+质押金额+浮动盈亏-冻结资金-交易保证金-交易手续费
        /// </summary>
        public double SerAvailable
        {
            get { return OriginalData.Available; }
            set { OriginalData.Available = value; OnNotifyPropertyChanged("SerAvailable"); }
        }
        /// <summary>
        /// 总可取资金
        /// WithdrawQuota =原始权益+浮动盈亏+平仓盈亏-持仓保证金-手续费+质押金额
        /// </summary>
        public double SerWithdrawQuota
        {
            get { return OriginalData.WithdrawQuota; }
            set { OriginalData.WithdrawQuota = value; OnNotifyPropertyChanged("SerWithdrawQuota"); }
        }

        /// <summary>
        /// 总冻结保证金
        /// </summary>
        public double SerFrozenMargin
        {
            // The frozen margin, cash and commission figures are separate stored values. Setting
            // one does not adjust SerAvailable or any other figure.
            get { return OriginalData.FrozenMargin; }
            set { OriginalData.FrozenMargin = value; OnNotifyPropertyChanged("SerFrozenMargin"); }
        }
        /// <summary>
        /// 总冻结资金
        /// </summary>
        public double SerFrozenCash
        {
            get { return OriginalData.FrozenCash; }
            set { OriginalData.FrozenCash = value; OnNotifyPropertyChanged("SerFrozenCash"); }
        }

        /// <summary>
        /// 总当前保证金
        /// </summary>
        public double SerCurrMargin
        {
            get { return OriginalData.CurrMargin; }
            set { OriginalData.CurrMargin = value; OnNotifyPropertyChanged("SerCurrMargin"); }
        }

        /// <summary>
        /// 总入金
        /// </summary>
        public double SerDeposit
        {
            get { return OriginalData.Deposit; }
            set { OriginalData.Deposit = value; OnNotifyPropertyChanged("SerDeposit"); }
        }
        /// <summary>
        /// 总出金
        /// </summary>
        public double SerWithdraw
        {
            get { return OriginalData.Withdraw; }
            set { OriginalData.Withdraw = value; OnNotifyPropertyChanged("SerWithdraw"); }
        }
        /// <summary>
        /// 总手续费，可根据成交均价和持仓数量通过公式计算得到持仓手续费
        /// </summary>
        public double SerCommission
        {
            get { return OriginalData.Commission; }
            set { OriginalData.Commission = value; OnNotifyPropertyChanged("SerCommission"); }
        }
        /// <summary>
        /// 总冻结手续费
        /// </summary>
        public double SerFrozenCommission
        {
            get { return OriginalData.FrozenCommission; }
            set { OriginalData.FrozenCommission = value; OnNotifyPropertyChanged("SerFrozenCommission"); }
        }
        /// <summary>
        /// 总平仓盈亏
        /// </summary>
        public double SerCloseProfit
        {
            get { return OriginalData.CloseProfit; }
            set { OriginalData.CloseProfit = value; OnNotifyPropertyChanged("SerCloseProfit"); }
        }
        /// <summary>
        /// 总持仓盈亏
        /// </summary>
        public double SerPositionProfit
        {
            get { return OriginalData.PositionProfit; }
            set { OriginalData.PositionProfit = value; OnNotifyPropertyChanged("SerPositionProfit"); }
        }

        /// <summary>
        /// 总上次结算准备金
        /// </summary>
        public double SerPreBalance
        {
            get { return OriginalData.PreBalance; }
            set { OriginalData.PreBalance = value; OnNotifyPropertyChanged("SerPreBalance"); }
        }

        /// <summary>
        /// 动态权益
        /// </summary>
        public double SerDynamicAmount
        {
            get { return OriginalData.DynamicAmount; }
            set { OriginalData.DynamicAmount = value; OnNotifyPropertyChanged("SerDynamicAmount"); }
        }
        /// <summary>
        /// 最低保证金
        /// </summary>
        public double SerMaintainAmount
        {
            get { return OriginalData.MaintainAmount; }
            set { OriginalData.MaintainAmount = value; OnNotifyPropertyChanged("SerMaintainAmount"); }
        }

        /// <summary>
        /// 净杠杆
        /// </summary>
        public double SerNetLever
        {
            get { return OriginalData.NetLever; }
            set { OriginalData.NetLever = value; OnNotifyPropertyChanged("SerNetLever"); }
        }
        /// <summary>
        /// 杠杆比率
        /// </summary>
        public double SerLeverRate
        {
            get { return OriginalData.LeverRate; }
            set { OriginalData.LeverRate = value; OnNotifyPropertyChanged("SerLeverRate"); }
        }

        /// <summary>
        /// 风险度 = 动态权益*警戒线/持仓保证金
        /// </summary>
        public double SerRisk
        {
            // Read as stored. Changing the figures named in its summary does not update SerRisk or
            // announce it.
            get { return OriginalData.Risk; }
            set { OriginalData.Risk = value; OnNotifyPropertyChanged("SerRisk"); }
        }

        /// <summary>
        /// 属性值变化的触发事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing without handlers. Otherwise it invokes them synchronously on the calling
        /// thread with the given name.
        /// </summary>
        private void OnNotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
