/*
 * Turns position snapshots and the settings of the position-adjust screen into PlaceOrder lists
 * for one or more trade accounts. It also fills per-account display rows, sizes batch orders,
 * checks account privileges and sends orders. GetPoList is the entry point for adjusting. It
 * normalises the user input with GetAdjustPositionInputValue and flattens positions into
 * AdjustParam entries with GetAdjustParamList. It then calls PositionsToOrders (add or reduce),
 * PositionsToOrdersForPerAccount (adjust to capital, market value or risk) or
 * PositionsToOrdersForAdjustTo (adjust to net position or lever). Order lists come from
 * DataManager.Instance.AdjustPositionClr; these methods then overwrite quantities and stamp each
 * order with a fresh GUID clientOrderFlag. Rounding mode, the minimum-one-lot flag and benchmark
 * balance and price are read from SysGlobals on each call, and batch orders run MultiOrderCal,
 * then ComputePlaceOrderByRule, MultipleProc and RegularLots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Common;
using CyvaNix.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Model;
using torsafen;
using torsafen.FutureBiz;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Authen;
using ZenleTec.Services.GoodsProperty;

namespace BriviVik.Modules.Smart.Common
{
    /// <summary>
    /// All members are static and the class keeps no fields, so every call reads its shared inputs
    /// afresh from DataManager.Instance and SysGlobals.
    /// </summary>
    public class TradeHelper
    {
        #region 调仓计算没有根据开平标志进行判断

        public static List<PlaceOrder> GetPoList(List<PositionSizeEntity> psList,
               AdjustPositionPara adjustPositionPara,
               List<NativeTradeAccountID> selectedTradeAccounts)
        {
            // Forwards to the four-argument overload with a default-constructed NativeCodeID as
            // the current contract.
            return GetPoList(psList, adjustPositionPara, selectedTradeAccounts, new NativeCodeID());
        }

        public static List<PlaceOrder> GetPoList(List<PositionSizeEntity> psList,
                                              AdjustPositionPara adjustPositionPara,
                                              IList<NativeTradeAccountID> selectedTradeAccounts,
                                              NativeCodeID currentCodeId)
        {
            List<AdjustParam> paramList = null;
            List<PlaceOrder> poList = new List<PlaceOrder>();

            // Null inputs end with an empty list. After this check the input is normalised by
            // GetAdjustPositionInputValue: reducing 3 lots gives -3 and reducing 30% gives -0.3.
            // Every side of every position in psList, for all accounts, is then flattened into
            // AdjustParam entries, and the raw entities are cut down to the selected accounts for
            // the paths that need them.
            if (psList == null || selectedTradeAccounts == null)
            {
                return poList;
            }
            //平仓匹配
            float ratio = TradeHelper.GetAdjustPositionInputValue(adjustPositionPara);

            // 获取全部持仓
            var tempList = GetAdjustParamList(psList);

            //  筛选指定交易账号下持仓
            var tempPs = GetFilterPsList(psList, selectedTradeAccounts);

            // 调整合约持仓
            if (adjustPositionPara.AdjustPositionType == AdjustPositionType.CodeIdType)
            {
                // The per-contract path needs a contract code. With an empty code no order is
                // built for any account.
                if (string.IsNullOrEmpty(currentCodeId.code))
                    return poList;
                // Keeps only entries that belong to one of the selected accounts and to the
                // current contract. The same list is shared by every account in the loop below.
                paramList = TradeHelper.FilterAdjustParamList(tempList, selectedTradeAccounts, currentCodeId);
                if (adjustPositionPara.AdjustModelType == AdjustModelType.PositionAdjust) //调整至
                {
                    // Risk, capital and market value are worked out one account at a time from
                    // that account's own positions in this contract.
                    if (adjustPositionPara.AdjustToIntent == AdjustIntent.Risk ||
                        adjustPositionPara.AdjustToIntent == AdjustIntent.Capital ||
                        adjustPositionPara.AdjustToIntent == AdjustIntent.MarketValue) //单合约维度调仓计算
                    {
                        var adjustOrderList = new List<PlaceOrder>();
                        foreach (NativeTradeAccountID tradeAccount in selectedTradeAccounts)
                        {
                            foreach (var po in TradeHelper.PositionsToOrdersForPerAccount(paramList, adjustPositionPara,
                                ratio, tradeAccount, currentCodeId, tempPs))
                            {
                                // The contract-wide paramList holds entries of every selected
                                // account, so the call can return orders for other accounts as
                                // well. Only the orders of the account being processed are kept,
                                // which stops orders from being counted twice.
                                if (po.tradeAcc.Equals(tradeAccount))
                                {
                                    poList.Add(po);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Net position and lever targets are handled account by account inside
                        // PositionsToOrdersForAdjustTo, which receives the raw entities rather
                        // than AdjustParam entries.
                        poList = TradeHelper.PositionsToOrdersForAdjustTo(tempPs, adjustPositionPara,
                            ratio, selectedTradeAccounts, currentCodeId); //净仓、杠杆
                    }
                }
                else //平仓、增仓
                {
                    // Add and reduce build orders for all selected accounts in one call, using the
                    // same ratio for each.
                    poList = TradeHelper.PositionsToOrders(paramList, adjustPositionPara, ratio);
                }
            }
            else
            {
                var adjustOrderList = new List<PlaceOrder>();
                foreach (NativeTradeAccountID tradeAccount in selectedTradeAccounts)
                {
                    // Without a contract, each account's entries across all of its contracts go to
                    // the overload that reads account-wide capital figures instead of summing
                    // positions.
                    paramList = TradeHelper.FilterAdjustParamList(tempList, new List<NativeTradeAccountID> {tradeAccount});

                    foreach (var po in TradeHelper.PositionsToOrdersForPerAccount(paramList, adjustPositionPara, ratio,
                        tradeAccount))
                    {
                        poList.Add(po);
                    }
                }
            }

            // Drops orders whose quantity came out as zero or negative, for example a percentage
            // that rounds down to 0 lots.
            poList = poList.Where(item => item.quantity > 0).ToList();

            return poList;
        }

        //指定合约
        public static List<PlaceOrder> PositionsToOrdersForPerAccount(List<AdjustParam> adjustParamList,
            AdjustPositionPara adjustPositionParams, float fRatio, NativeTradeAccountID tradeAccount, NativeCodeID currentCodeId, List<PositionSizeEntity> psList)
        {

            // Works for one account and one contract. Under PositionAdjust it sums that account's
            // positions in the contract into margin, lever, market value and risk totals, and
            // passes the total for the chosen intent, with the input value, to AdjustPositionClr.
            // Other modes treat fRatio as a plain ratio of the position.
            double targetNum = 0;
            var poList = new List<PlaceOrder>();

            // Unlike the account-wide overload, an empty adjustParamList does not stop here. The
            // list then reaches AdjustPositionClr as it is.
            if (psList == null || psList.Count <= 0
                || tradeAccount == null || adjustParamList == null || adjustPositionParams == null)
                return poList;

            // Rounding mode and the minimum-one-lot flag are read from global settings and passed
            // unchanged to AdjustPositionClr.
            bool isRoundToPrice = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding;

            bool isMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;

            // Looked up by the contract's id. It may be null, which only matters for
            // PositionAdjust and is checked after the filter below.
            var contractProperty = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(currentCodeId.id);
            double MarginSumTotal = 0;
            double NetLeverSumTotal = 0;
            double TotalMarketValueSumTotal = 0;
            double RiskSumTotal = 0;
            double NetPositionSumTotal = 0;

            // GetBenchmarkBalance gives the configured benchmark interest × 10000 when that
            // setting is on, otherwise the capital Balance, otherwise 0.
            double benchmarkBalance = GetBenchmarkBalance(tradeAccount);
            List<PositionSizeEntity> tempPsList = new List<PositionSizeEntity>();
            // A position counts only when it has the account's TradeId, the same contract and a
            // long or short total above zero.
            foreach (PositionSizeEntity ps in psList)
            {
                if (ps.TradeId.Equals(tradeAccount.tradeId))
                {
                    if (ps.CodeID.Equals(currentCodeId))
                    {
                        if (ps.LongTotal > 0 || ps.ShortTotal > 0)
                        {
                            tempPsList.Add(ps);
                        }
                    }
                }
            }
            // An account that holds nothing in this contract gets no orders from this path.
            if(tempPsList == null || tempPsList.Count == 0)
            {
                return poList;
            }
            // Without contract property data there is no margin rate to size an adjust-to target.
            if (contractProperty == null && adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust)
            {
                return poList;
            }
            // A null property can only get this far outside PositionAdjust, where the sums below
            // are never read, so the 0 rate never feeds a target.
            double marginRate = contractProperty == null ? 0 : contractProperty.FMarginRate;
            foreach (PositionSizeEntity ps in tempPsList)
            {
                // A zero benchmark balance here gives an infinite risk.
                MarginSumTotal += marginRate * ps.TotalMarketValue;
                NetLeverSumTotal += ps.NetLever;
                TotalMarketValueSumTotal += ps.TotalMarketValue;
                // Risk is kept as a fraction here. With a margin rate of 0.1, a market value of
                // 1,000,000 and a balance of 5,000,000, the risk adds 0.02. This matches the risk
                // input, which GetAdjustPositionInputValue divided by 100.
                RiskSumTotal += marginRate * ps.TotalMarketValue / benchmarkBalance;
                NetPositionSumTotal += ps.NetPosition;
            }

            if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust)
            {
                var tradeAccConfig = DataManager.Instance.TradeAccountConfig;
                var userDefineMuti = tradeAccConfig.GetUserDefineMultiple(tradeAccount);
                // targetNum takes the current summed value for the chosen intent, not the desired
                // one. Any intent not listed, such as NetPosition, leaves it at 0.
                switch (adjustPositionParams.AdjustToIntent)
                {
                    case AdjustIntent.Capital:
                        targetNum = MarginSumTotal;
                        break;
                    case AdjustIntent.Lever:
                        targetNum = NetLeverSumTotal;
                        break;
                    case AdjustIntent.MarketValue:
                        targetNum = TotalMarketValueSumTotal;
                        break;
                    case AdjustIntent.Risk:
                        targetNum = RiskSumTotal;
                        break;
                }

                // Capital and market value are absolute amounts, so the input is multiplied by the
                // account's user-defined multiple. A multiple of 2 turns an input of 1,000,000
                // into 2,000,000. Risk and lever are left as entered.
                if (adjustPositionParams.AdjustToIntent == AdjustIntent.Capital ||
                    adjustPositionParams.AdjustToIntent == AdjustIntent.MarketValue )
                {
                    //乘以多账户倍数
                    fRatio = float.Parse(userDefineMuti.ToString()) * fRatio;
                }  

                // Passes the current total, the desired input value, the rounding mode and the
                // one-lot flag to AdjustPositionClr, which builds the orders from the account's
                // position entries.
                poList = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByCapitalEntity(adjustParamList,
                    targetNum, fRatio, isRoundToPrice, isMinOne);
            }
            else
            {
                
                // PositionsToOrdersByRatio takes the ratio as a string, so the float is formatted
                // here, for example "-0.3".
                string ratio = fRatio.ToString();

                //委托为1手,1手普通委托都不能成交直接委托1手
                if (Math.Abs(fRatio) < 1
                    && isMinOne
                    && ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                         && adjustPositionParams.ReduceOffsetType == false))
                    || ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                         && adjustPositionParams.ReduceOffsetType == true && fRatio == 0))
                         && isMinOne)
                {
                    // Because && binds tighter than ||, the test holds in two cases. The first is
                    // a lot-based reduce with |fRatio| under 1 and min-one on; the second is a
                    // percent-based reduce with fRatio exactly 0 and min-one on. Either way a
                    // full-close ratio of "-1" is requested, and the loop below cuts each order to
                    // 1 lot.
                    ratio = "-1";
                }

                poList = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(adjustParamList, ratio, isRoundToPrice, isMinOne);
            }

            // The same two-case test is repeated after the call, because the quantities are only
            // known once AdjustPositionClr has built the orders.
            foreach (var po in poList)
            {
                //如果开平标志位开仓，委托为1手,1手普通委托都不能成交直接委托1手
                if (Math.Abs(fRatio) < 1
                    && isMinOne
                    && ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                         && adjustPositionParams.ReduceOffsetType == false ))
                    || ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                         && adjustPositionParams.ReduceOffsetType == true && fRatio == 0))
                         && isMinOne)
                {
                    po.quantity = 1;
                }

                // Each order gets a new GUID string so it can be matched with its reports after
                // submission.
                po.clientOrderFlag = Guid.NewGuid().ToString();
            }

            return poList;
        }

        //无指定合约
        public static List<PlaceOrder> PositionsToOrdersForPerAccount(List<AdjustParam> adjustParamList,
            AdjustPositionPara adjustPositionParams, float fRatio,
            NativeTradeAccountID tradeAccount)
        {
            // This overload adjusts all of one account's positions with no contract filter. Under
            // PositionAdjust it takes the account's current figures from its CapitalEntity instead
            // of summing positions.
            double targetNum = 0;

            var poList = new List<PlaceOrder>();

            // Unlike the contract overload, an empty entry list ends here with no orders.
            if (adjustParamList == null || adjustParamList.Count <= 0 || adjustPositionParams == null || tradeAccount == null)
                return poList;

            bool isRoundToPrice = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding;

            bool isMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;
            
            if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust)
            {
                // A missing capital entity leaves this account without orders.
                CapitalEntity capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccount);
                if (capitalEntity == null)
                {
                    return poList;
                }

                var tradeAccConfig = DataManager.Instance.TradeAccountConfig;
                var userDefineMuti = tradeAccConfig.GetUserDefineMultiple(tradeAccount);
                // Each intent reads the matching account-wide field. As above, an intent not
                // listed leaves the current value at 0.
                switch (adjustPositionParams.AdjustToIntent)
                {
                    case AdjustIntent.Capital:
                        targetNum = capitalEntity.Margin;
                        break;
                    case AdjustIntent.Lever:
                        targetNum = capitalEntity.NetLever;
                        break;
                    case AdjustIntent.MarketValue:
                        targetNum = capitalEntity.TotalMarketValue;
                        break;
                    case AdjustIntent.Risk:
                        targetNum = capitalEntity.Risk;
                        break;
                }

                if (adjustPositionParams.AdjustToIntent == AdjustIntent.Capital ||
                    adjustPositionParams.AdjustToIntent == AdjustIntent.MarketValue)
                {
                    // Same scaling by the account multiple as the contract overload, done here
                    // with a cast instead of parsing a string.
                    fRatio = (float)userDefineMuti * fRatio;
                }
                
                // The account-wide current value and the scaled input go to AdjustPositionClr,
                // which sizes orders across all of this account's entries.
                poList = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByCapitalEntity(adjustParamList,
                    targetNum, fRatio, isRoundToPrice, isMinOne);
            }
            else
            {
                
                string ratio = fRatio.ToString();

                //委托为1手,1手普通委托都不能成交直接委托1手
                if (Math.Abs(fRatio) < 1
                  && isMinOne
                  && ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                       && adjustPositionParams.ReduceOffsetType == false))
                  || ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                       && adjustPositionParams.ReduceOffsetType == true && fRatio == 0))
                       && isMinOne)
                {
                    // Same two-case minimum-one-lot test as in the contract overload: a lot reduce
                    // under 1 lot, or a percent reduce of exactly 0, with min-one on.
                    ratio = "-1";
                }
                
                poList = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(adjustParamList, ratio, isRoundToPrice, isMinOne);
            }

            foreach (var po in poList)
            {
                //如果开平标志位开仓，委托为1手,1手普通委托都不能成交直接委托1手
                if (Math.Abs(fRatio) < 1
                   && isMinOne
                   && ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                       && adjustPositionParams.ReduceOffsetType == false ))
                   || ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                       && adjustPositionParams.ReduceOffsetType == true && fRatio == 0))
                       && isMinOne)
                {
                    // Forces the one-lot quantity on each order built for the two cases above.
                    po.quantity = 1;
                }

                po.clientOrderFlag = Guid.NewGuid().ToString();
            }

            return poList;
        }

        #endregion

        #region 调仓计算之计算下单

        /// <summary>
        /// 调仓计算
        /// </summary>
        /// <param name="param">传入卖出买入参数</param>
        /// <param name="adjustPositionParams">调仓参数</param>
        /// <param name="fRatio">调仓比例</param>
        /// <returns></returns>
        public static List<PlaceOrder> PositionsToOrders(List<AdjustParam> param,
            AdjustPositionPara adjustPositionParams, float fRatio)
        {
            // Handles add and reduce. In lot mode (the OffsetType flag is false) AdjustPositionClr
            // is asked for a full position with ratio ±1, and each order is then set to the
            // requested lot count. In percent mode the fraction from GetAdjustPositionInputValue
            // goes through as the ratio.
            var poList = new List<PlaceOrder>();

            var IsTypeNumber = false;
            var IsTypeOne = false;
            int tempQty = 0;

            // An empty entry list returns no orders before any settings are read.
            if (param == null || param.Count == 0) return poList;

            // IsTypeNumber marks the lot-based forms of add and reduce; the percent-based forms
            // leave it false.
            if ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdd
                 && adjustPositionParams.AddOffsetType == false)
                || (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                    && adjustPositionParams.ReduceOffsetType == false))
            {
                IsTypeNumber = true;
            }

            bool isRoundToPrice = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding;
            bool isMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;
            if (IsTypeNumber)
            {
                // An input under one lot becomes 1 (add) or -1 (reduce) when min-one is on.
                // Otherwise it is rounded to whole lots.
                if (Math.Abs(fRatio) < 1 && isMinOne)
                {
                    tempQty = (adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdd) ? 1 : -1;
                }
                else
                {
                    // Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5
                    // becomes 4.
                    tempQty = (int)Math.Round(fRatio);
                }

                if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce)
                {
                    // Reduce input arrives negative. A reduce of 3 lots has fRatio -3 and tempQty
                    // -3; this makes the ratio -1 (full close) and tempQty 3. An add of 2 lots
                    // gets ratio 1 and tempQty 2.
                    fRatio = -1;
                    tempQty *= -1;
                }
                else
                {
                    fRatio = 1;
                }
            }

            // In lot mode the ratio is now "1" or "-1". In percent mode it is the fraction, for
            // example "-0.3".
            string ratio = fRatio.ToString();

            //委托为1手,1手普通委托都不能成交直接委托1手
            if (Math.Abs(fRatio) < 1
                && isMinOne
                && ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                     && adjustPositionParams.ReduceOffsetType == false))
                || ((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                     && adjustPositionParams.ReduceOffsetType == true && fRatio == 0))
                     && isMinOne)
            {
                // In lot mode fRatio is already ±1, so only the second case can hold here. That
                // case is a percent reduce whose input was 0, which GetAdjustPositionInputValue
                // returns without scaling.
                IsTypeOne = true;
            }

            if (IsTypeOne)
            {
                ratio = "-1";
            }

            poList = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(param, ratio, isRoundToPrice, isMinOne);

            foreach (PlaceOrder temp in poList)
            {
                // Every order gets a fresh GUID flag, whichever mode produced it.
                temp.clientOrderFlag = Guid.NewGuid().ToString();

                if (IsTypeOne)
                {
                    temp.quantity = 1;
                }

                // In lot mode an add always takes the requested count. A reduce takes it only when
                // it does not exceed the full-close quantity: asking to reduce 5 lots from an
                // order of 3 keeps 3, while asking for 2 gives 2.
                if (IsTypeNumber)
                {
                    //如果交易平仓(传入为负数),如果平仓手数小于持有手数才去调整平仓手数
                    if (adjustPositionParams.AdjustModelType != AdjustModelType.PositionReduce
                        || tempQty <= temp.quantity)
                    {
                        temp.quantity = tempQty;
                    }
                }
            }

            return poList;
        }

        /// <summary>
        /// Turns the screen input into a signed value. Add stays positive and reduce is negated;
        /// percent inputs and a risk target are divided by 100. For example, add 5 lots gives 5,
        /// reduce 5 lots gives -5, reduce 30% gives -0.3, risk 20 gives 0.2 and capital 1,000,000
        /// stays 1,000,000.
        /// </summary>
        public static float GetAdjustPositionInputValue(AdjustPositionPara AdjustPositionParams)
        {
            //方向字段，作为是调仓功能的用户输入标识，其取值为：
            //开加仓中：正表示“净卖入”，负表示“净买入”，
            //平减仓中：正表示“净卖出”， 负表示 “净买出”

            float ratio = 0;

            if (AdjustPositionParams.AdjustModelType == AdjustModelType.PositionAdd)
            {
                ratio = AdjustPositionParams.AddOffset;
            }
            else if (AdjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce)
            {
                // Negated so that reduce values carry the opposite sign to add values downstream.
                ratio = AdjustPositionParams.ReduceOffset*-1;
            }
            else
            {
                // Every other mode reads the adjust-to target. The cast to float keeps only about
                // seven significant digits, so 123,456,789 becomes 123,456,792.
                ratio = (float)AdjustPositionParams.AdjustIntentOffset;
            }

            //用户输入要调整的手数转化为正负之后
            if (ratio.Equals(0))
                return ratio;

            //加仓和减仓调整方向一致,调仓(卖/买)
            if (((AdjustPositionParams.AdjustModelType == AdjustModelType.PositionAdd
                  && AdjustPositionParams.AddOffsetType == true)
                 || (AdjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce
                     && AdjustPositionParams.ReduceOffsetType == true))
                 || (AdjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust
                     && AdjustPositionParams.AdjustToIntent == AdjustIntent.Risk)
                     )
            {
                // Only percent-based add or reduce and a risk target are scaled. Capital, market
                // value, lever and net position targets are used as entered.
                ratio = ratio / 100;
            }

            return ratio;
        }

        /// <summary>
        /// Keeps the entities whose position info names one of the selected accounts, in their
        /// original order. A null account list gives an empty result.
        /// </summary>
        public static List<PositionSizeEntity> GetFilterPsList(List<PositionSizeEntity> psList,
            IList<NativeTradeAccountID> selectedTradeAccounts)
        {
            var filterPsList = new List<PositionSizeEntity>();
            if (selectedTradeAccounts == null)
                return filterPsList;

            foreach (PositionSizeEntity ps in psList)
            {
                if (selectedTradeAccounts.Any(item => item.Equals(ps.GetPositionSizeInfo().tradeAcc)))
                {
                    filterPsList.Add(ps);
                }
            }

            return filterPsList;
        }

        /// <summary>
        /// Produces one entry per non-empty side of each position: a long side becomes a Buy entry
        /// and a short side a Sell entry, each sized by that side's total. With useChecked only
        /// ticked sides count, and ignoreStock skips stock contracts entirely. A futures position
        /// with 3 long and 2 short gives two entries.
        /// </summary>
        public static List<AdjustParam> GetAdjustParamList(List<PositionSizeEntity> psList, bool useChecked = false,
            bool ignoreStock = false)
        {
            AdjustParam adjustParam = null;
            var result = new List<AdjustParam>();
            if (psList == null)
                return result;

            foreach (PositionSizeEntity ps in psList)
            {
                if (ignoreStock && ps.CodeID.IsStockContract())
                {
                    continue;
                }

                PositionSizeRecord info = ps.GetPositionSizeInfo();

                if (info.Long.total > 0)
                {
                    if (useChecked == false || ps.LongChecked)
                    {
                        adjustParam = new AdjustParam
                        {
                            tradeAccId = info.tradeAcc,
                            codeId = ps.CodeID,
                            direct = Direct.Buy,
                            postionSize = info.Long.total
                        };

                        result.Add(adjustParam);
                    }
                }
                if (info.Short.total > 0)
                {
                    if (useChecked == false || ps.ShortChecked)
                    {
                        // Short sides of stock contracts never produce an entry, even when
                        // ignoreStock is false.
                        if (!info.codeId.IsStockContract())
                        {
                            adjustParam = new AdjustParam
                            {
                                tradeAccId = info.tradeAcc,
                                codeId = ps.CodeID,
                                direct = Direct.Sell,
                                postionSize = info.Short.total
                            };
                            result.Add(adjustParam);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds adjust entries from existing orders, taking account, contract and direction
        /// from each order. The quantity is cast to int and becomes the position size.
        /// </summary>
        public static List<AdjustParam> GetAdjustParamList(List<PlaceOrder> poList)
        {
            var adjustParamList = new List<AdjustParam>();
            if (poList == null)
                return adjustParamList;

            foreach (PlaceOrder po in poList)
            {
                var adjustParam = new AdjustParam
                {
                    tradeAccId = po.tradeAcc,
                    codeId = po.detail.codeId,
                    direct = po.detail.direct,
                    postionSize = (int) po.quantity
                };
                adjustParamList.Add(adjustParam);
            }

            return adjustParamList;
        }

        public static List<AdjustParam> FilterAdjustParamList(IList<AdjustParam> adjustParamList,
            IList<NativeTradeAccountID> selectedTradeAccounts)
        {
            // Forwards with a default-constructed NativeCodeID as the contract.
            return FilterAdjustParamList(adjustParamList, selectedTradeAccounts, new NativeCodeID());
        }

        public static List<AdjustParam> FilterAdjustParamList(IList<AdjustParam> adjustParamList,
            IList<NativeTradeAccountID> selectedTradeAccounts, NativeCodeID currentCodeId)
        {
            var filterList = new List<AdjustParam>();
            // The contract is only compared when the given code is non-empty. Otherwise entries
            // are filtered by account alone.
            bool checkCode = !string.IsNullOrEmpty(currentCodeId.code);
            bool isMatched = false;

            foreach (AdjustParam adjustParam in adjustParamList)
            {
                isMatched = false;
                foreach (NativeTradeAccountID tradeAccount in selectedTradeAccounts)
                {
                    // The contract test does not depend on the account, so it gives the same
                    // answer on every pass of the inner loop. An entry is kept once its account
                    // matches any selected one.
                    if (!checkCode || adjustParam.codeId.Equals(currentCodeId))
                    {
                        if (adjustParam.tradeAccId.Equals(tradeAccount))
                        {
                            isMatched = true;
                            break;
                        }
                    }
                }

                if (isMatched)
                {
                    filterList.Add(adjustParam);
                }
            }

            return filterList;
        }

        /// <summary>
        /// Converts the current add or reduce input into the other unit, using only the first
        /// selected account's positions in the contract. With the percent flag set, position 20 and
        /// input 25 give 5 lots. With lot input, 5 lots on 20 give 25. Integer division truncates,
        /// so 7 × 100 / 30 gives 23.
        /// </summary>
        public static long TransitionOffsetForType(List<PositionSizeEntity> psList,
            AdjustPositionPara adjustPositionParams, IList<NativeTradeAccountID> selectedTradeAccounts,
            NativeCodeID currentCodeId)
        {
            if (selectedTradeAccounts == null || selectedTradeAccounts.Count < 1)
                return 0;

            // Entries come from GetAdjustParamList, which only adds sides with a total above zero,
            // so the divisions below never divide by zero.
            var paramList = GetAdjustParamList(psList);
            var filterList = FilterAdjustParamList(paramList, selectedTradeAccounts, currentCodeId);
            long lots = 0;
            // When the first account holds both a long and a short entry in the contract, the
            // later entry in the list decides the result.
            foreach (AdjustParam p in filterList) //只计算第一个账户持仓手数
            {
                if (p.tradeAccId.Equals(selectedTradeAccounts[0]))
                {
                    if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce)
                    {
                        if (adjustPositionParams.ReduceOffsetType) //按持仓%
                        {
                            lots = p.postionSize*adjustPositionParams.ReduceOffset/100;
                        }
                        else //按手
                        {
                            lots = adjustPositionParams.ReduceOffset*100/p.postionSize;
                        }
                    }
                    else
                    {
                        if (adjustPositionParams.AddOffsetType) //按持仓%
                        {
                            lots = p.postionSize*adjustPositionParams.AddOffset/100;
                        }
                        else //按手
                        {
                            lots = adjustPositionParams.AddOffset*100/p.postionSize;
                        }
                    }
                }
            }

            return lots;
        }

        /// <summary>
        /// Rescales the adjust-to input when the intent changes from LastAdjustToIntent to
        /// AdjustToIntent, using account-wide capital figures. The input is first taken as a share
        /// of the old figure, then applied to the new one. With margin 200,000 and market value
        /// 1,000,000, an input of 100,000 under Capital becomes 500,000 under MarketValue.
        /// </summary>
        public static double TransitionIntentOffsetForType(AdjustPositionPara adjustPositionParams,
            NativeTradeAccountID tradeAcc)
        {
            var entity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAcc);
            double lastValue = 0;
            switch (adjustPositionParams.LastAdjustToIntent)
            {
                case AdjustIntent.Capital:
                    lastValue = entity.Margin;
                    break;
                case AdjustIntent.Lever:
                    lastValue = entity.NetLever;
                    break;
                case AdjustIntent.MarketValue:
                    lastValue = entity.TotalMarketValue;
                    break;
                case AdjustIntent.Risk:
                    // Risk is stored as a fraction and shown as a percent, so it is multiplied by
                    // 100 both here and when the new value is computed.
                    lastValue = entity.Risk*100;
                    break;
            }

            double offsetRate = adjustPositionParams.AdjustIntentOffset;
            if (!CyvaNix.Common.NormalCommon.IsZero(lastValue, 0.000001)) //如果原风险度为0时，输入的风险度数值不比例转换，直接以输入数值为准；					
            {
                offsetRate = offsetRate/lastValue;
            }

            double result = adjustPositionParams.AdjustIntentOffset;
            // The product is computed in long, so 2147483647 × 100000 = 214748364700000 fits
            // without overflow.
            long maxValue = Int32.MaxValue; //2147483647
            maxValue = maxValue*100000; //风险度最大支持2147483647/100000
            switch (adjustPositionParams.AdjustToIntent)
            {
                case AdjustIntent.Capital:
                    result = entity.Margin*offsetRate;
                    break;
                case AdjustIntent.Lever:
                    result = entity.NetLever*offsetRate;
                    break;
                case AdjustIntent.MarketValue:
                    result = entity.TotalMarketValue*offsetRate;
                    break;
                case AdjustIntent.Risk:
                    result = entity.Risk*offsetRate*100;
                    break;
            }

            //超出的范围以0为准
            if (result > maxValue)
            {
                result = 0;
            }
            // Only a change that starts from lever clamps a negative result to 0 here.
            if (adjustPositionParams.LastAdjustToIntent == AdjustIntent.Lever && result < 0)
            {
                result = 0;
            }
            
            return result;
        }

        /// <summary>
        /// 净仓，杠杆调整为指定值时，根据现有杠杆值计算需要调整的数值
        /// </summary>
        /// <param name="positionSizeEntity"></param>
        /// <param name="adjustPositionParams"></param>
        /// <returns></returns>
        private static double GetIntentNumForAdjustToLever(PositionSizeEntity positionSizeEntity, 
            AdjustPositionPara adjustPositionParams)
        {
            // Converts the target into a number of lots. A net-position target is already in lots
            // and is returned as entered. A lever target is divided by one lot's share of the
            // balance: with a balance of 1,000,000, price 4000, point value 300 and unit 1, one
            // lot is 1.2, so a target of 6 gives 5 lots. Any other intent gives 0.
            if (adjustPositionParams.AdjustToIntent == AdjustIntent.NetPosition)
            {
                return adjustPositionParams.AdjustIntentOffset;
            }
            else if (adjustPositionParams.AdjustToIntent == AdjustIntent.Lever)
            {
                double balance = GetBenchmarkBalance(positionSizeEntity.GetPositionSizeInfo().tradeAcc);
                var contractProperty = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(positionSizeEntity.CodeID.id);
                // GetBenchmarkPrice uses the configured benchmark price when that setting is on,
                // and falls back to the last traded price.
                double lastPrice = GetBenchmarkPrice(contractProperty);
                double unitMargin = contractProperty.FBigPointValue * contractProperty.NContractUnit;
                return adjustPositionParams.AdjustIntentOffset / (lastPrice * unitMargin / balance);
            }
            return 0;
        }

        public static double TransitionIntentOffsetForCodeId(IList<PositionSizeEntity> psList,
            AdjustPositionPara adjustPositionParams, NativeTradeAccountID tradeAcc,
                                                             NativeCodeID currentCodeId)
        {
            // Same rescaling as TransitionIntentOffsetForType, but over one account's positions in
            // one contract. The input is returned unchanged when there is no such position.
            double result = adjustPositionParams.AdjustIntentOffset;

            var tempPsList = new List<PositionSizeEntity>();
            foreach (PositionSizeEntity ps in psList)
            {
                if (ps.TradeId.Equals(tradeAcc.tradeId))
                {
                    if (ps.CodeID.Equals(currentCodeId))
                    {
                        if (ps.LongTotal > 0 || ps.ShortTotal > 0)
                        {
                            tempPsList.Add(ps);
                        }
                    }
                }
            }

            if (tempPsList == null || tempPsList.Count == 0)
            {
                return result;
            }

            //净仓
            if (tempPsList[0].LongTotal == tempPsList[0].ShortTotal)
            {
                // When the first matching position has equal long and short totals, the input is
                // kept as it is and not rescaled.
                return result;
            }

            double lastValue = 0;
            double MarginSumTotal = 0;
            double NetLeverSumTotal = 0;
            double TotalMarketValueSumTotal = 0;
            double RiskSumTotal = 0;
            double NetPositionSumTotal = 0;

            double benchmarkBalance = GetBenchmarkBalance(tradeAcc);
            var contractProperty = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(currentCodeId.id);

            foreach (PositionSizeEntity ps in tempPsList)
            {
                MarginSumTotal += contractProperty.FMarginRate * ps.TotalMarketValue;
                NetLeverSumTotal += ps.NetLever;
                TotalMarketValueSumTotal += ps.TotalMarketValue;
                RiskSumTotal += contractProperty.FMarginRate * ps.TotalMarketValue / benchmarkBalance;
                NetPositionSumTotal += ps.NetPosition;
            }

            // Converted to a percent so that it is on the same scale as the risk value shown on
            // screen.
            RiskSumTotal = RiskSumTotal * 100;

            switch (adjustPositionParams.LastAdjustToIntent)
            {
                case AdjustIntent.Capital:
                    lastValue = MarginSumTotal;
                    break;
                case AdjustIntent.Lever:
                    lastValue = NetLeverSumTotal;
                    break;
                case AdjustIntent.MarketValue:
                    lastValue = TotalMarketValueSumTotal;
                    break;
                case AdjustIntent.Risk:
                    lastValue = RiskSumTotal;
                    break;
                case AdjustIntent.NetPosition:
                    lastValue = NetPositionSumTotal;
                    break;
            }

            // offsetRate is the input's share of the old figure. For example, a market value input
            // of 300,000 against a current market value of 1,000,000 gives 0.3.
            double offsetRate = adjustPositionParams.AdjustIntentOffset/lastValue;

            switch (adjustPositionParams.AdjustToIntent)
            {
                case AdjustIntent.Capital:
                    result = MarginSumTotal*offsetRate;
                    break;
                case AdjustIntent.Lever:
                    result = NetLeverSumTotal*offsetRate;
                    break;
                case AdjustIntent.MarketValue:
                    result = TotalMarketValueSumTotal*offsetRate;
                    break;
                case AdjustIntent.Risk:
                    result = RiskSumTotal*offsetRate;
                    break;
                case AdjustIntent.NetPosition:
                    result = NetPositionSumTotal*offsetRate;
                    break;
            }

            //由杠杆或净仓转换为资金、市值、风险度时，负值以0为准
            if (adjustPositionParams.LastAdjustToIntent == AdjustIntent.Lever
                || adjustPositionParams.LastAdjustToIntent == AdjustIntent.NetPosition)
            {
                if (adjustPositionParams.AdjustToIntent == AdjustIntent.Capital
                    || adjustPositionParams.AdjustToIntent == AdjustIntent.MarketValue
                    || adjustPositionParams.AdjustToIntent == AdjustIntent.Risk)
                {
                    if (result < 0)
                    {
                        result = 0;
                    }
                }
            }

            //超出的范围以0为准
            long maxValue = Int32.MaxValue; //2147483647
            // Same cap as in the account-wide version: any result above 214748364700000 is
            // replaced by 0.
            maxValue = maxValue*100000; //风险度最大支持2147483647/100000
            if (result > maxValue)
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// 净仓、杠杆加仓或者减仓
        /// </summary>
        /// <param name="psList"></param>
        /// <param name="adjustPositionParams"></param>
        /// <param name="fRatio"></param>
        /// <param name="selectedTradeAccounts"></param>
        /// <param name="currentCodeId"></param>
        /// <returns></returns>
        public static List<PlaceOrder> PositionsToOrdersForAdjustTo(List<PositionSizeEntity> psList,
            AdjustPositionPara adjustPositionParams, float fRatio, IList<NativeTradeAccountID> selectedTradeAccounts, NativeCodeID currentCodeId)
        {
            // For each selected account, splits its positions in the contract into long and short
            // entries and derives a target in lots. It then decides which side is closed, with
            // ratio -1, and which side takes any remaining lots, with ratio 1. Every quantity is
            // overwritten after AdjustPositionClr builds the orders.
            var adjustOrderList = new List<PlaceOrder>();

            // Only net position and lever targets are handled; every other intent returns an empty
            // list.
            if (adjustPositionParams.AdjustToIntent != AdjustIntent.NetPosition &&
              adjustPositionParams.AdjustToIntent != AdjustIntent.Lever)
            {
                return adjustOrderList;
            }
            AdjustParam adjustParam = null;
            var longParams = new List<AdjustParam>();
            var shortParams = new List<AdjustParam>();
            var adjustBuyOrderList = new List<PlaceOrder>();
            var adjustSellOrderList = new List<PlaceOrder>();
            // These lists are reused for every account and cleared at the top of each pass, so
            // results from one account never carry over to the next.
            var tempPsList = new List<PositionSizeEntity>();
            if (psList == null || psList.Count <= 0 ||
                selectedTradeAccounts == null || selectedTradeAccounts.Count <= 0)
            {
                return adjustOrderList;
            }

            bool isRoundToPrice = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding;
            bool isMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;
            foreach (NativeTradeAccountID tradeAccount in selectedTradeAccounts)
            {
                tempPsList.Clear();
                longParams.Clear();
                shortParams.Clear();
                foreach (PositionSizeEntity ps in psList)
                {
                    if (ps.TradeId.Equals(tradeAccount.tradeId))
                    {
                        var psCodeId = ps.CodeID;
                        if (psCodeId.Equals(currentCodeId))
                        {
                            // Only entities with a non-zero side enter tempPsList. All decisions
                            // below read tempPsList[0], the first such entity.
                            if (ps.LongTotal > 0 || ps.ShortTotal > 0)
                            {
                                tempPsList.Add(ps);
                            }
                            PositionSizeRecord info = ps.GetPositionSizeInfo();
                            if (info.Long.total > 0)
                            {

                                adjustParam = new AdjustParam
                                {
                                    tradeAccId = info.tradeAcc,
                                    codeId = ps.CodeID,
                                    direct = Direct.Buy,
                                    postionSize = info.Long.total
                                };

                                longParams.Add(adjustParam);
                            }
                            if (info.Short.total > 0)
                            {
                                adjustParam = new AdjustParam
                                {
                                    tradeAccId = info.tradeAcc,
                                    codeId = ps.CodeID,
                                    direct = Direct.Sell,
                                    postionSize = info.Short.total
                                };
                                shortParams.Add(adjustParam);
                            }
                        }
                    }
                }

                if (tempPsList != null && tempPsList.Count > 0)
                {
                    if (!(tempPsList[0].LongTotal == 0 && tempPsList[0].ShortTotal == 0))
                    {
                        adjustBuyOrderList = new List<PlaceOrder>();
                        adjustSellOrderList = new List<PlaceOrder>();
                        List<AdjustParam> buyAdjustParams = new List<AdjustParam>();
                        List<AdjustParam> sellAdjustParams = new List<AdjustParam>();
                        Int64 adjustBuyQty = 0;
                        Int64 adjustSellQty = 0;
                        bool isCrossSell = false;
                        bool neetAdjustSell = false;
                        double targetNum = 1;
                        // Net-position target on a book whose NetPosition is 0 while it still
                        // holds longs. The target is the input times the account multiple: with a
                        // multiple of 2, an input of 3 gives 6.
                        if (tempPsList[0].LongTotal != 0 && tempPsList[0].NetPosition == 0
                            && adjustPositionParams.AdjustToIntent == AdjustIntent.NetPosition)
                        {
                            //净仓
                            targetNum = (adjustPositionParams.AdjustIntentOffset) *
                                        DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccount);
                            // The target crosses when it lies beyond ±LongTotal. In that case one
                            // side is closed in full and the rest goes to the other side.
                            if ((targetNum > tempPsList[0].LongTotal) || (targetNum < (-1 * tempPsList[0].LongTotal)))
                            {
                                isCrossSell = true;
                            }
                            // A zero target closes both sides in full for this account and skips
                            // the sizing below.
                            if (CyvaNix.Common.ClientUtils.EqualsZero(targetNum))
                            {
                                buyAdjustParams = shortParams;
                                foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                                {
                                    adjustOrderList.Add(po);
                                }
                                buyAdjustParams = longParams;
                                foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                                {
                                    adjustOrderList.Add(po);
                                }

                                continue;
                            }

                            // A positive target closes shorts, so short entries give the buy-side
                            // orders. A negative target closes longs. Zero was already handled
                            // above.
                            if (targetNum > 0)
                            {
                                buyAdjustParams = shortParams;
                                sellAdjustParams = longParams;
                            }
                            else if (targetNum < 0)
                            {
                                sellAdjustParams = shortParams;
                                buyAdjustParams = longParams;
                            }

                            // With LongTotal 10, ShortTotal 10 and NetPosition 0, a target of 4
                            // closes 4 shorts (|4 − 0|). A target of 15 crosses, so this order
                            // becomes LongTotal, 10 lots.
                            foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                            {
                                if (isCrossSell || (targetNum == tempPsList[0].LongTotal) || (targetNum == (-1 * tempPsList[0].ShortTotal)))
                                {
                                    po.quantity = tempPsList[0].LongTotal;
                                }
                                else
                                {
                                    po.quantity = (long)Math.Abs(Math.Round(targetNum) - tempPsList[0].NetPosition);
                                }
                                adjustOrderList.Add(po);
                            }

                            if (isCrossSell)
                            {
                                // On a cross the remainder goes to the other side with ratio "1".
                                // Target 15 minus LongTotal 10 gives 5 lots.
                                foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(sellAdjustParams, (1).ToString(), isRoundToPrice, isMinOne))
                                {
                                    po.quantity = (long)Math.Abs(Math.Round(targetNum)) - tempPsList[0].LongTotal;
                                    adjustOrderList.Add(po);
                                }
                            }
                        }
                        else
                        {
                            double targetNumTemp = 0;
                            // For a lever target, or a net-position target on a book whose net is
                            // not zero, a zero input closes both sides in full.
                            if (CyvaNix.Common.ClientUtils.EqualsZero(adjustPositionParams.AdjustIntentOffset))
                            {
                                buyAdjustParams = shortParams;
                                foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                                {
                                    adjustOrderList.Add(po);
                                }
                                buyAdjustParams = longParams;
                                foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                                {
                                    adjustOrderList.Add(po);
                                }

                                continue;
                            }
                            else
                            {
                                // Without contract property data there is no lot value to size a lever
                                // target, so this account gets no orders.
                                if (adjustPositionParams.AdjustToIntent == AdjustIntent.Lever && DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(tempPsList[0].CodeID.id) == null)
                                {
                                    continue;
                                }
                                // targetNumTemp is the raw target in lots: the input for net
                                // position, or the lever converted by
                                // GetIntentNumForAdjustToLever.
                                targetNumTemp = GetIntentNumForAdjustToLever(tempPsList[0], adjustPositionParams);
                                // Set when the target points to a side the account does not hold,
                                // for example a positive target with no long entries. Extra open
                                // orders are then added further down.
                                if ((longParams.Count == 0 && targetNumTemp > 0)
                                    || (shortParams.Count == 0 && targetNumTemp < 0))
                                {
                                    neetAdjustSell = true;
                                }
                                else
                                {
                                    neetAdjustSell = false;
                                }
                                //杠杆保留整数
                                if (adjustPositionParams.AdjustToIntent == AdjustIntent.Risk
                                    || adjustPositionParams.AdjustToIntent == AdjustIntent.Lever)
                                {
                                    // Risk can never reach this point because of the intent check
                                    // at the top, so only lever is rounded here without the
                                    // account multiple. Net position is multiplied first: 2.4 × 2
                                    // = 4.8 rounds to 5.
                                    targetNum = (int)Math.Round(targetNumTemp);
                                }
                                else
                                {
                                    targetNum = (int)Math.Round(targetNumTemp * DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccount));
                                }
                            }

                            // Book with NetPosition 0: the rules are the same as the net-position
                            // case above, except that a zero target gives no orders for this
                            // account.
                            if (tempPsList[0].NetPosition == 0)
                            {
                                if (targetNum > 0)
                                {
                                    buyAdjustParams = shortParams;
                                    sellAdjustParams = longParams;
                                }
                                else if (targetNum < 0)
                                {
                                    sellAdjustParams = shortParams;
                                    buyAdjustParams = longParams;
                                }
                                else
                                {
                                    // A zero target on a flat net book needs no order for this
                                    // account.
                                    continue;
                                }
                                foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                                {
                                    // If the target is larger than LongTotal, the whole short side
                                    // (ShortTotal) is closed. Otherwise the order takes the
                                    // rounded target size.
                                    if (Math.Abs(targetNum) > tempPsList[0].LongTotal)
                                    {
                                        po.quantity = tempPsList[0].ShortTotal;
                                    }
                                    else
                                    {
                                        po.quantity = (long)Math.Abs(Math.Round(targetNum));
                                    }
                                    adjustOrderList.Add(po);
                                }
                                // A target above LongTotal or below −ShortTotal crosses, and the
                                // other side gets |target| − LongTotal lots.
                                if ((targetNum > tempPsList[0].LongTotal) || (targetNum < (-1 * tempPsList[0].ShortTotal)))
                                {
                                    foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(sellAdjustParams, (1).ToString(), isRoundToPrice, isMinOne))
                                    {
                                        po.quantity = (long)Math.Abs(Math.Round(targetNum)) - tempPsList[0].LongTotal;
                                        adjustOrderList.Add(po);
                                    }
                                }
                            } //多仓或者空仓
                            else if (tempPsList[0].NetPosition > 0)
                            {
                                // Positive NetPosition. With LongTotal 10, ShortTotal 2 and
                                // NetPosition 8, a target of 12 crosses because it is above 10.
                                if ((targetNum > tempPsList[0].LongTotal) || (targetNum < (-1 * tempPsList[0].ShortTotal)))
                                {
                                    isCrossSell = true;
                                }

                                // A target above the net closes shorts: adjustSellQty becomes
                                // ShortTotal, the size used on a cross, and adjustBuyQty becomes
                                // LongTotal, which is subtracted from the remainder. A target
                                // equal to the net needs no order.
                                if (targetNum > tempPsList[0].NetPosition)
                                {
                                    buyAdjustParams = shortParams;
                                    sellAdjustParams = longParams;
                                    adjustSellQty = tempPsList[0].ShortTotal;
                                    adjustBuyQty = tempPsList[0].LongTotal;
                                }
                                else if (targetNum < tempPsList[0].NetPosition)
                                {
                                    sellAdjustParams = shortParams;
                                    buyAdjustParams = longParams;
                                    adjustSellQty = tempPsList[0].LongTotal;
                                    adjustBuyQty = tempPsList[0].ShortTotal;
                                }
                                else
                                    continue;
                                // Without a cross, the order is |target − net|: a target of 9
                                // against a net of 8 gives 1. On a cross, or when the target
                                // equals LongTotal or −ShortTotal, it is adjustSellQty.
                                foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                                {
                                    if (isCrossSell || (targetNum == tempPsList[0].LongTotal) || (targetNum == (-1 * tempPsList[0].ShortTotal)))
                                    {
                                        po.quantity = adjustSellQty;
                                    }
                                    else
                                    {
                                        po.quantity = (long)Math.Abs(Math.Round(targetNum) - tempPsList[0].NetPosition);
                                    }
                                    adjustOrderList.Add(po);
                                }

                                if (isCrossSell)
                                {
                                    foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(sellAdjustParams, (1).ToString(), isRoundToPrice, isMinOne))
                                    {
                                        // Continuing the example above, target 12 closes 2 shorts
                                        // first, then 12 − 10 = 2 lots go to the long side.
                                        po.quantity = (long)Math.Abs(Math.Round(targetNum)) - adjustBuyQty;
                                        adjustOrderList.Add(po);
                                    }
                                }
                                // When the account holds nothing on the target's side, extra
                                // orders are built from the close-side entries. They are marked as
                                // Open and sized by the unscaled rounded target, not by targetNum.
                                if (neetAdjustSell)
                                {
                                    foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                                    {
                                        po.quantity = (long)Math.Abs(Math.Round(targetNumTemp));
                                        po.detail.psType = PositionType.Open;
                                        adjustOrderList.Add(po);
                                    }
                                }
                            }
                            else
                            {
                                //空仓（负数）
                                if ((targetNum > tempPsList[0].LongTotal) || (targetNum < (-1 * tempPsList[0].ShortTotal)))
                                {
                                    // Mirror of the positive case for a negative NetPosition. With
                                    // LongTotal 2, ShortTotal 10 and NetPosition −8, a target of
                                    // −12 crosses: the 2 longs are closed, then 12 − 10 = 2 lots
                                    // go to the short side.
                                    isCrossSell = true;
                                }

                                if (targetNum > tempPsList[0].NetPosition)
                                {
                                    buyAdjustParams = shortParams;
                                    sellAdjustParams = longParams;
                                    adjustSellQty = tempPsList[0].ShortTotal;
                                    adjustBuyQty = tempPsList[0].LongTotal;
                                }
                                else if (targetNum < tempPsList[0].NetPosition)
                                {
                                    sellAdjustParams = shortParams;
                                    buyAdjustParams = longParams;
                                    adjustSellQty = tempPsList[0].LongTotal;
                                    adjustBuyQty = tempPsList[0].ShortTotal;
                                }
                                else
                                    continue;
                                // Without a cross, the order is |target − net|: a target of −9
                                // against −8 gives 1.
                                foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                                {
                                    if (isCrossSell || (targetNum == tempPsList[0].LongTotal) || (targetNum == (-1 * tempPsList[0].ShortTotal)))
                                    {
                                        po.quantity = adjustSellQty;
                                    }
                                    else
                                    {
                                        po.quantity = (long)Math.Abs(Math.Round(targetNum) - tempPsList[0].NetPosition);
                                    }
                                    adjustOrderList.Add(po);
                                }
                                if (isCrossSell)
                                {
                                    foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(sellAdjustParams, (1).ToString(), isRoundToPrice, isMinOne))
                                    {
                                        po.quantity = (long)Math.Abs(Math.Round(targetNum)) - adjustBuyQty;
                                        adjustOrderList.Add(po);
                                    }
                                }
                                if (neetAdjustSell)
                                {
                                    foreach (PlaceOrder po in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(buyAdjustParams, (-1).ToString(), isRoundToPrice, isMinOne))
                                    {
                                        po.quantity = (long)Math.Abs(Math.Round(targetNumTemp));
                                        po.detail.psType = PositionType.Open;
                                        adjustOrderList.Add(po);
                                    }
                                }

                            }
                        }
                    }
                }
            }

            // Each order from every account gets its own GUID flag before the list is returned.
            foreach (PlaceOrder temp in adjustOrderList)
            {
                temp.clientOrderFlag = Guid.NewGuid().ToString();
            }
            return adjustOrderList;
        }

        #endregion

        #region 调仓3-5行情处理接口:根据用户指定方式传入行情数据，各模块内部使用该接口时进行转换

        /// <summary>
        /// 根据最小变动价进行round处理
        /// </summary>
        /// <param name="price"></param>
        /// <param name="TickEntity"></param>
        /// <returns></returns>
        public static double RoundToMinMovePrice(double price, TickDeepLevelEntity TickEntity)
        {
            //最小变动价
            double atomPrice = TickEntity.GetContractProperty().PriceTick;

            // A price or tick size below ClientUtils.MIN_DOUBLE is returned unchanged, so a
            // missing tick size never causes a division.
            if (price < CyvaNix.Common.ClientUtils.MIN_DOUBLE || atomPrice < CyvaNix.Common.ClientUtils.MIN_DOUBLE)
                return price;

            // The price grid starts at the open price, not at zero. With open 100.03, tick 0.05
            // and price 100.11, the offset is 0.08 / 0.05 = 1.6, which rounds to 2 and gives
            // 100.13.
            int tempNum = (int)Math.Round((price - TickEntity.Open) / atomPrice);
            price = TickEntity.Open + tempNum * atomPrice;

            return price;
        }

        #endregion

        #region 委托计算

        /// <summary>
        /// Merges changed positions into the shown list in place. A match is removed or updated,
        /// depending on isRemove. In update mode an entry with no match is inserted at the front.
        /// </summary>
        public static void RefreshPositionData(IList<PositionSizeEntity> positionSizeList, List<PositionSizeEntity> newPseList, bool isRemove)
        {
            // Matches entries by comparing their position info with Equals. A null target list
            // does nothing.
            bool hasFound = false;
            if (positionSizeList == null)
                return;
            foreach (PositionSizeEntity newpse in newPseList)
            {
                hasFound = false;
                for (var i = 0; i < positionSizeList.Count; i++)
                {
                    if (positionSizeList[i].GetPositionSizeInfo().Equals(newpse.GetPositionSizeInfo()))
                    {
                        if (isRemove)
                        {
                            // The loop breaks right after the removal, so the index shift does not
                            // skip anything.
                            positionSizeList.Remove(positionSizeList[i]);
                        }
                        else//update
                        {
                            // Updates the existing object instead of replacing it, so anything
                            // that holds a reference to that entry sees the new values.
                            positionSizeList[i].SetPositionSizeInfo(newpse.GetPositionSizeInfo());
                        }
                        hasFound = true;
                        break;
                    }
                }
                if (!hasFound && !isRemove)
                {
                    // Each unmatched entry goes to the front, so several new entries end up in
                    // reverse order compared with newPseList.
                    positionSizeList.Insert(0, newpse);
                }
            }

        }

        /// <summary>
        /// For each ticked row, sums the quantities of the orders with the same account and
        /// contract. Direct is taken from the last matching order. A ticked row with no matching
        /// order gets 0, and unticked rows are left as they are.
        /// </summary>
        public static void SetTradeAccPositionQuantity(IEnumerable<TradeAccPositionEntity> tradeAccPostionList,
           IEnumerable<PlaceOrderEntity> poList)
        {
            long tempQty = 0;
            foreach (TradeAccPositionEntity tradeAccPostion in tradeAccPostionList)
            {
                if (tradeAccPostion.IsChecked)
                {
                    tempQty = 0;
                    foreach (PlaceOrderEntity po in poList)
                    {
                        if (tradeAccPostion.TradeAcc.Equals(po.PO.tradeAcc))
                        {
                            if (tradeAccPostion.CodeId.Equals(po.CodeId))
                            {
                                tempQty = tempQty + po.Quantity;
                                tradeAccPostion.Direct = po.Direct;
                            }
                        }
                    }

                    tradeAccPostion.Quantity = tempQty;
                }
            }
        }

        /// <summary>
        /// Sets the same contract on every row, then refreshes the position fields with the
        /// two-argument overload.
        /// </summary>
        public static void SetTradeAccPosition(IEnumerable<TradeAccPositionEntity> tradeAccPostionList,
            NativeCodeID codeId, IEnumerable<PositionSizeEntity> pseList)
        {
            foreach (TradeAccPositionEntity tradeAccPostion in tradeAccPostionList)
            {
                tradeAccPostion.CodeId = codeId;
            }

            SetTradeAccPosition(tradeAccPostionList, pseList);
        }

        /// <summary>
        ///  更新所有交易账户的还券可用数量和已还资金
        /// </summary>
        /// <param name="tradeAccPostionList"></param>
        public static void SetFundsAndQuantity(IEnumerable<TradeAccPositionEntity> tradeAccPostionList)
        {
            // Reads credit information for all rows in one batch call. Rows whose account is
            // missing from the result keep their old values.
            if (tradeAccPostionList == null)
            {
                return;
            }
            List<NativeTradeAccountID> tradeAccIdList = tradeAccPostionList.Select(it => it.TradeAcc).ToList();
            var creditInfoDic = DataManager.Instance.DataCenter.CreditInfoData.ReadCreditInfoList(tradeAccIdList);
            foreach (var tradeAccPostion in tradeAccPostionList)
            {
                if (creditInfoDic.ContainsKey(tradeAccPostion.TradeAcc))
                {
                    var creditInfoEntity = creditInfoDic[tradeAccPostion.TradeAcc];
                    // The returned funds come from the account's long debt balance in the credit
                    // record.
                    tradeAccPostion.ReturnedFunds = creditInfoEntity.LongDebtBalance;

                    //根据文档,当已还数量小于可还数量时，可还数量最大为已还数量，当已还数量大于等于可还数量时，可还数量为可还数量。
                    //所以有如下赋值代码
                    tradeAccPostion.NeedReturnQuantity = Math.Min(tradeAccPostion.ReturnedQuantity, tradeAccPostion.KeHuanQuantity);
                }
            }
        }

        /// <summary>
        /// 股票合约加载可买证券
        /// </summary>
        public static void SetStockTradeAccPosition(IEnumerable<TradeAccPositionEntity> tradeAccPostionList, IEnumerable<PositionSizeEntity> pseList)
        {
            // With no positions given, only available funds are refreshed, and a missing capital
            // entity gives 0. Otherwise a row with no capital entity or no market data is skipped
            // without changes.
            if (tradeAccPostionList == null)
            {
                return;
            }
            if (pseList == null)
            {
                foreach (TradeAccPositionEntity tradeAccPostion in tradeAccPostionList)
                {
                    var tradeAccEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccPostion.TradeAcc);
                    tradeAccPostion.AvailbaleTrade = tradeAccEntity == null ? 0 : tradeAccEntity.AvailbaleTrade;
                }
                return;
            }
            foreach (TradeAccPositionEntity tradeAccPostion in tradeAccPostionList)
            {
                var tradeAccEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccPostion.TradeAcc);
                if (tradeAccEntity == null)
                {
                    continue;
                }
                var codeEntity = tradeAccPostion.CodeId.GetTickDeepLevelEntity();
                if (codeEntity == null)
                {
                    continue;
                }

                tradeAccPostion.AvailbaleTrade = tradeAccEntity.AvailbaleTrade;
                var psEntity = pseList.Where(it => it.CodeID.Equals(tradeAccPostion.CodeId))
                    .Where(it => it.GetPositionSizeInfo().tradeAcc.Equals(tradeAccPostion.TradeAcc))
                    .FirstOrDefault();
                // When there is no position for this account and contract, the quantity fields
                // keep their previous values.
                if (psEntity != null)
                {
                    var psInfo = psEntity.GetPositionSizeInfo();
                    tradeAccPostion.KeHuanQuantity = psEntity.SalableLots;
                    tradeAccPostion.SecuritiesQuantity = psInfo.Long.total;
                    tradeAccPostion.SellQuantity = psInfo.Long.availablePosition;
                    tradeAccPostion.ReturnedQuantity = psEntity.ShortTotal;
                }

                double lastPrice = codeEntity.Last;
                double units = codeEntity.GetContractProperty() == null ? 0 : codeEntity.GetContractProperty().NContractUnit;
                double point = codeEntity.GetContractProperty() == null ? 0 : codeEntity.GetContractProperty().FBigPointValue;

                // Buyable quantity is counted in whole lots of 100 shares. With 100,000 available,
                // last price 12.5, unit 1 and point value 1, the result is 100,000 / 1,250 = 80,
                // times 100 = 8,000.
                tradeAccPostion.BuyQuantity = (long)(tradeAccEntity.AvailbaleTrade / (lastPrice * units * point * 100)) * 100;
            }
        }

        /// <summary>
        /// 更新买证券（不能委托的场景单独刷新该数量）
        /// </summary>        
        public static void UpdateTradeAccPositionEntity(IEnumerable<TradeAccPositionEntity> tradeAccPostionList, TickDeepLevelEntity tickEntity)
        {
            // Same buyable-quantity formula as SetStockTradeAccPosition, using the AvailbaleTrade
            // already stored on each row and the given tick. No tick means no change.
            if (tickEntity == null)
            {
                return;
            }

            foreach (TradeAccPositionEntity tradeAccPostion in tradeAccPostionList)
            {
                var refProp = tickEntity.GetContractProperty();
                int unit = 0;
                double point = 0;
                if (refProp != null)
                {
                    unit = refProp.NContractUnit;
                    point = refProp.FBigPointValue;
                }
                tradeAccPostion.BuyQuantity = (long)(tradeAccPostion.AvailbaleTrade / (tickEntity.Last * unit * point * 100)) * 100;
            }
        }

        /// <summary>
        /// Each row is reset to zero and then filled from the first position that matches its
        /// account and contract. A row with no match therefore shows zeros instead of stale
        /// figures.
        /// </summary>
        public static void SetTradeAccPosition(IEnumerable<TradeAccPositionEntity> tradeAccPostionList,
            IEnumerable<PositionSizeEntity> pseList)
        {
            if (pseList == null)
            {
                return;
            }
            foreach (TradeAccPositionEntity tradeAccPostion in tradeAccPostionList)
            {
                tradeAccPostion.NetMarketValue = 0;
                tradeAccPostion.NetLever = 0;
                tradeAccPostion.NetPosition = 0;
                tradeAccPostion.LongTotal = 0;
                tradeAccPostion.ShortTotal = 0;
                tradeAccPostion.TodayProfit = 0;
                tradeAccPostion.LongAvailablePosition = 0;
                tradeAccPostion.ShortAvailablePosition = 0;
                tradeAccPostion.LongTodayPosition = 0;
                tradeAccPostion.ShortTodayPosition = 0;

                var ps = pseList.Where(it => it.CodeID.Equals(tradeAccPostion.CodeId))
                    .Where(it => it.GetPositionSizeInfo().tradeAcc.Equals(tradeAccPostion.TradeAcc)).FirstOrDefault();

                if (ps != null)
                {
                    tradeAccPostion.NetMarketValue = ps.NetMarketValue;
                    tradeAccPostion.NetLever = ps.NetLever;
                    tradeAccPostion.NetPosition = ps.NetPosition;
                    tradeAccPostion.LongTotal = ps.LongTotal;
                    tradeAccPostion.ShortTotal = ps.ShortTotal;
                    tradeAccPostion.TodayProfit = ps.TodayProfit;
                    tradeAccPostion.LongAvailablePosition = ps.LongAvailablePosition;
                    tradeAccPostion.ShortAvailablePosition = ps.ShortAvailablePosition;
                    tradeAccPostion.LongTodayPosition = ps.LongTodayPosition;
                    tradeAccPostion.ShortTodayPosition = ps.ShortTodayPosition;
                }
                var tradeAccEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccPostion.TradeAcc);
                tradeAccPostion.AvailbaleTrade = tradeAccEntity == null ? 0 : tradeAccEntity.AvailbaleTrade;
                int maxOpen = CalcMaxOpen(tradeAccPostion.TradeAcc, tradeAccPostion.CodeId, tradeAccEntity);
                // A negative result from CalcMaxOpen is shown as 0.
                tradeAccPostion.MaxOpen = maxOpen > 0 ? maxOpen : 0;
            }
        }

        /// <summary>
        /// 计算最大可开
        /// </summary>
        /// <returns></returns>
        public static int CalcMaxOpen(NativeTradeAccountID tradeAcc, NativeCodeID codeId, CapitalEntity capitalEntity = null)
        {
            // Maximum lots that can be opened. For futures: available funds / (last × unit × point
            // value × margin rate) / 1.01, floored. With 500,000 available, price 4000, point
            // value 300 and rate 0.12, that is 3.47 / 1.01, floored to 3. Other products omit
            // point value and margin rate.
            var tickEntity = codeId.GetTickDeepLevelEntity();
            if (tickEntity == null)
            {
                return 0;
            }
            // A capital entity passed in by the caller is used as it is; only when none is passed
            // is it looked up.
            if (capitalEntity == null)//传入为了性能考虑可以避免每次都去取cpital
            {
                capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAcc);
            }
            if (capitalEntity == null)
            {
                return 0;
            }

            //默认下单系数
            double coefficient = 1.01;

            var contractProperty = tickEntity.GetContractProperty();
            //部分合约没有合约属性，会导致报异常
            if (contractProperty == null || contractProperty.IsTB000 || contractProperty.IsTB888)
            {
                return 0;
            }
            // For futures the margin rate comes from the account's margin query. When the query
            // fails, the category's default percent divided by 100 is used instead.
            if (codeId.category == NativeCategory.CategoryFutures)
            {
                double rate = 0;
                NativeMarginRate entity;
                if (DataManager.Instance.TradeCenterClr.GetQryMargin(tradeAcc, codeId, out entity).Succcess && entity != null)
                {
                    // Only a ratio-based margin model can be sized by this formula; any other
                    // model gives 0.
                    if (entity.detail.modelType != FeeModelType.Ratio)
                    {
                        return 0;
                    }
                    // The higher of the long and short rates is used, so the result also fits the
                    // side with the larger margin.
                    rate = Math.Max(entity.detail.longMargin, entity.detail.shortMargin);
                }
                else
                {
                    //使用系统默认码表中配置
                    rate = GoodsTradeSetting(codeId).CurrentPercent / (float)100;
                }
                return (int)Math.Floor(capitalEntity.AvailbaleTrade / (tickEntity.Last * contractProperty.NContractUnit
                     * contractProperty.FBigPointValue * rate) / coefficient);
            }

            return (int)Math.Floor(capitalEntity.AvailbaleTrade / (tickEntity.Last * contractProperty.NContractUnit) / coefficient);
        }

        #endregion

        /// <summary>
        /// 获取自定义分类交易设置
        /// </summary>        
        /// <returns></returns>
        public static GoodsTradeSetting GoodsTradeSetting(NativeCodeID codeId)
        {
            // Finds the contract's custom category and returns that category's default trade
            // setting, or the system-wide default when the category has none.
            NativeCategoryID categoryId = new NativeCategoryID();
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(new ZenleTec.Services.Model.GoodsProperty.GoodsKey(codeId), ref categoryId);
            CategoryTradeSetting tradeSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryId);
            if (tradeSetting != null)
            {
                return tradeSetting.DefaultTradeSetting;
            }
            else
            {
                return SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting;
            }
        }

        #region 批量下单

        /// <summary>
        /// Builds one order per account. Each order gets orderDetail as its detail, is sized by
        /// ComputePlaceOrderByRule, optionally scaled by the account multiple, and finally rounded
        /// by RegularLots. With isMinOne, a computed size under 1, including 0, becomes 1 lot.
        /// </summary>
        public static List<PlaceOrder> MultiOrderCal(List<NativeTradeAccountID> tradeAccountList,
            PlaceOrderData orderDetail, PlaceOrderRule qtyControl, bool useMultiple, bool isMinOne = true)
        {
            //批量下单
            var multiOrders = new List<PlaceOrder>();
            #region

            foreach (NativeTradeAccountID item in tradeAccountList)
            {
                var order = new PlaceOrder();
                order.tradeAcc = item;
                order.detail = orderDetail;
                double lots = ComputePlaceOrderByRule(order, qtyControl);

                //按交易账号倍数
                if (useMultiple)
                {
                    lots = MultipleProc(qtyControl.type, lots, order.tradeAcc);
                }
                order.quantity = RegularLots(lots, isMinOne);
                multiOrders.Add(order);
            }

            #endregion

            return multiOrders;
        }

        /// <summary>
        /// 批量下单：计算用户输入
        /// </summary>
        /// <param name="placeOrder"></param>
        /// <param name="rule"></param>
        private static double ComputePlaceOrderByRule(PlaceOrder placeOrder, PlaceOrderRule rule)
        {
            double lots = 0;
            // The client flag joins user id, trade id and the current tick count.
            placeOrder.clientOrderFlag =
                placeOrder.tradeAcc.userId.id + placeOrder.tradeAcc.tradeId + GetUniqueID(); //委托流水

            var codeId = placeOrder.detail.codeId;
            var property = codeId.GetContractPropertyEntity();
            // Without contract properties or market data the size is 0, which RegularLots turns
            // into 1 lot when isMinOne is on.
            if(property == null)
            {
                return 0;
            }
            TickDeepLevelEntity tickEntity = codeId.GetTickDeepLevelEntity();
            if(tickEntity == null)
            {
                return 0;
            }

            // A user-defined volume is taken as lots without any conversion.
            if (rule.type == ETraderVolumeRule.UserDefVolume)
            {
                lots = rule.value;
            }
            else if (rule.type == ETraderVolumeRule.UserDefVolume)
            {
                lots = rule.value;
            }
            else
            {
                //配重以账户基准资金为基础下单
                double benchmarkBalance = GetBenchmarkBalance(placeOrder.tradeAcc);
                double benchmarkPrice = GetBenchmarkPrice(property);
                // unitMargin is the value of one lot per unit of price: point value × contract
                // unit.
                double unitMargin = property.FBigPointValue * property.NContractUnit;

                switch (rule.type)
                {
                    case ETraderVolumeRule.FixedAmount:
                        // A share of the balance, sized by margin. With a balance of 1,000,000,
                        // value 0.1, price 4000, point value 300 and margin rate 0.1, the result
                        // is 100,000 / 120,000 = 0.83 lots.
                        lots = (benchmarkBalance * rule.value) / (benchmarkPrice * unitMargin * property.FMarginRate);
                        break;

                    case ETraderVolumeRule.MarketValue:
                        lots = (rule.value) / (benchmarkPrice * unitMargin * property.FMarginRate);
                        break;

                    case ETraderVolumeRule.Lever:
                        // A lever target divided by one lot's notional value, with no balance
                        // involved.
                        lots = (rule.value) / (benchmarkPrice * unitMargin);
                        break;

                    case ETraderVolumeRule.AvailableFunds:
                        //不乘以保证金率
                        double _compareData = 0;

                        // Available funds come from the account's capital entity. Without one, the
                        // size is 0.
                        CapitalEntity capital = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(placeOrder.tradeAcc);
                        if (capital != null)
                        {
                            _compareData = capital.AvailbaleTrade;
                        }
                        // rule.value is a percent of available funds and is not divided by the
                        // margin rate. With 200,000 available, 50%, price 10, unit 1 and point
                        // value 1, the result is 10,000.
                        lots = (_compareData * rule.value * 0.01) / (benchmarkPrice * unitMargin);
                        int baseShare = 1;
                        if (placeOrder.detail.direct == Direct.Buy && property.CodeID.category == NativeCategory.CategoryStocks)
                        {
                            //取回1手的股数
                            lots = RoundQuantity(lots, property.NativeCodeProperty.baseShares,
                              property.NativeCodeProperty.incrementalShares);
                            // baseShare is 1, so this step only truncates. The board-lot rounding
                            // was already done by RoundQuantity.
                            lots = (int)(lots / baseShare) * baseShare;

                        }
                        break;
                    case ETraderVolumeRule.UserDefRatio:
                        // Like FixedAmount but without the margin rate: value × balance / one
                        // lot's notional value.
                        lots = (rule.value * benchmarkBalance) / (benchmarkPrice * unitMargin);
                        break;
                }
            }

            // A zero price or lot value gives infinity or NaN, and negative sizes are also set to
            // 0 here, so only finite values of zero or more leave this method.
            lots = (double.IsNaN(lots) || double.IsInfinity(lots) || lots < 0) ? 0 : lots;

            return lots;
        }

        /// <summary>
        /// 股票自动回算的股数转换
        /// </summary>
        /// <param name="qty"></param>
        /// <param name="baseShares"></param>
        /// <param name="incrementalShares"></param>
        /// <returns></returns>
        public static int RoundQuantity(double qty, int baseShares, int incrementalShares)
        {
            // Truncates to whole shares, then keeps the base shares plus whole increments. With
            // base 100 and increment 100, 1250.7 becomes 1250, then 1150 above the base, then
            // 1100, so the result is 1200. Anything under the base gives 0.
            int qtyInt = (int)qty;
            // 不足起点股数
            if (qtyInt < baseShares)
                return 0;

            // 去掉起点股数
            qtyInt = qtyInt - baseShares;

            //增量股数为0时按1处理,避免除零错误
            if (incrementalShares == 0)
                incrementalShares = 1;

            //取整数手股，剩余股数丢弃    
            qtyInt = qtyInt / incrementalShares * incrementalShares;

            //股数加上起点股数
            return baseShares + qtyInt;
        }


        /// <summary>
        /// 股票自动回算的股数是否合法
        /// </summary>
        /// <param name="qty"></param>
        /// <param name="baseShares"></param>
        /// <param name="incrementalShares"></param>
        /// <returns></returns>
        public static bool IsRoundQuantity(double qty, int baseShares, int incrementalShares)
        {
            // Same steps as RoundQuantity, but checks whether qty already sits on the grid.
            int qtyInt = (int)qty;
            // 不足起点股数
            if (qtyInt < baseShares)
                return false;

            // 去掉起点股数
            qtyInt = qtyInt - baseShares;

            //增量股数为0时按1处理,避免除零错误
            if (incrementalShares == 0)
                incrementalShares = 1;

            //取整数手股，剩余股数丢弃    
            qtyInt = qtyInt / incrementalShares * incrementalShares;

            // The fractional part is compared too, so with base 100 and increment 100, 1200 passes
            // while 1250 and 1200.5 fail.
            if (CyvaNix.Common.NormalCommon.IsZero(qty - (baseShares + qtyInt), 0.000001))
                return true;
            else
                return false;

        }


        /// <summary>
        /// 下单时是否1手委托调整
        /// </summary>
        public static int RegularLots(double lots, bool isMinOne = true)
        {
            // Any size under 1, including 0 and negative sizes, becomes 1 lot when isMinOne is on.
            if (lots < 1 && isMinOne)
            {
                return 1;
            }
            else if (SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding)
            {                
                // Rounding mode rounds halves away from zero, so 2.5 gives 3.
                return (int)Math.Round(lots, 0, MidpointRounding.AwayFromZero);
            }
            else
            {
                // In any other mode the fraction is dropped, so 2.9 gives 2.
                return (int)Math.Floor(lots); //舍弃小数部分
            }
            
        }

        /// <summary>
        /// 按下单类型进行不同处理
        /// </summary>
        /// <param name="type"></param>
        /// <param name="lots"></param>
        /// <param name="tradeAccId">多账户时的身份标识</param>
        /// <returns></returns>
        public static double MultipleProc(ETraderVolumeRule type, double lots,
            NativeTradeAccountID tradeAccId)
        {
            // The account multiple applies to user volume, market value, lever and user ratio.
            // FixedAmount and AvailableFunds are left as they are, since they are already computed
            // from the account's own balance or funds.
            double result = lots;
            switch (type)
            {
                case ETraderVolumeRule.UserDefVolume:
                case ETraderVolumeRule.MarketValue:
                case ETraderVolumeRule.Lever:
                case ETraderVolumeRule.UserDefRatio:
                        result = (lots * DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccId));
                    break;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// 委托流水号
        /// </summary>
        /// <returns></returns>
        private static string GetUniqueID()
        {
            // Uses local time ticks, which are counted in 100-nanosecond units.
            return DateTime.Now.Ticks.ToString();
        }

        //动态利益基准
        public static double GetBenchmarkBalance(NativeTradeAccountID tradeAcc)
        {
            // A null account gives 0.
            double benchmarkBalance = 0;
            if (tradeAcc == null)
            {
                return benchmarkBalance;
            }
            // A stock account uses the stock setting. If that setting is off, the condition falls
            // through to the general order setting, which can still apply the benchmark to a stock
            // account.
            if (TradeAccountEntity.GetIsStockAccount(tradeAcc) && SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.UseBenchmarkInterests)
            {
                if (SysGlobals.GlAccBenchmarkInterestDic != null && SysGlobals.GlAccBenchmarkInterestDic.ContainsKey(tradeAcc))
                {
                    // The stored benchmark interest is multiplied by 10000, so a stored 500 gives
                    // a balance of 5,000,000.
                    benchmarkBalance = SysGlobals.GlAccBenchmarkInterestDic[tradeAcc].BenchmarkInterest * 10000;
                }
            }
            else if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.UseBenchmarkInterests)
            {
                if (SysGlobals.GlAccBenchmarkInterestDic != null && SysGlobals.GlAccBenchmarkInterestDic.ContainsKey(tradeAcc))
                {
                    benchmarkBalance = SysGlobals.GlAccBenchmarkInterestDic[tradeAcc].BenchmarkInterest * 10000;
                }
            }

            // When no benchmark applies or it is zero, the account's capital Balance is used. If
            // that is also missing, the result stays 0.
            if (CyvaNix.Common.ClientUtils.EqualsZero(benchmarkBalance))
            {
                var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAcc);
                if (capitalEntity != null)
                {
                    benchmarkBalance = capitalEntity.Balance;
                }
            }

            return benchmarkBalance;
        }

        //动态价格基准
        public static double GetBenchmarkPrice(ContractPropertyEntity contractProperty)
        {
            // Uses the configured benchmark price when that setting is on. Otherwise, or when it
            // is zero, the last price is used, and 0 when there is no market data.
            double price = 0D;
            if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.UseBenchmarkPrice)
            {
                price = SysGlobals.GetSettingBenchmarkPrice(contractProperty);
            }
            if (CyvaNix.Common.ClientUtils.EqualsZero(price))
            {
                TickDeepLevelEntity tickEntity = contractProperty.CodeID.GetTickDeepLevelEntity();
                if(tickEntity != null)
                {
                    price = tickEntity.Last;
                }
            }
            return price;
        }

        /// <summary>
        /// 隐藏交易账户的某些限制
        /// </summary>
        /// <param name="tradeAccList"></param>
        /// <param name="privilegeType"></param>
        /// <returns></returns>
        public static bool CheckTradeAccList(List<TradeAccountEntity> tradeAccList, NativePrivilegeType privilegeType)
        {
            // An account without the privilege is unticked and disabled; any other account is
            // enabled. Returns true when at least one account was disabled.
            bool haveHideAcc = false;
            foreach (TradeAccountEntity tradeAcc in tradeAccList)
            {
                if (!GetTradeAccPermissionStatus(tradeAcc, privilegeType))
                {
                    tradeAcc.IsChecked = false;
                    tradeAcc.IsEnabled = false;
                    haveHideAcc = true;
                    continue;
                }
            
                tradeAcc.IsEnabled = true;
            }

            return haveHideAcc;
        }

        /// <summary>
        /// 判断交易账户权限
        /// </summary>
        /// <param name="tradeAcc"></param>
        /// <param name="privilegeType"></param>
        /// <returns></returns>
        public static bool GetTradeAccPermissionStatus(TradeAccountEntity tradeAcc, NativePrivilegeType privilegeType)
        {
            bool status = false;

            if (tradeAcc == null)
            {
                return status;
            }

            // The trade user's ComdId is parsed with int.Parse, which throws a FormatException for
            // non-numeric text. A missing user or empty ComdId gives 0.
            TradeUserEntity tradeUser = TradeUserData.GetTradeUser(tradeAcc.GetTradeAccount().userId);
            int commId = 0;
            if (tradeUser != null && !string.IsNullOrEmpty(tradeUser.ComdId))
            {
                commId = int.Parse(tradeUser.ComdId);
            }

            // The result is simply the Enable flag returned by the privilege query for this
            // account and privilege type.
            status = AuthenService.Instance.QryTradeAccountPrivilege(tradeAcc.TradeId, commId, privilegeType).Enable;

            return status;
        }

        /// <summary>
        /// 判断交易账户权限
        /// </summary>
        /// <param name="tradeAccID"></param>
        /// <param name="privilegeType"></param>
        /// <returns></returns>
        public static bool GetTradeAccPermissionStatus(NativeTradeAccountID tradeAccID, NativePrivilegeType privilegeType)
        {
            bool status = false;

            // A trade account that cannot be found counts as having no privilege.
            TradeAccountEntity tradeAccInfo =
                DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountEntity(tradeAccID);

            if (tradeAccInfo == null)
            {
                return status;
            }

            status = GetTradeAccPermissionStatus(tradeAccInfo, privilegeType);

            return status;
        }

        /// <summary>
        /// 批量下单：开仓单按 openRule、平仓单按 closeRule 发送，并交给委托缓存；失败时提示
        /// </summary>
        public static void PlaceOrderWithConditions(List<PlaceOrder> poList, ImplementRule openRule, ImplementRule closeRule)
        {
            // An empty or null list sends nothing. Otherwise the work runs on a background task,
            // so this method returns before any order is sent.
            if (poList == null || poList.Count < 1)
            {
                return;
            }

            System.Threading.Tasks.Task.Run(() =>
            {
                // Orders are split into open orders and all others. GroupBy keeps the order in
                // which each key first appears, and each group is sent with its own rule.
                foreach (var group in poList.GroupBy(po => po.detail.psType == PositionType.Open))
                {
                    var list = group.ToList();
                    var result = DataManager.Instance.TradeCenterClr.ReqPlaceOrder(list, group.Key ? openRule : closeRule);
                    if (result.errCode != 0)
                    {
                        ClientMessage.ShowMessage("错误", ENotifyMsgType.G_MSG_TRADE, ENotifyMsgLevel.Error, $"下单失败: {result.errMsg}");
                    }
                    // The orders of each group are stored in the order cache even when the request
                    // reported an error.
                    DataManager.Instance.DataCenter.OrderData.SetPlaceOrderList(list);
                }
            });
        }
    }
}
