/*
 * List of TacticInvokeDataItem roots that a DevExpress TreeList can read as a virtual tree. The
 * interface callbacks supply the Name cell, take children from SubDatas and write edits back to
 * Name, ignoring every other column.
 */
using System.Collections;
using System.ComponentModel;
using DevExpress.XtraTreeList;

namespace ZenleTec.Modules.Tactic.Views
{
    public class InvokeRootNode :
    BindingList<TacticInvokeDataItem>,
    TreeList.IVirtualTreeListData
    {
        protected override void InsertItem(int index, TacticInvokeDataItem item)
        {
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Columns other than Name leave CellData unset.
        /// </summary>
        void TreeList.IVirtualTreeListData.VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info)
        {
            TacticInvokeDataItem item = info.Node as TacticInvokeDataItem;
            string fieldName = info.Column.FieldName;
            if (fieldName == "Name")
                info.CellData = item.Name;
        }

        /// <summary>
        /// SubDatas is cast to IList, so it must implement IList for the tree to list a node's
        /// children.
        /// </summary>
        void TreeList.IVirtualTreeListData.VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info)
        {
            TacticInvokeDataItem item = info.Node as TacticInvokeDataItem;
            info.Children = (IList)item.SubDatas;
        }

        /// <summary>
        /// Edits to other columns are dropped. A new value that is not a string makes Name null.
        /// </summary>
        void TreeList.IVirtualTreeListData.VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info)
        {
            TacticInvokeDataItem item = info.Node as TacticInvokeDataItem;
            string fieldName = info.Column.FieldName;
            if (fieldName != "Name")
                return;
            item.Name = info.NewCellData as string;
        }
    }
}
