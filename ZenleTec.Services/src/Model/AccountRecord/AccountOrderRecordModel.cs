/*
 * Wraps one native order record for data binding. Most Ser* properties read and write fields of
 * the NativeOrderRecord held in OriginalData and raise PropertyChanged. The three times, the
 * account ID and the goods key are instead converted from raw fields and cached in separate
 * members. Desc properties turn values into display strings and are announced by name when the
 * value they read changes. Copy overwrites this instance field by field from another model, and
 * only the constructors assign OriginalData, so its reference stays fixed after construction.
 * TradeMarketMode derives a four-way trading direction from side and close flag.
 */
using System;
using ZenleTec.Services.Model.TradeAccount;
using torsafen;
using CyvaNix.Common;
using ZenleTec.Services.Model.GoodsProperty;
using System.ComponentModel;

namespace ZenleTec.Services.Model.AccountRecord
{
    //账户委托记录数据对象
    public class AccountOrderRecordModel : IAccountModel, IAccountFunction<AccountOrderRecordModel>, INotifyPropertyChanged
    {
        /// <summary>
        /// Leaves the cached times, SerInvestorAccountID and SerCodeID at their defaults.
        /// AccountDesc and GoodsCode read through those members, so Copy or the setters must assign
        /// them first.
        /// </summary>
        public AccountOrderRecordModel()
        {
            OriginalData = new NativeOrderRecord();
        }
        /// <summary>
        /// Keeps rhs itself as OriginalData rather than a copy, so later setter writes land in the
        /// caller's object. The cached members are derived only once here, so changing rhs's
        /// timestamps, account ID or code afterwards does not refresh them.
        /// </summary>
        public AccountOrderRecordModel(NativeOrderRecord rhs)
        {
            OriginalData = rhs;

            // Each raw timestamp is converted through NormalCommon.UnixMillTimeToDateTime. The
            // setters raise notifications here, but no handler can be attached yet during
            // construction.
            SerLastTradeTime = NormalCommon.UnixMillTimeToDateTime(rhs.LastTradeTimeStamp);
            SerOrderTime = NormalCommon.UnixMillTimeToDateTime(rhs.OrderTimestamp);
            SerCancelTradeTime = NormalCommon.UnixMillTimeToDateTime(rhs.CancelTradeTimeStamp);
            SerInvestorAccountID = new InvestorAccountID(OriginalData.InvestorAccountID);
            SerCodeID = new GoodsKey(OriginalData.CodeID);
        }
        /// <summary>
        /// Writes into the existing OriginalData instead of replacing it. Fields with a Ser* setter
        /// go through that setter and raise its notification. OrderIndex, SourceID, cancelSourceID
        /// and state are assigned directly on OriginalData and raise none, so CreateSourceDesc and
        /// CancelCreateSourceDesc listeners are not told.
        /// </summary>
        public void Copy(AccountOrderRecordModel rhs)
        {
            // SerTradeVolume is set before SerVolume. An UnTradeVolume handler that runs in
            // between sees the new traded volume against the old order volume.
            SerTradeVolume = rhs.SerTradeVolume;
            SerExchOrderId = rhs.SerExchOrderId;
            OriginalData.OrderIndex = rhs.OriginalData.OrderIndex;
            // The raw account ID and code are copied and then re-wrapped in new InvestorAccountID
            // and GoodsKey objects, which keeps the cached members in step with OriginalData.
            OriginalData.InvestorAccountID = rhs.OriginalData.InvestorAccountID;
            SerInvestorAccountID = new InvestorAccountID(rhs.OriginalData.InvestorAccountID);
            OriginalData.CodeID = rhs.OriginalData.CodeID;
            SerCodeID = new GoodsKey(rhs.OriginalData.CodeID);
            OriginalData.SourceID = rhs.OriginalData.SourceID;
            OriginalData.cancelSourceID = rhs.OriginalData.cancelSourceID;
            SerVolume = rhs.SerVolume;
            SerPrice = rhs.SerPrice;
            SerOrderType = rhs.SerOrderType;
            SerCloseFlag = rhs.SerCloseFlag;
            SerSide = rhs.SerSide;
            // Each timestamp is copied twice: the raw value into OriginalData and the already
            // converted DateTime into the cached field. Both are needed because the getters read
            // only the cached field.
            OriginalData.OrderTimestamp = rhs.OriginalData.OrderTimestamp;
            SerOrderTime = rhs.SerOrderTime;
            OriginalData.LastTradeTimeStamp = rhs.OriginalData.LastTradeTimeStamp;
            SerLastTradeTime = rhs.SerLastTradeTime;
            OriginalData.CancelTradeTimeStamp = rhs.OriginalData.CancelTradeTimeStamp;
            SerCancelTradeTime = rhs.SerCancelTradeTime;
            SerOrderDetails = rhs.SerOrderDetails;
            SerOrderStatus = rhs.SerOrderStatus;
            SerTradeAvgPrice = rhs.SerTradeAvgPrice;
            SerHedgeFlag = rhs.SerHedgeFlag;
            SerFrozenCommissionCharge = rhs.SerFrozenCommissionCharge;
            SerFrozenMarginCharge = rhs.SerFrozenMarginCharge;
            OriginalData.state = rhs.OriginalData.state;
            SerCancelStatus = rhs.SerCancelStatus;
        }

        /// <summary>
        /// The native record backing most properties. Only the constructors assign it, and setters
        /// mutate it in place.
        /// </summary>
        public NativeOrderRecord OriginalData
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
        DateTime lastTradeTime;
        /// <summary>
        /// 最后一笔成交的时间
        /// </summary>
        public DateTime SerLastTradeTime
        {
            get { return lastTradeTime; }
            // Raises only LastTradeTimeDesc, the display string, and not SerLastTradeTime itself.
            // SerOrderTime and SerCancelTradeTime follow the same pattern.
            set { lastTradeTime = value; OnNotifyPropertyChanged("LastTradeTimeDesc"); }
        }
        /// <summary>
        /// 最后一笔成交的时间
        /// </summary>
        public string LastTradeTimeDesc
        {
            get { return NormalCommon.DateTimeToFormatMillStr(SerLastTradeTime); }
        }

        DateTime orderTime;
        /// <summary>
        /// 委托到柜台的时间戳
        /// </summary>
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
            get { return NormalCommon.DateTimeToFormatMillStr(SerOrderTime); }
        }

        DateTime cancelTradeTime;
        /// <summary>
        /// 撤单时间
        /// </summary>
        public DateTime SerCancelTradeTime
        {
            get { return cancelTradeTime; }
            set { cancelTradeTime = value; OnNotifyPropertyChanged("CancelTradeTimeDesc"); }
        }
        /// <summary>
        /// 撤单时间
        /// </summary>
        public string CancelTradeTimeDesc
        {
            get {  return NormalCommon.DateTimeToFormatMillStr(SerCancelTradeTime);  }
        }
        /// <summary>
        /// 成交数量 long
        /// </summary>
        public long SerTradeVolume
        {
            get { return OriginalData.TradeVolume; }
            // Also announces UnTradeVolume, which is computed from this value. SerVolume's setter
            // does the same.
            set { OriginalData.TradeVolume = value; OnNotifyPropertyChanged("SerTradeVolume"); OnNotifyPropertyChanged("UnTradeVolume"); }
        }
        /// <summary>
        /// 未成交的交易量
        /// </summary>
        public long UnTradeVolume
        {
            // Computed on every read and never stored. For an order of 10 with 3 filled it returns
            // 7. No check keeps it non-negative if traded volume exceeds order volume.
            get { return SerVolume - SerTradeVolume; }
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
        /// 委托量 long
        /// </summary>
        public long SerVolume
        {
            get { return OriginalData.volume; }
            set { OriginalData.volume = value; OnNotifyPropertyChanged("SerVolume"); OnNotifyPropertyChanged("UnTradeVolume"); }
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
        /// 成交均价
        /// </summary>
        public double SerTradeAvgPrice
        {
            get { return OriginalData.TradeAvgPrice; }
            set { OriginalData.TradeAvgPrice = value; OnNotifyPropertyChanged("SerTradeAvgPrice"); }
        }
        /// <summary>
        /// 方向标志，买入还是卖出
        /// </summary>
        public NativeSide SerSide
        {
            get { return OriginalData.side; }
            // Raises SideDesc only. TradeMarketMode also reads this value but gets no
            // notification, either from here or from SerCloseFlag's setter.
            set { OriginalData.side = value; OnNotifyPropertyChanged("SideDesc"); }
        }
        /// <summary>
        /// 买卖方向
        /// </summary>
        public string SideDesc
        {
            // CNativeEnumConvert.ConvertToDescription turns the enum into display text. The same
            // call serves CloseFlagDesc and OrderStatusDesc.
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
        /// <summary>
        /// 买卖平标志
        /// </summary>
        public string CloseFlagDesc
        {
            get { return CNativeEnumConvert.ConvertToDescription(SerCloseFlag); }
        }
        /// <summary>
        /// 投机保值标志
        /// </summary>
        public NativeHedgeFlag SerHedgeFlag
        {
            get { return OriginalData.hedge; }
            set { OriginalData.hedge = value; OnNotifyPropertyChanged("SerHedgeFlag"); }
        }
        /// <summary>
        /// 委托类型
        /// </summary>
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
                // Raises both names because GoodsCode reads Goods from the new key.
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

        /// <summary>
        /// 本地生成订单的唯一id，创建时代码指定标记
        /// </summary>
        public ETraderCreateSource CreateSource
        {
            // The int SourceID.id is cast to ETraderCreateSource on every read. The setter changes
            // only the id, while CreateSourceDesc reads SourceID.name, which this setter leaves as
            // it was.
            get { return (ETraderCreateSource)OriginalData.SourceID.id; }
            set { OriginalData.SourceID.id = (int)value; OnNotifyPropertyChanged("CreateSourceDesc"); }
        }
        /// <summary>
        /// 本地生成的订单源的描述，创建时代码指定标记
        /// </summary>
        public string CreateSourceDesc
        {
            get { return OriginalData.SourceID.name; }
        }
        /// <summary>
        /// 撤单的订单源
        /// </summary>
        public ETraderCreateSource CancelCreateSource
        {
            // Same cast pattern as CreateSource, applied to cancelSourceID.
            get { return (ETraderCreateSource)OriginalData.cancelSourceID.id; }
            set { OriginalData.cancelSourceID.id = (int)value; OnNotifyPropertyChanged("CancelCreateSourceDesc"); }
        }
        /// <summary>
        /// 撤单的订单源的描述
        /// </summary>
        public string CancelCreateSourceDesc
        {
            get { return OriginalData.cancelSourceID.name; }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        public NativeOrderStatus SerOrderStatus
        {
            get { return OriginalData.status; }
            // Announces OrderStatusDesc rather than SerOrderStatus.
            set { OriginalData.status = value; OnNotifyPropertyChanged("OrderStatusDesc"); }
        }
        /// <summary>
        /// 订单状态
        /// </summary>
        public string OrderStatusDesc
        {
            get { return CNativeEnumConvert.ConvertToDescription(SerOrderStatus); }
        }
        /// <summary>
        /// 恶意下单记录，未知，默认置空
        /// </summary>
        public string SerOrderDetails
        {
            get { return OriginalData.OrderDetails; }
            set { OriginalData.OrderDetails = value; OnNotifyPropertyChanged("SerOrderDetails"); }
        }

        /// <summary>
        /// 对于期货是冻结交易手续费
        /// </summary>
        public double SerFrozenCommissionCharge
        {
            get { return OriginalData.frozenCommissionCharge; }
            set { OriginalData.frozenCommissionCharge = value; OnNotifyPropertyChanged("SerFrozenCommissionCharge"); }
        }
        /// <summary>
        /// 对于期货是冻结保证金
        /// </summary>
        public double SerFrozenMarginCharge
        {
            get { return OriginalData.frozenMarginCharge; }
            set { OriginalData.frozenMarginCharge = value; OnNotifyPropertyChanged("SerFrozenMarginCharge"); }
        }
        /// <summary>
        /// 撤单标记
        /// </summary>
        public string SerCancelStatus
        {
            get { return OriginalData.cancelStatus; }
            set { OriginalData.cancelStatus = value; OnNotifyPropertyChanged("SerCancelStatus"); }
        }

        /// <summary>
        /// 交易性质，反馈“多向”、“空向”、“平多”、“平空”、“为空”等
        /// </summary>
        public ETradeMarketMode TradeMarketMode
        {
            // Starts from Buy, so any side other than S_BUY or S_SELL, and any close flag not
            // listed under a side, yields Buy. Under S_BUY, OPEN gives Buy and the four close
            // flags give BuyToCover. Under S_SELL, OPEN gives SellShort and the four close flags
            // give Sell. Example: S_SELL with COMBOFFSET_CLOSE_TODAY returns Sell.
            get
            {
                ETradeMarketMode mode = ETradeMarketMode.Buy;
                switch (SerSide)
                {
                    case NativeSide.S_BUY:
                        switch (SerCloseFlag)
                        {
                            case NativeCloseFlag.COMBOFFSET_OPEN:
                                mode = ETradeMarketMode.Buy;
                                break;
                            case NativeCloseFlag.COMBOFFSET_CLOSE:
                            case NativeCloseFlag.COMBOFFSET_CLOSE_YESTERDAY:
                            case NativeCloseFlag.COMBOFFSET_CLOSE_TODAY:
                            case NativeCloseFlag.COMBOFFSET_CLOSE_AUTO:
                                mode = ETradeMarketMode.BuyToCover;
                                break;
                        }
                        break;
                    case NativeSide.S_SELL:
                        switch (SerCloseFlag)
                        {
                            case NativeCloseFlag.COMBOFFSET_OPEN:
                                mode = ETradeMarketMode.SellShort;
                                break;
                            case NativeCloseFlag.COMBOFFSET_CLOSE_YESTERDAY:
                            case NativeCloseFlag.COMBOFFSET_CLOSE_TODAY:
                            case NativeCloseFlag.COMBOFFSET_CLOSE_AUTO:
                            case NativeCloseFlag.COMBOFFSET_CLOSE:
                                mode = ETradeMarketMode.Sell;
                                break;
                        }
                        break;
                }
                return mode;
            }
        }

        #region 属性值变化通知 INotifyPropertyChanged
        /// <summary>
        /// 属性值变化的触发事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it invokes the handlers
        /// synchronously on the calling thread with the given name.
        /// </summary>
        private void OnNotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion //属性值变化通知 INotifyPropertyChanged
    }
}
