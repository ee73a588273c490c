/*
 * Contract for one row: a settable row index, plus field values looked up by string key.
 */
namespace SELREREX.TradeChart
{
    public interface ITBRow
    {
        /// <summary>
        /// 行序号
        /// </summary>
        int RowIndex { get; set; }

        bool ContainsKey(string colum);

        object this[string filed] { get; set; }

        SELREREX.TradeChart.Common.TableDataRow ReadTableDataRow(string field);
    }
}
