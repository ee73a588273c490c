/*
 * Adapts a Trade record into a bindable view model: the constructor stores the code-property
 * service and hands the record to SetTrade, which copies each field through notifying setters and
 * ends in SetSlideData. SetSlideData compares the fill price with the trade's theory price, using
 * the minimum price move looked up through the service, and either fills four slide properties or
 * resets them to the dash placeholder. Code and CodeID read the stored record directly, and
 * equality and hashing defer to it, so two entities over equal Trade records compare equal.
 */
using System;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Modules.Entities.Services;

namespace BriviVik.Modules.Entities
{
    public class TradeEntity : ObservableEntity
    {
        private Trade trade;

        // 交易ID
        private string tradeId;

        // 交易员
        private string tradeInvestor;

        // 买卖类型：多、空
        private Direct direct;

        // 持仓类型
        private PositionType psType;

        // 交易量；
        private long surplusVolume;

        // 成交量；
        private long tradeVolume;

        // 成交价格
        private double tradePrice;

        // 成交手续费
        private double commissionCharge;

        // 成交时间
        private DateTime tradeTime;

        // 交易日
        private string tradeDate;

        // 成交类型
        private AimType aimType;

        // 成交编号
        private string tradeNo;

        // 报单号
        private string orderSysID;

        // 成交来源
        private string orderSource;

        // 价格
        private double price;

        // 交易量
        private long volume;

        // 成交金额
        private double fillAmount;

        /// <summary>
        /// Placeholder text for TheoryPrice, SlidePoint and SlideDifference whenever no value can
        /// be computed.
        /// </summary>
        private const string NIL = "-";

        /// <summary>
        /// Read only by SetSlideData; it must be assigned before SetTrade runs, which is why the
        /// constructor sets it first.
        /// </summary>
        private readonly CNativeCodeProperty codePropertyService;

        private double theoryPriceValue;

        private string theoryPrice;

        private double? slideValue;

        private string slidePoint;

        private double? slideDifferenceValue;

        private string slideDifference;

        /// <summary>
        /// A null trade leaves the entity without a record, so Code and CodeID, which dereference
        /// it, must not be read until SetTrade gets a non-null trade.
        /// </summary>
        public TradeEntity(Trade trade, CNativeCodeProperty codePropertyService)
        {
            this.codePropertyService = codePropertyService;
            SetTrade(trade);
        }

        //排序字段
        public long Seq { get; set; } = -1;

        public Trade GetTrade()
        {
            return trade;
        }

        public void SetTrade(Trade trade)
        {
            // Null input is ignored and the previous record and values stay. Each value goes
            // through its property setter, so bound views see changes; TradeId and TradeInvestor
            // fall back to empty when the record has no trade account.
            if (trade == null) return;
            this.trade = trade;
            TradeAccount = trade.tradeAcc;
            TradeId = trade.tradeAcc == null ? string.Empty : trade.tradeAcc.tradeId;
            TradeInvestor = trade.tradeAcc == null ? string.Empty : trade.tradeAcc.userName;
            AimType = trade.aimType;
            Direct = trade.direct;
            OrderSource = trade.orederSource;
            PsType = trade.psType;
            TradeNo = trade.tradeNo;
            TradePrice = trade.tradePrice;
            CommissionCharge = trade.commissionCharge;
            TradeTime = trade.tradeTime;
            TradeVolume = trade.tradeVolume;
            TradeDate = trade.tradeDate;
            OrderSysID = trade.orderSysID;
            UserOrderLocalID = trade.userOrderLocalID;
            // Turns a null local order id into an empty string.
            if (string.IsNullOrEmpty(UserOrderLocalID))
            {
                UserOrderLocalID = string.Empty;
            }
            // Index parses the raw id, not the normalized copy: blank gives 0 and "000123" gives
            // 123; a non-numeric id makes Convert.ToInt64 throw a FormatException.
            Index = string.IsNullOrWhiteSpace(trade.userOrderLocalID) ? 0 : Convert.ToInt64(trade.userOrderLocalID);
            Price = trade.price;
            Volume = trade.volume;
            FillAmount = trade.fillAmount;
            // Runs last and reads the record itself, so it does not depend on the copied
            // properties.
            SetSlideData(trade);
        }

        //供delete使用
        public bool IsNeedDelete { get; set; }

        public long Index { get; private set; }

        /// <summary>
        /// Written only when the minimum price move lookup succeeds; a later failed lookup leaves
        /// the earlier value in place.
        /// </summary>
        public double MinMove { get; set; }

        /// <summary>
        /// Raw theory price from the record, stored even when it is zero or negative.
        /// </summary>
        public double TheoryPriceValue
        {
            get { return theoryPriceValue; }

            private set
            {
                theoryPriceValue = value;
                RaisePropertyChanged("TheoryPriceValue");
            }
        }

        public string TheoryPrice
        {
            get { return theoryPrice; }

            private set
            {
                theoryPrice = value;
                RaisePropertyChanged("TheoryPrice");
            }
        }

        /// <summary>
        /// 与理论价差
        /// </summary>
        public double? SlideValue
        {
            // Holds the slide measured in minimum price moves and rounded to two decimals, not the
            // raw price difference; null when it cannot be computed.
            get { return slideValue; }

            private set { SetProperty(ref slideValue, value); }
        }

        /// <summary>
        /// 与理论价滑点
        /// 1滑点 = 最小波动 / 最小价格波动值
        /// </summary>
        public string SlidePoint
        {
            // Text of the unrounded slide-in-moves value as produced by ToFixed, or the dash
            // placeholder.
            get { return slidePoint; }

            private set
            {
                slidePoint = value;
                RaisePropertyChanged("SlidePoint");
            }
        }

        /// <summary>
        /// 与理论价差异
        /// </summary>
        public double? SlideDifferenceValue
        {
            // Raw price slide divided by the theory price, unrounded; null when it cannot be
            // computed.
            get { return slideDifferenceValue; }

            private set { SetProperty(ref slideDifferenceValue, value); }
        }

        /// <summary>
        /// 与理论价差异(Percent)
        /// </summary>
        public string SlideDifference
        {
            // ToPPFixed text of SlideDifferenceValue, or the dash placeholder.
            get { return slideDifference; }

            private set
            {
                slideDifference = value;
                RaisePropertyChanged("SlideDifference");
            }
        }

        /// <summary>
        /// Three exits reset the slide outputs: no positive theory price, no minimum move found for
        /// the code, or a direction that is neither buy nor sell. Example: a buy with theory price
        /// 100, fill 99.8 and minimum move 0.2 gives a slide of about 0.2, which is about 1 move,
        /// and a difference of about 0.002 of the theory price.
        /// </summary>
        private void SetSlideData(Trade trade)
        {
            var theoryPrice = trade.theoryPrice;
            TheoryPriceValue = trade.theoryPrice;

            // A theory price of zero or less counts as absent.
            if (theoryPrice <= 0)
            {
                TheoryPrice = TradeEntity.NIL;
                ClearSlideData();
                return;
            }

            TheoryPrice = theoryPrice.ToString();

            double minMovePrice;
            string gnlCode;

            // The code returned in gnlCode is not used here.
            if (!codePropertyService.TryGetMinMovePriceByCodeId(trade.codeId, out minMovePrice, out gnlCode))
            {
                ClearSlideData();
                return;
            }

            MinMove = minMovePrice;

            var slideValue = GetSlideValue(trade);

            if (slideValue == null)
            {
                ClearSlideData();
                return;
            }

            // Left unrounded here so SlidePoint shows the full value, while SlideValue keeps two
            // decimals.
            var slidePointValue = slideValue.Value / minMovePrice;
            SlideValue = Math.Round(slidePointValue, 2);
            SlidePoint = slidePointValue.ToFixed();

            SlideDifferenceValue = slideValue.Value / theoryPrice;
            SlideDifference = SlideDifferenceValue.Value.ToPPFixed();
        }

        /// <summary>
        /// Signs the gap so that a positive result means the fill beat the theory price for its
        /// side: a sell at 101 against theory 100 gives +1, a buy at 101 gives -1; other directions
        /// give null.
        /// </summary>
        private double? GetSlideValue(Trade trade)
        {
            var direct = trade.direct;
            var theoryPrice = trade.theoryPrice;

            if (direct.IsBuy())
            {
                return theoryPrice - trade.tradePrice;
            }
            else if (direct.IsSell())
            {
                return trade.tradePrice - theoryPrice;
            }

            return null;
        }

        /// <summary>
        /// Leaves TheoryPrice, TheoryPriceValue and MinMove untouched.
        /// </summary>
        private void ClearSlideData()
        {
            SlideValue = null;
            SlidePoint = NIL;
            SlideDifferenceValue = null;
            SlideDifference = NIL;
        }

        /// <summary>
        /// Read live from the record rather than cached, so it follows a later SetTrade.
        /// </summary>
        public NativeCodeID CodeID
        {
            get { return trade.codeId; }
        }

        public string Code
        {
            get { return trade.codeId.code; }
        }

        /// <summary>
        /// Not filled by SetTrade; it keeps whatever a caller assigns.
        /// </summary>
        public string CodeSymbolName { get; set; }

        public string TradeId
        {
            get { return tradeId; }
            set
            {
                if (value == tradeId) return;
                tradeId = value;
                RaisePropertyChanged("TradeId");
            }
        }

        public string TradeInvestor
        {
            get { return tradeInvestor; }
            set
            {
                if (value == tradeInvestor) return;
                tradeInvestor = value;
                RaisePropertyChanged("TradeInvestor");
            }
        }

        public Direct Direct
        {
            get { return direct; }
            set
            {
                if (value == direct) return;
                direct = value;
                RaisePropertyChanged("Direct");
            }
        }

        public PositionType PsType
        {
            get { return psType; }
            set
            {
                if (value == psType) return;
                psType = value;
                RaisePropertyChanged("PsType");
            }
        }

        /// <summary>
        /// Not filled by SetTrade.
        /// </summary>
        public long SurplusVolume
        {
            get { return surplusVolume; }
            set
            {
                if (value == surplusVolume) return;
                surplusVolume = value;
                RaisePropertyChanged("SurplusVolume");
            }
        }

        public long TradeVolume
        {
            get { return tradeVolume; }
            set
            {
                if (value == tradeVolume) return;
                tradeVolume = value;
                RaisePropertyChanged("TradeVolume");
            }
        }

        public double TradePrice
        {
            get { return tradePrice; }
            set
            {
                if (value == tradePrice) return;
                tradePrice = value;
                RaisePropertyChanged("TradePrice");
            }
        }

        public double CommissionCharge
        {
            get { return commissionCharge; }

            private set { SetProperty(ref commissionCharge, value); }
        }

        public DateTime TradeTime
        {
            get { return tradeTime; }
            set
            {
                if (value == tradeTime) return;
                tradeTime = value;
                RaisePropertyChanged("TradeTime");
            }
        }

        public string TradeDate
        {
            get { return tradeDate; }
            set
            {
                if (value == tradeDate) return;
                tradeDate = value;
                RaisePropertyChanged("TradeDate");
            }
        }

        public AimType AimType
        {
            get { return aimType; }
            set
            {
                if (value == aimType) return;
                aimType = value;
                RaisePropertyChanged("AimType");
            }
        }

        public string TradeNo
        {
            get { return tradeNo; }
            set
            {
                if (value == tradeNo) return;
                tradeNo = value;
                RaisePropertyChanged("TradeNo");
            }
        }

        public string OrderSysID
        {
            get { return orderSysID; }
            set
            {
                if (value == orderSysID) return;
                orderSysID = value;
                RaisePropertyChanged("OrderSysID");
            }
        }

        public string OrderSource
        {
            get { return orderSource; }
            set
            {
                if (value == orderSource) return;
                orderSource = value;
                RaisePropertyChanged("OrderSource");
            }
        }

        public double Price
        {
            get { return price; }
            set
            {
                if (value == price) return;
                price = value;
                RaisePropertyChanged("Price");
            }
        }

        public long Volume
        {
            get { return volume; }
            set
            {
                if (value == volume) return;
                volume = value;
                RaisePropertyChanged("Volume");
            }
        }

        public double FillAmount
        {
            get { return fillAmount; }
            private set { SetProperty(ref fillAmount, value); }
        }

        /// <summary>
        /// Public fields without change notification; SetTrade fills both.
        /// </summary>
        public NativeTradeAccountID TradeAccount;
        public string UserOrderLocalID;

        private string loginUser = string.Empty;
        public string LoginUser
        {
            get { return loginUser; }
            private set { SetProperty(ref loginUser, value); }
        }

        private TradeUserEntity tradeUser;
        /// <summary>
        /// Raises TradeUser on every assignment, even of the same object, and writes the loginUser
        /// field directly, so LoginUser changes without its own notification; a null user sets it
        /// to null.
        /// </summary>
        public TradeUserEntity TradeUser
        {
            get { return tradeUser; }
            set
            {
                tradeUser = value;
                RaisePropertyChanged("TradeUser");
                loginUser = tradeUser?.LogInUser;
            }
        }

        // 是否成交回报
        public bool IsTradeFeedBack { get; set; }

        #region 重写

        /// <summary>
        /// Consistent with Equals: both defer to the stored record, and an entity without a record
        /// hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (trade == null) return 0;
            return trade.GetHashCode();
        }

        /// <summary>
        /// Returns false when obj is not a TradeEntity or this entity has no record; otherwise the
        /// records' own Equals decides.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as TradeEntity;
            if (item == null || trade == null) return false;
            return trade.Equals(item.trade);
        }

        #endregion
    }
}
