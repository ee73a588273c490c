/*
 * Converts trade-unit data into object arrays sized to a TreeList's columns, placing each value at
 * the index of the column whose field name matches. A unit row gets its own fields plus those of
 * its head history entry. A history row fills only the four history columns and leaves the rest
 * null. The remaining small classes pair tree nodes or change notifications with the data they
 * refer to.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    internal class TreeListUIHelper
    {
        private readonly Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();
        /// <summary>
        /// Duplicate field names make Add throw, so the tree's field names must be unique.
        /// ColumnCount is read once here, so columns added to the tree later are not counted.
        /// </summary>
        public TreeListUIHelper(TreeList treeList)
        {
            ColumnCount = treeList.Columns.Count;
            for (var i = 0; i < treeList.Columns.Count; i++)
            {
                var item = treeList.Columns[i];
                // AbsoluteIndex is the column's position in Columns and does not change when a
                // column is hidden or reordered.
                htNameMapIndex.Add(item.FieldName, item.AbsoluteIndex);
            }
        }
        public int ColumnCount { get; set; }
        /// <summary>
        /// Every field name used here must exist as a column or the lookup throws
        /// KeyNotFoundException. Columns not named here stay null.
        /// </summary>
        public object[] ConvertToRowData(CTradeUnitTimeOptimizeApplyUnit obj)
        {
            object[] rowData = new object[ColumnCount];
            rowData[htNameMapIndex["Seq"]] = obj.Seq;
            rowData[htNameMapIndex["GroupName"]] = obj.GroupName;
            rowData[htNameMapIndex["UnitName"]] = obj.UnitName;
            rowData[htNameMapIndex["Formular"]] = obj.Formular;
            rowData[htNameMapIndex["GoodsCode"]] = obj.GoodsCode;
            rowData[htNameMapIndex["GoodsAbbr"]] = obj.GoodsAbbr;
            rowData[htNameMapIndex["TermDesc"]] = obj.TermDesc;
            rowData[htNameMapIndex["TotalTimes"]] = obj.TotalTimes;

            // These four values come from the unit viewed as its base history type, matching the
            // columns the history overload fills for child rows.
            rowData[htNameMapIndex["Times"]] = ((TradeUnitTimeOptimizeApplyHistory)obj).Times;
            rowData[htNameMapIndex["LastTimeDesc"]] = ((TradeUnitTimeOptimizeApplyHistory)obj).LastTimeDesc;
            rowData[htNameMapIndex["PrePosition"]] = ((TradeUnitTimeOptimizeApplyHistory)obj).PrePosition;
            rowData[htNameMapIndex["ParamDesc"]] = ((TradeUnitTimeOptimizeApplyHistory)obj).ParamDesc;
            return rowData;
        }
        /// <summary>
        /// If the tree has exactly the twelve columns named above, a history row is a twelve-slot
        /// array with eight nulls, lining up with unit rows.
        /// </summary>
        public object[] ConvertToRowData(TradeUnitTimeOptimizeApplyHistory obj)
        {
            object[] rowData = new object[ColumnCount];
            rowData[htNameMapIndex["Times"]] = obj.Times;
            rowData[htNameMapIndex["LastTimeDesc"]] = obj.LastTimeDesc;
            rowData[htNameMapIndex["PrePosition"]] = obj.PrePosition;
            rowData[htNameMapIndex["ParamDesc"]] = obj.ParamDesc;
            return rowData;
        }
    }
    /// <summary>
    /// Pairs a node type with the arguments of a collection-change event.
    /// </summary>
    internal class CombiRptChangeInfo
    {
        public eNodeType NodeType { get; set; }
        public System.Collections.Specialized.NotifyCollectionChangedEventArgs EventData { get; set; }
    }
    internal class TreeGoodsListNodeInfo
    {
        public TradeUnitTimeOptimizeApplyHistory Data { get; set; }
        public TreeListNode Node { get; set; }
    }
    internal class CombiRptListNodeInfo
    {
        public int ID { get; set; }
        public TreeListNode Node { get; set; }
        /// <summary>
        /// Starts as an empty dictionary for each instance, so children can be added without a null
        /// check.
        /// </summary>
        public Dictionary<uint, TreeGoodsListNodeInfo> Childs { get; set; } = new Dictionary<uint, TreeGoodsListNodeInfo>();

        public CTradeUnitTimeOptimizeApplyUnit Data { get; set; }
        public bool IsLoadChild { get; set; }
    }
    
    /// <summary>
    /// Pairs the sender of a property-change event with its arguments.
    /// </summary>
    internal class CombiRptPropertyChangeInfo
    {
        public object Sender { get; set; }
        public System.ComponentModel.PropertyChangedEventArgs EventData { get; set; }
    }
}
