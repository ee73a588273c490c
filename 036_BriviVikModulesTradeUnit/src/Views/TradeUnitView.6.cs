using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraTreeList;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class TradeUnitView : BaseUserControl, ICleanup, IWorkspacePart
    {
        /// <summary>
        /// Maps each tree list column's field name to its absolute index, so a unit or goods record
        /// becomes an object array in the column order the tree list expects.
        /// </summary>
        class TreeListUIHelper
        {
            private Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();
            public TreeListUIHelper(TreeList treeList)
            {
                ColumnCount = treeList.Columns.Count;
                for (var i = 0; i < treeList.Columns.Count; i++)
                {
                    var column = treeList.Columns[i];
                    // Add throws if two columns share a field name, so field names must be unique
                    // when the helper is built.
                    htNameMapIndex.Add(column.FieldName, column.AbsoluteIndex);
                }
                // Reads the first column's font, so the tree list must have at least one column;
                // the note font is two points smaller, e.g. a 9pt cell font gives a 7pt note font.
                var oldFont = treeList.Columns[0].AppearanceCell.Font;
                MemoFont = new Font(oldFont.FontFamily, oldFont.Size - 2);
                SS01 = BriviVik.Common.Resources.SS01;
                SS03 = BriviVik.Common.Resources.SS03;
                SS04 = BriviVik.Common.Resources.SS04;
                SS05 = BriviVik.Common.Resources.SS05;
            }

            /// <summary>
            /// Uses the indexer instead of Add, so columns already mapped get their new index and
            /// new field names are added; names of removed columns stay mapped to their old index.
            /// </summary>
            public void ResetNameMapIndex(TreeList treeList)
            {
                for (var i = 0; i < treeList.Columns.Count; i++)
                {
                    var column = treeList.Columns[i];
                    htNameMapIndex[column.FieldName] = column.AbsoluteIndex;
                }
            }
            public Font MemoFont { get; private set; }
            public System.Drawing.Icon SS01 { get; private set; }
            public System.Drawing.Icon SS03 { get; private set; }
            public System.Drawing.Icon SS04 { get; private set; }
            public System.Drawing.Icon SS05 { get; private set; }
            /// <summary>
            /// Row arrays are sized from this count, so it must cover every absolute index in the
            /// map or the writes below will go out of range.
            /// </summary>
            public int ColumnCount { get; set; }
            /// <summary>
            /// 转为行数据
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public object[] ConvertToRowData(TradeTreeUnitModel obj)
            {
                var result = new object[ColumnCount];
                // Every field name looked up here except EnableAlgoDesc must be a column, or the
                // lookup throws KeyNotFoundException.
                result[htNameMapIndex["Seq"]] = obj.Seq;
                result[htNameMapIndex["AutoTradeStatusNote"]] = obj.AutoTradeStatusNote;
                result[htNameMapIndex["AutoTradeStatusDesc"]] = obj.AutoTradeStatusDesc;
                result[htNameMapIndex["TradingDay"]] = obj.TradingDay;
                result[htNameMapIndex["GroupName"]] = obj.GroupName;
                result[htNameMapIndex["UnitName"]] = obj.UnitName;
                result[htNameMapIndex["Formular"]] = obj.Formular;
                result[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                result[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                result[htNameMapIndex["TermDesc"]] = obj.TermDesc;
                result[htNameMapIndex["GoodsCodeType"]] = obj.GoodsCodeType;
                // EnableAlgoDesc is looked up with TryGetValue, so a tree list without that column
                // still converts; its cell is just left out.
                int index;
                if (!htNameMapIndex.TryGetValue("EnableAlgoDesc", out index))
                {
                    index = -1;
                }
                if (index != -1)
                {
                    result[index] = obj.EnableAlgoDesc;
                }
                // Begin and end times are Unix millisecond values shown as date strings, while the
                // update time is shown as a time string.
                result[htNameMapIndex["BeginTime"]] = NormalCommon.UnixMillTimeToDateFormatString(obj.BeginTime, true);
                result[htNameMapIndex["EndTime"]] = NormalCommon.UnixMillTimeToDateFormatString(obj.EndTime, true);
                result[htNameMapIndex["UpdateTime"]] = NormalCommon.UnixMillTimeToTimeFormatString(obj.UpdateTime);
                result[htNameMapIndex["BarCount"]] = obj.BarCount;
                result[htNameMapIndex["PositionLong"]] = obj.PositionLong;
                result[htNameMapIndex["PositionShort"]] = obj.PositionShort;
                result[htNameMapIndex["TodayProfit"]] = obj.TodayProfit;
                result[htNameMapIndex["PositionProfit"]] = obj.PositionProfit;
                result[htNameMapIndex["LastPrice"]] = obj.LastPrice;
                result[htNameMapIndex["ChangeCPercent"]] = obj.ChangeCPercent;
                result[htNameMapIndex["DBaseAccountTotalLong"]] = obj.DBaseAccountTotalLong;
                result[htNameMapIndex["DBaseAccountTotalShort"]] = obj.DBaseAccountTotalShort;
                result[htNameMapIndex["BaseAccountRatio"]] = obj.BaseAccountRatio;
                result[htNameMapIndex["TotalProfit"]] = obj.TotalProfit;
                result[htNameMapIndex["MaxRetreat"]] = obj.MaxRetreat;
                return result;
            }

            /// <summary>
            /// Goods rows fill only goods, timing, position, price and base account columns; cells
            /// with no value here, such as the unit columns and profits, stay null.
            /// </summary>
            public object[] ConvertToRowData(TradeTreeGoodsModel obj)
            {
                var result = new object[ColumnCount];
                result[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
                result[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
                result[htNameMapIndex["TermDesc"]] = obj.TermDesc;
                result[htNameMapIndex["GoodsCodeType"]] = obj.GoodsCodeType;
                int index;
                if (!htNameMapIndex.TryGetValue("EnableAlgoDesc", out index))
                {
                    index = -1;
                }
                if (index != -1)
                {
                    result[index] = obj.EnableAlgoDesc;
                }
                result[htNameMapIndex["BeginTime"]] = NormalCommon.UnixMillTimeToDateFormatString(obj.BeginTime, true);
                result[htNameMapIndex["EndTime"]] = NormalCommon.UnixMillTimeToDateFormatString(obj.EndTime, true);
                result[htNameMapIndex["UpdateTime"]] = NormalCommon.UnixMillTimeToTimeFormatString(obj.UpdateTime);
                result[htNameMapIndex["BarCount"]] = obj.BarCount;
                result[htNameMapIndex["PositionLong"]] = obj.PositionLong;
                result[htNameMapIndex["PositionShort"]] = obj.PositionShort;
                result[htNameMapIndex["LastPrice"]] = obj.LastPrice;
                result[htNameMapIndex["ChangeCPercent"]] = obj.ChangeCPercent;
                result[htNameMapIndex["DBaseAccountTotalLong"]] = obj.DBaseAccountTotalLong;
                result[htNameMapIndex["DBaseAccountTotalShort"]] = obj.DBaseAccountTotalShort;
                result[htNameMapIndex["BaseAccountRatio"]] = obj.BaseAccountRatio;
                return result;
            }
            /// <summary>
            /// Disposes only the note font, which this helper created; the icons come from shared
            /// resources and are left alone.
            /// </summary>
            public void ManualClose()
            {
                MemoFont?.Dispose();
            }
        }
    }
}
