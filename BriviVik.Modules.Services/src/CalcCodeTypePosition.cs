/*
 * Summarizes open positions by their custom type label into CodeTypePosition rows of leverage and
 * profit ratios. The three-argument overload builds a per-code multiplier of contract unit times
 * big point value and delegates to the four-argument one. That overload first folds today's trades
 * per account and code with GetDealsInfo. GetPsInfo then accumulates per-type totals for positions
 * whose account appears in capitals, and sums balance and today's capital over all capitals. Each
 * type's totals become ratios against the account totals. A second pass divides by the summed
 * absolute values across types, and the rows are sorted by label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;

namespace BriviVik.Modules.Services
{
    public class CalcCodeTypePosition
    {
        /// <summary>
        /// 是否显示总量
        /// </summary>
        public static bool g_IsDisplayTypeS = false;

        /// <summary>
        /// 持仓的自定义标签盈亏统计
        /// </summary>
        /// <returns></returns>
        public static List<torsafen.CodeTypePosition> GetCodeTypePositions(List<CapitalEntity> capitals, List<PositionSizeEntity> positions, List<TradeEntity> deals, Dictionary<long, double> dtMuls)
        {
            var ctps = new List<torsafen.CodeTypePosition>();
            var dealMap = GetDealsInfo(deals);
            Dictionary<string, TypePsInfo> typePsInfoMap;
            CapitalSummary capitalSummary;

            GetPsInfo(capitals, positions, dealMap, out typePsInfoMap, out capitalSummary, dtMuls); //每个账户汇总信息
            Dictionary<string, torsafen.CodeTypePosition> ctpMap = new Dictionary<string, torsafen.CodeTypePosition>();
            TypePsSummary psSummary = new TypePsSummary();
            //每个类型信息
            foreach (var item in typePsInfoMap)
            {
                string typeName = item.Key;
                var typeInfo = item.Value;
                if (!ctpMap.ContainsKey(typeName))
                {
                    ctpMap[typeName] = new torsafen.CodeTypePosition()
                    {
                        codeType = typeName
                    };
                }
                var ctp = ctpMap[typeName];
                // The raw net value is replaced by its ratio to total balance, and that ratio
                // feeds psSummary and leverWeight. Example: long value 300, short value 100 and
                // balance 1000 give (300 - 100) / 1000 = 0.2. Each division here yields 0 when its
                // denominator does not exceed ClientUtils.MIN_DOUBLE.
                typeInfo.netAbsLever = capitalSummary.balance > ClientUtils.MIN_DOUBLE ? typeInfo.netAbsLever / capitalSummary.balance : 0;
                ctp.netAbsLever = typeInfo.netAbsLever;
                ctp.todayProfit = typeInfo.todayProfit;
                // profitRatio measures today's profit against today's opening cost of the same
                // type. todayProfitAccount measures it against today's capital across all
                // accounts.
                ctp.profitRatio = typeInfo.todayOpenCost > ClientUtils.MIN_DOUBLE ? typeInfo.todayProfit / typeInfo.todayOpenCost : 0;
                ctp.todayProfitAccount = capitalSummary.todayCapitalCost > ClientUtils.MIN_DOUBLE ? typeInfo.todayProfit / capitalSummary.todayCapitalCost : 0;
                ctp.amassProfit = typeInfo.amassProfit;
                ctp.totalMarketValue = typeInfo.marketValue;
                ctp.totalLever = capitalSummary.balance > ClientUtils.MIN_DOUBLE ? typeInfo.marketValue / capitalSummary.balance : 0;

                // Absolute values are summed so that opposite signs do not cancel. The weights
                // below keep each type's own sign.
                psSummary.netTotalLever += Math.Abs(typeInfo.netAbsLever);
                psSummary.netTotalProfit += Math.Abs(typeInfo.todayProfit);
                psSummary.netTotalAmassProfit += Math.Abs(typeInfo.amassProfit);
            }
            foreach (var item in ctpMap)
            {
                var ctp = item.Value;
                // Example: net levers 0.2 and -0.1 sum to 0.3 in absolute terms, giving weights of
                // about 0.667 and -0.333.
                ctp.leverWeight = psSummary.netTotalLever > ClientUtils.MIN_DOUBLE ? ctp.netAbsLever / psSummary.netTotalLever : 0;
                ctp.todayProfitType = psSummary.netTotalProfit > ClientUtils.MIN_DOUBLE ? ctp.todayProfit / psSummary.netTotalProfit : 0;
                ctp.amassProfitType = psSummary.netTotalAmassProfit > ClientUtils.MIN_DOUBLE ? ctp.amassProfit / psSummary.netTotalAmassProfit : 0;
                ctps.Add(ctp);
            }

            // Rows are ordered by label, so the empty label used for untyped positions sorts
            // first.
            return ctps.OrderBy(it => it.codeType).ToList();
        }

        public static IEnumerable<torsafen.CodeTypePosition> GetCodeTypePositions(IEnumerable<CapitalEntity> capitals, IEnumerable<PositionSizeEntity> positions, IEnumerable<TradeEntity> trades)
        {
            // Multipliers are looked up once per distinct code. A code with no contract property
            // gets 0, which zeroes its opening cost.
            Dictionary<long, double> dtMuls = positions.Select(x => x.CodeID.id).Distinct().Select(x =>
            {
                var pro = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(x);
                double codeMul = pro == null ? 0 : pro.NContractUnit * pro.FBigPointValue;
                return new { key = x, value = codeMul };
            }).ToDictionary(x => x.key, x => x.value);
            return GetCodeTypePositions(capitals.ToList(), positions.ToList(), trades.ToList(), dtMuls);
        }

        /// <summary>
        /// 计算账户汇总信息
        /// </summary>
        /// <param name="capitals"></param>
        /// <param name="positions"></param>
        /// <param name="typePsInfoMap"></param>
        /// <param name="capitalSummary"></param>
        /// <param name="dtMuls"></param>
        private static void GetPsInfo(List<CapitalEntity> capitals, List<PositionSizeEntity> positions, Dictionary<KeyValuePair<long, long>, DealCalc> dealMap,
            out Dictionary<string, TypePsInfo> typePsInfoMap, out CapitalSummary capitalSummary, Dictionary<long, double> dtMuls)
        {
            capitalSummary = new CapitalSummary();
            typePsInfoMap = new Dictionary<string, TypePsInfo>();

            Dictionary<int, CapitalEntity> tradeAccountCALMap = new Dictionary<int, CapitalEntity>();
            foreach (var it in capitals)
            {
                // Keyed by account hash code, so a later capital with the same hash replaces an
                // earlier one.
                tradeAccountCALMap[it.GetTradeAccountID().hashCode] = it;
            }
            double mul = 0;
            // The static flag is read once per call and chooses TodayProfitS or TodayProfitC for
            // every position.
            bool isDisplayTypeS = CalcCodeTypePosition.g_IsDisplayTypeS;
            foreach (var it in positions)
            {
                // Null and empty labels share the empty-string bucket.
                string type = string.IsNullOrEmpty(it.CustomType) ? string.Empty : it.CustomType;
                if (!typePsInfoMap.ContainsKey(type))
                {
                    // The bucket is created before the account check. A type whose positions all
                    // lack a capital therefore still appears in the output, with zero values.
                    typePsInfoMap[type] = new TypePsInfo();
                }
                var typeInfo = typePsInfoMap[type];
                if (tradeAccountCALMap.ContainsKey(it.GetTradeAccountID().hashCode))
                {
                    CapitalEntity cal = tradeAccountCALMap[it.GetTradeAccountID().hashCode];

                    typeInfo.marketValue += it.TotalMarketValue; //今日多仓市值+今日空仓市值
                    typeInfo.todayProfit += isDisplayTypeS ? it.TodayProfitS : it.TodayProfitC;//总账户显示为总量，否则为净量
                    typeInfo.amassProfit += it.AmassProfit;  //总量：多单盈亏+今日空单盈亏；净量：多单留月（和今日净值持仓）+空单留月（和今日净值持仓）
                    long todaylong = it.LongTotal;
                    long todayShort = it.ShortTotal;
                    double turnVol = 0;
                    KeyValuePair<long, long> kv = new KeyValuePair<long, long>(it.GetTradeAccountID().hashCode, it.CodeID.id);
                    if (dealMap.ContainsKey(kv))
                    {
                        var dealEi = dealMap[kv];
                        todaylong += dealEi.todaylong;//今日多仓
                        todayShort += dealEi.todayShort;//今日空仓
                        turnVol += dealEi.turnVol;
                    }

                    mul = 0;
                    // TryGetValue sets mul to 0 when the code is missing.
                    dtMuls.TryGetValue(it.CodeID.id, out mul);
                    // Example: LongTotal 10, a buy open of 4 and a sell close of 2 give 10 - 4 + 2
                    // = 8. The 4 opened at 50 give turnVol 200. With PreClose 45, no shorts and
                    // multiplier 10, the cost is (8 × 45 + 200) × 10 = 5600.
                    typeInfo.todayOpenCost += ((todaylong + todayShort) * it.PreClose + turnVol) * mul;//今开市值

                    // Long market value counts as positive and short as negative, so the sum is
                    // positive when long exposure dominates.
                    typeInfo.netAbsLever += it.LongMarketValue - it.ShortMarketValue; //净杠杆计算新算法 多配空>0，空配多<0
                }
            }

            //汇总账户
            foreach (var it in capitals)
            {
                // Summed over every capital, including accounts with no positions.
                capitalSummary.todayCapitalCost += it.FutureBalance + it.Withdraw - it.PreCloseProfit;
                capitalSummary.balance += it.Balance;
            }
        }

        //通过成交表统计今日开仓 
        private static Dictionary<KeyValuePair<long, long>, DealCalc> GetDealsInfo(List<TradeEntity> deals)
        {
            Dictionary<KeyValuePair<long, long>, DealCalc> map = new Dictionary<KeyValuePair<long, long>, DealCalc>();
            foreach (var deal in deals) //总账户时，to_Capital不能保证为最新的，现根据deals统计
            {
                // Trades whose direction is neither buy nor sell are ignored.
                if (deal.Direct.IsBuy() || deal.Direct.IsSell())
                {
                    KeyValuePair<long, long> kv = new KeyValuePair<long, long>(deal.TradeAccount.hashCode, deal.CodeID.id);
                    if (!map.ContainsKey(kv))
                    {
                        map.Add(kv, new DealCalc());
                    }
                    DealCalc dealEi = map[kv];
                    // Opening trades subtract their volume from the side they opened and add price
                    // × volume to turnVol. Closing trades add their volume to the side they
                    // closed: a buy closes a short and a sell closes a long.
                    if (deal.PsType.IsOpen())
                    {
                        dealEi.turnVol += deal.TradePrice * deal.TradeVolume;
                        if (deal.Direct.IsBuy())
                        {
                            dealEi.todaylong -= deal.TradeVolume;
                        }
                        else
                        {
                            dealEi.todayShort -= deal.TradeVolume;
                        }
                    }
                    else
                    {
                        if (deal.Direct.IsBuy())
                        {
                            dealEi.todayShort += deal.TradeVolume;
                        }
                        else
                        {
                            dealEi.todaylong += deal.TradeVolume;
                        }
                    }
                }
            }

            return map;
        }
    }

    /// <summary>
    /// Holds adjustments from today's trades per account and code, which GetPsInfo adds to the
    /// position totals.
    /// </summary>
    class DealCalc
    {
        public long todaylong;
        public long todayShort;
        public double turnVol;
    }

    //每个类型的统计信息
    class TypePsInfo
    {
        public double netAbsLever;// 净杠杆
        public double marketValue;//累计市值
        public double todayProfit;//今日盈亏
        public double amassProfit;//累计盈亏
        public double todayOpenCost;//今开市值
    }

    //持仓汇总
    class TypePsSummary
    {
        #region 总统计信息
        /// <summary>
        /// These are sums of absolute per-type values, used only as denominators for the weights.
        /// </summary>
        public double netTotalLever;// 净杠杆
        public double netTotalProfit;//今日盈亏
        public double netTotalAmassProfit;//累计盈亏
        #endregion
    }

    //账户信息汇总
    class CapitalSummary
    {
        public double capitalInitCost;//初始投入资金
        public double todayCapitalCost;//今日投入资金
        public double balance; //账户权益
    }
}
