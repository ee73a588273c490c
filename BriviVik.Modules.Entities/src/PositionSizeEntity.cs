using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 持仓：包装一个账户在一个合约上的多空持仓 PositionSizeRecord；
    /// 盈亏、市值、杠杆等由行情计算写入，汇总行也用本类
    /// </summary>
    public class PositionSizeEntity : ObservableEntity
    {
        private readonly CNativeCodeProperty codePropertyService;
        private PositionSizeRecord positionSize;
        private static readonly CNativeRtQuoteManager quoteManager = new CNativeRtQuoteManager();

        public PositionSizeEntity(CNativeCodeProperty codePropertyService)
        {
            this.codePropertyService = codePropertyService;
        }

        public PositionSizeEntity(PositionSizeRecord positionSize, CNativeCodeProperty codePropertyService)
            : this(codePropertyService)
        {
            SetPositionSizeInfo(positionSize);
        }

        public PositionSizeRecord GetPositionSizeInfo()
        {
            return positionSize;
        }

        public NativeTradeAccountID GetTradeAccountID()
        {
            return positionSize?.tradeAcc;
        }

        /// <summary>
        /// A null record is ignored. Yesterday's volume is what of the total was not opened today.
        /// </summary>
        public void SetPositionSizeInfo(PositionSizeRecord positionSize)
        {
            if (positionSize == null) return;
            this.positionSize = positionSize;
            TradeId = positionSize.tradeAcc == null ? string.Empty : positionSize.tradeAcc.tradeId;
            CodeID = positionSize.codeId;
            Code = positionSize.codeId.code;
            NativeCodeProperty codeProperty = null;
            if (codePropertyService != null)
            {
                codePropertyService.GetCodePropertyByCodeid(positionSize.codeId, ref codeProperty);
                if (codeProperty != null)
                {
                    DecimalDigits = codeProperty.decDigits;
                }
            }

            PositionSize l = positionSize.Long, s = positionSize.Short;
            if (codeProperty != null)
            {
                // 市值 = 最新价 * 手数 * 合约单位 * 合约乘数
                NativeDepthMarketData marketData = new NativeDepthMarketData();
                quoteManager.GetLastMarketData(positionSize.codeId, ref marketData);
                LastPrice = marketData.last;
                LongMarketValue = LastPrice * l.total * codeProperty.contractUnit * codeProperty.bigPointValue;
                ShortMarketValue = LastPrice * s.total * codeProperty.contractUnit * codeProperty.bigPointValue;
                TotalMarketValue = LongMarketValue + ShortMarketValue;
                NetMarketValue = LongMarketValue - ShortMarketValue;
            }
            LongTotal = l.total;
            ShortTotal = s.total;
            LongTodayPosition = l.today;
            ShortTodayPosition = s.today;
            LongYestodayPosition = l.total - l.today;
            ShortYestodayPosition = s.total - s.today;
            LongAvailablePosition = l.availablePosition;
            ShortAvailablePosition = s.availablePosition;
            LongShortAvailablePosition = l.availablePosition + s.availablePosition;
            TotalPosition = l.total + s.total;
            NetPosition = l.total - s.total;
            TodayPosition = l.today + s.today;
            YestodayPosition = LongYestodayPosition + ShortYestodayPosition;
            LongAvgPriceO = LongAvgPriceS = l.avgPrice;
            ShortAvgPriceO = ShortAvgPriceS = s.avgPrice;
            // 双边均价按手数加权
            AvgPrice = AvgPriceP = AvgPriceS = TotalPosition == 0 ? 0 : (l.avgPrice * l.total + s.avgPrice * s.total) / TotalPosition;
            RaisePropertyChanged(null);
        }

        /// <summary>
        /// 持有多头期权才可行权
        /// </summary>
        public bool IsCanOptionExer()
        {
            return CodeID.category == NativeCategory.CategoryOptions && LongAvailablePosition > 0;
        }

        public object TBMemberwiseClone()
        {
            return MemberwiseClone();
        }

        public string TradeId { get; set; }
        public NativeCodeID CodeID { get; set; }
        public string Code { get; set; }
        public string CodeSymbolName { get; set; }
        public string CustomType { get; set; }
        public string StrategySource { get; set; }
        public int DecimalDigits { get; set; }
        public int TradingDay { get; set; }
        public bool LongChecked { get; set; }
        public bool ShortChecked { get; set; }

        // 持仓量
        public long LongTotal { get; set; }
        public long ShortTotal { get; set; }
        public long LongTodayPosition { get; set; }
        public long ShortTodayPosition { get; set; }
        public long LongYestodayPosition { get; set; }
        public long ShortYestodayPosition { get; set; }
        public long LongAvailablePosition { get; set; }
        public long ShortAvailablePosition { get; set; }
        public long LongShortAvailablePosition { get; set; }
        public long LongInitialPosition { get; set; }
        public long ShortInitialPosition { get; set; }
        public long InitialPosition { get; set; }
        public long LongFrozenClose { get; set; }
        public long TotalPosition { get; set; }
        public long NetPosition { get; set; }
        public long TodayPosition { get; set; }
        public long YestodayPosition { get; set; }
        public long SalableLots { get; set; }
        public long FillVolume { get; set; }
        public long CancelTimes { get; set; }

        // 价格
        public double AvgPrice { get; set; }
        public double AvgPriceP { get; set; }
        public double AvgPriceS { get; set; }
        public double LongAvgPriceO { get; set; }
        public double LongAvgPriceS { get; set; }
        public double ShortAvgPriceO { get; set; }
        public double ShortAvgPriceS { get; set; }
        public double LastPrice { get; set; }
        public double PreClose { get; set; }

        // 盈亏
        public double FloatingProfit { get; set; }
        public double FloatProfitC { get; set; }
        public double FloatProfitO { get; set; }
        public double FloatProfitP { get; set; }
        public double FloatProfitS { get; set; }
        public double LongFloatProfitO { get; set; }
        public double ShortFloatProfitO { get; set; }
        public double ProfitPercentageO { get; set; }
        public double LongProfitPercentageO { get; set; }
        public double ShortProfitPercentageO { get; set; }
        public double CloseProfitC { get; set; }
        public double CloseProfitO { get; set; }
        public double CloseProfitS { get; set; }
        public double LongProfit { get; set; }
        public double ShortProfit { get; set; }
        public double HoldProfit { get; set; }
        public double AmassProfit { get; set; }
        public double RefProfit { get; set; }
        public double ProfitPct { get; set; }
        public double TodayProfit { get; set; }
        public double TodayProfitC { get; set; }
        public double TodayProfitS { get; set; }
        public double TodayProfitRatioC { get; set; }
        public double TodayProfitRatioS { get; set; }
        public double TodayProfitCateRatioC { get; set; }
        public double TodayProfitCateRatioS { get; set; }
        public double TodayProfitAccRatio { get; set; }

        // 资金、市值、杠杆
        public double Margin { get; set; }
        public double CommissionCharge { get; set; }
        public double FillAmount { get; set; }
        public double TheoryFillAmount { get; set; }
        public double TotalMarketValue { get; set; }
        public double LongMarketValue { get; set; }
        public double ShortMarketValue { get; set; }
        public double NetMarketValue { get; set; }
        public double RefMarketValue { get; set; }
        public double TotalLever { get; set; }
        public double LongLever { get; set; }
        public double ShortLever { get; set; }
        public double NetLever { get; set; }
        public double NetAbsLever { get; set; }
        public double NetLeverSort { get; set; }
        public double PosLever { get; set; }
        public double Risk { get; set; }

        // 滑点：SlideAmount 为滑点金额，按理论成交额折成比例即 SlideDifferenceValue
        public double SlideAmount { get; set; }
        public double SlidePointValue { get; set; }
        public double SlideDifferenceValue { get; set; }
        public double SlidePoint => SlidePointValue;
        public double SlideDifference => SlideDifferenceValue;
    }
}
