/*
 * Builds object arrays for DevExpress TreeList nodes from unit and goods models, placing each
 * property at the index recorded for its column's field name. The constructor snapshots the
 * columns once, so columns added or reordered afterwards are not reflected. It also derives a memo
 * font one point smaller than the first column's cell font and caches four icons from the common
 * resources.
 */
using DevExpress.XtraTreeList.Columns;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;

namespace BriviVik.Modules.TradeUnit.Views.PatternUnitMainCS
{
    public class TreeListUIHelp
    {
        Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();
        public TreeListUIHelp(TreeList treeList)
        {
            ColumnCount = treeList.Columns.Count;
            for (int i = 0; i < treeList.Columns.Count; i++)
            {
                TreeListColumn c = treeList.Columns[i];
                // Keys by visible position rather than absolute index, so slots follow display
                // order; a hidden column has VisibleIndex -1, so every column the converters write
                // must be visible at construction.
                htNameMapIndex.Add(c.FieldName, c.VisibleIndex);
            }
            // Requires at least one column, as Columns[0] is read.
            Font ft = treeList.Columns[0].AppearanceCell.Font;
            MemoFont = new Font(ft.FontFamily, ft.Size - 1);

            SS01 = BriviVik.Common.Resources.SS01;
            SS03 = BriviVik.Common.Resources.SS03;
            SS04 = BriviVik.Common.Resources.SS04;
            SS05 = BriviVik.Common.Resources.SS05;
        }

        public System.Drawing.Font MemoFont { get; private set; }

        public System.Drawing.Icon SS01 { get; private set; }

        public System.Drawing.Icon SS03 { get; private set; }

        public System.Drawing.Icon SS04 { get; private set; }

        public System.Drawing.Icon SS05 { get; private set; }

        /// <summary>
        /// Length of every row array, taken from the full column count including hidden columns.
        /// </summary>
        public int ColumnCount { get; set; }

        public object[] ConvertToRowData(PatternTreeUnitModel obj)
        {
            // Unlisted columns stay null; a field name missing from the tree throws
            // KeyNotFoundException.
            object[] rowData = new object[ColumnCount];
            rowData[htNameMapIndex["Seq"]] = obj.Seq;
            rowData[htNameMapIndex["RunStatuDesc"]] = obj.RunStatuDesc;
            rowData[htNameMapIndex["AutoTradeStatus"]] = obj.AutoTradeStatusNote;
            rowData[htNameMapIndex["PatternDataTypeDesc"]] = obj.PatternDataTypeDesc;
            rowData[htNameMapIndex["GroupName"]] = obj.GroupName;
            rowData[htNameMapIndex["UnitName"]] = obj.UnitName;
            rowData[htNameMapIndex["VolumeDesc"]] = obj.VolumeDesc;
            rowData[htNameMapIndex["AccountDesc"]] = obj.AccountDesc;
            rowData[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
            rowData[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
            rowData[htNameMapIndex["CreateTime"]] = obj.CreateTime.DateTimeToSecFormatString();//取消显示毫秒
            return rowData;
        }
        /// <summary>
        /// Goods rows fill only the code and abbreviation cells, leaving the rest null.
        /// </summary>
        public object[] ConvertToRowData(PatternTreeGoodsModel obj)
        {
            object[] rowData = new object[ColumnCount];
            rowData[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
            rowData[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
            return rowData;
        }
    }
}
