/*
 * Keeps, for each screening unit, the latest quote range and position numbers of each goods, and
 * combines the positions of two units by AND or OR. StockUnitActionResult maps a unit ID to a
 * StockUnitActionItem. Each item maps a code sequence to a StockUnitActionGoodsItem, and both
 * levels are created on first touch. Quote updates fill bar count and dates, position updates fill
 * long, short and entry price, and UpdateActionInfo stamps every goods with the strategy text and
 * run time. MergLogicalGroup reads both items' held positions, clears this item's, and writes back
 * the combined set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Entities;
using ZenleTec.Modules.Entities.StockUnit;
using tbp = CyvaNix.Common;
using zenletec = ZenleTec.Services;

namespace BriviVik.Common.StockUnit
{
    /// <summary>
    /// Per-unit result store keyed by screening unit ID. The unit dictionary is guarded by a lock
    /// and the updates here by a lock on the item; the items it hands out are used outside them.
    /// </summary>
    internal class StockUnitActionResult
    {
        /// <summary>
        /// All access in this class goes through lock (Units), with the dictionary itself as the
        /// lock object.
        /// </summary>
        private Dictionary<int, StockUnitActionItem> Units { get; set; } = new Dictionary<int, StockUnitActionItem>();

        /// <summary>
        /// Gets or creates the item for this unit under the lock, then records the bar range
        /// under a lock on that item, so callers on one unit update its goods one at a time.
        /// </summary>
        public StockUnitActionItem UpdateQuote(int id, int instrumentSeq, torsafen.NativeTradeUnitSourceData quote)
        {
            StockUnitActionItem stockUnitActionItem = null;
            lock (Units)
            {
                if (Units.ContainsKey(id))
                {
                    stockUnitActionItem = Units[id];
                }
                else
                {
                    stockUnitActionItem = new StockUnitActionItem() { ID = id };
                    Units.Add(id, stockUnitActionItem);
                }
            }
            // The item lock is taken after the Units lock is released, so a long goods update on
            // one unit does not hold up lookups for other units.
            lock (stockUnitActionItem)
            {
                stockUnitActionItem.UpdateQuote(instrumentSeq, quote);
            }
            return stockUnitActionItem;
        }

        /// <summary>
        /// Creates the unit's item if it is absent, even when the list is empty, then applies each
        /// record in list order; a later record for the same code sequence overwrites an earlier
        /// one.
        /// </summary>
        public void UpdatePosition(int id, List<torsafen.NativeTradeUnitSourceData> nativePositionInfos)
        {
            StockUnitActionItem stockUnitActionItem = null;
            lock (Units)
            {
                if (Units.ContainsKey(id))
                {
                    stockUnitActionItem = Units[id];
                }
                else
                {
                    stockUnitActionItem = new StockUnitActionItem() { ID = id };
                    Units.Add(id, stockUnitActionItem);
                }
            }

            lock (stockUnitActionItem)
            {
                foreach (torsafen.NativeTradeUnitSourceData item in nativePositionInfos)
                {
                    stockUnitActionItem.UpdatePosition(item);
                }
            }

        }

        /// <summary>
        /// Returns null for an unknown ID. Otherwise it returns the live item, so later updates
        /// show through it.
        /// </summary>
        public StockUnitActionItem ReadActionItem(int id)
        {
            lock (Units)
            {
                if (Units.ContainsKey(id))
                {
                    return Units[id];
                }
            }
            return null;
        }

        /// <summary>
        /// Removing an absent ID does nothing, and code that already holds the item keeps a usable
        /// object.
        /// </summary>
        public void DeleteActionItem(int id)
        {
            lock (Units)
            {
                Units.Remove(id);
            }
        }
    }

    /// <summary>
    /// Takes no locks of its own; StockUnitActionResult locks the item around its updates, while
    /// the read and merge methods rely on whatever lock the caller holds.
    /// </summary>
    public class StockUnitActionItem
    {
        public int ID { get; set; }
        private Dictionary<int, StockUnitActionGoodsItem> Goods { get; set; } = new Dictionary<int, StockUnitActionGoodsItem>();

        public void UpdateQuote(int instrumentSeq, torsafen.NativeTradeUnitSourceData quote)
        {
            StockUnitActionGoodsItem stockUnitActionGoodsItem = null;
            if (Goods.ContainsKey(instrumentSeq))
            {
                stockUnitActionGoodsItem = Goods[instrumentSeq];
            }
            else
            {
                stockUnitActionGoodsItem = new StockUnitActionGoodsItem() { CodeSeq = instrumentSeq };
                Goods[stockUnitActionGoodsItem.CodeSeq] = stockUnitActionGoodsItem;
            }
            stockUnitActionGoodsItem.BarCount = quote.barCount;
            // Both times go through the same converter with the same flag, so StartDate and
            // EndDate share one string format.
            stockUnitActionGoodsItem.StartDate = tbp.NormalCommon.UnixMillTimeToSecFormatString(quote.beginTime, true);
            stockUnitActionGoodsItem.EndDate = tbp.NormalCommon.UnixMillTimeToSecFormatString(quote.endTime, true);
        }

        public void UpdatePosition(torsafen.NativeTradeUnitSourceData nativePositionInfo)
        {
            StockUnitActionGoodsItem stockUnitActionGoodsItem = null;
            if (Goods.ContainsKey(nativePositionInfo.codeSeq))
            {
                stockUnitActionGoodsItem = Goods[nativePositionInfo.codeSeq];
            }
            else
            {
                stockUnitActionGoodsItem = new StockUnitActionGoodsItem() { CodeSeq = nativePositionInfo.codeSeq };
                Goods[stockUnitActionGoodsItem.CodeSeq] = stockUnitActionGoodsItem;
            }
            stockUnitActionGoodsItem.PositionLong = (int)(nativePositionInfo.longPos);
            stockUnitActionGoodsItem.PositionShort = (int)(nativePositionInfo.shortPos);
            stockUnitActionGoodsItem.CreatePrice = nativePositionInfo.lastEntryPrice;
        }

        public StockUnitActionGoodsItem ReadActionGoodsItem(int codeSeq)
        {
            if (Goods.ContainsKey(codeSeq))
            {
                return Goods[codeSeq];
            }
            return null;
        }

        public int Count()
        {
            return Goods.Count;
        }

        public List<StockUnitActionGoodsItem> ReadActionGoodsItemList()
        {
            // Sorts a copy by CodeSeq ascending, so goods 30, 5, 12 come back as 5, 12, 30; Goods
            // itself is unchanged.
            List<StockUnitActionGoodsItem> stockUnitActionGoodsItems = Goods.Values.ToList<StockUnitActionGoodsItem>();
            stockUnitActionGoodsItems.Sort((x, y) => x.CodeSeq.CompareTo(y.CodeSeq));
            return stockUnitActionGoodsItems;
        }

        /// <summary>
        /// Every goods, held or not, gets the same strategy text and time string.
        /// </summary>
        public void UpdateActionInfo(DateTime dtAction, string tacticsDesc)
        {
            foreach (StockUnitActionGoodsItem item in Goods.Values)
            {
                item.TacticDesc = tacticsDesc;
                item.CreateDateDesc = tbp.NormalCommon.DateTimeToSecFormatString(dtAction);
            }
        }

        public List<int> ReadCodeSeqWithPositionList()
        {
            List<int> result = new List<int>();
            foreach (var item in Goods)
            {
                if (item.Value.IsHavePosition)
                {
                    result.Add(item.Key);
                }
            }
            return result;
        }

        /// <summary>
        /// Each pair holds PositionLong as Key and PositionShort as Value, only for goods whose
        /// IsHavePosition is true.
        /// </summary>
        public Dictionary<int, KeyValuePair<int, int>> ReadCodeSeqWithPositionDic()
        {
            Dictionary<int, KeyValuePair<int, int>> result = new Dictionary<int, KeyValuePair<int, int>>();
            foreach (var item in Goods)
            {
                if (item.Value.IsHavePosition)
                {
                    result.Add(item.Key, new KeyValuePair<int, int>(item.Value.PositionLong, item.Value.PositionShort));
                }
            }
            return result;
        }

        /// <summary>
        /// Only goods with IsHavePosition true are passed to the goods-level ClearPosition.
        /// </summary>
        public void ClearPosition()
        {
            foreach (var item in Goods)
            {
                if (item.Value.IsHavePosition)
                {
                    item.Value.ClearPosition();
                }
            }
        }

        /// <summary>
        /// Any operator other than Or takes the intersection of held code sequences; Or takes the
        /// union. leftDic starts with this item's pairs and the other item's pairs overwrite it, so
        /// where both hold a code the other item's numbers win. Example: this holds 1:(2,0) and
        /// 2:(1,0), and the other holds 2:(0,3) and 3:(5,0). And sets only 2 to (0,3); Or sets
        /// 1:(2,0), 2:(0,3) and 3:(5,0).
        /// </summary>
        public void MergLogicalGroup(StockUnitActionItem stockUnitActionItem, ELogicalOperator logicalOperator)
        {
            List<int> leftCodeSeqs = ReadCodeSeqWithPositionList();
            List<int> rightCodeSeqs = stockUnitActionItem.ReadCodeSeqWithPositionList();
            Dictionary<int, KeyValuePair<int, int>> resultDic = new Dictionary<int, KeyValuePair<int, int>>();
            Dictionary<int, KeyValuePair<int, int>> leftDic = ReadCodeSeqWithPositionDic();
            foreach (var item in stockUnitActionItem.ReadCodeSeqWithPositionDic())
            {
                leftDic[item.Key] = item.Value;
            }
            // The code lists were read before this call, so clearing does not change which codes
            // take part; codes left out of the result keep cleared positions.
            ClearPosition();
            if (logicalOperator != ELogicalOperator.Or)
            {
                foreach (var seq in leftCodeSeqs.Intersect(rightCodeSeqs))
                {
                    resultDic.Add(seq, leftDic[seq]);
                }
            }
            else
            {
                foreach (var seq in leftCodeSeqs.Union(rightCodeSeqs))
                {
                    resultDic.Add(seq, leftDic[seq]);
                }
            }
            foreach (var item in resultDic)
            {
                if (Goods.ContainsKey(item.Key))
                {
                    Goods[item.Key].PositionLong = item.Value.Key;
                    Goods[item.Key].PositionShort = item.Value.Value;
                }
                else
                {
                    // A code missing here gets the other item's goods object itself, so both items
                    // then share that instance; a code already present without a position takes
                    // the branch above instead.
                    StockUnitActionGoodsItem newItem = stockUnitActionItem.ReadActionGoodsItem(item.Key);
                    if (newItem != null)
                    {
                        Goods.Add(item.Key, newItem);
                    }
                }
            }
        }

    }
}
