/*
 * Turns report and goods objects into object arrays laid out in a TreeList's column order, so each
 * value lands under the column whose FieldName matches. The constructor records the tree's column
 * count and a FieldName-to-position map, and both ConvertToRowData overloads size their arrays
 * from that count and find each slot by name.
 */
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using ZenleTec.Modules.Entities.Rpt;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.Rpt.Views
{
    internal class BatchOptimizeFinishedTreeListUIHelper
    {
        /// <summary>
        /// Keys are exact FieldName strings, so looking up a name the tree lacks throws
        /// KeyNotFoundException in the converters.
        /// </summary>
        Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();

        public BatchOptimizeFinishedTreeListUIHelper(TreeList treeList)
        {
            this.ColumnCount = treeList.Columns.Count;

            for (int i = 0; i < treeList.Columns.Count; i++)
            {
                var column = treeList.Columns[i];
                // Slots are taken from the loop index (collection order), so hidden columns keep
                // their slot, and two columns sharing a
                // FieldName make Add throw here.
                htNameMapIndex.Add(column.FieldName, i);
            }
        }

        /// <summary>
        /// Sets the length of every converted row; if it is set below the largest mapped index, the
        /// converters throw IndexOutOfRangeException.
        /// </summary>
        public int ColumnCount { get; set; }

        public object[] ConvertToRowData(COptimizeRptArgs obj)
        {
            var data = new object[ColumnCount];
            data[htNameMapIndex["Seq"]] = obj.Seq;
            data[htNameMapIndex["GroupName"]] = obj.GroupName;
            data[htNameMapIndex["UnitName"]] = obj.UnitName;
            // Nested names like ViewInfo.TaskName are matched as literal keys, and a null ViewInfo
            // throws here.
            data[htNameMapIndex["ViewInfo.TaskName"]] = obj.ViewInfo.TaskName;
            data[htNameMapIndex["ViewInfo.TotalNum"]] = obj.ViewInfo.TotalNum;
            data[htNameMapIndex["ViewInfo.ElapsedDesc"]] = obj.ViewInfo.ElapsedDesc;
            data[htNameMapIndex["TargetDesc"]] = obj.TargetDesc;
            data[htNameMapIndex["Code"]] = obj.Code;
            data[htNameMapIndex["DataRangeDesc"]] = obj.DataRangeDesc;
            data[htNameMapIndex["BarCount"]] = obj.BarCount;
            data[htNameMapIndex["FinishedTime"]] = obj.FinishedTime;
            data[htNameMapIndex["ViewInfo.OptimitalTemplateDesc"]] = obj.ViewInfo.OptimitalTemplateDesc;
            return data;
        }

        public object[] ConvertToRowData(TradeGoodsModel obj)
        {
            // Only the three goods columns are filled; every other slot stays null, so Seq and
            // GroupName show empty for a goods row.
            var data = new object[ColumnCount];
            data[htNameMapIndex["Code"]] = obj.Code;
            data[htNameMapIndex["DataRangeDesc"]] = obj.DataRangeDesc;
            data[htNameMapIndex["BarCount"]] = obj.BarCount;
            return data;
        }
    }
}
