using System;
using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.Entities
{
    /// <summary>
    /// 深度行情：包装 NativeTickDeepLevel 和其合约属性
    /// </summary>
    public class TickDeepLevelEntity : ObservableEntity
    {
        private NativeTickDeepLevel tick;
        private List<NativeBidAsk> preBidAsks;
        private ContractPropertyEntity contractProperty;

        public TickDeepLevelEntity(NativeTickDeepLevel tick, ContractPropertyEntity contractProperty)
        {
            this.contractProperty = contractProperty;
            SetTick(tick);
        }

        public NativeTickDeepLevel GetTick()
        {
            return tick;
        }

        /// <summary>
        /// 更新行情；上一笔的买卖盘留作计算挂单量变化
        /// </summary>
        public void SetTick(NativeTickDeepLevel tick)
        {
            if (tick == null) return;
            preBidAsks = this.tick?.bidAsks;
            this.tick = tick;
            RaisePropertyChanged("Last");
        }

        public ContractPropertyEntity GetContractProperty()
        {
            return contractProperty;
        }

        public void SetContractProperty(ContractPropertyEntity contractProperty)
        {
            this.contractProperty = contractProperty;
        }

        public NativeCodeID CodeID => contractProperty.CodeID;
        public string Code => contractProperty.Code;
        public string Exch => contractProperty.Exch;
        public string StrSymbolName => contractProperty.StrSymbolName;
        public string Category => contractProperty.Category;
        public bool IsStock => CodeID.category == NativeCategory.CategoryStocks || CodeID.category == NativeCategory.UnknownCategory;

        public int StatusDesc => tick.status;
        public long Time => tick.time;
        public double Last => tick.last;
        public double Open => tick.open;
        public double High => tick.high;
        public double Low => tick.low;
        public double TodayClose => tick.todayClose;
        public double AvgPrice => tick.avgPrice;
        public double PreClosePrice => tick.preClosePrice;
        public double PreSettlePrice => tick.preSettlePrice;
        public double UpperLimit => tick.upperLimit;
        public double LowerLimit => tick.lowerLimit;
        public long TotalVol => tick.totalVol;
        public long TickVol => tick.tickVol;
        public double TurnOver => tick.totalTurnOver;
        public long OpenInt => tick.openInt;
        public double OpenIntChg => tick.OpenIntChg;
        public double OpenCapital => tick.openIntAmount;
        public long InsideVol => tick.InsideVol;
        public long OutSideVol => tick.totalVol - tick.InsideVol;
        // 振幅
        public double QuantityRange => PreClosePrice == 0 ? 0 : (High - Low) / PreClosePrice;

        // 涨跌（期货按昨结算，C 按昨收）
        public double Fluctuation => GetFluction(Last, PreSettlePrice);
        public double FluctuationSpread => GetFluctionSpread(Last, PreSettlePrice);
        public double FluctuationC => GetFluction(Last, PreClosePrice);
        public double FluctuationCSpread => GetFluctionSpread(Last, PreClosePrice);

        public double Bid0 => GetBidAsk(0, true, false);
        public double Ask0 => GetBidAsk(0, false, false);
        public double BidVol0 => GetBidAsk(0, true, true);
        public double AskVol0 => GetBidAsk(0, false, true);
        public int BidAskCount => tick.bidAsks?.Count ?? 0;

        public string TargetName { get; set; }
        public string CustomField1 { get; set; }
        public string CustomField2 { get; set; }
        public string CustomField3 { get; set; }

        public void SetCustomField(CodeCustomTypeEntity customType)
        {
            CustomField1 = customType?.CustomField1;
            CustomField2 = customType?.CustomField2;
            CustomField3 = customType?.CustomField3;
            RaisePropertyChanged("CustomField1");
        }

        public double GetFluction(double last, double prePrice)
        {
            if (last == 0 || prePrice == 0) return 0;
            return last - prePrice;
        }

        public double GetFluctionSpread(double last, double prePrice)
        {
            if (last == 0 || prePrice == 0) return 0;
            return (last - prePrice) / prePrice;
        }

        /// <summary>
        /// 第 index 档的买(isBid)或卖价，isVolume 时取挂单量；没有该档为 0
        /// </summary>
        public double GetBidAsk(int index, bool isBid = true, bool isVolume = false)
        {
            return GetBidAsk(tick?.bidAsks, index, isBid, isVolume);
        }

        /// <summary>
        /// 第 index 档挂单量与上一笔行情的差
        /// </summary>
        public double GetBidAskDiff(int index, bool isBid)
        {
            return GetBidAsk(tick?.bidAsks, index, isBid, true) - GetBidAsk(preBidAsks, index, isBid, true);
        }

        public string GetBidAskDiffStr(int index, bool isBid)
        {
            var diff = GetBidAskDiff(index, isBid);
            return diff == 0 ? string.Empty : (diff > 0 ? "+" : "") + diff.ToString("F0");
        }

        private static double GetBidAsk(List<NativeBidAsk> bidAsks, int index, bool isBid, bool isVolume)
        {
            if (bidAsks == null || index < 0 || index >= bidAsks.Count) return 0;
            var item = bidAsks[index];
            if (isVolume) return isBid ? item.bidVol : item.askVol;
            return isBid ? item.bid : item.ask;
        }

        public double GetRound(double value)
        {
            return GetRound(value, contractProperty.NPriceExponent);
        }

        // 按价格指数取整：指数 -2 保留两位小数
        public static double GetRound(double value, int priceExponent)
        {
            return Math.Round(value, Math.Max(0, -priceExponent));
        }
    }
}
