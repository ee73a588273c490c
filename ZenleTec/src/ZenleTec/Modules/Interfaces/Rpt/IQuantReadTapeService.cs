/*
 * Defines one read-tape table: rows live in a DataTable, up-or-down flags are kept per cell in a
 * two-level dictionary, and a solution id is looked up by a row and a column string.
 */
using System.Collections.Generic;
using System.Data;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Interfaces.Rpt
{
    public interface IQuantReadTapeService
    {
        DataTable DataTableItems { get; }

        /// <summary>
        /// Two levels of string keys, each ending in a bool for one cell.
        /// </summary>
        Dictionary<string, Dictionary<string, bool>> DicUpOrDownCells { get; }

        QuantReadTapeConfig Config { get; set; }

        int GetSolutionID(string row, string col);

        void AddData(CStrategyQuoteDtData data);

        /// <summary>
        /// Removes the given DataRow objects, while ClearDatas empties everything.
        /// </summary>
        void DeleteRows(List<DataRow> rows);

        void ClearDatas();
    }
}
