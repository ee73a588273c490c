/*
 * Wraps one native trade (fill) record for data binding. Most Ser* properties read and write
 * fields of the NativeTradeOrderRecord in OriginalData and raise PropertyChanged. The exchange,
 * local and order times, the account ID and the goods key are converted from raw fields and cached
 * in separate members. Desc properties format those values for display and are announced when
 * their source changes. Copy overwrites this instance field by field from another model and keeps
 * the same OriginalData object. Unlike the order model, it carries the fill price and commission
 * instead of order status and frozen charges.
 */
using System;
using ZenleTec.Services.Model.TradeAccount;
using torsafen;
using CyvaNix.Common;
using ZenleTec.Services.Model.GoodsProperty;
using System.ComponentModel;

namespace ZenleTec.Services.Model.AccountRecord
{
    //账户成交记录数据对象
    public class AccountTradedRecordModel : IAccountModel, IAccountFunction<AccountTradedRecordModel>, INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves the cached times, SerInvestorAccountID and SerCodeID at their defaults until Copy
        /// or the setters assign them.
        /// </summary>
        public AccountTradedRecordModel()
        {
            OriginalData = new NativeTradeOrderRecord();
        }
        /// <summary>
        /// Keeps rhs itself as OriginalData. The cached members are derived only once, so later
        /// changes to rhs's timestamps, account ID or code are not reflected.
        /// </summary>
        public AccountTradedRecordModel(NativeTradeOrderRecord rhs)
        {
            OriginalData = rhs;

            // Writes rhs.TradeID back into the same object it came from, so the stored value is
            // unchanged.
            SerTradeID = rhs.TradeID;
            // Each raw timestamp is converted through NormalCommon.UnixMillTimeToDateTime into its
            // cached DateTime.
            SerExchTime = NormalCommon.UnixMillTimeToDateTime(rhs.ExchTimeStamp);
            SerLocalTime = NormalCommon.UnixMillTimeToDateTime(rhs.LocalTimestamp);
            SerOrderTime = NormalCommon.UnixMillTimeToDateTime(rhs.OrderTimestamp);

            SerInvestorAccountID = new InvestorAccountID(rhs.InvestorAccountID);
            SerCodeID = new GoodsKey(rhs.CodeID);
        }
        /// <summary>
        /// Writes into the existing OriginalData. The three timestamps are copied both raw and as
        /// converted DateTimes, because the Desc getters read only the cached fields. OrderIndex,
        /// InvestorAccountID, CodeID and SourceID are assigned directly on OriginalData and raise
        /// no notification of their own.
        /// </summary>
        public void Copy(AccountTradedRecordModel rhs)
        {
            SerTradeID = rhs.SerTradeID;
            OriginalData.ExchTimeStamp = rhs.OriginalData.ExchTimeStamp;
            SerExchTime = rhs.SerExchTime;
            OriginalData.LocalTimestamp = rhs.OriginalData.LocalTimestamp;
            SerLocalTime = rhs.SerLocalTime;
            OriginalData.OrderTimestamp = rhs.OriginalData.OrderTimestamp;
            SerOrderTime = rhs.SerOrderTime;
            SerTradeVolume = rhs.SerTradeVolume;
            SerTradePrice = rhs.SerTradePrice;
            SerExchOrderId = rhs.SerExchOrderId;
            OriginalData.OrderIndex = rhs.OriginalData.OrderIndex;
            OriginalData.InvestorAccountID = rhs.OriginalData.InvestorAccountID;
            // Re-wraps the account ID and code after the raw copy so the cached objects match
            // OriginalData.
            SerInvestorAccountID = new InvestorAccountID(rhs.OriginalData.InvestorAccountID);
            OriginalData.CodeID = rhs.OriginalData.CodeID;
            SerCodeID = new GoodsKey(rhs.OriginalData.CodeID);
            OriginalData.SourceID = rhs.OriginalData.SourceID;
            SerVolume = rhs.SerVolume;
            SerPrice = rhs.SerPrice;
            SerOrderType = rhs.SerOrderType;
            SerHedgeFlag = rhs.SerHedgeFlag;
            SerCloseFlag = rhs.SerCloseFlag;
            SerSide = rhs.SerSide;
            SerCommissionCharge = rhs.SerCommissionCharge;
            SerCompetitorPrice = rhs.SerCompetitorPrice;
        }

        public NativeTradeOrderRecord OriginalData
        {
            get;
            private set;
        }

        public InvestorAccountID SerInvestorAccountID { get; set; }
        /// <summary>
        /// 账户描述
        /// </summary>
        public string AccountDesc
        {
            get { return SerInvestorAccountID.Desc; }
        }
        /// <summary>
        /// 交易平台给该笔成交的唯一ID
        /// </summary>
        public string SerTradeID
        {
            get { return OriginalData.TradeID; }
            set { OriginalData.TradeID = value; OnNotifyPropertyChanged("SerTradeID"); }
        }

        DateTime exchTime;
        public DateTime SerExchTime
        {
            get { return exchTime; }
            // Raises ExchTimeDesc only, not SerExchTime. SerLocalTime and SerOrderTime likewise
            // announce just their Desc counterparts.
            set { exchTime = value; OnNotifyPropertyChanged("ExchTimeDesc"); }
        }
        /// 成交时间
        public string ExchTimeDesc
        {
            get
            {
                return NormalCommon.DateTimeToFormatMillStr(SerExchTime);
            }
        }

        DateTime localTime;
        public DateTime SerLocalTime
        {
            get { return localTime; }
            set { localTime = value; OnNotifyPropertyChanged("LocalTimeDesc"); }
        }
        /// <summary>
        /// 委托到交易端的本地时间
        /// </summary>
        public string LocalTimeDesc
        {
            get
            {
                return NormalCommon.DateTimeToFormatMillStr(SerLocalTime);
            }
        }

        DateTime orderTime;
        public DateTime SerOrderTime
        {
            get { return orderTime; }
            set { orderTime = value; OnNotifyPropertyChanged("OrderTimeDesc"); }
        }
        /// <summary>
        /// 委托到柜台的时间戳
        /// </summary>
        public string OrderTimeDesc
        {
            get
            {
                return NormalCommon.DateTimeToFormatMillStr(SerOrderTime);
            }
        }
        /// <summary>
        /// 成交数量. long
        /// </summary>
        public long SerTradeVolume
        {
            get { return OriginalData.TradeVolume; }
            // There is no untraded-volume property in this model, so this setter announces only
            // its own name.
            set { OriginalData.TradeVolume = value; OnNotifyPropertyChanged("SerTradeVolume"); }
        }
        /// <summary>
        /// 成交价格
        /// </summary>
        public double SerTradePrice
        {
            get { return OriginalData.TradePrice; }
            set { OriginalData.TradePrice = value; OnNotifyPropertyChanged("SerTradePrice"); }
        }
        /// <summary>
        /// 交易系统返回的交易ID，在非成交状态下为空， 请注意与OnRtnTrade命令中的TradeID的区别
        /// </summary>
        public string SerExchOrderId
        {
            get { return OriginalData.ExchOrderID; }
            set { OriginalData.ExchOrderID = value; OnNotifyPropertyChanged("SerExchOrderId"); }
        }
        /// <summary>
        /// 委托量
        /// </summary>
        public long SerVolume
        {
            get { return OriginalData.volume; }
            set { OriginalData.volume = value; OnNotifyPropertyChanged("SerVolume"); }
        }
        /// <summary>
        /// 价格
        /// </summary>
        public double SerPrice
        {
            get { return OriginalData.price; }
            set { OriginalData.price = value; OnNotifyPropertyChanged("SerPrice"); }
        }
        /// <summary>
        /// 成交方向
        /// </summary>
        public NativeSide SerSide
        {
            get { return OriginalData.side; }
            // Raises SideDesc only. SerCloseFlag likewise raises CloseFlagDesc only.
            set { OriginalData.side = value; OnNotifyPropertyChanged("SideDesc"); }
        }
        /// <summary>
        /// 成交方向
        /// </summary>
        public string SideDesc
        {
            get { return CNativeEnumConvert.ConvertToDescription(SerSide); }
        }
        /// <summary>
        /// 买卖平标志
        /// </summary>
        public NativeCloseFlag SerCloseFlag
        {
            get { return OriginalData.CloseFlag; }
            set { OriginalData.CloseFlag = value; OnNotifyPropertyChanged("CloseFlagDesc"); }
        }
        public string CloseFlagDesc
        {
            get { return CNativeEnumConvert.ConvertToDescription(SerCloseFlag); }
        }
        public NativeHedgeFlag SerHedgeFlag
        {
            get { return OriginalData.hedge; }
            set { OriginalData.hedge = value; OnNotifyPropertyChanged("SerHedgeFlag"); }
        }

        public NativePriceType SerOrderType
        {
            get { return OriginalData.type; }
            set { OriginalData.type = value; OnNotifyPropertyChanged("SerOrderType"); }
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
                codeID = value; OnNotifyPropertyChanged("SerCodeID");
                OnNotifyPropertyChanged("GoodsCode");
            }
        }
        /// <summary>
        /// 商品
        /// </summary>
        public string GoodsCode
        {
            get { return SerCodeID.Goods; }
        }

        public ETraderCreateSource CreateSource
        {
            // Casts the stored int id to ETraderCreateSource on every read. The setter updates
            // only the id, while CreateSourceDesc reads SourceID.name, which stays as it was.
            get { return (ETraderCreateSource)OriginalData.SourceID.id; }
            set { OriginalData.SourceID.id = (int)value; OnNotifyPropertyChanged("CreateSourceDesc"); }
        }

        public string CreateSourceDesc
        {
            get { return OriginalData.SourceID.name; }
        }
        /// <summary>
        /// 交易手续费
        /// </summary>
        public double SerCommissionCharge
        {
            get { return OriginalData.commissionCharge; }
            set { OriginalData.commissionCharge = value; OnNotifyPropertyChanged("SerCommissionCharge"); }
        }
        /// <summary>
        /// 竞拍价
        /// </summary>
        public double SerCompetitorPrice
        {
            // Stored in OriginalData.theoryPrice, a field whose name differs from this property's.
            get { return OriginalData.theoryPrice; }
            set { OriginalData.theoryPrice = value; OnNotifyPropertyChanged("SerCompetitorPrice"); }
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
