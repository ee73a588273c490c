/*
 * Wraps one native position record for data binding. Every Ser* quantity, price, profit and
 * leverage property reads and writes a field of the NativeAccountPosition in OriginalData and
 * raises PropertyChanged under its own name. The account ID and goods key are held as separate
 * wrapper objects built from native values, and AccountDesc and GoodsCode read through them. Copy
 * refreshes an existing instance from another model property by property, so OriginalData keeps
 * its identity and each value change is announced.
 */
using ZenleTec.Services.Model.TradeAccount;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;
using System.ComponentModel;

namespace ZenleTec.Services.Model.AccountRecord
{
    //账户持仓数据对象
    public class AccountPositionModel : IAccountModel, IAccountFunction<AccountPositionModel>, INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves SerInvestorAccountID and SerCodeID at their defaults, so AccountDesc and
        /// GoodsCode depend on Copy or the setters assigning them first.
        /// </summary>
        public AccountPositionModel()
        {
            OriginalData = new NativeAccountPosition();
        }
        /// <summary>
        /// Stores src itself as OriginalData. The goods key is built from src.Code and assigned to
        /// the codeID field directly, which skips the setter's notifications.
        /// </summary>
        public AccountPositionModel(NativeInvestorAccountID accountID, NativeAccountPosition src)
        {
            SerInvestorAccountID = new InvestorAccountID(accountID);
            OriginalData = src;
            codeID = new GoodsKey(src.Code);
        }
        /// <summary>
        /// Builds new InvestorAccountID and GoodsKey objects from src's members instead of taking
        /// src's instances. OriginalData.Code is not assigned here, so after Copy the SerCodeID may
        /// describe a different code from the one in OriginalData.
        /// </summary>
        public void Copy(AccountPositionModel src)
        {
            SerInvestorAccountID = new InvestorAccountID(src.SerInvestorAccountID);
            SerCodeID = new GoodsKey(src.SerCodeID);
            // Each of the eighteen value assignments goes through a setter that raises one
            // notification, and SerCodeID raises two. SerInvestorAccountID is an auto-property and
            // raises none.
            SerBuyAvgPrice = src.SerBuyAvgPrice;
            SerBuyFloatProfit = src.SerBuyFloatProfit;
            SerBuyPosition = src.SerBuyPosition;
            SerBuyTodayPosition = src.SerBuyTodayPosition;
            SerSellAvgPrice = src.SerSellAvgPrice;
            SerSellFloatProfit = src.SerSellFloatProfit;
            SerSellPosition = src.SerSellPosition;
            SerSellTodayPosition = src.SerSellTodayPosition;
            SerTotalAvgPrice = src.SerTotalAvgPrice;
            SerTotalFloatProfit = src.SerTotalFloatProfit;
            SerTotalPosition = src.SerTotalPosition;
            SerTotalTodayPosition = src.SerTotalTodayPosition;
            SerTotalYesPosition = src.SerTotalYesPosition;
            SerCurrentPrice = src.SerCurrentPrice;
            SerLongMarketValue = src.SerLongMarketValue;
            SerShortMarketValue = src.SerShortMarketValue;
            SerNetLever = src.SerNetLever;
            SerLeverRate = src.SerLeverRate;
        }

        /// <summary>
        /// Assigned only in the constructors, so the reference stays fixed and every setter mutates
        /// this object in place.
        /// </summary>
        public NativeAccountPosition OriginalData
        {
            get;
            private set;
        }

        /// <summary>
        /// Auto-property with no notification, so a view bound to AccountDesc is not told when the
        /// account ID is replaced.
        /// </summary>
        public InvestorAccountID SerInvestorAccountID { get; set; }
        /// <summary>
        /// 账户描述
        /// </summary>
        public string AccountDesc
        {
            get { return SerInvestorAccountID.Desc; }
        }

        /// <summary>
        /// 商品ID
        /// </summary>
        public string GoodsCode
        {
            get { return SerCodeID.Goods; }
        }
        GoodsKey codeID;
        public GoodsKey SerCodeID
        {
            get
            {
                return codeID;
            }
            set
            {
                // Raises both names because GoodsCode reads Goods from this key.
                codeID = value;
                OnNotifyPropertyChanged("SerCodeID");
                OnNotifyPropertyChanged("GoodsCode");
            }
        }
        /// <summary>
        /// 总持仓量；期权义务仓没有持仓
        /// </summary>
        public long SerTotalPosition
        {
            // The Total, Buy and Sell figures are stored independently in OriginalData. Nothing
            // here keeps the total equal to buy plus sell, or today plus yesterday.
            get { return OriginalData.TotalPosition; }
            set { OriginalData.TotalPosition = value; OnNotifyPropertyChanged("SerTotalPosition"); }
        }
        /// <summary>
        /// 总昨仓数量
        /// </summary>
        public long SerTotalYesPosition
        {
            get { return OriginalData.TotalYesPosition; }
            set { OriginalData.TotalYesPosition = value; OnNotifyPropertyChanged("SerTotalYesPosition"); }
        }
        /// <summary>
        /// 总今日持仓
        /// </summary>
        public long SerTotalTodayPosition
        {
            get { return OriginalData.TotalTodayPosition; }
            set { OriginalData.TotalTodayPosition = value; OnNotifyPropertyChanged("SerTotalTodayPosition"); }
        }
        /// <summary>
        /// 总平均价格；买入或者卖出的总平均价格
        /// </summary>
        public double SerTotalAvgPrice
        {
            get { return OriginalData.TotalAvgPrice; }
            set { OriginalData.TotalAvgPrice = value; OnNotifyPropertyChanged("SerTotalAvgPrice"); }
        }
        /// <summary>
        /// 总持仓盈亏
        /// </summary>
        public double SerTotalFloatProfit
        {
            get { return OriginalData.TotalFloatProfit; }
            set { OriginalData.TotalFloatProfit = value; OnNotifyPropertyChanged("SerTotalFloatProfit"); }
        }
        /// <summary>
        /// 买持仓
        /// </summary>
        public long SerBuyPosition
        {
            get { return OriginalData.BuyPosition; }
            set { OriginalData.BuyPosition = value; OnNotifyPropertyChanged("SerBuyPosition"); }
        }
        /// <summary>
        /// 买今日持仓
        /// </summary>
        public long SerBuyTodayPosition
        {
            get { return OriginalData.BuyTodayPosition; }
            set { OriginalData.BuyTodayPosition = value; OnNotifyPropertyChanged("SerBuyTodayPosition"); }
        }
        /// <summary>
        /// 买持仓成本价，（TBE5.0）买入合约的持仓成本
        /// </summary>
        public double SerBuyAvgPrice
        {
            get { return OriginalData.BuyAvgPrice; }
            set { OriginalData.BuyAvgPrice = value; OnNotifyPropertyChanged("SerBuyAvgPrice"); }
        }
        /// <summary>
        /// 买持仓盈亏
        /// </summary>
        public double SerBuyFloatProfit
        {
            get { return OriginalData.BuyFloatProfit; }
            set { OriginalData.BuyFloatProfit = value; OnNotifyPropertyChanged("SerBuyFloatProfit"); }
        }
        /// <summary>
        /// 卖持仓
        /// </summary>
        public long SerSellPosition
        {
            get { return OriginalData.SellPosition; }
            set { OriginalData.SellPosition = value; OnNotifyPropertyChanged("SerSellPosition"); }
        }
        /// <summary>
        /// 卖今日持仓
        /// </summary>
        public long SerSellTodayPosition
        {
            get { return OriginalData.SellTodayPosition; }
            set { OriginalData.SellTodayPosition = value; OnNotifyPropertyChanged("SerSellTodayPosition"); }
        }
        /// <summary>
        /// 卖平均价格；（TBE5.0）卖出合约的持仓成本
        /// </summary>
        public double SerSellAvgPrice
        {
            get { return OriginalData.SellAvgPrice; }
            set { OriginalData.SellAvgPrice = value; OnNotifyPropertyChanged("SerSellAvgPrice"); }
        }
        /// <summary>
        /// 卖持仓盈亏
        /// </summary>
        public double SerSellFloatProfit
        {
            get { return OriginalData.SellFloatProfit; }
            set { OriginalData.SellFloatProfit = value; OnNotifyPropertyChanged("SerSellFloatProfit"); }
        }
        /// <summary>
        /// 持仓明细中现价（交易端使用）
        /// </summary>
        public double SerCurrentPrice
        {
            get { return OriginalData.CurrentPrice; }
            set { OriginalData.CurrentPrice = value; OnNotifyPropertyChanged("SerCurrentPrice"); }
        }
        /// <summary>
        /// 主要指onexch交易端的多空双盈的使用
        /// 如果是控件，可能会因为精度原因没有显示出来
        /// </summary>
        public double SerLongMarketValue
        {
            get { return OriginalData.LongMarketValue; }
            set { OriginalData.LongMarketValue = value; OnNotifyPropertyChanged("SerLongMarketValue"); }
        }
        /// <summary>
        /// 主要指onexch交易端的多空双盈的使用
        /// </summary>
        public double SerShortMarketValue
        {
            get { return OriginalData.ShortMarketValue; }
            set { OriginalData.ShortMarketValue = value; OnNotifyPropertyChanged("SerShortMarketValue"); }
        }
        /// <summary>
        /// 净杠杆
        /// </summary>
        public double SerNetLever
        {
            // Backed by the lower-case netLever and leverRate fields of the position record. The
            // summary model reads differently cased fields.
            get { return OriginalData.netLever; }
            set { OriginalData.netLever = value; OnNotifyPropertyChanged("SerNetLever"); }
        }
        /// <summary>
        /// 杠杆比率
        /// </summary>
        public double SerLeverRate
        {
            get { return OriginalData.leverRate; }
            set { OriginalData.leverRate = value; OnNotifyPropertyChanged("SerLeverRate"); }
        }
        /// <summary>
        /// 属性值变化的触发事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it invokes the handlers
        /// synchronously on the calling thread with the given property name.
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
