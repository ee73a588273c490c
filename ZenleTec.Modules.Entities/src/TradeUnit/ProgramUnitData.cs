/*
 * Wraps one native trade-unit data record. The scalar profit and drawdown figures are copied into
 * properties, and the per-layer source entries are moved into a private list that is guarded by a
 * lock on that list. This instance takes the entries over by clearing the native record's own
 * sourceData after copying them. It hands them back to TradeUnitLayerDataPool when CopyFrom
 * replaces them or when ReleaseOrignalObject runs. Readers get copies through sourceData and
 * ExistSourceData, while EmptyBarCount rewrites the entries in place from layer goods settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class ProgramUnitData
    {
        /// <summary>
        /// Keeps nativeTradeUnitData as OrignalData for ReleaseOrignalObject, and empties its
        /// sourceData after the copy, so the entries now belong to this instance.
        /// </summary>
        public ProgramUnitData(NativeTradeUnitData nativeTradeUnitData)
        {
            OrignalData = nativeTradeUnitData;
            TradingDay = nativeTradeUnitData.tradingDay;
            TodayProfitRate = nativeTradeUnitData.todayProfitRate;
            PositionProfitRate = nativeTradeUnitData.positionProfitRate;
            TotalProfitRate = nativeTradeUnitData.totalProfitRate;
            MaxDrawDownRate = nativeTradeUnitData.maxDrawDownRate;
            InternalSetSourceData(nativeTradeUnitData);
            nativeTradeUnitData.sourceData.Clear();
        }

        /// <summary>
        /// Refreshes from a newer native record. The current layer entries go back to the layer
        /// pool, the new record's entries replace them, and the record itself goes to
        /// TradeUnitDataPool because only its entries are kept. OrignalData still refers to the
        /// record passed to the constructor.
        /// </summary>
        public void CopyFrom(NativeTradeUnitData nativeTradeUnitData)
        {
            TradingDay = nativeTradeUnitData.tradingDay;
            TodayProfitRate = nativeTradeUnitData.todayProfitRate;
            PositionProfitRate = nativeTradeUnitData.positionProfitRate;
            TotalProfitRate = nativeTradeUnitData.totalProfitRate;
            MaxDrawDownRate = nativeTradeUnitData.maxDrawDownRate;
            lock (listLayerSource)
            {
                foreach (var item in listLayerSource)
                {
                    CNativePoolManager.Instance.TradeUnitLayerDataPool.ReleaseObject(item);
                }
            }
            InternalSetSourceData(nativeTradeUnitData);
            // Cleared before the record is pooled, so the pooled record no longer lists the
            // entries this instance now holds.
            nativeTradeUnitData.sourceData.Clear();
            CNativePoolManager.Instance.TradeUnitDataPool.ReleaseObject(nativeTradeUnitData);
        }

        /// <summary>
        /// Returns the held layer entries and the constructor's native record to their pools, and
        /// does nothing when no original record is set.
        /// </summary>
        public void ReleaseOrignalObject()
        {
            if (OrignalData == null)
            {
                return;
            }
            lock (listLayerSource)
            {
                foreach (var item in listLayerSource)
                {
                    CNativePoolManager.Instance.TradeUnitLayerDataPool.ReleaseObject(item);
                }
                listLayerSource.Clear();
            }
            CNativePoolManager.Instance.TradeUnitDataPool.ReleaseObject(OrignalData);
        }

        public int TradingDay { get; set; }

        public double TodayProfitRate { get; set; }
        public double PositionProfitRate { get; set; }
        public double TotalProfitRate { get; set; }

        public double MaxDrawDownRate { get; set; }

        /// <summary>
        /// Set only by InternalSetSourceData, so it keeps its value when ReleaseOrignalObject
        /// empties the list.
        /// </summary>
        public int SourceCount { get; private set; }

        /// <summary>
        /// Returns a copy of the list taken under the lock, so callers can enumerate it while the
        /// list is replaced; the entry objects in it are the same ones this instance holds.
        /// </summary>
        public IList<NativeTradeUnitSourceData> sourceData
        {
            get
            {
                lock (listLayerSource)
                {
                    return listLayerSource.ToList();
                }
            }
        }

        /// <summary>
        /// For each setting whose LayerId indexes an existing entry, sets updateTime to 0 and
        /// rewrites beginTime, endTime and barCount from GetShowValue(false, 0) of its data range
        /// setting. LayerIds at or above the entry count are skipped; with 2 entries, settings for
        /// layers 0 and 3 update only entry 0.
        /// </summary>
        public void EmptyBarCount(List<LayerGoodsSettingModel> layerGoodsSettings)
        {
            lock (listLayerSource)
            {
                lock (listLayerSource)
                {
                    var count = listLayerSource.Count();
                    foreach (var item in layerGoodsSettings)
                    {
                        if (item.LayerId < count)
                        {
                            var layerData = listLayerSource[item.LayerId];
                            layerData.updateTime = 0;
                            var dRSV = item.GoodsSetting.DataRangeSetting.GetShowValue(false, 0);
                            layerData.beginTime = dRSV.BeginTime;
                            layerData.endTime = dRSV.EndTime;
                            layerData.barCount = (uint)dRSV.BarCount;
                        }
                    }
                }
            }
        }

        NativeTradeUnitData OrignalData { get; set; }

        List<NativeTradeUnitSourceData> listLayerSource = new List<NativeTradeUnitSourceData>();
        /// <summary>
        /// Replaces the list contents with the record's entries under the lock; CopyFrom returns
        /// the old entries to their pool before calling this.
        /// </summary>
        private void InternalSetSourceData(NativeTradeUnitData nativeTradeUnitData)
        {
            lock (listLayerSource)
            {
                listLayerSource.Clear();
                listLayerSource.AddRange(nativeTradeUnitData.sourceData);
            }
            SourceCount = listLayerSource.Count;
        }

        /// <summary>
        /// The predicate runs on a copy outside the lock, so it does not hold up other users of the
        /// list while it runs.
        /// </summary>
        public bool ExistSourceData(Predicate<NativeTradeUnitSourceData> predicate)
        {
            List<NativeTradeUnitSourceData> listLayerSource;
            lock (this.listLayerSource)
            {
                listLayerSource = this.listLayerSource.ToList();
            }
            return listLayerSource.Exists(predicate);
        }
    }
}
