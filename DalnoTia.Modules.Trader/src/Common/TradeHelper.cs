/*
 * Turns position-adjustment settings, imported files and order rules into lists of PlaceOrder
 * instructions for trade accounts, and fills trader view rows with position, capital and
 * maximum-open figures. Adjustment requests enter through GetPoList or GetCustomPoList: positions
 * become AdjustParam entries, are narrowed by account and contract, and are passed to per-account
 * converters that either call AdjustPositionClr or build orders directly in
 * checkAddAdjustPlaceOrder. ResetVolumeOnCover then caps close quantities against available
 * positions, and zero-quantity orders are filtered out. Unit values, balances and margins come
 * from GetBenchmarkPrice, GetBenchmarkBalance and UnitMarginAmount, which read global settings,
 * DataManager data and the quote service, so results depend on that shared state at call time. The
 * import and export helpers read and write comma-separated files whose header line decides how the
 * value column is read, and lastUniqueTicks is the one mutable static field.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Services.Authen;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Quote;
using CyvaNix.Common;
using CyvaNix.Log;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Trader.Model;

namespace DalnoTia.Modules.Trader.Common
{
    /// <summary>
    /// 交易辅助工具
    /// </summary>
    public static class TradeHelper
    {
        #region 转换下单指令逻辑

        /// <summary>
        /// 通过调仓比例转化成下单指令
        /// </summary>
        /// <returns></returns>
        public static List<PlaceOrder> GetPoList(List<PositionSizeEntity> psList, AdjustPositionPara adjustPositionPara, IList<NativeTradeAccountID> selectedTradeAccounts, IList<NativeCodeID> codeIDs)
        {
            // Declared outside the lambda and reassigned before each use, at the contract step in
            // contract mode and per account in the netting branch, so nothing carries over between
            // iterations.
            List<AdjustParam> adjustParamList = null;

            // Null positions or a null account selection yield an empty list before any setting is
            // read.
            if (psList == null || selectedTradeAccounts == null)
            {
                return new List<PlaceOrder>();
            }

            // Signed target taken from the dialog: negative for reduction, and divided by 100 for
            // percentage and Risk modes, so a 30 percent reduction arrives here as -0.3.
            float fRatio = GetAdjustPositionInputValue(adjustPositionPara);

            //筛选持仓
            List<AdjustParam> allAdjustParamList = GetAdjustParamList(psList, false, false, adjustPositionPara.AdjustPositionFlag);

            //筛选入参的交易账户
            List<PositionSizeEntity> filterPsList = GetFilterPsList(psList, selectedTradeAccounts);

            // Collects orders from every contract and account so the over-close cap and the
            // quantity filter at the end run once over the whole batch.
            List<PlaceOrder> poList = new List<PlaceOrder>();

            // Contract mode walks the requested contracts; any other adjustment type nets each
            // selected account across all of its contracts.
            if (adjustPositionPara.AdjustPositionType == AdjustPositionType.CodeIdType)//合约调仓类型
            {
                // Because this is a ForEach lambda, the return statements inside it end only the
                // current contract's iteration and move on to the next code.
                codeIDs.ForEach(x =>
                {
                    // A contract with an empty code is skipped because FilterAdjustParamList
                    // treats an empty code as no contract filter and would otherwise pick up every
                    // contract.
                    if (string.IsNullOrEmpty(x.code))
                    {
                        return;
                    }

                    // Keeps only entries that belong to one of the selected accounts and to this
                    // contract.
                    adjustParamList = FilterAdjustParamList(allAdjustParamList, selectedTradeAccounts, x);

                    // Position adjustment converts to a target level; the else branch handles
                    // position reduction.
                    if (adjustPositionPara.AdjustModelType == AdjustModelType.PositionAdjust)//仓位调整
                    {
                        //自动调仓合约到意图--轧差并且只能一次操作一个账户
                        if ((adjustPositionPara.AdjustToIntent == AdjustIntent.Risk)
                            || (adjustPositionPara.AdjustToIntent == AdjustIntent.Capital)
                            || (adjustPositionPara.AdjustToIntent == AdjustIntent.MarketValue)
                            || (adjustPositionPara.AdjustToIntent == AdjustIntent.MarketNetLong)
                            || (adjustPositionPara.AdjustToIntent == AdjustIntent.MarketNetShort))
                        {
                            // Each account is converted on its own, since these intents are netted
                            // per account against that account's own figures.
                            foreach (NativeTradeAccountID selectAcc in selectedTradeAccounts)
                            {
                                // The six-argument overload reads filterPsList for this account
                                // and contract and returns orders built from adjustParamList,
                                // which can still hold other accounts' entries for this contract.
                                foreach (PlaceOrder item in PositionsToOrdersForPerAccount(adjustParamList, adjustPositionPara, fRatio, selectAcc, x, filterPsList))
                                {
                                    // Only orders for the account being processed are kept, so an
                                    // entry of another selected account is not added once per
                                    // outer iteration.
                                    if (item.tradeAcc.Equals(selectAcc))
                                    {
                                        // Orders reaching this point belong to selectAcc and are
                                        // appended in account order.
                                        poList.Add(item);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Remaining intents go to PositionsToOrdersForAdjustTo, which loops
                            // over all selected accounts itself and returns nothing unless the
                            // intent is NetPosition or Lever.
                            poList.AddRange(PositionsToOrdersForAdjustTo(filterPsList, adjustPositionPara.AdjustToIntent, adjustPositionPara.AdjustIntentOffset, adjustPositionPara.EnableTradeAccMultiple, selectedTradeAccounts, x));
                            // Ends only this contract's lambda call; later contracts in codeIDs
                            // are still processed.
                            return;
                        }
                    }
                    else//仓位削减
                    {
                        // Reduction applies fRatio to every entry of this contract for the
                        // selected accounts in a single call.
                        poList.AddRange(PositionsToOrders(adjustParamList, adjustPositionPara, fRatio));
                    }
                });
            }
            else
            {
                //轧差类型
                foreach (NativeTradeAccountID tradeAcc in selectedTradeAccounts)
                {
                    // Netting mode: the default NativeCodeID carries no code, so this account's
                    // entries for every contract are kept.
                    adjustParamList = FilterAdjustParamList(allAdjustParamList, new List<NativeTradeAccountID>() { tradeAcc });
                    // The four-argument overload compares against the account's capital-level
                    // totals rather than a single contract's figures.
                    foreach (PlaceOrder item in PositionsToOrdersForPerAccount(adjustParamList, adjustPositionPara, fRatio, tradeAcc))
                    {
                        // Orders from each account are appended in the order the accounts were
                        // selected.
                        poList.Add(item);
                    }
                }
            }

            // Close orders can be reduced to the available position, or to zero when no position
            // record exists.
            poList.ForEach(x =>
            {
                // Runs before the filter below so orders zeroed by the cap are dropped too.
                ResetVolumeOnCover(x); //调仓开仓时买量不能大于可用卖量
            });

            // Drops zero and negative quantities, including the zero-size orders the netting paths
            // can emit for flat sides.
            return poList.Where(item => item.quantity > 0).ToList();
        }

        /// <summary>
        /// 计算下单参数 后备资量 市值
        /// </summary>
        /// <returns></returns>
        public static void FillOrderLeverMV(PlaceOrderEntity order)
        {
            // A non-positive quantity clears both figures so a row edited down to zero shows no
            // stale values.
            if (order.Quantity <= 0)
            {
                order.OrderMarketValue = 0;
                order.OrderLever = 0;
                return;
            }
            // Unit market value times lots, e.g. 1,200,000 per lot × 2 lots = 2,400,000.
            order.OrderMarketValue = GetCodeUnitMarket(order.CodeId.id) * order.Quantity;
            // Benchmark balance is the configured benchmark interest when enabled, otherwise the
            // account balance.
            var benchmarkBalance = GetBenchmarkBalance(order.PO.tradeAcc);
            // A zero balance gives lever 0 instead of dividing by zero; otherwise 2,400,000 /
            // 4,800,000 = 0.5.
            order.OrderLever = benchmarkBalance.IsZero() ? 0 : order.OrderMarketValue / benchmarkBalance;
        }

        #region 获取合约
        /// <summary>
        /// 获取合约环境单位市值
        /// </summary>
        /// <param name="codeId"></param>
        /// <returns></returns>
        public static double GetCodeUnitMarket(long codeId)
        {
            // Contract properties supply the point value and contract unit for the unit value.
            var contractPropertyEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId);
            if (contractPropertyEntity != null)
            {
                // Benchmark price × point value × contract unit, e.g. 4000 × 300 × 1 = 1,200,000;
                // callers treat a zero result as no usable price.
                return GetBenchmarkPrice(contractPropertyEntity) * contractPropertyEntity.FBigPointValue * contractPropertyEntity.NContractUnit;
            }
            // Unknown contracts give 0, which GetOrderImportPoList uses to skip the row.
            return 0;
        }
        #endregion

        /// <summary>
        /// 导入文件下单回调
        /// </summary>
        /// <param name="selectedTradeAccounts">交易账号</param>
        /// <param name="customImportData">导入数据</param>
        public static List<PlaceOrder> GetOrderImportPoList(IList<NativeTradeAccountID> selectedTradeAccounts, TradeOrderImportData customImportData)
        {
            // No accounts, no data, or a first item that is null all give an empty list.
            if (selectedTradeAccounts == null || customImportData?.Items?.FirstOrDefault() == null)
            {
                return new List<PlaceOrder>();
            }

            // Holds one order per row that survives the checks below.
            List<PlaceOrder> poList = new List<PlaceOrder>();
            // Each imported row yields at most one order; the returns inside the lambda skip only
            // that row.
            customImportData.Items.ForEach(item =>
            {
                // Rows are matched to a selected account by tradeId alone; rows for unselected
                // accounts are dropped, and the first selected account with that tradeId wins.
                NativeTradeAccountID tradeAccount = selectedTradeAccounts.FirstOrDefault(c => c.tradeId.Equals(item.AccCode));
                // A row whose account is not among the selected accounts produces no order.
                if (tradeAccount == null)
                {
                    return;
                }

                double itemVolume = 0;
                // The file header chose the flag, which decides whether Value is a market value, a
                // lever or a lot count.
                switch (customImportData.Flag)
                {
                    // Market value mode divides the requested amount by one lot's value.
                    case ETradeOrderImportFlag.MarketValue:
                        {
                            // Unit value for the row's contract from the benchmark price.
                            var unitMarket = GetCodeUnitMarket(item.CodeID.id);
                            // A zero or negative unit value skips the row instead of dividing by
                            // it.
                            if (unitMarket < 0 || unitMarket.IsZero())
                            {
                                return;
                            }
                            // E.g. 1,000,000 / 300,000 = 3.33 lots, truncated to 3 below.
                            itemVolume = item.Value / unitMarket;
                        }
                        break;
                    // Lever mode turns the ratio into money through the account's benchmark
                    // balance first.
                    case ETradeOrderImportFlag.Lever:
                        {
                            var unitMarket = GetCodeUnitMarket(item.CodeID.id);
                            // Same zero-or-negative guard as the market value branch.
                            if (unitMarket < 0 || unitMarket.IsZero())
                            {
                                return;
                            }
                            // E.g. lever 0.5 × balance 2,000,000 / unit 250,000 = 4 lots.
                            itemVolume = item.Value * GetBenchmarkBalance(tradeAccount) / unitMarket;
                        }
                        break;
                    default:
                        // Volume mode adds 0.1 before truncation: 4.95 becomes 5.05 and then 5,
                        // while a whole 3 becomes 3.1 and then 3.
                        itemVolume = item.Value + 0.1;
                        break;
                }

                // The cast truncates toward zero, so fractional lots are dropped.
                long destVolume = (long)itemVolume;
                // Rows that round down to nothing produce no order.
                if (destVolume <= 0)
                {
                    return;
                }

                // Orders carry the same price type, zero price and speculation aim as the
                // adjustment orders built in checkAddAdjustPlaceOrder, plus a fixed source label.
                PlaceOrder newOrder = new PlaceOrder() { tradeAcc = tradeAccount };
                newOrder.detail = new PlaceOrderData();
                newOrder.detail.orderPriceType = OrderPriceType.OT_STK_TOTAL_FILLED_OR_CANCEL;
                newOrder.detail.orderSource = "交易师";
                newOrder.detail.aimType = AimType.Speculate;
                newOrder.detail.price = 0.0;
                newOrder.detail.codeId = item.CodeID;
                // Direction and open/close flag come straight from the row, as parsed by
                // ImportTradeOrderFile.
                newOrder.detail.direct = item.Direct;
                newOrder.detail.psType = item.PsType;
                newOrder.quantity = destVolume;
                poList.Add(newOrder);
            });

            // Close rows are capped against available positions like the adjustment path.
            poList.ForEach(x =>
            {
                ResetVolumeOnCover(x); //调仓开仓时买量不能大于可用卖量
            });

            // Rows zeroed by the cap are removed here.
            return poList.Where(item => item.quantity > 0).ToList();
        }
        #endregion

        #region 交易页面
        /// <summary>
        /// 获取合约偏移价格
        /// </summary>
        /// <param name="codeId">合约</param>
        /// <param name="priceType">价格基准</param>
        /// <param name="offset">偏移大小</param>
        /// <param name="sell">买卖方向</param>
        /// <param name="price">返回结果价格</param>
        public static string GetCodeOffsetPrice(long codeId, PlaceOrderPriceType priceType, int offset, bool sell, ref double price)
        {
            // Price is cleared first so every early exit leaves 0; the return string is error text
            // and stays empty on success and when property or tick is missing.
            price = 0;
            // Both the contract property and its depth tick are needed; without either the method
            // returns with no price and no message.
            var property = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId);
            if (null == property)
            {
                return string.Empty;
            }

            // Depth tick supplies the limit, bid, ask and last prices used below.
            var tick = property.CodeID.GetTickDeepLevelEntity();
            if (null == tick)
            {
                return string.Empty;
            }

            // Offset is counted in price ticks and flipped for sells: offset 2 with tick 0.2 gives
            // +0.4 for a buy and -0.4 for a sell.
            var offsetPrice = (sell ? -offset : offset) * property.PriceTick;
            switch (priceType)
            {
                case PlaceOrderPriceType.UpperLimitPrice:
                    // Math.Min keeps the result at or below the upper limit: with limit 110 a
                    // buy's +0.4 stays at 110, while a sell's -0.4 gives 109.6.
                    price = Math.Min(tick.UpperLimit, tick.UpperLimit + offsetPrice);
                    break;
                case PlaceOrderPriceType.LowerLimitPrice:
                    // Mirror of the upper limit: the lower limit is a floor, so only a positive
                    // offset moves the price.
                    price = Math.Max(tick.LowerLimit, tick.LowerLimit + offsetPrice);
                    break;
                case PlaceOrderPriceType.OpponentPrice:
                    // For exchanges where IsTBIndexExchange holds, opponent pricing yields 0.
                    if (property.CodeID.exch.IsTBIndexExchange())
                    {
                        price = 0;
                    }
                    else
                    {
                        // Opponent side: a sell prices off the best bid and a buy off the best
                        // ask.
                        price = (sell ? tick.Bid0 : tick.Ask0) + offsetPrice;
                    }
                    break;
                case PlaceOrderPriceType.RestingPrice:
                    // Same exchange exception as the opponent case.
                    if (property.CodeID.exch.IsTBIndexExchange())
                    {
                        price = 0;
                    }
                    else
                    {
                        // Resting side: a sell joins the best ask and a buy joins the best bid.
                        price = (sell ? tick.Ask0 : tick.Bid0) + offsetPrice;
                    }
                    break;
                case PlaceOrderPriceType.LastPrice:
                    // Last price plus offset with no limit clamping.
                    price = tick.Last + offsetPrice;
                    break;
                default:
                    // Unsupported types return a message and leave the price at 0.
                    return "不支持的价格类型";
            }

            return string.Empty;
        }
        #endregion

        #region 自定义导入下单
        /// <summary>
        /// 通过自定义的导入文件下单指令
        /// </summary>
        /// <param name="psList">原持仓列表</param>
        /// <param name="adjustPositionPara">下单附加参数</param>
        /// <param name="selectedTradeAccounts">下单账户</param>
        /// <param name="customImportData">导入的数据</param>
        /// <returns></returns>
        public static List<PlaceOrder> GetCustomPoList(List<PositionSizeEntity> psList, AdjustPositionPara adjustPositionPara, IList<NativeTradeAccountID> selectedTradeAccounts, TradeCustomImportData customImportData)
        {
            // No accounts or no first item gives an empty list without computing unit values.
            if (selectedTradeAccounts == null || customImportData?.Items?.FirstOrDefault() == null)
            {
                return new List<PlaceOrder>();
            }
            // Unit values are computed once for every item before the per-account loop, since
            // later market value and volume conversions rely on them.
            customImportData.Items.ForEach(x =>
            {
                // Stored on the item so every account reuses the same unit value.
                x.UnitMarket = GetCodeUnitMarket(x.CodeID.id);
                // Items rejected by IsValid after the unit value is set are logged and kept out of
                // ValidItems processing.
                if (!x.IsValid())
                {
                    Logger.Info("交易师自定义合约，价格获取失败 " + x.CodeID.code);
                }
            });

            // A null position list becomes empty so every account still gets opening orders for
            // its targets.
            if (psList == null)
            {
                psList = new List<PositionSizeEntity>();
            }
            List<PlaceOrder> poList = new List<PlaceOrder>();
            // Each selected account gets its own budget and its own orders from the shared import
            // data.
            selectedTradeAccounts.ForEach(acc =>
            {
                // Positions are matched to the exact trade account.
                poList.AddRange(GetAccCustomPoList(psList.Where(c => acc.Equals(c.GetTradeAccountID())).ToList(), adjustPositionPara, acc, customImportData));
            });
            // Orders are grouped by account in selection order.
            return poList;
        }

        /// <summary>
        /// 按账户处理自定义导入下单
        /// </summary>
        /// <param name="psList">原持仓列表</param>
        /// <param name="adjustPositionPara">下单附加参数</param>
        /// <param name="tradeAccount">下单账户</param>
        /// <param name="customImportData">导入的数据</param>
        /// <returns></returns>
        private static List<PlaceOrder> GetAccCustomPoList(List<PositionSizeEntity> psList, AdjustPositionPara adjustPositionPara, NativeTradeAccountID tradeAccount, TradeCustomImportData customImportData)
        {
            // Orders for this account only.
            List<PlaceOrder> poList = new List<PlaceOrder>();
            // Capital record for the account; a missing record leaves the budget at zero before
            // positions are added.
            var accCapital = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccount);
            // Budget starts from funds available for trading.
            double maxMarketValue = accCapital?.AvailbaleTrade ?? 0;

            // Contract mode limits the budget and the closing step to imported contracts.
            bool isCodeAdjust = adjustPositionPara.AdjustPositionType == AdjustPositionType.CodeIdType;

            // The budget grows by the market value already held, since that value can be
            // reallocated.
            if (isCodeAdjust)
            {
                //只调整指定品种的市值
                psList.ForEach(c =>
                {
                    // Only positions in imported contracts count: with 500,000 available and
                    // 1,000,000 held in one imported contract the budget is 1,500,000.
                    if (customImportData.ValidItems.FirstOrDefault(d => d.CodeID.id == c.CodeID.id) != null)
                    {
                        maxMarketValue += c.TotalMarketValue;
                    }
                });
            }
            else
            {
                //调整账户所有品种的市值
                maxMarketValue += accCapital?.TotalMarketValue ?? 0;
            }
            // Converts each valid item into a target market value in CalcMarket according to the
            // file's value type.
            switch (customImportData.Flag)
            {
                // Weight mode: weights are read against the budget.
                case ETradeCustomImportFlag.Weight:
                    customImportData.ValidItems.ForEach(x =>
                    {
                        // E.g. budget 2,000,000 × weight 0.3 = 600,000.
                        x.CalcMarket = maxMarketValue * x.Value;
                    });
                    break;
                // Market value mode takes the amounts as written unless their absolute sum exceeds
                // the budget.
                case ETradeCustomImportFlag.MarketValue:
                    // Absolute values are summed so short targets count against the budget too.
                    double sumWeight = customImportData.ValidItems.Sum(x => x.AbsValue);
                    // Within budget the amounts pass through unchanged.
                    if (sumWeight <= maxMarketValue)
                    {
                        customImportData.ValidItems.ForEach(x =>
                        {
                            x.CalcMarket = x.Value;
                        });
                    }
                    else
                    {
                        // Over budget every item is scaled by the same factor: amounts 600,000 and
                        // -800,000 against a 1,000,000 budget give a factor of about 0.714, i.e.
                        // 428,571 and -571,429.
                        double mul = maxMarketValue / sumWeight;
                        customImportData.ValidItems.ForEach(x =>
                        {
                            x.CalcMarket = x.Value * mul;
                        });
                    }
                    break;
                // Volume and custom modes convert lots into money through the unit value, then
                // scale only when over budget.
                default:
                    customImportData.ValidItems.ForEach(x =>
                    {
                        // Lots × unit value, e.g. 3 × 1,000,000 = 3,000,000.
                        x.CalcMarket = x.Value * x.UnitMarket;
                    });
                    // Absolute market values are summed so long and short targets both count.
                    double sumMarket = customImportData.ValidItems.Sum(x => x.AbsMarket);
                    // Over budget, scale down: 3,000,000 against 2,000,000 gives a factor of
                    // 0.667.
                    if (sumMarket > maxMarketValue)
                    {
                        // Same proportional factor for every valid item, keeping their ratios.
                        double mul = maxMarketValue / sumMarket;
                        customImportData.ValidItems.ForEach(x =>
                        {
                            x.CalcMarket *= mul;
                        });
                    }
                    break;
            }

            // CalcVolume runs on every item, not only ValidItems, before Volume is read below.
            customImportData.Items.ForEach(x =>
            {
                x.CalcVolume();
            });
            // Account mode flattens contracts that are held but missing from the import, giving
            // them a target of zero.
            if (!isCodeAdjust)
            {
                psList.ForEach(c =>
                {
                    // Contracts present in Items, valid or not, are excluded from the closing
                    // step.
                    if (!customImportData.Items.Exists(d => d.CodeID.id == c.CodeID.id))
                    {
                        // A target net position of 0 closes the available long and short.
                        checkAddAdjustPlaceOrder(poList, psList, isCodeAdjust, tradeAccount, c.CodeID, 0);
                    }
                });
            }
            // Each valid item is driven to its computed target net position.
            customImportData.ValidItems.ForEach(x =>
            {
                checkAddAdjustPlaceOrder(poList, psList, isCodeAdjust, tradeAccount, x.CodeID, x.Volume);
            });
            return poList;
        }

        #region 新调仓侧算法
        /// <summary>
        /// 按账户处理自定义导入下单
        /// </summary>
        /// <param name="psList">原持仓列表</param>
        /// <param name="infos">调仓信息</param>
        /// <returns></returns>
        public static List<PlaceOrder> GetAccCustomPoListByInfos(List<PositionSizeEntity> psList, bool isCodeAdjust, List<TraderAddCustomInfo> infos)
        {
            // Each info supplies its own account, contract and target net position, so accounts
            // can be mixed in one call.
            List<PlaceOrder> poList = new List<PlaceOrder>();
            infos.ForEach(info =>
            {
                // Target net position is used directly; no budget scaling happens on this path.
                checkAddAdjustPlaceOrder(poList, psList, isCodeAdjust, info.AccountID, info.CodeID, info.DestNetPos);
            });
            return poList;
        }

        /// <summary>
        /// 检查持仓，添加调仓下单指令
        /// </summary>
        /// <param name="poList">下单集合</param>
        /// <param name="psList">持仓集合</param>
        /// <param name="isCodeAdjust">调仓性质 true合约调仓 false账户调仓</param>
        /// <param name="tradeAccount">交易账号</param>
        /// <param name="codeId">调仓合约</param>
        /// <param name="destVolume">目标净持仓</param>
        private static void checkAddAdjustPlaceOrder(List<PlaceOrder> poList, List<PositionSizeEntity> psList, bool isCodeAdjust, NativeTradeAccountID tradeAccount, NativeCodeID codeId, long destVolume)
        {
            // Position is matched by contract id and exact account; no match means the account is
            // flat in this contract.
            var pseItem = psList.FirstOrDefault(c => c.CodeID.id == codeId.id && tradeAccount.Equals(c.GetTradeAccountID()));

            // Existing position: close or open to move the net to destVolume.
            if (pseItem != null)
            {
                // Long target.
                if (destVolume > 0)
                {
                    //有空头可用持仓，先平空
                    if (pseItem.ShortAvailablePosition > 0)
                    {
                        // The whole available short is closed before the long side is sized.
                        addCloseShort(pseItem, pseItem.ShortAvailablePosition);
                    }
                    // Gap between target and total long: target 10 with 6 long gives 4 to open;
                    // target 4 with 6 long gives -2 to close.
                    long shortVolume = destVolume - pseItem.LongTotal;
                    if (shortVolume > 0)
                    {
                        // The positive gap opens a buy.
                        addOpenBuy(shortVolume);
                    }
                    else if (shortVolume < 0)
                    {
                        // Closing is capped by the available long, so a close of 2 with only 1
                        // available sends 1.
                        addCloseLong(pseItem, Math.Min(pseItem.LongAvailablePosition, shortVolume * -1));
                    }
                }
                else if (destVolume < 0)
                {
                    //有多头可用持仓，先平多
                    if (pseItem.LongAvailablePosition > 0)
                    {
                        // The whole available long is closed before the short side is sized.
                        addCloseLong(pseItem, pseItem.LongAvailablePosition);
                    }
                    // Target -8 with 5 short opens 3 more; target -3 with 5 short closes 2.
                    long longVolume = destVolume * -1 - pseItem.ShortTotal;
                    if (longVolume > 0)
                    {
                        // Opens the remaining short.
                        addOpenSell(longVolume);
                    }
                    else if (longVolume < 0)
                    {
                        // Closing is capped by the available short.
                        addCloseShort(pseItem, Math.Min(pseItem.ShortAvailablePosition, longVolume * -1));
                    }
                }
                else
                {
                    //全部平仓
                    if (pseItem.LongAvailablePosition > 0)
                    {
                        // Zero target: each side with availability is closed in full.
                        addCloseLong(pseItem, pseItem.LongAvailablePosition);
                    }
                    if (pseItem.ShortAvailablePosition > 0)
                    {
                        // Short side closed after the long side.
                        addCloseShort(pseItem, pseItem.ShortAvailablePosition);
                    }
                }
            }
            else
            {
                // No position: the target is opened outright in its own direction.
                if (destVolume > 0)
                {
                    addOpenBuy(destVolume);
                }
                else if (destVolume < 0)
                {
                    // The negative target is opened as a sell of its magnitude.
                    addOpenSell(destVolume * -1);
                }
            }

            // Shared order skeleton: account, price type, zero price, speculation aim and a source
            // label telling contract adjustment from account adjustment.
            PlaceOrder newPlaceOrder()
            {
                PlaceOrder newOrder = new PlaceOrder();
                newOrder.tradeAcc = tradeAccount;
                newOrder.detail = new PlaceOrderData();
                newOrder.detail.orderPriceType = OrderPriceType.OT_STK_TOTAL_FILLED_OR_CANCEL;
                newOrder.detail.orderSource = isCodeAdjust ? "合约调仓" : "账户调仓";
                newOrder.detail.aimType = AimType.Speculate;
                newOrder.detail.price = 0.0;
                return newOrder;
            }

            // Open helpers add an order without checking volume; their callers pass only positive
            // amounts.
            void addOpenBuy(long volume)
            {
                var newOrder = newPlaceOrder();
                newOrder.detail.codeId = codeId;
                newOrder.detail.direct = Direct.Buy;
                newOrder.detail.psType = PositionType.Open;
                newOrder.quantity = volume;
                poList.Add(newOrder);
            }

            // Sell-open counterpart of addOpenBuy.
            void addOpenSell(long volume)
            {
                var newOrder = newPlaceOrder();
                newOrder.detail.codeId = codeId;
                newOrder.detail.direct = Direct.Sell;
                newOrder.detail.psType = PositionType.Open;
                newOrder.quantity = volume;
                poList.Add(newOrder);
            }

            // Close helpers ignore non-positive volumes, so a Math.Min against zero availability
            // adds nothing.
            void addCloseLong(PositionSizeEntity pse, long volume)
            {
                if (volume <= 0)
                {
                    return;
                }
                var newOrder = newPlaceOrder();
                // Uses the position's CodeID, which has the same id as codeId because of the match
                // above.
                newOrder.detail.codeId = pse.CodeID;
                newOrder.detail.direct = Direct.Sell;
                // Closing a long is a sell with the cover flag.
                newOrder.detail.psType = PositionType.Cover;
                newOrder.quantity = volume;
                poList.Add(newOrder);
            }

            void addCloseShort(PositionSizeEntity pse, long volume)
            {
                if (volume <= 0)
                {
                    return;
                }
                // Closing a short is a buy with the cover flag.
                var newOrder = newPlaceOrder();
                newOrder.detail.codeId = pse.CodeID;
                newOrder.detail.direct = Direct.Buy;
                newOrder.detail.psType = PositionType.Cover;
                newOrder.quantity = volume;
                poList.Add(newOrder);
            }
        }
        #endregion
        #endregion

        #region 调仓同步开仓侧算法
        /// <summary>
        /// 检查下单指令，买入时不超过可用卖量[性能]
        /// </summary>
        public static void ResetVolumeOnCover(PlaceOrder order, PositionSizeEntity pse = null)
        {
            // Applies only to positive-quantity close orders when the global over-close check is
            // on; codes containing '&' are left unchanged.
            if (order.quantity > 0 && order.detail != null
                && order.detail.psType.IsClose()
                && SysGlobals.GlSysSettings.SysTradeSettings.IsCheckOverClose
                && !order.detail.codeId.code.Contains('&'))
            {
                // Callers that already looked up the position pass it in to avoid a second lookup.
                if (pse == null)
                {
                    // Looked up by account and contract from the shared position data.
                    pse = DataManager.Instance.DataCenter.PsData.GetPositionSize(order.tradeAcc, order.detail.codeId);
                    if (pse == null)
                    {
                        // A close with no position record is zeroed so the callers' quantity
                        // filter drops it.
                        order.quantity = 0;
                        return;
                    }
                }
                // A buy close is capped by the short available and a sell close by the long
                // available: selling to close 10 with 6 available becomes 6.
                if (order.detail.direct.IsBuy())
                {
                    order.quantity = Math.Min(order.quantity, pse.ShortAvailablePosition);
                }
                else if (order.detail.direct.IsSell())
                {
                    order.quantity = Math.Min(order.quantity, pse.LongAvailablePosition);
                }
            }
        }

        /// <summary>
        /// 仓位指令转为指定仓位的下单指令
        /// </summary>
        /// <param name="psList">当前持仓列表</param>
        /// <param name="fRatio">目标仓位</param>
        /// <returns></returns>
        public static List<PlaceOrder> PositionsToOrdersForPerAccount(List<AdjustParam> adjustParamList, AdjustPositionPara adjustPositionParams, float fRatio, NativeTradeAccountID tradeAccount, NativeCodeID currentCodeId, List<PositionSizeEntity> psList)
        {
            // Current value of the chosen intent, handed to AdjustPositionClr as the starting
            // level.
            double destValue = 0;
            List<PlaceOrder> placeOrders = new List<PlaceOrder>();

            // Any missing input, or an empty position list, gives no orders.
            if (psList == null || psList.Count <= 0 || tradeAccount == null || adjustParamList == null || adjustPositionParams == null)
            {
                return placeOrders;
            }

            // Rounding versus truncation and the minimum-one-lot rule come from global adjustment
            // settings.
            bool useRegulateLots = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding;
            bool isMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;
            // Contract properties are read once for the margin rate and, for new positions, the
            // unit value.
            var codeprops = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(currentCodeId.id);

            double capitalValue = 0;
            double leverValue = 0;
            double totalMarketValue = 0;
            double riskValue = 0;
            // Denominator for the risk figure below.
            double benchmarkBalance = GetBenchmarkBalance(tradeAccount);
            //仓位--入参账户
            List<PositionSizeEntity> psListForPerAccount = new List<PositionSizeEntity>();
            // Positions are matched by tradeId text and exact contract, and only nonzero ones are
            // kept.
            foreach (PositionSizeEntity ps in psList)
            {
                if (ps.TradeId.Equals(tradeAccount.tradeId))
                {
                    if (ps.CodeID.Equals(currentCodeId))
                    {
                        if (ps.LongTotal > 0 || ps.ShortTotal > 0)
                        {
                            psListForPerAccount.Add(ps);
                        }
                    }
                }
            }

            //计算调仓总值
            double totalValue = 0d;
            // Market value intents can open from flat, so they are sized from a unit value rather
            // than from existing positions.
            bool newPosition = adjustPositionParams.AdjustToIntent == AdjustIntent.MarketNetLong
                || adjustPositionParams.AdjustToIntent == AdjustIntent.MarketNetShort
                || adjustPositionParams.AdjustToIntent == AdjustIntent.MarketValue;
            if (newPosition)
            {
                // Unit value comes from the first position in this contract with lots in psList,
                // which can belong to any account in the list.
                var positionSize = psList.FirstOrDefault(c => c.CodeID.Equals(currentCodeId) && c.TotalPosition > 0);
                if (positionSize == null)
                {
                    // Without such a position, the benchmark price gives the unit value: 4000 ×
                    // 300 × 1 = 1,200,000.
                    totalValue = GetBenchmarkPrice(codeprops) * codeprops.FBigPointValue * codeprops.NContractUnit;
                }
                else
                {
                    // Average value per lot, e.g. 2,400,000 over 2 lots = 1,200,000.
                    totalValue = positionSize.TotalMarketValue / positionSize.TotalPosition;
                }
                // Without a positive unit value the target cannot be turned into lots.
                if (totalValue <= 0)
                {
                    return placeOrders;
                }
            }
            else
            {
                // Intents other than market value need an existing position in this account and
                // contract.
                if (psListForPerAccount == null || psListForPerAccount.Count == 0)
                {
                    return placeOrders;
                }
            }

            // Sums this account's figures: margin as margin rate × market value, net lever, market
            // value, and risk as margin / benchmark balance.
            foreach (PositionSizeEntity pse in psListForPerAccount)
            {
                capitalValue += codeprops.FMarginRate * pse.TotalMarketValue;
                leverValue += pse.NetLever;
                totalMarketValue += pse.TotalMarketValue;
                riskValue += codeprops.FMarginRate * pse.TotalMarketValue / benchmarkBalance;
            }

            #region 计算调仓依据数量

            // Selects which summed figure is the current level.
            if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust)//仓位调整
            {
                switch (adjustPositionParams.AdjustToIntent)
                {
                    case AdjustIntent.Capital:
                        destValue = capitalValue;
                        break;
                    case AdjustIntent.Lever:
                        destValue = leverValue;
                        break;
                    case AdjustIntent.MarketValue:
                    case AdjustIntent.MarketNetLong:
                    case AdjustIntent.MarketNetShort:
                        destValue = totalMarketValue;
                        break;
                    case AdjustIntent.Risk:
                        destValue = riskValue;
                        break;
                }

                // Market value targets become a lot count and are handed to the net-position path.
                if (newPosition)
                {
                    if (totalValue > 0)
                    {
                        // E.g. target 3,600,000 / 1,200,000 = 3 lots, passed as -3 for a net short
                        // target.
                        double ratio = fRatio / totalValue;
                        placeOrders = PositionsToOrdersForAdjustTo(psListForPerAccount, AdjustIntent.NetPosition, adjustPositionParams.AdjustToIntent == AdjustIntent.MarketNetShort ? ratio * -1 : ratio, adjustPositionParams.EnableTradeAccMultiple, new List<NativeTradeAccountID>() { tradeAccount }, currentCodeId);
                    }
                }
                else
                {
                    //多帐户限额
                    if (adjustPositionParams.EnableTradeAccMultiple)
                    {
                        // With per-account limits enabled, the target for the listed intents is
                        // multiplied by the account's user-defined multiple.
                        if (adjustPositionParams.AdjustToIntent == AdjustIntent.Capital
                            || adjustPositionParams.AdjustToIntent == AdjustIntent.MarketValue)
                        {
                            // The multiple is converted to float through its string form before
                            // scaling the target.
                            fRatio = float.Parse(DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccount).ToString()) * fRatio;
                        }
                    }
                    // AdjustPositionClr receives the current level, the target and the lot
                    // rounding settings.
                    placeOrders = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByCapitalEntity(adjustParamList, destValue, fRatio, useRegulateLots, isMinOne);
                }
            }
            else //仓位削减
            {
                // Reduction passes the ratio to AdjustPositionClr as text.
                string strRatio = fRatio.ToString();
                // A one-lot floor applies for reduction by lots with |fRatio| below 1, or by
                // percentage with fRatio exactly 0; && binds tighter than ||, so both cases
                // require isMinOne.
                if (((Math.Abs(fRatio) < 1) && isMinOne && adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && !adjustPositionParams.ReduceOffsetType) ||
                    (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && adjustPositionParams.ReduceOffsetType && fRatio == 0) && isMinOne)
                {
                    // The ratio text is forced to -1, and the loop below sets each order to one
                    // lot.
                    strRatio = (-1).ToString();
                }
                // Reduction is delegated with the (possibly forced) ratio text.
                placeOrders = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(adjustParamList, strRatio, useRegulateLots, isMinOne);
            }

            // Post-processing over whatever orders the chosen path produced.
            foreach (var item in placeOrders)
            {
                // Same test as above: e.g. reducing by 0.5 lots with the minimum-one rule on
                // yields one-lot orders.
                if (((Math.Abs(fRatio) < 1) && isMinOne && adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && !adjustPositionParams.ReduceOffsetType) ||
                    (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && adjustPositionParams.ReduceOffsetType && fRatio == 0) && isMinOne)
                {
                    item.quantity = 1;
                }
                // Each order gets a fresh GUID as its client flag.
                item.clientOrderFlag = Guid.NewGuid().ToString();
            }
            #endregion
            return placeOrders;
        }

        /// <summary>
        /// 仓位指令转为指定仓位的下单指令
        /// </summary>
        /// <param name="fRatio">目标仓位</param>
        /// <returns></returns>
        public static List<PlaceOrder> PositionsToOrdersForPerAccount(List<AdjustParam> adjustParamList, AdjustPositionPara adjustPositionParams, float fRatio, NativeTradeAccountID tradeAccount)
        {
            // Current account-level value of the chosen intent.
            double destValue = 0;
            List<PlaceOrder> placeOrders = new List<PlaceOrder>();

            // Nothing to convert without entries, parameters or an account.
            if (adjustParamList == null || adjustParamList.Count <= 0 || adjustPositionParams == null || tradeAccount == null)
            {
                return placeOrders;
            }

            // Same global rounding and minimum-one settings as the six-argument overload.
            bool useRegulateLots = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding;
            bool isMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;

            if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust)//仓位调整
            {
                // Account-level capital figures replace the per-contract sums of the other
                // overload.
                var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccount);
                // Multiple is 1 unless per-account multiples are enabled.
                double accMultiple = adjustPositionParams.EnableTradeAccMultiple ? DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccount) : 1;

                // Missing capital leaves every figure at 0.
                switch (adjustPositionParams.AdjustToIntent)
                {
                    case AdjustIntent.Capital:
                        destValue = capitalEntity?.Margin ?? 0;
                        break;
                    case AdjustIntent.Lever:
                        destValue = capitalEntity?.NetLever ?? 0;
                        break;
                    case AdjustIntent.MarketValue:
                        destValue = capitalEntity?.TotalMarketValue ?? 0;
                        break;
                    case AdjustIntent.MarketNetLong:
                    case AdjustIntent.MarketNetShort:
                        destValue = capitalEntity?.NetMarketValue ?? 0;
                        break;
                    case AdjustIntent.Risk:
                        destValue = capitalEntity?.Risk ?? 0;
                        break;
                    default:
                        break;
                }

                // Capital and market value targets are multiplied by the account multiple; Lever
                // and Risk targets are not.
                if (adjustPositionParams.AdjustToIntent == AdjustIntent.Capital
                    || adjustPositionParams.AdjustToIntent == AdjustIntent.MarketValue
                    || adjustPositionParams.AdjustToIntent == AdjustIntent.MarketNetLong)
                {
                    fRatio *= (float)accMultiple;
                }
                else if (adjustPositionParams.AdjustToIntent == AdjustIntent.MarketNetShort)
                {
                    // A net short target is also negated: 2,000,000 with multiple 1.5 becomes
                    // -3,000,000.
                    fRatio *= (float)accMultiple * -1;
                }
                // Delegated with the current level, the scaled target and the rounding settings.
                placeOrders = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByCapitalEntity(adjustParamList, destValue, fRatio, useRegulateLots, isMinOne);
            }
            else //仓位削减
            {
                // Reduction with the same one-lot floor rules as the other overload.
                string strRatio = fRatio.ToString();
                if (((Math.Abs(fRatio) < 1) && isMinOne && adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && !adjustPositionParams.ReduceOffsetType) ||
                    (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && adjustPositionParams.ReduceOffsetType && fRatio == 0) && isMinOne)
                {
                    // Forced ratio text for the minimum case.
                    strRatio = (-1).ToString();
                }
                // Reduction is delegated with the ratio text.
                placeOrders = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(adjustParamList, strRatio, useRegulateLots, isMinOne);
            }

            // Post-processing as in the other overload.
            foreach (var item in placeOrders)
            {
                if (((Math.Abs(fRatio) < 1) && isMinOne && adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && !adjustPositionParams.ReduceOffsetType) ||
                    (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && adjustPositionParams.ReduceOffsetType && fRatio == 0) && isMinOne)
                {
                    // Minimum case: each order becomes one lot.
                    item.quantity = 1;
                }
                // A new GUID per order.
                item.clientOrderFlag = Guid.NewGuid().ToString();
            }

            return placeOrders;
        }

        /// <summary>
        /// 仓位指令转为指定仓位的下单指令
        /// </summary>
        /// <param name="fRatio">目标仓位</param>
        /// <returns></returns>
        public static List<PlaceOrder> PositionsToOrders(List<AdjustParam> param, AdjustPositionPara adjustPositionParams, float fRatio)
        {
            // Empty list is returned when no entries are given.
            List<PlaceOrder> placeOrders = new List<PlaceOrder>();
            // getRatio marks lot mode, where fRatio is a lot count rather than a proportion.
            bool getRatio = false;
            // Set when the percentage reduction minimum applies.
            bool ratioMin = false;
            int intQuantity = 0;

            if (param == null || param.Count == 0)
            {
                return placeOrders;
            }

            // Lot mode is adjustment without the percentage flag, or reduction without it.
            if (((adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust) && (!adjustPositionParams.AddOffsetType)) ||
               (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && !adjustPositionParams.ReduceOffsetType))
            {
                getRatio = true;
            }

            bool useRegulateLots = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding;
            bool isMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;

            // In lot mode the lot count is set aside and fRatio becomes ±1 before the ratio call.
            if (getRatio)
            {
                // Fractional lots below 1 with the minimum rule become one lot, signed by mode.
                if ((Math.Abs(fRatio) < 1) && isMinOne)
                {
                    if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust)
                    {
                        intQuantity = 1;
                    }
                    else
                    {
                        intQuantity = -1;
                    }
                }
                else
                {
                    // Math.Round uses banker's rounding: 2.6 becomes 3, 2.5 becomes 2 and 3.5
                    // becomes 4.
                    intQuantity = (int)Math.Round(fRatio);
                }
                // Reduction flips the sign, so an fRatio of -3 becomes a count of 3 and the
                // minimum -1 becomes 1.
                if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce)
                {
                    fRatio = -1;
                    intQuantity *= -1;
                }
                else
                {
                    fRatio = 1;
                }
            }

            // Ratio text for AdjustPositionClr.
            string strRatio = fRatio.ToString();
            // In lot mode fRatio is already ±1 here, so in practice this holds only for percentage
            // reduction with a zero ratio and the minimum rule on.
            if (((Math.Abs(fRatio) < 1) && isMinOne && adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && !adjustPositionParams.ReduceOffsetType) ||
                (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && adjustPositionParams.ReduceOffsetType && fRatio == 0) && isMinOne)
            {
                ratioMin = true;
            }
            // Forced ratio text for the minimum case.
            if (ratioMin)
            {
                strRatio = (-1).ToString();
            }

            // AdjustPositionClr builds orders from the entries and the ratio text.
            placeOrders = DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(param, strRatio, useRegulateLots, isMinOne);

            // Fix-ups on the returned orders.
            foreach (var item in placeOrders)
            {
                // A fresh GUID per order.
                item.clientOrderFlag = Guid.NewGuid().ToString();
                if (ratioMin)
                {
                    item.quantity = 1;
                }
                if (getRatio)
                {
                    // Lot mode replaces each quantity with the requested lots, except that a
                    // reduction larger than the returned quantity keeps the smaller one: reducing
                    // 5 against 3 keeps 3, reducing 2 against 3 gives 2.
                    if (!((adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce) && (intQuantity > item.quantity)))
                    {
                        item.quantity = intQuantity;
                    }
                }
            }
            return placeOrders;
        }

        /// <summary>
        /// 取调仓参数
        /// </summary>
        public static float GetAdjustPositionInputValue(AdjustPositionPara AdjustPositionParams)
        {
            // The mode decides which offset field is read and its sign.
            float fRatio = 0;

            // Adjustment uses AddOffset as given.
            if (AdjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust)
            {
                fRatio = AdjustPositionParams.AddOffset;
            }
            else if (AdjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce)
            {
                // Stock percentage reductions above 100 are capped at -100, which becomes -1 after
                // the division below.
                if (AdjustPositionParams.IsOnStock && AdjustPositionParams.ReduceOffset > 100)
                {
                    fRatio = -100;
                }
                else
                {
                    // Reduction is returned negative, e.g. 30 becomes -30.
                    fRatio = (float)AdjustPositionParams.ReduceOffset * -1;
                }
            }
            else
            {
                // Other model types use the intent offset.
                fRatio = (float)AdjustPositionParams.AdjustIntentOffset;
            }

            // Zero skips the percentage scaling.
            if (fRatio.Equals(0))
            {
                return fRatio;
            }

            // Percentage modes and Risk targets are divided by 100: 20 becomes 0.2 and -30 becomes
            // -0.3.
            if (((AdjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust) && (AdjustPositionParams.AddOffsetType)) ||
               (AdjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce && AdjustPositionParams.ReduceOffsetType) ||
               (AdjustPositionParams.AdjustModelType == AdjustModelType.PositionAdjust && AdjustPositionParams.AdjustToIntent == AdjustIntent.Risk))
            {
                fRatio = fRatio / 100;
            }

            return fRatio;
        }

        /// <summary>
        /// TradeAccList选中,持仓按选中账户
        /// </summary>
        public static List<PositionSizeEntity> GetFilterPsList(List<PositionSizeEntity> psList, IList<NativeTradeAccountID> selectedTradeAccounts)
        {
            // Positions of the selected accounts only.
            List<PositionSizeEntity> filterPsList = new List<PositionSizeEntity>();
            // A null selection returns an empty list.
            if (selectedTradeAccounts == null)
            {
                return filterPsList;
            }
            foreach (PositionSizeEntity ps in psList)
            {
                // Matched against the account stored in the position record.
                if (selectedTradeAccounts.Any(item => item.Equals(ps.GetPositionSizeInfo().tradeAcc)))
                {
                    filterPsList.Add(ps);
                }
            }

            return filterPsList;
        }

        /// <summary>
        /// 取调仓获取持仓及手数
        /// </summary>
        public static List<AdjustParam> GetAdjustParamList(List<PositionSizeEntity> psList, bool useChecked = false, bool ignoreStock = false, EAdjustPositionFlag paFlag = EAdjustPositionFlag.All)
        {
            // Reused for the long and the short entry of each position.
            AdjustParam adjustParam = null;
            List<AdjustParam> adjustParamList = new List<AdjustParam>();

            // Null input gives an empty list.
            if (psList == null)
            {
                return adjustParamList;
            }

            foreach (PositionSizeEntity item in psList)
            {
                // Stock contracts can be excluded entirely.
                if (ignoreStock && item.CodeID.IsStockContract())
                {
                    continue;
                }

                //过滤手选的持仓
                PositionSizeRecord positionSizeRecord = item.GetPositionSizeInfo();

                // Reset so a long entry from the previous position is not added again.
                adjustParam = null;
                // Long side: with useChecked set, only rows whose long side is checked take part.
                if (positionSizeRecord.Long.total > 0)
                {
                    if (!useChecked || item.LongChecked)
                    {
                        // All and Long flags take the whole long total; Net takes long minus short
                        // when long is larger, e.g. 10 long and 4 short give a buy entry of 6.
                        if (paFlag == EAdjustPositionFlag.All || paFlag == EAdjustPositionFlag.Long)
                        {
                            //多头算法
                            adjustParam = new AdjustParam()
                            {
                                tradeAccId = positionSizeRecord.tradeAcc,
                                codeId = item.CodeID,
                                direct = Direct.Buy,
                                postionSize = positionSizeRecord.Long.total
                            };
                        }
                        else if (paFlag == EAdjustPositionFlag.Net && positionSizeRecord.Long.total > positionSizeRecord.Short.total)
                        {
                            //净头算法
                            adjustParam = new AdjustParam()
                            {
                                tradeAccId = positionSizeRecord.tradeAcc,
                                codeId = item.CodeID,
                                direct = Direct.Buy,
                                postionSize = positionSizeRecord.Long.total - positionSizeRecord.Short.total
                            };
                        }
                    }
                }
                // Long entry added before the short side is examined.
                if (adjustParam != null)
                {
                    adjustParamList.Add(adjustParam);
                }

                // Reset before the short side.
                adjustParam = null;
                if (positionSizeRecord.Short.total > 0)
                {
                    // Skipping here is harmless because the long entry for this position was
                    // already added.
                    if (useChecked && !item.ShortChecked)
                    {
                        continue;
                    }

                    // Stock shorts are never turned into entries.
                    if (item.CodeID.IsStockContract()) //股票现货不可做空
                    {
                        continue;
                    }

                    // All and Short take the whole short total; Net takes short minus long when
                    // short is larger.
                    if (paFlag == EAdjustPositionFlag.All || paFlag == EAdjustPositionFlag.Short)
                    {
                        //空头算法
                        adjustParam = new AdjustParam()
                        {
                            tradeAccId = positionSizeRecord.tradeAcc,
                            codeId = item.CodeID,
                            direct = Direct.Sell,
                            postionSize = positionSizeRecord.Short.total
                        };
                    }
                    else if (paFlag == EAdjustPositionFlag.Net && positionSizeRecord.Short.total > positionSizeRecord.Long.total)
                    {
                        //净空算法
                        adjustParam = new AdjustParam()
                        {
                            tradeAccId = positionSizeRecord.tradeAcc,
                            codeId = item.CodeID,
                            direct = Direct.Sell,
                            postionSize = positionSizeRecord.Short.total - positionSizeRecord.Long.total
                        };
                    }
                }
                // Short entry added last.
                if (adjustParam != null)
                {
                    adjustParamList.Add(adjustParam);
                }
            }
            return adjustParamList;
        }

        /// <summary>
        /// 取调仓获取持仓及手数
        /// </summary>
        public static List<AdjustParam> GetAdjustParamList(List<PlaceOrder> poList)
        {
            // One entry per order, mapping account, contract, direction and quantity.
            List<AdjustParam> adjustParamList = new List<AdjustParam>();

            if (poList == null)
            {
                return adjustParamList;
            }

            foreach (PlaceOrder item in poList)
            {
                // Quantity is cast to int for the entry size.
                AdjustParam adjustParam = new AdjustParam()
                {
                    tradeAccId = item.tradeAcc,
                    codeId = item.detail.codeId,
                    direct = item.detail.direct,
                    postionSize = (int)item.quantity
                };
                adjustParamList.Add(adjustParam);
            }
            return adjustParamList;
        }

        /// <summary>
        /// 过滤交易账户合约持仓
        /// </summary>
        /// <param name="adjustParamList"></param>
        /// <param name="selectedTradeAccounts"></param>
        public static List<AdjustParam> FilterAdjustParamList(IList<AdjustParam> adjustParamList, IList<NativeTradeAccountID> selectedTradeAccounts)
        {
            // The default NativeCodeID is passed so that, when its code is null or empty, no
            // contract filter is applied.
            return FilterAdjustParamList(adjustParamList, selectedTradeAccounts, new NativeCodeID());
        }

        /// <summary>
        /// 过滤交易账户合约持仓
        /// </summary>
        /// <param name="adjustParamList">持仓集合，由GetAdjustParamList函数获得</param>
        /// <param name="selectedTradeAccounts">选中的交易账号集合</param>
        /// <param name="currentCodeId">查询的合约，合约为空时不过滤合约</param>
        /// <returns></returns>
        public static List<AdjustParam> FilterAdjustParamList(IList<AdjustParam> adjustParamList, IList<NativeTradeAccountID> selectedTradeAccounts, NativeCodeID currentCodeId)
        {
            // Entries that pass both checks, in input order.
            List<AdjustParam> retList = new List<AdjustParam>();
            // A null or empty code disables the contract check.
            bool isCheckCodeId = !string.IsNullOrEmpty(currentCodeId.code);
            bool isAccountDel;
            // An entry is kept when its account is among the selected ones and, when checked, its
            // contract matches; an empty selection keeps nothing.
            foreach (AdjustParam item in adjustParamList)
            {
                isAccountDel = false;
                foreach (NativeTradeAccountID selectAcc in selectedTradeAccounts)
                {
                    // A contract mismatch skips every account, so the entry can never be flagged.
                    if (isCheckCodeId && !item.codeId.Equals(currentCodeId))
                    {
                        continue;
                    }
                    if (item.tradeAccId.Equals(selectAcc))
                    {
                        isAccountDel = true;
                        break;
                    }
                }

                if (isAccountDel)
                {
                    retList.Add(item);
                }
            }

            return retList;
        }

        /// <summary>
        /// 转换为系统指定的类型(切换时要用)
        /// </summary>
        /// <param name="psList">仓位集合</param>
        /// <param name="adjustPositionParams">调仓类型设置</param>
        /// <param name="selectedTradeAccounts">交易账号</param>
        /// <param name="currentCodeId">合约</param>
        /// <returns></returns>
        public static long TransitionOffsetForType(List<PositionSizeEntity> psList, AdjustPositionPara adjustPositionParams, IList<NativeTradeAccountID> selectedTradeAccounts, NativeCodeID currentCodeId)
        {
            // No selection gives 0.
            if (selectedTradeAccounts == null || selectedTradeAccounts.Count < 1)
            {
                return 0;
            }

            List<AdjustParam> adjustParamList = new List<AdjustParam>();
            // Entries for the chosen flag, then narrowed to the selected accounts and this
            // contract.
            adjustParamList = GetAdjustParamList(psList, false, false, adjustPositionParams.AdjustPositionFlag);
            adjustParamList = FilterAdjustParamList(adjustParamList, selectedTradeAccounts, currentCodeId);

            long destVolume = 0;

            // Only the first selected account is converted, and when it has both a long and a
            // short entry the last one wins.
            foreach (AdjustParam item in adjustParamList)
            {
                if (item.tradeAccId.Equals(selectedTradeAccounts[0]))
                {
                    // Converts between lots and percentages when the user switches offset type.
                    if (adjustPositionParams.AdjustModelType == AdjustModelType.PositionReduce)
                    {
                        if (adjustPositionParams.ReduceOffsetType)
                        {
                            // Percentage to lots with integer division: 20 lots × 30 / 100 = 6,
                            // and 15 × 30 / 100 = 4.
                            destVolume = item.postionSize * adjustPositionParams.ReduceOffset / 100;
                        }
                        else
                        {
                            // Lots to percentage: 3 lots of 20 held = 300 / 20 = 15; entries from
                            // GetAdjustParamList are sized above zero, so the divisor is never 0.
                            destVolume = (adjustPositionParams.ReduceOffset * 100) / item.postionSize;
                        }
                    }
                    else
                    {
                        if (adjustPositionParams.AddOffsetType)
                        {
                            // Same conversion for adjustment offsets.
                            destVolume = item.postionSize * adjustPositionParams.AddOffset / 100;
                        }
                        else
                        {
                            destVolume = (adjustPositionParams.AddOffset * 100) / item.postionSize;
                        }
                    }
                }
            }

            return destVolume;
        }

        /// <summary>
        /// 转换为系统指定的意图类型(切换时要用)--用于过渡指定仓位类型到另一意图调仓
        /// </summary>
        /// <returns></returns>
        public static double TransitionIntentOffsetForType(AdjustPositionPara adjustPositionParams, NativeTradeAccountID tradeAcc)
        {
            // Account-level figures for both the previous and the new intent.
            var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAcc);

            double lastAdjustValue = 0;
            // Current value of the previous intent; Risk is scaled by 100 to match a percentage
            // offset.
            switch (adjustPositionParams.LastAdjustToIntent)
            {
                case AdjustIntent.Capital:
                    lastAdjustValue = capitalEntity?.Margin ?? 0;
                    break;
                case AdjustIntent.Lever:
                    lastAdjustValue = capitalEntity?.NetLever ?? 0;
                    break;
                case AdjustIntent.MarketValue:
                    lastAdjustValue = capitalEntity?.TotalMarketValue ?? 0;
                    break;
                case AdjustIntent.Risk:
                    lastAdjustValue = (capitalEntity?.Risk ?? 0) * 100;
                    break;
            }

            // Factor = offset / current previous value; when that value is zero the raw offset is
            // kept as the factor.
            double ratioFactor = adjustPositionParams.AdjustIntentOffset;
            if (!lastAdjustValue.IsZero())
            { //保证数值精度
                ratioFactor /= lastAdjustValue;
            }

            double ret = adjustPositionParams.AdjustIntentOffset;
            // Upper bound for the returned value.
            const long MaxAdjustVolume = Int32.MaxValue * 100000L;
            // New target = current value of the new intent × factor: previous MarketValue
            // 2,000,000 with offset 3,000,000 gives 1.5, so margin 400,000 becomes 600,000.
            switch (adjustPositionParams.AdjustToIntent)
            {
                case AdjustIntent.Capital:
                    ret = (capitalEntity?.Margin ?? 0) * ratioFactor;
                    break;
                case AdjustIntent.Lever:
                    ret = (capitalEntity?.NetLever ?? 0) * ratioFactor;
                    break;
                case AdjustIntent.MarketValue:
                    ret = (capitalEntity?.TotalMarketValue ?? 0) * ratioFactor;
                    break;
                case AdjustIntent.Risk:
                    ret = (capitalEntity?.Risk ?? 0) * ratioFactor * 100;
                    break;
            }
            // Values above the bound are replaced by 0.
            if (ret > MaxAdjustVolume)
            { //修改目标仓位过大返回0，防止windowsService内存溢出
                ret = 0;
            }
            // Previous intent Lever with a negative result gives 0.
            if (adjustPositionParams.LastAdjustToIntent == AdjustIntent.Lever && ret < 0)
            { //杠杆不可能为负
                ret = 0;
            }
            return ret;
        }

        #region 意图到指定杠杆[data_mm消息]
        /// <summary>
        /// 意图到指定杠杆[data_mm消息],转换为requestIntentNum
        /// </summary>
        private static double GetIntentNumForAdjustToLever(PositionSizeEntity positionSizeEntity, AdjustIntent adjustIntent, double adjustOffset)
        {
            // A net position offset is already a lot count.
            if (adjustIntent == AdjustIntent.NetPosition)
            {
                return adjustOffset;
            }
            else if (adjustIntent == AdjustIntent.Lever)
            {
                // Lever becomes lots: lever / (lot value / balance), e.g. lot value 1,200,000 over
                // balance 2,000,000 is 0.6 per lot, so a target of 1.2 gives 2 lots.
                double balance = GetBenchmarkBalance(positionSizeEntity.GetPositionSizeInfo().tradeAcc);
                var codeprops = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(positionSizeEntity.CodeID.id);
                double unitPrice = GetBenchmarkPrice(codeprops);
                double unitWeight = codeprops.FBigPointValue * codeprops.NContractUnit;
                return adjustOffset / (unitPrice * unitWeight / balance);
            }
            // Any other intent gives 0.
            return 0;
        }

        /// <summary>
        /// 转换为系统指定的意图类型(切换时要用)--用于过渡合约的指定仓位类型到另一指定仓位类型（净头->意图值--调仓意图）
        /// </summary>
        /// <returns></returns>
        public static double TransitionIntentOffsetForCodeId(IList<PositionSizeEntity> psList, AdjustPositionPara adjustPositionParams, NativeTradeAccountID tradeAcc, NativeCodeID currentCodeId)
        {
            // The offset is returned unchanged when no conversion base exists.
            double destValue = adjustPositionParams.AdjustIntentOffset;

            List<PositionSizeEntity> psListForPerAccount = new List<PositionSizeEntity>();
            // Same account and contract filter as PositionsToOrdersForPerAccount.
            foreach (PositionSizeEntity ps in psList)
            {
                if (ps.TradeId.Equals(tradeAcc.tradeId))
                {
                    if (ps.CodeID.Equals(currentCodeId))
                    {
                        if (ps.LongTotal > 0 || ps.ShortTotal > 0)
                        {
                            psListForPerAccount.Add(ps);
                        }
                    }
                }
            }

            // No position leaves the offset unchanged.
            if (psListForPerAccount == null || psListForPerAccount.Count == 0)
            {
                return destValue;
            }

            // A first position with equal long and short has no net exposure to scale from.
            if (psListForPerAccount[0].LongTotal == psListForPerAccount[0].ShortTotal)
            {
                return destValue;
            }

            //计算持仓值
            double capitalValue = 0;
            // Five sums over this account's position in the contract; the variable named
            // capitalValue holds net lever.
            double marginValue = 0;
            double totalMarketValue = 0;
            double destMarginValue = 0;

            double totalNetPosition = 0;

            double UnitBalance = GetBenchmarkBalance(tradeAcc);
            var codeprops = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(currentCodeId.id);
            // Margin is margin rate × market value; risk is margin / benchmark balance.
            foreach (PositionSizeEntity pse in psListForPerAccount)
            {
                marginValue += codeprops.FMarginRate * pse.TotalMarketValue;
                capitalValue += pse.NetLever;
                totalMarketValue += pse.TotalMarketValue;
                destMarginValue += codeprops.FMarginRate * pse.TotalMarketValue / UnitBalance;
                totalNetPosition += pse.NetPosition;
            }
            // Risk as a percentage, matching the user-facing offset.
            destMarginValue *= 100;

            double tatolValue = 0;

            // Base value of the previous intent; unlisted intents leave it 0.
            switch (adjustPositionParams.LastAdjustToIntent)
            {
                case AdjustIntent.Capital:
                    tatolValue = marginValue;
                    break;
                case AdjustIntent.Lever:
                    tatolValue = capitalValue;
                    break;
                case AdjustIntent.MarketValue:
                    tatolValue = totalMarketValue;
                    break;
                case AdjustIntent.Risk:
                    tatolValue = destMarginValue;
                    break;
                case AdjustIntent.NetPosition:
                    tatolValue = totalNetPosition;
                    break;
                default:
                    break;
            }

            // Ratio of the entered offset to the previous intent's current value.
            double tempRatio = adjustPositionParams.AdjustIntentOffset / tatolValue;

            // The same ratio is applied to the new intent: previous net 4 with offset 6 gives 1.5,
            // so market value 2,000,000 becomes 3,000,000.
            switch (adjustPositionParams.AdjustToIntent)
            {
                case AdjustIntent.Capital:
                    destValue = marginValue * tempRatio;
                    break;
                case AdjustIntent.Lever:
                    destValue = capitalValue * tempRatio;
                    break;
                case AdjustIntent.MarketValue:
                    destValue = totalMarketValue * tempRatio;
                    break;
                case AdjustIntent.Risk:
                    destValue = destMarginValue * tempRatio;
                    break;
                case AdjustIntent.NetPosition:
                    destValue = totalNetPosition * tempRatio;
                    break;
                default:
                    break;
            }
            // From net lots or lever to a non-directional figure, negatives are clipped.
            if ((adjustPositionParams.LastAdjustToIntent == AdjustIntent.Lever || adjustPositionParams.LastAdjustToIntent == AdjustIntent.NetPosition)
                && (adjustPositionParams.AdjustToIntent == AdjustIntent.Capital
                    || adjustPositionParams.AdjustToIntent == AdjustIntent.MarketValue
                    || adjustPositionParams.AdjustToIntent == AdjustIntent.Risk))
            { //净头/杠杆不可能对标其他非空指标
                if (destValue < 0)
                {
                    destValue = 0;
                }
            }
            // Same upper bound as TransitionIntentOffsetForType.
            const long MaxAdjustVolume = Int32.MaxValue * 100000L;

            // Values above the bound are replaced by 0.
            if (destValue > MaxAdjustVolume)
            { //修改目标仓位过大返回0，防止windowsService内存溢出
                destValue = 0;
            }

            return destValue;
        }

        /// <summary>
        /// 仓位指令转为调整意图的合约下单指令
        /// </summary>
        /// <param name="psList">当前持仓列表</param>
        /// <returns></returns>
        public static List<PlaceOrder> PositionsToOrdersForAdjustTo(List<PositionSizeEntity> psList, AdjustIntent adjustIntent, double adjustOffset, bool enableMul, IList<NativeTradeAccountID> selectedTradeAccounts, NativeCodeID currentCodeId)
        {
            // Orders for every selected account in one list.
            List<PlaceOrder> placeOrders = new List<PlaceOrder>();

            // Only NetPosition and Lever intents are handled; anything else returns empty.
            if (adjustIntent != AdjustIntent.NetPosition
                && adjustIntent != AdjustIntent.Lever)
            {
                return placeOrders;
            }

            // These lists are cleared and refilled per account; the old and new list variables
            // below point at them rather than copying.
            AdjustParam adjustParam = null;
            List<AdjustParam> adjustParamsBuy = new List<AdjustParam>();
            List<AdjustParam> adjustParamsSell = new List<AdjustParam>();

            List<PositionSizeEntity> psListForPerAccount = new List<PositionSizeEntity>();

            // A null position list becomes empty so flat accounts still get synthetic entries
            // below.
            if (psList == null)
            {
                psList = new List<PositionSizeEntity>();
            }
            // No accounts, no orders.
            if (selectedTradeAccounts == null || selectedTradeAccounts.Count <= 0)
            {
                return placeOrders;
            }

            // Global rounding and minimum-one settings for AdjustPositionClr.
            bool useRegulateLots = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding;
            bool isMinOne = SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.IsMinOne;

            //为每个账户分别下达调仓指令
            foreach (NativeTradeAccountID selectAcc in selectedTradeAccounts)
            {
                // Per-account reset of the reused lists.
                psListForPerAccount.Clear();
                adjustParamsBuy.Clear();
                adjustParamsSell.Clear();

                foreach (PositionSizeEntity ps in psList)
                {
                    // Positions are matched by tradeId text and exact contract.
                    if (ps.TradeId.Equals(selectAcc.tradeId))
                    {
                        NativeCodeID codeId = ps.CodeID;

                        if (codeId.Equals(currentCodeId))
                        {
                            // Only nonzero positions feed the totals, while entries below come
                            // from the record's sides.
                            if (ps.LongTotal > 0 || ps.ShortTotal > 0)
                            {
                                psListForPerAccount.Add(ps);
                            }

                            //过滤手选的持仓
                            PositionSizeRecord positionSizeRecord = ps.GetPositionSizeInfo();

                            // A buy entry for the long total.
                            if (positionSizeRecord.Long.total > 0)
                            {
                                adjustParam = new AdjustParam()
                                {
                                    tradeAccId = positionSizeRecord.tradeAcc,
                                    codeId = ps.CodeID,
                                    direct = Direct.Buy,
                                    postionSize = positionSizeRecord.Long.total
                                };
                                adjustParamsBuy.Add(adjustParam);
                            }

                            // A sell entry for the short total.
                            if (positionSizeRecord.Short.total > 0)
                            {
                                adjustParam = new AdjustParam()
                                {
                                    tradeAccId = positionSizeRecord.tradeAcc,
                                    codeId = ps.CodeID,
                                    direct = Direct.Sell,
                                    postionSize = positionSizeRecord.Short.total
                                };
                                adjustParamsSell.Add(adjustParam);
                            }
                        }
                    }
                }

                List<AdjustParam> newAdjustParamList = new List<AdjustParam>();
                List<AdjustParam> oldAdjustParamList = new List<AdjustParam>();

                // Per-account working values.
                long LongOldQuantity = 0;
                long ShortOldQuantity = 0;
                bool isCloseQuantity = false;
                bool isCloseToZero = false;
                // Target net lots for this account.
                double requestIntentNum = 1;
                // A flat account gets an empty position and zero-size buy and sell entries, so
                // psListForPerAccount[0] can be read and both lists are non-empty.
                if (psListForPerAccount.Count == 0)
                {
                    psListForPerAccount.Add(new PositionSizeEntity(new PositionSizeRecord()
                    {
                        tradeAcc = selectAcc,
                        codeId = currentCodeId,
                        Long = new PositionSize(),
                        Short = new PositionSize()
                    }, DataManager.Instance.NativeCodeProperty));
                    adjustParamsBuy.Add(new AdjustParam()
                    {
                        tradeAccId = selectAcc,
                        codeId = currentCodeId,
                        direct = Direct.Buy,
                        postionSize = 0
                    });
                    adjustParamsSell.Add(new AdjustParam()
                    {
                        tradeAccId = selectAcc,
                        codeId = currentCodeId,
                        direct = Direct.Sell,
                        postionSize = 0
                    });
                }
                // Hedged-flat case: long held, net zero, net-position intent.
                if (psListForPerAccount[0].LongTotal != 0 && psListForPerAccount[0].NetPosition == 0 && adjustIntent == AdjustIntent.NetPosition)
                {
                    // Target lots, multiplied by the account multiple when enabled.
                    requestIntentNum = adjustOffset * (enableMul ? DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(selectAcc) : 1);

                    // isCloseQuantity marks targets beyond the long total in either direction.
                    if ((requestIntentNum > psListForPerAccount[0].LongTotal) || requestIntentNum < -1 * psListForPerAccount[0].LongTotal)
                    {
                        isCloseQuantity = true;
                    }
                    // A zero target runs the sell list and then the buy list with ratio -1 and
                    // moves to the next account.
                    if (requestIntentNum.EqualsZero())
                    {
                        oldAdjustParamList = adjustParamsSell;
                        foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(oldAdjustParamList, "-1", useRegulateLots, isMinOne))
                        {
                            placeOrders.Add(item);
                        }
                        oldAdjustParamList = adjustParamsBuy;
                        foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(oldAdjustParamList, "-1", useRegulateLots, isMinOne))
                        {
                            placeOrders.Add(item);
                        }
                        continue;
                    }
                    // A positive target treats the sell list as the old side and the buy list as
                    // the new side; a negative target swaps them.
                    if (requestIntentNum > 0)
                    {
                        oldAdjustParamList = adjustParamsSell;
                        newAdjustParamList = adjustParamsBuy;
                    }
                    else if (requestIntentNum < 0)
                    {
                        newAdjustParamList = adjustParamsSell;
                        oldAdjustParamList = adjustParamsBuy;
                    }
                    // Old-side orders: the whole long total when crossing or at the edge,
                    // otherwise |target − net|; with 5 long and 5 short, a target of 3 gives 3,
                    // and a target of 8 gives 5.
                    foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(oldAdjustParamList, "-1", useRegulateLots, isMinOne))
                    {
                        if (isCloseQuantity || (requestIntentNum == psListForPerAccount[0].LongTotal) || (requestIntentNum == -1 * psListForPerAccount[0].ShortTotal))
                        {
                            item.quantity = psListForPerAccount[0].LongTotal;
                        }
                        else
                        {
                            item.quantity = (long)Math.Abs(Math.Round(requestIntentNum) - psListForPerAccount[0].NetPosition);
                        }
                        placeOrders.Add(item);
                    }
                    if (isCloseQuantity)
                    {
                        // Crossing adds the remainder on the new side with ratio 1 and the minimum
                        // rule forced on: 8 − 5 = 3; a zero remainder is skipped.
                        foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(newAdjustParamList, "1", useRegulateLots, true))
                        {
                            item.quantity = (long)Math.Abs(Math.Round(requestIntentNum)) - psListForPerAccount[0].LongTotal;
                            if (item.quantity != 0)
                            {
                                placeOrders.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    // Any other case with a zero offset runs both lists with ratio -1.
                    if (adjustOffset.EqualsZero())
                    {
                        oldAdjustParamList = adjustParamsSell;
                        foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(oldAdjustParamList, "-1", useRegulateLots, isMinOne))
                        {
                            placeOrders.Add(item);
                        }
                        oldAdjustParamList = adjustParamsBuy;
                        foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(oldAdjustParamList, "-1", useRegulateLots, isMinOne))
                        {
                            placeOrders.Add(item);
                        }
                        // Moves to the next account.
                        continue;
                    }

                    //杠杆开仓
                    double requestIntentNumForLever = GetIntentNumForAdjustToLever(psListForPerAccount[0], adjustIntent, adjustOffset);
                    // isCloseToZero marks a target direction with no entries on that side.
                    if ((adjustParamsBuy.Count == 0 && requestIntentNumForLever > 0) ||
                        (adjustParamsSell.Count == 0 && requestIntentNumForLever < 0))
                    {
                        isCloseToZero = true;
                    }
                    else
                    {
                        isCloseToZero = false;
                    }

                    // Lever lots are rounded without the multiple; other intents get the account
                    // multiple when enabled, both with banker's rounding.
                    if (adjustIntent == AdjustIntent.Risk || adjustIntent == AdjustIntent.Lever)
                    {
                        requestIntentNum = (int)Math.Round(requestIntentNumForLever);
                    }
                    else
                    {
                        requestIntentNum = (int)Math.Round(requestIntentNumForLever * (enableMul ? DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(selectAcc) : 1));
                    }

                    //净头
                    if (psListForPerAccount[0].NetPosition == 0)
                    {
                        if (requestIntentNum > 0)
                        {
                            newAdjustParamList = adjustParamsSell;
                            oldAdjustParamList = adjustParamsBuy;
                        }
                        else if (requestIntentNum < 0)
                        {
                            oldAdjustParamList = adjustParamsSell;
                            newAdjustParamList = adjustParamsBuy;
                        }
                        else
                        {
                            // A zero target with net zero needs no order for this account.
                            continue;
                        }

                        // New-side quantity is the short total when |target| exceeds the long
                        // total, else |target|; a flat account with target 3 gets 0 here, which
                        // the callers' filter removes.
                        foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(newAdjustParamList, "-1", useRegulateLots, isMinOne))
                        {
                            if (Math.Abs(requestIntentNum) > psListForPerAccount[0].LongTotal)
                            {
                                item.quantity = psListForPerAccount[0].ShortTotal;
                            }
                            else
                            {
                                item.quantity = (long)Math.Abs(Math.Round(requestIntentNum));
                            }
                            placeOrders.Add(item);
                        }
                        // Beyond the totals, old-side orders take |target| − long total: the flat
                        // account with target 3 buys 3.
                        if (requestIntentNum > psListForPerAccount[0].LongTotal || requestIntentNum < -1 * psListForPerAccount[0].ShortTotal)
                        {
                            foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(oldAdjustParamList, "1", useRegulateLots, true))
                            {
                                item.quantity = (long)Math.Abs(Math.Round(requestIntentNum)) - psListForPerAccount[0].LongTotal;
                                if (item.quantity != 0)
                                {
                                    placeOrders.Add(item);
                                }
                            }
                        }
                    }
                    //有净
                    else if (psListForPerAccount[0].NetPosition > 0)
                    {
                        // Long net case: crossing beyond the totals is flagged.
                        if (requestIntentNum > psListForPerAccount[0].LongTotal || requestIntentNum < -1 * psListForPerAccount[0].ShortTotal)
                        {
                            isCloseQuantity = true;
                        }
                        // Above the current net, sell entries are new and buy entries are old;
                        // below, they swap and the two quantities swap with them; an equal target
                        // needs no order.
                        if (requestIntentNum > psListForPerAccount[0].NetPosition)
                        {
                            newAdjustParamList = adjustParamsSell;
                            oldAdjustParamList = adjustParamsBuy;
                            ShortOldQuantity = psListForPerAccount[0].ShortTotal;
                            LongOldQuantity = psListForPerAccount[0].LongTotal;
                        }
                        else if (requestIntentNum < psListForPerAccount[0].NetPosition)
                        {
                            oldAdjustParamList = adjustParamsSell;
                            newAdjustParamList = adjustParamsBuy;
                            ShortOldQuantity = psListForPerAccount[0].LongTotal;
                            LongOldQuantity = psListForPerAccount[0].ShortTotal;
                        }
                        else
                        { 
                            continue;
                        }

                        // New-side quantity is ShortOldQuantity when crossing or at an edge, else
                        // |target − net|: 5 long with target 2 gives 3.
                        foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(newAdjustParamList, "-1", useRegulateLots, isMinOne))
                        {
                            if (isCloseQuantity || (requestIntentNum == psListForPerAccount[0].LongTotal) || (requestIntentNum == -1 * psListForPerAccount[0].ShortTotal))
                            {
                                item.quantity = ShortOldQuantity;
                            }
                            else
                            {
                                item.quantity = (long)Math.Abs(Math.Round(requestIntentNum) - psListForPerAccount[0].NetPosition);
                            }
                            placeOrders.Add(item);
                        }
                        // Crossing adds |target| − LongOldQuantity on the old side: 5 long with
                        // target -3 closes 5 and then opens 3.
                        if (isCloseQuantity)
                        {
                            foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(oldAdjustParamList, "1", useRegulateLots, true))
                            {
                                item.quantity = (long)Math.Abs(Math.Round(requestIntentNum)) - LongOldQuantity;
                                if (item.quantity != 0)
                                {
                                    placeOrders.Add(item);
                                }
                            }
                        }

                        // When the target's side had no entries, opening orders for the rounded
                        // lever lots are added from the new list with the open flag forced.
                        if (isCloseToZero)
                        {
                            foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(newAdjustParamList, "-1", useRegulateLots, isMinOne))
                            {
                                item.quantity = (long)Math.Abs(Math.Round(requestIntentNumForLever));
                                item.detail.psType = PositionType.Open;
                                placeOrders.Add(item);
                            }
                        }
                    }
                    //有空
                    else
                    {
                        // Short net case: the same steps as the long net case.
                        if (requestIntentNum > psListForPerAccount[0].LongTotal || requestIntentNum < -1 * psListForPerAccount[0].ShortTotal)
                        {
                            isCloseQuantity = true;
                        }
                        // Same list and quantity selection as the long net case.
                        if (requestIntentNum > psListForPerAccount[0].NetPosition)
                        {
                            newAdjustParamList = adjustParamsSell;
                            oldAdjustParamList = adjustParamsBuy;
                            ShortOldQuantity = psListForPerAccount[0].ShortTotal;
                            LongOldQuantity = psListForPerAccount[0].LongTotal;
                        }
                        else if (requestIntentNum < psListForPerAccount[0].NetPosition)
                        {
                            oldAdjustParamList = adjustParamsSell;
                            newAdjustParamList = adjustParamsBuy;
                            ShortOldQuantity = psListForPerAccount[0].LongTotal;
                            LongOldQuantity = psListForPerAccount[0].ShortTotal;
                        }
                        else
                        { 
                            continue;
                        }

                        // New-side quantity as in the long net case.
                        foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(newAdjustParamList, "-1", useRegulateLots, isMinOne))
                        {
                            if (isCloseQuantity || (requestIntentNum == psListForPerAccount[0].LongTotal) || (requestIntentNum == -1 * psListForPerAccount[0].ShortTotal))
                            {
                                item.quantity = ShortOldQuantity;
                            }
                            else
                            {
                                item.quantity = (long)Math.Abs(Math.Round(requestIntentNum) - psListForPerAccount[0].NetPosition);
                            }
                            placeOrders.Add(item);
                        }
                        // Crossing remainder on the old side.
                        if (isCloseQuantity)
                        {
                            foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(oldAdjustParamList, "1", useRegulateLots, true))
                            {
                                item.quantity = (long)Math.Abs(Math.Round(requestIntentNum)) - LongOldQuantity;
                                if (item.quantity != 0)
                                {
                                    placeOrders.Add(item);
                                }
                            }
                        }

                        // Opening orders when the target's side had no entries.
                        if (isCloseToZero)
                        {
                            foreach (var item in DataManager.Instance.AdjustPositionClr.PositionsToOrdersByRatio(newAdjustParamList, "-1", useRegulateLots, isMinOne))
                            {
                                item.quantity = (long)Math.Abs(Math.Round(requestIntentNumForLever));
                                item.detail.psType = PositionType.Open;
                                placeOrders.Add(item);
                            }
                        }
                    }
                }
            }

            // A fresh GUID for every order of every account.
            foreach (var item in placeOrders)
            {
                item.clientOrderFlag = Guid.NewGuid().ToString();
            }

            return placeOrders;
        }
        #endregion
        #endregion

        #region 内部辅助
        //将价格四舍五入为最小变动价位的整数倍
        public static double RoundToMinMovePrice(double price, TickDeepLevelEntity TickEntity)
        {
            // Minimum price step of the tick's contract.
            double dMinPrice = TickEntity.GetContractProperty().PriceTick;

            // Near-zero prices or steps are returned unchanged.
            if (price < ClientUtils.MIN_DOUBLE || dMinPrice < ClientUtils.MIN_DOUBLE)
            {
                return price;
            }

            // Rounds relative to the open price: open 100.1, step 0.2, price 100.45 gives 1.75
            // steps, rounded to 2, i.e. 100.5; .5 step midpoints round to even.
            int Iterator = (int)(Math.Round((price - TickEntity.Open) / dMinPrice));
            return TickEntity.Open + Iterator * dMinPrice;
        }

        /// <summary> 刷新下单持仓数据 </summary>
        public static void RefreshPositionData(IList<PositionSizeEntity> positionSizeList, List<PositionSizeEntity> newPseList, bool isRemove)
        {
            // Merges new position records into the displayed list in place.
            bool hasFound = false;
            // A null target list is ignored.
            if (positionSizeList == null)
            {
                return;
            }

            // Each new record updates, removes or inserts at most one row.
            foreach (PositionSizeEntity item in newPseList)
            {
                hasFound = false;
                for (int i = 0; i < positionSizeList.Count; i++)
                {
                    // The first row whose record Equals the new one is taken as the match.
                    if (positionSizeList[i].GetPositionSizeInfo().Equals(item.GetPositionSizeInfo()))
                    {
                        if (isRemove)
                        {
                            // The break right after removal keeps the index shift from skipping
                            // rows.
                            positionSizeList.Remove(positionSizeList[i]);
                        }
                        else
                        {
                            // Record data is copied and the symbol name refreshed for display.
                            positionSizeList[i].SetPositionSizeInfo(item.GetPositionSizeInfo());
                            positionSizeList[i].CodeSymbolName = CommonHelper.GetCodeIDSymbolName(positionSizeList[i].CodeID);
                        }
                        hasFound = true;
                        break;
                    }
                }

                if (!hasFound && !isRemove)
                {
                    // Records not found are inserted at the top of the list, unless isRemove is set.
                    positionSizeList.Insert(0, item);
                }
            }
        }

        /// <summary>
        /// 计算下单数量、市值、后备资量
        /// </summary>
        /// <param name="tradeAccPostionList"></param>
        /// <param name="poList"></param>
        public static void SetTradeAccPositionQuantity(IEnumerable<TradeAccPositionEntity> tradeAccPostionList, IEnumerable<PlaceOrderEntity> poList)
        {
            long quantity = 0;
            double marketValue = 0;
            double lever = 0;
            bool isOpen = false;
            bool isClose = false;
            bool isBuy = false;
            bool isSell = false;
            // Sums orders into checked rows only; unchecked rows keep their previous values.
            foreach (var item in tradeAccPostionList)
            {
                if (!item.IsChecked)
                {
                    continue;
                }

                // Totals and flags are reset per row.
                quantity = 0;
                marketValue = 0;
                lever = 0;
                isOpen = false;
                isClose = false;
                isBuy = false;
                isSell = false;
                foreach (var order in poList)
                {
                    // Orders count for a row when account and contract both match.
                    if (item.TradeAcc.Equals(order.PO.tradeAcc)
                        && item.CodeId.Equals(order.CodeId))
                    {
                        quantity += order.Quantity;
                        marketValue += order.OrderMarketValue;
                        lever += order.OrderLever;
                        // Direction and flag end up as those of the last matching order.
                        item.Direct = order.Direct;
                        item.PsType = order.PsType;
                        // Only positive quantities decide the mixed flags.
                        if (order.Quantity > 0)
                        {
                            if (order.PsType.IsOpen())
                            {
                                isOpen = true;
                            }
                            else if (order.PsType.IsClose())
                            {
                                isClose = true;
                            }
                            if (order.Direct.IsBuy())
                            {
                                isBuy = true;
                            }
                            else if (order.Direct.IsSell())
                            {
                                isSell = true;
                            }
                        }
                    }
                }
                item.Quantity = quantity;
                item.OrderMarketValue = marketValue;
                item.OrderLever = lever;
                // Mixed open and close shows as Open; mixed buy and sell shows UnknownDirect.
                if (isOpen && isClose)
                {
                    item.PsType = PositionType.Open;
                }
                if (isBuy && isSell)
                {
                    item.Direct = Direct.UnknownDirect;
                }
            }
        }

        /// <summary>
        /// 设置合约矩阵的数据
        /// </summary>
        public static void SetTradeAccPosition(IEnumerable<TradeAccPositionEntity> tradeAccPostionList, NativeCodeID codeId, IEnumerable<PositionSizeEntity> pseList)
        {
            // Every row is pointed at the given contract before its position figures are filled.
            foreach (var tradeAccPostion in tradeAccPostionList)
            {
                tradeAccPostion.CodeId = codeId;
            }
            SetTradeAccPosition(tradeAccPostionList, pseList);
        }

        /// <summary>
        /// 计算股票基金可用资金和可还款资金
        /// </summary>
        /// <param name="tradeAccPostionList"></param>
        public static void SetFundsAndQuantity(IEnumerable<TradeAccPositionEntity> tradeAccPostionList)
        {

            // Null input is ignored.
            if (tradeAccPostionList == null)
            {
                return;
            }

            // Credit info is read once for all accounts.
            var tradeAccIds = tradeAccPostionList.Select(it => it.TradeAcc).ToList();
            var dict = DataManager.Instance.DataCenter.CreditInfoData.ReadCreditInfoList(tradeAccIds);
            foreach (var tradeAccPostion in tradeAccPostionList)
            {
                // Rows without credit info are left unchanged.
                if (dict.ContainsKey(tradeAccPostion.TradeAcc))
                {
                    var cei = dict[tradeAccPostion.TradeAcc];
                    tradeAccPostion.ReturnedFunds = cei.LongDebtBalance;
                    // Uses ReturnedQuantity and KeHuanQuantity set by SetStockTradeAccPosition, so
                    // that method must run first.
                    tradeAccPostion.NeedReturnQuantity = Math.Min(tradeAccPostion.ReturnedQuantity, tradeAccPostion.KeHuanQuantity);
                }
            }
        }

        /// <summary>
        /// 计算股票基金可用资金和可还款资金
        /// </summary>
        /// <param name="tradeAccPostionList"></param>
        public static void SetStockTradeAccPosition(IEnumerable<TradeAccPositionEntity> tradeAccPostionList, IEnumerable<PositionSizeEntity> pseList)
        {

            // Null input is ignored.
            if (tradeAccPostionList == null)
            {
                return;
            }

            // Without positions only available funds are filled, as 0 when capital is missing.
            if (pseList == null)
            {
                foreach (var tradeAccPostion in tradeAccPostionList)
                {
                    var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccPostion.TradeAcc);
                    tradeAccPostion.AvailbaleTrade = (capitalEntity == null) ? 0 : capitalEntity.AvailbaleTrade;
                }
                return;
            }


            // Rows without capital or a tick are skipped and keep their old values.
            foreach (var tradeAccPostion in tradeAccPostionList)
            {
                var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccPostion.TradeAcc);
                if (capitalEntity == null)
                {
                    continue;
                }
                var tick = tradeAccPostion.CodeId.GetTickDeepLevelEntity();
                if (tick == null)
                {
                    continue;
                }
                tradeAccPostion.AvailbaleTrade = capitalEntity?.AvailbaleTrade ?? 0;
                var pse = pseList.Where(it => it.CodeID.Equals(tradeAccPostion.CodeId))
                    .Where(it => it.GetPositionSizeInfo().tradeAcc.Equals(tradeAccPostion.TradeAcc))
                    .FirstOrDefault();
                // Position quantities are filled only when a matching position exists.
                if (pse != null)
                {
                    var posInfo = pse.GetPositionSizeInfo();
                    tradeAccPostion.KeHuanQuantity = pse.SalableLots;
                    tradeAccPostion.SecuritiesQuantity = posInfo.Long.total;
                    tradeAccPostion.SellQuantity = posInfo.Long.availablePosition;
                    tradeAccPostion.ReturnedQuantity = pse.ShortTotal;
                }
                var price = tick.Last;
                var NContractUnit = tick.GetContractProperty()?.NContractUnit ?? 0;
                var FBigPointValue = tick.GetContractProperty()?.FBigPointValue ?? 0;
                // Buy quantity in lots of 100: 100,000 available at price 10 with unit and point
                // value 1 gives 100 lots, i.e. 10,000.
                tradeAccPostion.BuyQuantity = (long)((capitalEntity?.AvailbaleTrade ?? 0) / (price * NContractUnit * FBigPointValue * 100)) * 100;
            }
        }

        /// <summary>
        /// 单行临时计算下单数量、市值、后备资量
        /// </summary>
        /// <param name="tradeAccPostionList"></param>
        /// <param name="tickEntity"></param>
        public static void UpdateTradeAccPositionEntity(IEnumerable<TradeAccPositionEntity> tradeAccPostionList, TickDeepLevelEntity tickEntity)
        {
            // Without a tick nothing is recomputed.
            if (tickEntity == null)
            {
                return;
            }

            foreach (var tradeAccPostion in tradeAccPostionList)
            {
                // The same tick's contract properties apply to every row.
                var contractProperty = tickEntity.GetContractProperty();

                var NContractUnit = contractProperty?.NContractUnit ?? 0;
                var FBigPointValue = contractProperty?.FBigPointValue ?? 0;
                // Same 100-share lot formula as SetStockTradeAccPosition, using the row's stored
                // available funds.
                tradeAccPostion.BuyQuantity = (long)(tradeAccPostion.AvailbaleTrade / (tickEntity.Last * NContractUnit * FBigPointValue * 100)) * 100;
            }
        }

        /// <summary>
        /// Copies position and capital figures into rows that already carry account and contract.
        /// </summary>
        public static void SetTradeAccPosition(IEnumerable<TradeAccPositionEntity> tradeAccPostionList, IEnumerable<PositionSizeEntity> pseList)
        {
            // A null position list leaves rows untouched, without resetting.
            if (pseList == null)
            {
                return;
            }

            foreach (var tradeAccPostion in tradeAccPostionList)
            {
                // Reset first so rows without a position show zeros.
                tradeAccPostion.NetMarketValue = 0;
                tradeAccPostion.TotalMarketValue = 0;
                tradeAccPostion.NetLever = 0;
                tradeAccPostion.NetPosition = 0;
                tradeAccPostion.LongTotal = 0;
                tradeAccPostion.ShortTotal = 0;
                tradeAccPostion.TodayProfit = 0;
                tradeAccPostion.LongAvailablePosition = 0;
                tradeAccPostion.ShortAvailablePosition = 0;
                tradeAccPostion.LongTodayPosition = 0;
                tradeAccPostion.ShortTodayPosition = 0;

                // The first position matching both contract and account.
                var pse = pseList.Where(it => it.CodeID.Equals(tradeAccPostion.CodeId))
                    .Where(it => it.GetPositionSizeInfo().tradeAcc.Equals(tradeAccPostion.TradeAcc))
                    .FirstOrDefault();
                if (pse != null)
                {
                    tradeAccPostion.NetMarketValue = pse.NetMarketValue;
                    tradeAccPostion.TotalMarketValue = pse.TotalMarketValue;
                    tradeAccPostion.NetLever = pse.NetLever;
                    tradeAccPostion.NetPosition = pse.NetPosition;
                    tradeAccPostion.LongTotal = pse.LongTotal;
                    tradeAccPostion.ShortTotal = pse.ShortTotal;
                    tradeAccPostion.TodayProfit = pse.TodayProfit;
                    tradeAccPostion.LongAvailablePosition = pse.LongAvailablePosition;
                    tradeAccPostion.ShortAvailablePosition = pse.ShortAvailablePosition;
                    tradeAccPostion.LongTodayPosition = (double)pse.LongTodayPosition;
                    tradeAccPostion.ShortTodayPosition = (double)pse.ShortTodayPosition;
                }
                // Funds and max-open come from the capital record.
                var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccPostion.TradeAcc);

                tradeAccPostion.AvailbaleTrade = capitalEntity == null ? 0 : capitalEntity.AvailbaleTrade;
                // The capital record is passed in to avoid a second lookup.
                var maxOpen = CalcMaxOpen(tradeAccPostion.TradeAcc, tradeAccPostion.CodeId, capitalEntity);
                // Negative max-open values show as 0.
                tradeAccPostion.MaxOpen = maxOpen > 0 ? maxOpen : 0;
            }
        }

        /// <summary>
        /// 获取最大开仓张数
        /// </summary>
        public static int CalcMaxOpen(NativeTradeAccountID tradeAcc, NativeCodeID codeId, CapitalEntity capitalEntity = null)
        {
            // Without a tick there is no price to size lots.
            var tick = codeId.GetTickDeepLevelEntity();
            if (tick == null)
            {
                return 0;
            }

            // Capital passed by the caller is reused; otherwise it is looked up.
            if (capitalEntity == null)
            {
                capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAcc);
            }

            // No capital record gives 0.
            if (capitalEntity == null)
            {
                return 0;
            }

            ContractPropertyEntity pit = tick.GetContractProperty();

            // Contracts flagged IsTB000 or IsTB888 give 0.
            if (pit.IsTB000 || pit.IsTB888)
            {
                return 0;
            }
            // Available funds / unit margin / 1.01, floored: 1,000,000 / 150,000 = 6.67, / 1.01 =
            // 6.6, so 6.
            return (int)(Math.Floor(capitalEntity.AvailbaleTrade /
                TradeHelper.UnitMarginAmount(tradeAcc, pit, tick.Last) / 1.01));
        }

        /// <summary>
        /// 商品交易设置
        /// </summary>
        /// <param name="codeId"></param>
        /// <returns></returns>
        public static GoodsTradeSetting GoodsTradeSetting(NativeCodeID codeId)
        {
            // Category of the contract decides which trade setting applies.
            NativeCategoryID nativeCategoryID = new NativeCategoryID();
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(new GoodsKey(codeId), ref nativeCategoryID, false);
            CategoryTradeSetting categoryTradeSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(nativeCategoryID);
            // Category-specific setting when present, otherwise the global default.
            if (categoryTradeSetting != null)
            {
                return categoryTradeSetting.DefaultTradeSetting;
            }

            return SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.DefaultTradeSetting;
        }

        /// <summary>
        /// 计算费率--手续费/保证金单价
        /// </summary>
        public static double CalcMarginRate(NativeTradeAccountID acc, ContractPropertyEntity prop, double price, Direct side = Direct.Buy, PositionType combOffsetFlag = PositionType.Open)
        {
            // Stocks report a rate of 1.
            if (prop.CodeID.IsStockContract())
            {
                return 1d;
            }
            // Notional value of one lot.
            double amount = price * prop.ContractValue;
            // A zero notional also gives 1, avoiding division by zero.
            if (amount.IsZero())
            {
                return 1d;
            }
            // E.g. margin 180,000 over notional 1,200,000 = 0.15.
            return UnitMarginAmount(acc, prop, price, side, combOffsetFlag) / amount;
        }

        /// <summary>
        /// 保证金单价
        /// </summary>
        public static double UnitMarginAmount(NativeTradeAccountID acc, ContractPropertyEntity prop, double price, Direct side = Direct.Buy, PositionType combOffsetFlag = PositionType.Open)
        {
            // Stock margin is full price × unit.
            if (prop.CodeID.IsStockContract())
            {
                return price * prop.NContractUnit;
            }

            NativeMarginRateDetail rateDetail = null;
            NativeMarginRate marginRate = null;
            // Account-specific margin from the trade center; on failure or missing detail, the
            // category setting is copied into a new detail.
            if (DataManager.Instance.TradeCenterClr.GetQryMargin(acc, prop.CodeID, out marginRate).Succcess && marginRate?.detail != null)
            {
                rateDetail = marginRate.detail;
            }
            else
            {
                rateDetail = new NativeMarginRateDetail();
                GoodsTradeSetting(prop.CodeID).CopyToNative(rateDetail);
            }
            // Long side when the sell flag differs from the open flag: buy-open and sell-close are
            // long, sell-open and buy-close are short; one lot is charged.
            return TradeHelper.CalcMarginCharge(
                    rateDetail,
                    side.IsSell() != combOffsetFlag.IsOpen(),
                    price * prop.ContractValue,
                    1);
        }

        /// <summary>
        /// 统一计算保证金：按手数收取时为 手数 * 保证金，
        /// 否则为 金额 * 保证金率；多头取多头保证金，空头取空头保证金
        /// </summary>
        public static double CalcMarginCharge(NativeMarginRateDetail detail, bool isLong, double amount, long volume = 1)
        {
            // With a unit fee model the charge is per lot; e.g. 0.12 × 1,200,000 = 144,000 for the
            // amount model.
            double rate = isLong ? detail.longMargin : detail.shortMargin;
            if (detail.modelType == FeeModelType.Unit)
            {
                return volume * rate;
            }
            else
            {
                return amount * rate;
            }
        }

        /// <summary>
        /// Copies the listed fields into a new object, so MultiOrderCal can change codeId per order
        /// without touching the template.
        /// </summary>
        public static PlaceOrderData Clone(this PlaceOrderData orderData)
        {
            PlaceOrderData ret = new PlaceOrderData
            {
                codeId = orderData.codeId,
                direct = orderData.direct,
                psType = orderData.psType,
                aimType = orderData.aimType,
                orderPriceType = orderData.orderPriceType,
                instructionType = orderData.instructionType,
                appointFillVolume = orderData.appointFillVolume,
                price = orderData.price,
                offset = orderData.offset,
                orderSource = orderData.orderSource,
                insertTime = orderData.insertTime
            };
            return ret;
        }

        /// <summary>
        /// 批量下单算法 --给入一个trade和下单信息，用规则计算分配给账户下单
        /// </summary>
        /// <param name="tradeAccountList"></param>
        /// <param name="orderDetail"></param>
        /// <param name="qtyControl"></param>
        /// <param name="codeIDs">如果指定合约则操作这些合约，否则为下单信息中的合约</param>
        /// <returns>返回下单的List</returns>
        public static List<PlaceOrder> MultiOrderCal(List<NativeTradeAccountID> tradeAccountList, PlaceOrderData orderDetail, PlaceOrderRule qtyControl, bool useMultiple, bool isMinOne = true, IList<NativeCodeID> codeIDs = null)
        {
            // One order per contract and account, e.g. 2 contracts × 3 accounts = 6 orders.
            var poList = new List<PlaceOrder>();
            PositionSizeEntity pse = null;
            // Without explicit contracts the template's contract is used.
            if (codeIDs == null || codeIDs.Count == 0)
            {
                codeIDs = new List<NativeCodeID>() { orderDetail.codeId };
            }
            codeIDs.ForEach(x =>
            {
                foreach (var tradeAccount in tradeAccountList)
                {
                    var placeOrder = new PlaceOrder() { tradeAcc = tradeAccount };

                    // Each order gets its own detail before the contract is set.
                    placeOrder.detail = Clone(orderDetail);
                    placeOrder.detail.codeId = x;

                    // Quantity from the rule; the position found is reused by the over-close cap.
                    double qty = ComputePlaceOrderByRule(placeOrder, qtyControl, out pse);
                    if (useMultiple)
                    {
                        // The account multiple scales the quantity when enabled.
                        qty = MultipleProc(qtyControl.type, qty, placeOrder.tradeAcc);
                    }

                    // Rounded to whole lots, with at least one lot when isMinOne is set.
                    placeOrder.quantity = RegularLots(qty, isMinOne);

                    //调仓开仓时买量不能大于可用卖量
                    ResetVolumeOnCover(placeOrder, pse);

                    poList.Add(placeOrder);
                }
            });

            return poList;
        }

        private static double ComputePlaceOrderByRule(PlaceOrder placeOrder, PlaceOrderRule rule, out PositionSizeEntity pse)
        {
            // pse stays null when property or tick is missing.
            pse = null;
            double qty = 0;
            // Client flag = user id + trade id + a unique tick-based id.
            placeOrder.clientOrderFlag = placeOrder.tradeAcc.userId.id + placeOrder.tradeAcc.tradeId + GetUniqueID();
            NativeCodeID codeId = placeOrder.detail.codeId;

            // Missing properties give quantity 0.
            var prop = codeId.GetContractPropertyEntity();
            if (null == prop)
            {
                return 0;
            }

            // Missing depth tick gives quantity 0.
            var depthMarketData = codeId.GetTickDeepLevelEntity();
            if (null == depthMarketData)
            {
                return 0;
            }
            depthMarketData.GetTick();

            // isNet is true for a net short position and decides direction when it is unknown.
            pse = DataManager.Instance.DataCenter.PsData.GetPositionSize(placeOrder.tradeAcc, placeOrder.detail.codeId);
            bool isNet = (pse?.NetPosition ?? 0) < 0;
            // Fixed and user-defined volumes are taken as lots directly.
            if ((rule.type == ETraderVolumeRule.FixedOriginal) || rule.type == ETraderVolumeRule.UserDefVolume)
            {
                qty = rule.value;
            }
            else
            {
                // Funds, price, lot weight and unit margin feed the money-based rules.
                double funds = GetBenchmarkBalance(placeOrder.tradeAcc);
                double lastPrice = GetBenchmarkPrice(prop);
                double unitWeight = prop.FBigPointValue * prop.NContractUnit;
                double UnitTradeFundRequired = UnitMarginAmount(placeOrder.tradeAcc, prop, lastPrice, placeOrder.detail.direct, placeOrder.detail.psType);
                switch (rule.type)
                {
                    case ETraderVolumeRule.UserDefRatio:
                        // E.g. funds 1,000,000 × 0.3 / margin 150,000 = 2 lots.
                        qty = funds * rule.value / UnitTradeFundRequired;
                        break;

                    case ETraderVolumeRule.FixedAmount:
                        // Fixed amount / unit margin.
                        qty = rule.value / UnitTradeFundRequired;
                        break;

                    case ETraderVolumeRule.MarketValue:
                        // Market value / lot value.
                        qty = rule.value / (lastPrice * unitWeight);
                        break;

                    case ETraderVolumeRule.Lever:
                        // Lever × funds / lot value.
                        qty = rule.value * funds / (lastPrice * unitWeight);
                        break;

                    case ETraderVolumeRule.AvailableFunds:
                    case ETraderVolumeRule.AvailableBuyVolume:
                    case ETraderVolumeRule.FixedCapitalRatio:
                        double availableFund = 0;
                        var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(placeOrder.tradeAcc);
                        if (capitalEntity != null)
                        {
                            availableFund = capitalEntity.AvailbaleTrade;
                        }
                        // Percent of available funds / lot value: 500,000 × 50 × 0.01 / 25,000 =
                        // 10.
                        qty = availableFund * rule.value * 0.01 / (lastPrice * unitWeight);
                        // Available buy volume forces a buy open.
                        if (rule.type == ETraderVolumeRule.AvailableBuyVolume && !placeOrder.detail.direct.IsBuy())
                        { // 股票加仓开仓
                            placeOrder.detail.direct = Direct.Buy;
                            placeOrder.detail.psType = PositionType.Open;
                        }
                        const int minLot = 1;
                        // Stock buys are rounded to base and incremental shares.
                        if (placeOrder.detail.direct == Direct.Buy && prop.CodeID.IsStockContract())
                        { //股票可用资金百分比买入按基础股数和递增股数取整
                            qty = TradeHelper.RoundQuantity(qty, prop.NativeCodeProperty.baseShares,
                                prop.NativeCodeProperty.incrementalShares);
                            qty = ((int)qty) / minLot * minLot;
                        }
                        break;

                    case ETraderVolumeRule.AvailableOpenVolume:
                        // Percent of max open lots; non-open orders become buy open.
                        qty = TradeHelper.CalcMaxOpen(placeOrder.tradeAcc, prop.CodeID) * rule.value * 0.01;
                        if (!placeOrder.detail.psType.IsOpen())
                        { // 非开仓时转为买入开仓
                            placeOrder.detail.direct = Direct.Buy;
                            placeOrder.detail.psType = PositionType.Open;
                        }
                        const int minLot1 = 1;
                        // Stock buys rounded as above.
                        if (placeOrder.detail.direct == Direct.Buy && prop.CodeID.IsStockContract())
                        { //合约可开仓百分比买入按基础股数和递增股数取整
                            qty = TradeHelper.RoundQuantity(qty, prop.NativeCodeProperty.baseShares,
                                prop.NativeCodeProperty.incrementalShares);
                            qty = ((int)qty) / minLot1 * minLot1;
                        }
                        break;

                    case ETraderVolumeRule.UserPosRatio:
                        // Percent of the absolute net position.
                        qty = Math.Abs(pse?.NetPosition ?? 0) * rule.value * 0.01;
                        break;

                    case ETraderVolumeRule.AvailableSellVolume: // 卖平可用净持仓百分比
                        {
                            // Forced to a sell close.
                            if (!placeOrder.detail.psType.IsClose())
                            {
                                placeOrder.detail.psType = PositionType.Cover;
                            }
                            placeOrder.detail.direct = Direct.Sell;
                            qty = Math.Abs(pse?.NetPosition ?? 0) * rule.value * 0.01;
                        }
                        break;

                    case ETraderVolumeRule.AvailableCloseNet: // 按净持仓方向平仓
                        {
                            if (!placeOrder.detail.psType.IsClose())
                            {
                                placeOrder.detail.psType = PositionType.Cover;
                            }
                            // Close direction follows the net sign: net short buys, otherwise
                            // sells.
                            placeOrder.detail.direct = (pse != null && pse.NetPosition < 0) ? Direct.Buy : Direct.Sell;
                            qty = Math.Abs(pse?.NetPosition ?? 0) * rule.value * 0.01;
                        }
                        break;

                    case ETraderVolumeRule.AvailableCloseLong: // 平多可用持仓百分比

                        {
                            //转换为平多
                            if (!placeOrder.detail.psType.IsClose())
                            {
                                placeOrder.detail.psType = PositionType.Cover;
                            }
                            placeOrder.detail.direct = Direct.Sell;
                            // Percent of available long, as a sell close.
                            qty = (pse?.LongAvailablePosition ?? 0) * rule.value * 0.01;
                        }
                        break;

                    case ETraderVolumeRule.AvailableCloseShort: // 平空可用持仓百分比
                        {
                            //转换为平空
                            if (!placeOrder.detail.psType.IsClose())
                            {
                                placeOrder.detail.psType = PositionType.Cover;
                            }
                            placeOrder.detail.direct = Direct.Buy;
                            // Percent of available short, as a buy close.
                            qty = (pse?.ShortAvailablePosition ?? 0) * rule.value * 0.01;
                        }
                        break;

                    default:
                        break;
                }
            }

            // NaN, infinity and negatives, e.g. from a zero unit margin, become 0.
            qty = Double.IsNaN(qty) || Double.IsInfinity(qty) || qty < 0 ? 0 : qty;

            //方向未定时按持仓方向确定买卖方向
            if (placeOrder.detail.direct == Direct.UnknownDirect)
            {
                // Closes go against the net side; opens go with it.
                if (placeOrder.detail.psType.IsClose())
                {
                    placeOrder.detail.direct = isNet ? Direct.Buy : Direct.Sell;
                }
                else
                {
                    placeOrder.detail.direct = isNet ? Direct.Sell : Direct.Buy;
                }
            }

            return qty;
        }

        /// <summary>
        /// 按基础股数和递增股数取整
        /// </summary>
        /// <param name="qty"></param>
        /// <param name="baseShares"></param>
        /// <param name="incrementalShares"></param>
        /// <returns></returns>
        public static int RoundQuantity(double qty, int baseShares, int incrementalShares)
        {
            // Truncates, then snaps to base plus whole increments: 1250.7 with base 100 and step
            // 100 gives 1200; below base gives 0; a zero step is treated as 1.
            int multi = (int)qty;
            if (multi < baseShares)
            { //不足基础股数返回0
                return 0;
            }
            if (incrementalShares == 0)
            {
                incrementalShares = 1;
            }
            int i = multi - baseShares;
            i = i / incrementalShares * incrementalShares;
            return baseShares + i;
        }

        public static bool IsRoundQuantity(double qty, int baseShares, int incrementalShares)
        {
            // Zero counts as valid; below base is invalid.
            if (NormalCommon.IsZero(qty, 1e-06))
            {
                return true;
            }
            int multi = (int)qty;
            if (multi < baseShares)
            { //不足基础股数
                return false;
            }
            if (incrementalShares == 0)
            {
                incrementalShares = 1;
            }
            // True when qty equals its snapped value: 1200 passes, 1250 fails.
            int i = multi - baseShares;
            i = i / incrementalShares * incrementalShares;
            return NormalCommon.IsZero(qty - (baseShares + i), 1e-06);
        }

        public static int RegularLots(double lots, bool isMinOne = true)
        {
            // With isMinOne any value below 1, including 0 or negatives, becomes 1.
            if (lots < 1 & isMinOne)
            {
                return 1;
            }
            if (SysGlobals.GlSysSettings.SysTradeSettings.AdjustOrderSettings.AdjustCalType == AdjustCalType.Rounding)
            {
                // Rounding mode rounds halves away from zero: 2.5 gives 3.
                return (int)Math.Round(lots, 0, MidpointRounding.AwayFromZero);
            }
            else
            {
                // Otherwise floored: 2.9 gives 2.
                return (int)Math.Floor(lots);
            }
        }

        public static double MultipleProc(ETraderVolumeRule type, double lots, NativeTradeAccountID tradeAccId)
        {
            // Lots scaled by the account multiple, e.g. 1.5 × 4 = 6.
            return ((double)DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccId)) * lots;
        }

        /// <summary>
        /// Last id handed out by GetUniqueID, shared across threads.
        /// </summary>
        private static long lastUniqueTicks;

        private static string GetUniqueID()
        {
            // Clock ticks, moved forward by one when a call lands within an already used tick.
            long now = DateTime.Now.Ticks;
            // Compare-and-swap loop: if another thread changed the value, retry; two calls within
            // one tick T get T and T+1.
            long last, next;
            do
            {
                last = Interlocked.Read(ref lastUniqueTicks);
                next = now > last ? now : last + 1;
            }
            while (Interlocked.CompareExchange(ref lastUniqueTicks, next, last) != last);
            return next.ToString();
        }

        /// <summary>
        /// 获取资金基准值，如果启用权益基准且有设置该账户的基准权益则返回该值，
        /// 否则返回账户资金的净资产[Balance]值
        /// </summary>
        /// <param name="tradeAcc"></param>
        /// <returns></returns>
        public static double GetBenchmarkBalance(NativeTradeAccountID tradeAcc)
        {
            double benchmarkBalance = 0;
            // Null account gives 0.
            if (tradeAcc == null)
            {
                return benchmarkBalance;
            }

            // Stock accounts use the stock benchmark switch and other accounts the order switch;
            // the stored benchmark interest is multiplied by 10000.
            if (TradeAccountEntity.GetIsStockAccount(tradeAcc) && SysGlobals.GlSysSettings.SysTradeSettings.StockOrderSettings.UseBenchmarkInterests)
            {
                if (SysGlobals.GlAccBenchmarkInterestDic != null && SysGlobals.GlAccBenchmarkInterestDic.ContainsKey(tradeAcc))
                {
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


            // A zero or missing benchmark falls back to the account balance.
            if (benchmarkBalance.EqualsZero())
            {
                var capitalEntity = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAcc);
                if (capitalEntity != null)
                {
                    benchmarkBalance = capitalEntity?.Balance ?? 0;
                }
            }

            return benchmarkBalance;
        }
        /// <summary>
        /// 获取价格基准值，
        /// 如果启用价格基准且有设置则返回该值，
        /// 否则返回最新价
        /// </summary>
        /// <param name="contractProperty"></param>
        /// <returns></returns>
        public static double GetBenchmarkPrice(ContractPropertyEntity contractProperty)
        {
            double benchmarkPrice = 0;
            // Null property or blank code gives 0.
            if (string.IsNullOrWhiteSpace(contractProperty?.CodeID.code))
            {
                return benchmarkPrice;
            }

            // Configured benchmark price takes precedence when enabled.
            if (SysGlobals.GlSysSettings.SysTradeSettings.PlaceOrderSettings.UseBenchmarkPrice)
            {
                benchmarkPrice = SysGlobals.GetSettingBenchmarkPrice(contractProperty);
            }

            // Then last price from the depth tick, or the previous close when last is not
            // positive.
            if (benchmarkPrice.EqualsZero())
            {
                var tick = contractProperty.CodeID.GetTickDeepLevelEntity();
                if (tick != null)
                {
                    benchmarkPrice = tick.Last > 0 ? tick.Last : tick.PreClosePrice;
                }
            }

            // Finally the quote service; an empty return string is treated as success.
            if (benchmarkPrice.EqualsZero())
            {
                NativeDepthMarketData tickData = new NativeDepthMarketData();
                if (string.IsNullOrEmpty(QuoteService.Instance.GetLastMarketData(new GoodsKey(contractProperty.CodeID), ref tickData)))
                {
                    benchmarkPrice = tickData.last > 0 ? tickData.last : tickData.preClosePrice;
                }
            }

            return benchmarkPrice;
        }

        /// <summary>检查交易账户列表，不具备权限则反选</summary>
        public static bool CheckTradeAccList(List<TradeAccountEntity> tradeAccList, NativePrivilegeType privilegeType)
        {
            // Returns true when any account was unchecked.
            bool hasCheck = false;
            foreach (var tradeAcc in tradeAccList)
            {
                // Accounts without the privilege are unchecked and disabled; others are enabled
                // but keep their check state.
                if (!GetTradeAccPermissionStatus(tradeAcc, privilegeType))
                {
                    tradeAcc.IsChecked = false;
                    tradeAcc.IsEnabled = false;
                    hasCheck = true;
                }
                else
                {
                    tradeAcc.IsEnabled = true;
                }
            }

            return hasCheck;
        }

        public static bool GetTradeAccPermissionStatus(TradeAccountEntity tradeAcc, NativePrivilegeType privilegeType)
        {
            bool result = false;
            if (tradeAcc == null)
            {
                return result;
            }

            // ComdId is parsed with int.Parse, which throws on non-numeric text.
            var tradeUser = TradeUserData.GetTradeUser(tradeAcc.GetTradeAccount().userId);
            int comdId = 0;
            if (tradeUser != null && !string.IsNullOrEmpty(tradeUser.ComdId))
            {
                comdId = int.Parse(tradeUser.ComdId);
            }

            // Privilege result from the authentication service.
            result = AuthenService.Instance.QryTradeAccountPrivilege(tradeAcc.TradeId, comdId, privilegeType, false).Enable;

            return result;
        }

        public static bool GetTradeAccPermissionStatus(NativeTradeAccountID tradeAccID, NativePrivilegeType privilegeType)
        {
            bool result = false;
            // Unknown accounts report no privilege.
            TradeAccountEntity entity = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountEntity(tradeAccID);
            if (entity == null)
            {
                return result;
            }

            result = GetTradeAccPermissionStatus(entity, privilegeType);
            return result;
        }
        #endregion

        #region 交易师自定义导入
        /// <summary>
        /// 从选中代码创建导入数据
        /// </summary>
        /// <param name="codes"></param>
        /// <returns></returns>
        public static TradeCustomImportData GetCodesImportData(List<NativeCodeID> codes)
        {
            // Weight flag is set even when no codes are given.
            TradeCustomImportData ret = new TradeCustomImportData();
            ret.Flag = ETradeCustomImportFlag.Weight;
            if (codes.IsNullOrEmpty())
            {
                return ret;
            }
            // Equal weights summing to one half: 4 codes get 0.125 each.
            double dValue = 1.0 / 2 / codes.Count;
            codes.ForEach(x =>
            {
                ret.Items.Add(new TradeCustomImportDataItem(x, dValue));
            });
            return ret;
        }

        /// <summary>
        /// 导入自定义合约权重数量市值文件
        /// </summary>
        /// <param name="file"></param>
        /// <param name="isStock"></param>
        /// <returns></returns>
        public static TradeCustomImportData ImportTradeCustomFile(string file, bool isStock)
        {
            // Errors are reported through ret.Error instead of being thrown.
            TradeCustomImportData ret = new TradeCustomImportData();
            try
            {
                string line = "";
                // FileShare.None makes opening fail while another handle holds the file; the
                // exception becomes ret.Error.
                FileStream f = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None);
                StreamReader reader = new StreamReader(f, System.Text.Encoding.Default);

                // The first line is the header and selects the value type.
                line = reader.ReadLine();
                if (string.IsNullOrEmpty(line))
                {
                    reader.Close();
                    f.Close();
                    ret.Error = "首行未定义数据格式！";
                    return ret;
                }
                // Exact header match; any other text leaves Flag as constructed, and the check
                // below reports a format error.
                switch (line)
                {
                    case "Symbol":
                    case "合约":
                    case "商品":
                        ret.Flag = ETradeCustomImportFlag.Custom;
                        break;
                    case "Symbol,数量":
                    case "合约,数量":
                    case "商品,数量":
                        ret.Flag = ETradeCustomImportFlag.Volume;
                        break;
                    case "Symbol,权重":
                    case "合约,权重":
                    case "商品,权重":
                        ret.Flag = ETradeCustomImportFlag.Weight;
                        break;
                    case "Symbol,市值":
                    case "合约,市值":
                    case "商品,市值":
                        ret.Flag = ETradeCustomImportFlag.MarketValue;
                        break;
                }
                if (ret.Flag == ETradeCustomImportFlag.None)
                {
                    reader.Close();
                    f.Close();
                    ret.Error = "首行数据格式错误！";
                    return ret;
                }
                string[] strings;
                double itemInput = 0;
                line = reader.ReadLine();
                while (line != null)
                {
                    // Rows with a blank first column are skipped.
                    strings = line.Split(',');
                    if (strings.Length < 1 || string.IsNullOrWhiteSpace(strings[0]))
                    {
                        Logger.Info("交易师导入自定义，跳过空行 " + line);
                        line = reader.ReadLine();
                        continue;
                    }

                    // Contract looked up from its code text; unknown codes, the wrong stock
                    // category, or a repeated contract are skipped, so the first row of a contract
                    // wins.
                    var codeId = GoodsPropertyService.Instance.GetCodeidByCodeExchange(strings[0].Trim());
                    if (string.IsNullOrEmpty(codeId.code) || GoodsPropertyService.IsCategoryStock(codeId.category) != isStock || ret.Items.Exists(c => c.CodeID.id == codeId.id))
                    {
                        Logger.Info("交易师导入自定义，跳过无效合约 " + line);
                        line = reader.ReadLine();
                        continue;
                    }

                    // Custom mode needs no value and assigns 1.
                    if (ret.Flag == ETradeCustomImportFlag.Custom)
                    {
                        ret.Items.Add(new TradeCustomImportDataItem(codeId, 1));
                        line = reader.ReadLine();
                        continue;
                    }

                    //以下都需要数值，股票不允许负数
                    if (strings.Length < 2 || !double.TryParse(strings[1].Trim(), out itemInput) || (isStock && itemInput < 0))
                    {
                        Logger.Info("交易师导入自定义，跳过无效数值 " + line);
                        line = reader.ReadLine();
                        continue;
                    }

                    ret.Items.Add(new TradeCustomImportDataItem(codeId, itemInput));
                    line = reader.ReadLine();
                }
                reader.Close();
                f.Close();
                // No valid rows is reported as an error.
                if (ret.Items.Count < 1)
                {
                    ret.Error = "未读取到有效的数据, 请检查！";
                }
            }
            catch (Exception ex)
            {
                ret.Error = $"导入数据失败！错误提示为：{ex.Message}";
            }

            // Runs even after an error, on whatever items were read.
            if (ret.Flag == ETradeCustomImportFlag.Weight)
            {
                //权重总和如果大于1则按比例缩小
                double sumWeight = ret.Items.Sum(c => c.Value);
                // Weights above a total of 1 are scaled down: 0.6 and 0.8 become about 0.43 and
                // 0.57.
                if (sumWeight > 1)
                {
                    ret.Items.ForEach(c => c.Value /= sumWeight);
                }
            }

            return ret;
        }

        /// <summary>
        /// 导入交易账户下单数据文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static TradeOrderImportData ImportTradeOrderFile(string file, bool isStock)
        {
            // Errors are reported through ret.Error instead of being thrown.
            TradeOrderImportData ret = new TradeOrderImportData();
            try
            {
                string line = "";
                FileStream f = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None);
                StreamReader reader = new StreamReader(f, System.Text.Encoding.Default);

                line = reader.ReadLine();
                if (string.IsNullOrEmpty(line))
                {
                    reader.Close();
                    f.Close();
                    ret.Error = "首行未定义数据格式！";
                    return ret;
                }
                // Exact header match selects volume, lever or market value.
                switch (line)
                {
                    case "账户,商品,方向,数量":
                        ret.Flag = ETradeOrderImportFlag.Volume;
                        break;
                    case "账户,商品,方向,杠杆":
                        ret.Flag = ETradeOrderImportFlag.Lever;
                        break;
                    case "账户,商品,方向,市值":
                        ret.Flag = ETradeOrderImportFlag.MarketValue;
                        break;
                }
                if (ret.Flag == ETradeOrderImportFlag.None)
                {
                    reader.Close();
                    f.Close();
                    ret.Error = "首行数据格式错误！";
                    return ret;
                }
                string[] strings;
                double itemInput = 0;
                line = reader.ReadLine();
                while (line != null)
                {
                    strings = line.Split(',');
                    // Rows need four columns and a non-blank account.
                    if (strings.Length < 4 || string.IsNullOrWhiteSpace(strings[0]))
                    {
                        Logger.Info("交易师导入下单信息，跳过空行 " + line);
                        line = reader.ReadLine();
                        continue;
                    }

                    // Contract from the second column; duplicates are not checked here, so one
                    // contract can repeat.
                    var codeId = GoodsPropertyService.Instance.GetCodeidByCodeExchange(strings[1].Trim());
                    if (string.IsNullOrEmpty(codeId.code) || GoodsPropertyService.IsCategoryStock(codeId.category) != isStock)
                    {
                        Logger.Info("交易师导入自定义，跳过无效合约 " + line);
                        line = reader.ReadLine();
                        continue;
                    }

                    //以下都需要数值，数值
                    if (!double.TryParse(strings[3].Trim(), out itemInput) || itemInput <= 0)
                    {
                        Logger.Info("交易师导入自定义，跳过无效数值 " + line);
                        line = reader.ReadLine();
                        continue;
                    }

                    // The account text is kept as read and matched later against tradeId in
                    // GetOrderImportPoList.
                    TradeOrderImportDataItem dataItem = new TradeOrderImportDataItem(strings[0].Trim(), codeId, itemInput);
                    // Direction text containing the sell word gives Sell, anything else Buy.
                    dataItem.Direct = strings[2].Contains("卖出") ? Direct.Sell : Direct.Buy;
                    if (isStock)
                    {
                        // Stock rows: sells close and buys open; other rows close only when the
                        // text contains the close word.
                        dataItem.PsType = dataItem.Direct == Direct.Sell ? PositionType.Cover : PositionType.Open;
                    }
                    else
                    {
                        dataItem.PsType = strings[2].Contains("平仓") ? PositionType.Cover : PositionType.Open;
                    }
                    ret.Items.Add(dataItem);
                    line = reader.ReadLine();
                }

                reader.Close();
                f.Close();
                if (ret.Items.Count < 1)
                {
                    ret.Error = "未读取到有效的数据, 请检查！";
                }
            }
            catch (Exception ex)
            {
                ret.Error = $"导入数据失败！错误提示为：{ex.Message}";
            }
            return ret;
        }
        #endregion

        #region 交易师自定义导出
        public static void ExportOrderVolumeFile(string file, List<PlaceOrderEntity> orders)
        {
            // The header is the one ImportTradeOrderFile maps to volume.
            using (StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.Default))
            {
                sw.WriteLine("账户,商品,方向,数量");
                foreach (var item in orders)
                {
                    sw.WriteLine($"{item.TradeId},{GoodsKey.GetGoodsEx(item.CodeId.exch, item.CodeId.code)},{getStrDirect(item)},{item.Quantity}");
                }
            }
        }

        public static void ExportOrderMarketValueFile(string file, List<PlaceOrderEntity> orders)
        {
            using (StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.Default))
            {
                // The header is the one ImportTradeOrderFile maps to market value.
                sw.WriteLine("账户,商品,方向,市值");
                foreach (var item in orders)
                {
                    sw.WriteLine($"{item.TradeId},{GoodsKey.GetGoodsEx(item.CodeId.exch, item.CodeId.code)},{getStrDirect(item)},{item.OrderMarketValue}");
                }
            }
        }

        public static void ExportOrderLeverFile(string file, List<PlaceOrderEntity> orders)
        {
            using (StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.Default))
            {
                // The header is the one ImportTradeOrderFile maps to lever.
                sw.WriteLine("账户,商品,方向,杠杆");
                foreach (var item in orders)
                {
                    sw.WriteLine($"{item.TradeId},{GoodsKey.GetGoodsEx(item.CodeId.exch, item.CodeId.code)},{getStrDirect(item)},{item.OrderLever}");
                }
            }
        }

        private static string getStrDirect(PlaceOrderEntity order)
        {
            // Non-stock contracts also get the position type text.
            string strDirect = CPatternItem.GetStrDirect(order.Direct);
            if (!order.CodeId.IsStockContract())
            {
                strDirect += CPatternItem.GetStrPositionType(order.PsType);
            }
            return strDirect;
        }

        public static void ExportCustomVolumeFile(string file, List<TradeAccPositionEntity> infos)
        {
            // One line per distinct contract, with a fixed sample volume of 100.
            var idList = infos.Select(c => c.CodeId).Distinct();
            using (StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.Default))
            {
                sw.WriteLine("商品,数量");
                foreach (var item in idList)
                {
                    sw.WriteLine(GoodsKey.GetGoodsEx(item.exch, item.code) + ",100");
                }
            }
        }

        public static void ExportCustomMarketValueFile(string file, List<TradeAccPositionEntity> infos)
        {
            // One line per distinct contract, with a fixed sample market value of 100000.
            var idList = infos.Select(c => c.CodeId).Distinct();
            using (StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.Default))
            {
                sw.WriteLine("商品,市值");
                foreach (var item in idList)
                {
                    sw.WriteLine(GoodsKey.GetGoodsEx(item.exch, item.code) + ",100000");
                }
            }
        }

        public static void ExportCustomWeightFile(string file, List<TradeAccPositionEntity> infos)
        {
            // One line per distinct contract, with a fixed sample weight of 0.1.
            var idList = infos.Select(c => c.CodeId).Distinct();
            using (StreamWriter sw = new StreamWriter(file, false, System.Text.Encoding.Default))
            {
                sw.WriteLine("商品,权重");
                foreach (var item in idList)
                {
                    sw.WriteLine(GoodsKey.GetGoodsEx(item.exch, item.code) + ",0.1");
                }
            }
        }

        public static void ExportTradeCustomFileDemo(string dir)
        {
            // Creates the directory, then writes three sample files in the weight, market value
            // and volume formats.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            using (StreamWriter sw = new StreamWriter(Path.Combine(dir, "DalnoTia交易师自定义权重格式.csv"), false, System.Text.Encoding.Default))
            {
                sw.WriteLine("商品,权重");
                sw.WriteLine("IC2110.CFFEX,0.3");
                sw.WriteLine("IF2110.CFFEX,0.5");
            }
            using (StreamWriter sw = new StreamWriter(Path.Combine(dir, "DalnoTia交易师自定义市值格式.csv"), false, System.Text.Encoding.Default))
            {
                sw.WriteLine("商品,市值");
                sw.WriteLine("IC2110.CFFEX,3000000");
                sw.WriteLine("IF2110.CFFEX,5000000");
            }
            using (StreamWriter sw = new StreamWriter(Path.Combine(dir, "DalnoTia交易师自定义数量格式.csv"), false, System.Text.Encoding.Default))
            {
                sw.WriteLine("商品,数量");
                sw.WriteLine("IC2110.CFFEX,3");
                sw.WriteLine("IF2110.CFFEX,5");
            }
        }
        #endregion
    }
}
