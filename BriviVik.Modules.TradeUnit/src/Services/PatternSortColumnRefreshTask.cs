/*
 * Refreshes queued trade-unit data in slices, so one Refresh call passes at most
 * PatternTradeService.MAX_LOOP_ROWCOUNT goods rows to UpdateTradeUnitData. Entries are taken from
 * the front of listNeedRefreshTradeUnitData. When the limit falls inside a unit, DataIndexOnUnit
 * records the next row to send, and that entry stays at the head for the next call. Callers repeat
 * Refresh until IsComplete, and Clear drops any pending work.
 */
using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Services
{
    internal class PatternSortColumnRefreshTask
    {
        public bool IsComplete => listNeedRefreshTradeUnitData.Count == 0;

        public List<KeyValuePair<PatternUnitMapping, NativeTradeUnitData>> listNeedRefreshTradeUnitData { get; set; }
            = new List<KeyValuePair<PatternUnitMapping, NativeTradeUnitData>>();

        /// <summary>
        /// -1 means the head entry has not been started; any other value is the first row of that
        /// entry still to be sent.
        /// </summary>
        public int DataIndexOnUnit { get; set; } = -1;


        public void Clear()
        {
            listNeedRefreshTradeUnitData.Clear();
            DataIndexOnUnit = -1;
        }


        public void Refresh()
        {
            int rowCount = 0;

            int index = 0;
            for (; index < listNeedRefreshTradeUnitData.Count; index++)
            {
                var unitRawEntry = listNeedRefreshTradeUnitData[index];
                // A null GoodsCount counts as zero rows, so that entry is passed on with a count
                // of 0 and then removed.
                var goodsCountMax = unitRawEntry.Key.Main.GoodsCount ?? 0;
                if (DataIndexOnUnit == -1)
                {
                    // A total exactly equal to the limit still fits. If the limit were 100 and the
                    // goods counts were 60 then 70, the first unit fits and rowCount becomes 60.
                    // The second would need 130, so only rows 0..39 are sent, DataIndexOnUnit
                    // becomes 40, and the loop stops at index 1.
                    if (rowCount + goodsCountMax > PatternTradeService.MAX_LOOP_ROWCOUNT)
                    {
                        // If earlier units already filled the limit exactly, takecount is 0 and
                        // the next entry is marked as started at row 0.
                        int takecount = PatternTradeService.MAX_LOOP_ROWCOUNT - rowCount;
                        DataIndexOnUnit = takecount;
                        unitRawEntry.Key.UpdateTradeUnitData(unitRawEntry.Value, 0, takecount);
                        break;
                    }

                    rowCount += goodsCountMax;
                    unitRawEntry.Key.UpdateTradeUnitData(unitRawEntry.Value, 0, goodsCountMax);
                }
                else
                {
                    // Continuing that example, 70 - 40 = 30 rows remain and are sent from row 40.
                    // The marker then returns to -1, so the next entry starts at row 0.
                    int suggestCount = goodsCountMax - DataIndexOnUnit;
                    if (rowCount + suggestCount > PatternTradeService.MAX_LOOP_ROWCOUNT)
                    {
                        int takecount = PatternTradeService.MAX_LOOP_ROWCOUNT - rowCount;
                        unitRawEntry.Key.UpdateTradeUnitData(unitRawEntry.Value, DataIndexOnUnit, takecount);
                        DataIndexOnUnit += takecount;
                        break;
                    }

                    rowCount += suggestCount;
                    unitRawEntry.Key.UpdateTradeUnitData(unitRawEntry.Value, DataIndexOnUnit, suggestCount);

                    DataIndexOnUnit = -1;
                }
            }

            // index counts only the entries finished in full. An entry the loop broke off on sits
            // at position index and is kept.
            if (index > 0)
            {
                listNeedRefreshTradeUnitData.RemoveRange(0, index);
            }

            if (listNeedRefreshTradeUnitData.Count == 0)
            {
                DataIndexOnUnit = -1;
            }
        }
    }
}
