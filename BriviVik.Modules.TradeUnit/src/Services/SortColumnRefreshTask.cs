/*
 * Spreads refreshing of trade-unit rows over several Refresh calls. Each call updates at most
 * ProgramTradeService.MAX_LOOP_ROWCOUNT goods rows across the queued units. DataIndexOnUnit
 * records how far into the first queued unit an earlier call stopped, and it is -1 when that unit
 * has not been started. Finished units are removed from the front of the list, and IsComplete
 * turns true once the list is empty.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 交易单元列刷新任务，分帧处理
    /// </summary>
    internal class SortColumnRefreshTask
    {
        /// <summary>
        /// 任务是否完成
        /// </summary>
        public bool IsComplete { get { return listNeedRefreshTradeUnitData.Count == 0; } }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear()
        {
            listNeedRefreshTradeUnitData.Clear();
            DataIndexOnUnit = -1;
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Rows updated so far in this call; it is checked against the limit before each unit.
            int needLoopRowCount = 0;

            int i = 0;
            for (; i < listNeedRefreshTradeUnitData.Count; i++)
            {
                var item = listNeedRefreshTradeUnitData[i];
                int goodscount = item.Key.Main.GoodsCount.GetValueOrDefault(0);

                // For an unstarted unit: if it fits, all its rows are updated. Otherwise only the
                // rows up to the limit are updated and the stop offset is kept. With a limit of
                // 100 and units of 60 and 70 goods, the first call updates 60 rows, then rows 0 to
                // 39 of the second unit, leaving the index at 40.
                if (DataIndexOnUnit == -1)  //第一次刷新
                {
                    if (needLoopRowCount + goodscount > ProgramTradeService.MAX_LOOP_ROWCOUNT)
                    {
                        var tmpnt = ProgramTradeService.MAX_LOOP_ROWCOUNT - needLoopRowCount;
                        DataIndexOnUnit = tmpnt;
                        item.Key.UpdateTradeUnitData(item.Value, 0, tmpnt);
                        break;
                    }
                    else
                    {
                        needLoopRowCount += goodscount;
                        item.Key.UpdateTradeUnitData(item.Value, 0, goodscount);
                    }
                }
                else  //已刷新部分
                {
                    // For a partly refreshed unit, only the rows after the offset remain.
                    // Continuing the example, the second call has 70 - 40 = 30 rows left, updates
                    // them from index 40 and resets the index to -1. If the limit is hit exactly
                    // at a unit boundary, the next unit is split at 0 rows, and the following call
                    // finishes it through this branch.
                    int surplus = goodscount - DataIndexOnUnit;
                    if (needLoopRowCount + surplus > ProgramTradeService.MAX_LOOP_ROWCOUNT)
                    {
                        var tmpnt = ProgramTradeService.MAX_LOOP_ROWCOUNT - needLoopRowCount;
                        item.Key.UpdateTradeUnitData(item.Value, DataIndexOnUnit, tmpnt);
                        DataIndexOnUnit = DataIndexOnUnit + tmpnt;
                        break;
                    }
                    else
                    {
                        needLoopRowCount += surplus;
                        item.Key.UpdateTradeUnitData(item.Value, DataIndexOnUnit, surplus);
                        DataIndexOnUnit = -1;
                    }
                }

            }

            // i counts only finished units, because a break leaves i on the partly refreshed unit,
            // so that unit stays at the front for the next call.
            if (i > 0)
            {
                listNeedRefreshTradeUnitData.RemoveRange(0, i); ;
            }

            // Resets the offset when everything is done, so a later refill starts fresh.
            if (listNeedRefreshTradeUnitData.Count == 0)
            {
                DataIndexOnUnit = -1;
            }
        }

        /// <summary>
        /// 正在刷新策略交易单元列表
        /// </summary>
        public List<KeyValuePair<TradeUnitMapping, ProgramUnitData>> listNeedRefreshTradeUnitData { get; set; } = new List<KeyValuePair<TradeUnitMapping, ProgramUnitData>>();

        /// <summary>
        /// 交易单元中需要刷新的合约指数
        /// </summary>
        public int DataIndexOnUnit { get; set; } = -1;
    }
}
