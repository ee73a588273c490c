/*
 * Takes a flat list of tactic monitor summary rows and, in one constructor pass, indexes them four
 * levels deep by group name, category, goods and trade account key. The same pass collects a
 * display name per goods and manual position multipliers per account. Rows flagged as the base
 * account have their total profit summed, and after the loop that sum becomes the win/lose and
 * dynamic amount on the base account's entry. CreateManualItems reads the position info held on
 * each manual multiplier, so that info must be filled before it is called. Trading-day options
 * pass straight through to the TradingSummarySetting object, which the constructor also feeds with
 * each row's trading day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Entities.Trade
{
    public class CTacticMonitorQueryResult
    {
        /// <summary>
        /// Builds every index in one pass over lsItems in list order. Where a row is the first for
        /// its key, such as a goods name or an account description, its values win, while later
        /// rows overwrite manual multipliers. An empty list leaves all dictionaries empty and the
        /// base account untouched.
        /// </summary>
        public CTacticMonitorQueryResult(List<CTacticMonitorSummaryItem> lsItems)
        {
            // The caller's list is stored by reference, so later changes to it show through
            // OrignalList.
            OrignalList = lsItems;

            // The index path is group name, then category, then goods, then trade account key,
            // ending in the rows for that combination in input order.
            DTGroups = new Dictionary<string, Dictionary<string, Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>>>();
            DTGoodsArgs = new Dictionary<GoodsKey, CTacticMonitorGoodsArg>();
            DTAccountArgs = new Dictionary<string, CTacticMonitorAccountArg>();

            // These locals serve only the base account: the summed profit, plus the key and equity
            // taken from the first base row seen.
            double dbTotalWinLose = 0;
            double dbBaseAccountAmountBefore = 0;
            bool bJustOnce = false;
            string strBaseAccountKey = string.Empty;
            CTacticMonitorAccountArg accountArg = null;

            CTacticMonitorManualPosMul posMul = null;
            foreach (CTacticMonitorSummaryItem portitem in lsItems)
            {
                // The property initializer has already created TradingSummarySetting before this
                // body runs, so it is never null here.
                TradingSummarySetting.AddTradingDay(portitem.UnitID, 0, portitem.TradingDay);

                if (!DTGoodsArgs.ContainsKey(portitem.Goods))
                {
                    // Only the name is set here; other fields such as PriceMulti keep the type's
                    // initial values.
                    DTGoodsArgs.Add(portitem.Goods, new CTacticMonitorGoodsArg()
                    {
                        strName = portitem.GoodsName,
                    });
                }
                if (portitem.IsBaseAccount)
                {
                    // Every base row adds to the sum, so rows with 0.02 and 0.03 give 0.05, but
                    // only the first base row supplies the key and equity.
                    dbTotalWinLose += portitem.TotalProfit;

                    //虚拟账户-基金权益累加
                    if (!bJustOnce)
                    {
                        bJustOnce = true;
                        strBaseAccountKey = portitem.TradeAccountKey;
                        dbBaseAccountAmountBefore = portitem.Equity;
                    }
                }
                if (!DTAccountArgs.TryGetValue(portitem.TradeAccountKey, out accountArg))
                {
                    // The assignment inside the expression both stores the new entry and hands it
                    // to accountArg, so the code below works on the dictionary's own instance.
                    accountArg = (DTAccountArgs[portitem.TradeAccountKey] = new CTacticMonitorAccountArg()
                    {
                        Desc = portitem.TradeAccount
                    });
                }

                // Base-account rows get no manual multiplier entry.
                if (!portitem.IsBaseAccount)
                {
                    // For goods that Is000Or888Goods accepts, a fresh key built from the row's
                    // goods is passed to GetMainCodeID, and that key, not the row's own Goods, is
                    // used in DtManualPositons. Repeated rows for the same key overwrite
                    // BaseRateMul, so the last row wins.
                    if (GoodsPropertyService.Instance.Is000Or888Goods(portitem.Goods))
                    {
                        GoodsKey key = new GoodsKey(portitem.Goods);
                        GoodsPropertyService.Instance.GetMainCodeID(portitem.Goods, key);
                        if (accountArg.DtManualPositons.TryGetValue(key, out posMul))
                        {
                            posMul.BaseRateMul = portitem.BaseRateMul;
                        }
                        else
                        {
                            accountArg.DtManualPositons.Add(key, new CTacticMonitorManualPosMul(portitem.BaseRateMul));
                        }
                    }
                    else
                    {
                        if (accountArg.DtManualPositons.TryGetValue(portitem.Goods, out posMul))
                        {
                            posMul.BaseRateMul = portitem.BaseRateMul;
                        }
                        else
                        {
                            accountArg.DtManualPositons.Add(portitem.Goods, new CTacticMonitorManualPosMul(portitem.BaseRateMul));
                        }
                    }
                }



                // Each missing level is created before descending, so the final Add never meets a
                // missing key, and rows sharing all four keys end up in one list.
                if (!DTGroups.ContainsKey(portitem.GroupName))
                {
                    DTGroups.Add(portitem.GroupName, new Dictionary<string, Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>>());
                }

                //portitem.GroupName,portitem.Category,portitem.Goods,portitem.TradeAccountKey
                Dictionary<string, Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>> group = DTGroups[portitem.GroupName];
                if (!group.ContainsKey(portitem.Category))
                {
                    group.Add(portitem.Category, new Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>());
                }
                Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>> category = group[portitem.Category];
                if (!category.ContainsKey(portitem.Goods))
                {
                    category.Add(portitem.Goods, new Dictionary<string, List<CTacticMonitorSummaryItem>>());
                }
                Dictionary<string, List<CTacticMonitorSummaryItem>> goods = category[portitem.Goods];
                if (!goods.ContainsKey(portitem.TradeAccountKey))
                {
                    goods.Add(portitem.TradeAccountKey, new List<CTacticMonitorSummaryItem>());
                }

                goods[portitem.TradeAccountKey].Add(portitem);
            }
            // Runs only when at least one base row was seen. With a summed profit of 0.05 and a
            // first equity of 1,000,000, WinLose is 0.05 × 1,000,000 = 50,000 and DynamicAmount is
            // 1,050,000.
            if (bJustOnce)
            {
                if (DTAccountArgs.ContainsKey(strBaseAccountKey))
                {
                    CTacticMonitorAccountArg baseAccountArg = DTAccountArgs[strBaseAccountKey];
                    baseAccountArg.WinLose = dbTotalWinLose * dbBaseAccountAmountBefore;
                    baseAccountArg.DynamicAmount = dbBaseAccountAmountBefore + baseAccountArg.WinLose;
                }
            }
        }

        public List<CTacticMonitorSummaryItem> OrignalList { get; set; }
        public Dictionary<string, Dictionary<string, Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>>> DTGroups { get; set; }
        public Dictionary<GoodsKey, CTacticMonitorGoodsArg> DTGoodsArgs { get; set; }
        public Dictionary<string, CTacticMonitorAccountArg> DTAccountArgs { get; set; }
        public List<CTacticMonitorGroup> GroupItems { get; set; }
        public List<CTacticMonitorCategory> CategoryItems { get; set; }
        public List<CTacticMonitorGoods> GoodsItems { get; set; }
        public List<CTacticMonitorAccount> AccountItems { get; set; }
        /// <summary>
        /// Uses string.Compare's default culture-sensitive, case-sensitive rules against a fixed
        /// literal. A null key sorts before any string, so it returns false.
        /// </summary>
        public static bool IsBaseAccount(string accountKey)
        {
            return 0 == string.Compare(accountKey, "虚拟账户");
        }

        /// <summary>
        /// Adds one synthetic row for each account and manual position that has a position, placed
        /// under a fixed manual long group with the goods' code type as category. Nothing is
        /// cleared first, so calling it twice adds the rows again.
        /// </summary>
        public void CreateManualItems()
        {
            const string longGroupName = "手工多仓";
            // Both manual groups are created up front so the loop can insert without checks.
            if (!DTGroups.ContainsKey(longGroupName))
            {
                DTGroups.Add(longGroupName, new Dictionary<string, Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>>());
            }
            Dictionary<string, Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>> longGroup = DTGroups[longGroupName];
            const string shortGroupName = "手工空仓";
            if (!DTGroups.ContainsKey(shortGroupName))
            {
                DTGroups.Add(shortGroupName, new Dictionary<string, Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>>());
            }
            Dictionary<string, Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>> shortGroup = DTGroups[shortGroupName];

            foreach (KeyValuePair<string, CTacticMonitorAccountArg> keyvalue in DTAccountArgs)
            {
                foreach (KeyValuePair<GoodsKey, CTacticMonitorManualPosMul> keyvalue2 in keyvalue.Value.DtManualPositons)
                {
                    // A null PosInfo, or zero on both sides, skips the position.
                    if (keyvalue2.Value.PosInfo != null 
                        && (keyvalue2.Value.PosInfo.longPos != 0L
                        || keyvalue2.Value.PosInfo.shortPos != 0L))
                    {
                        CTacticMonitorGoodsArg arg;
                        // Positions whose goods never appeared in the input rows, or whose arg is
                        // null, are skipped, because the name and PriceMulti come from that arg.
                        if (DTGoodsArgs.TryGetValue(keyvalue2.Key, out arg) && arg != null)
                        {
                            string codeTypeByCodeID = GoodsPropertyService.Instance.GetCodeTypeByCodeID(keyvalue2.Key);
                            // An empty or null code type falls back to a fixed literal so it can
                            // still serve as a category key.
                            if (string.IsNullOrEmpty(codeTypeByCodeID))
                            {
                                codeTypeByCodeID = "无";
                            }
                            // This test is stricter than the earlier nonzero one: at least one
                            // side must be positive, so long -2 with short 0 passes the first
                            // check but is dropped here.
                            if (keyvalue2.Value.PosInfo.longPos > 0L || keyvalue2.Value.PosInfo.shortPos > 0L)
                            {
                                if (!longGroup.ContainsKey(codeTypeByCodeID))
                                {
                                    longGroup.Add(codeTypeByCodeID, new Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>>());
                                }
                                Dictionary<GoodsKey, Dictionary<string, List<CTacticMonitorSummaryItem>>> category = longGroup[codeTypeByCodeID];
                                if (!category.ContainsKey(keyvalue2.Key))
                                {
                                    category.Add(keyvalue2.Key, new Dictionary<string, List<CTacticMonitorSummaryItem>>());
                                }
                                // Each row carries raw lots and lots times PriceMulti, so 3 long
                                // lots with a PriceMulti of 10 give a long value of 30.
                                Dictionary<string, List<CTacticMonitorSummaryItem>> accounts = category[keyvalue2.Key];
                                if (!accounts.ContainsKey(keyvalue.Key))
                                {
                                    accounts.Add(keyvalue.Key, new List<CTacticMonitorSummaryItem>());
                                }
                                // Every row, long or short, goes into the long group; shortGroup is
                                // only created and then checked for emptiness.
                                accounts[keyvalue.Key].Add(new CTacticMonitorSummaryItem(longGroupName,
                                    codeTypeByCodeID,
                                    keyvalue2.Key,
                                    arg.strName,
                                    keyvalue.Key,
                                    keyvalue.Value.Desc,
                                    keyvalue2.Value.PosInfo.longPos,
                                    keyvalue2.Value.PosInfo.shortPos,
                                    keyvalue2.Value.PosInfo.longPos * arg.PriceMulti,
                                    keyvalue2.Value.PosInfo.shortPos * arg.PriceMulti));
                            }
                        }
                    }
                }
            }
            // Pruning keeps DTGroups free of manual groups with no categories; a manual group that
            // already existed before this call is also removed if it is empty.
            if (longGroup.Count < 1)
            {
                DTGroups.Remove(longGroupName);
            }
            if (shortGroup.Count < 1)
            {
                DTGroups.Remove(shortGroupName);
            }
        }

        /// <summary>
        /// Created eagerly so the constructor can record trading days before any caller sets
        /// options.
        /// </summary>
        public TradingDaySummarySetting TradingSummarySetting { get; set; } = new TradingDaySummarySetting();
        /// <summary>
        /// Only stores the two values on the shared setting object; how they select days is decided
        /// in TradingDaySummarySetting.
        /// </summary>
        public void SetTradingDayOption(EDaySummaryType summaryType, int pointedValue)
        {
            TradingSummarySetting.SummaryType = summaryType;
            TradingSummarySetting.PointedValue = pointedValue;
        }
        public HashSet<int> ReadTradingDaySet()
        {
            return TradingSummarySetting.ReadTradingDaySet();
        }
    }

}
