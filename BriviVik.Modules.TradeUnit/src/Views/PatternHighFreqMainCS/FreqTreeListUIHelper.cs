/*
 * Builds object arrays that a DevExpress TreeList can take as node cell values, putting each model
 * property at the column index recorded for its field name. The constructor reads the tree's
 * columns once, so the column set must be final before it runs. It also derives a smaller memo
 * font and caches four resource icons. The goods overload returns a row of nulls of the right
 * width.
 */
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using System.Collections.Generic;
using System.Drawing;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using BriviVik.Common;

namespace BriviVik.Modules.TradeUnit.Views.PatternHighFreqMainCS
{
    using Resources = global::BriviVik.Modules.TradeUnit.Properties.Resources;
    public class FreqTreeListUIHelper
    {
        /// <summary>
        /// FieldName to AbsoluteIndex, taken once at construction; duplicate field names throw.
        /// </summary>
        Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();
        /// <summary>
        /// Needs at least one column, since the font is read from Columns[0].
        /// </summary>
        public FreqTreeListUIHelper(TreeList treeList)
        {
            ColumnCount = treeList.Columns.Count;
            for (int i = 0; i < treeList.Columns.Count; i++)
            {
                TreeListColumn c = treeList.Columns[i];
                htNameMapIndex.Add(c.FieldName, c.AbsoluteIndex);
            }
            Font ft = treeList.Columns[0].AppearanceCell.Font;
            // One point below the first column's cell font, e.g. 9pt gives 8pt.
            MemoFont = new Font(ft.FontFamily, ft.Size - 1);

            SS01 = Resources.SS01;
            SS03 = Resources.SS03;
            SS04 = Resources.SS04;
            SS05 = Resources.SS05;
        }

        #region UI

        public Font MemoFont { get; private set; }

        public Icon SS01 { get; private set; }

        public Icon SS03 { get; private set; }

        public Icon SS04 { get; private set; }

        public Icon SS05 { get; private set; }

        #endregion

        public int ColumnCount { get; set; }

        public object[] ConvertToRowData(PatternTreeUnitModel obj)
        {
            // Cells not written below stay null; ColumnCount must exceed every mapped index.
            object[] rowData = new object[ColumnCount];
            // Each named field must exist as a column, or the lookup throws KeyNotFoundException.
            rowData[htNameMapIndex["Seq"]] = obj.Seq;
            rowData[htNameMapIndex["RunStatuDesc"]] = obj.RunStatuDesc;
            rowData[htNameMapIndex["AutoTradeStatus"]] = obj.AutoTradeStatusNote;
            rowData[htNameMapIndex["GroupName"]] = obj.GroupName;
            rowData[htNameMapIndex["UnitName"]] = obj.UnitName;
            rowData[htNameMapIndex["CreateTime"]] = obj.CreateTime.DateTimeToSecFormatString();//取消显示毫秒
            return rowData;
        }
        public object[] ConvertToRowData(PatternTreeGoodsModel obj)
        {
            // No fields are set, so every cell is null.
            object[] rowData = new object[ColumnCount];
            return rowData;
        }
    }
}
