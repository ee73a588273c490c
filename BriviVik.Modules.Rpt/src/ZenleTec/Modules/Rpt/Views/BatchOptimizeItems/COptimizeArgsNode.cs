/*
 * A tree node for a tri-state checkbox tree whose check state is pushed down to every descendant
 * and recomputed up the ancestor chain. New nodes start checked and expanded, with an empty child
 * list. CheckTreeNode depends on HasChild and ParentNode being set to match Children, since it
 * walks the tree through them.
 */
using System.Collections.Generic;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Rpt.Views.BatchOptimizeItems
{
    public class COptimizeArgsNode : TBViewModel
    {
        public COptimizeArgsNode()
        {
            Children = new List<COptimizeArgsNode>();
            IsChecked = true;
            IsExpanded = true;
            UnitNameBaseModel = new UnitNameBaseModel();
        }
        public string StrSymbolName
        {
            get { return GetProperty(() => StrSymbolName); }
            set { SetProperty(() => StrSymbolName, value); }
        }
        public UnitNameBaseModel UnitNameBaseModel
        {
            get { return GetProperty(() => UnitNameBaseModel); }
            set { SetProperty(() => UnitNameBaseModel, value); }
        }
        public bool? IsChecked
        {
            get { return GetProperty(() => IsChecked); }
            set { SetProperty(() => IsChecked, value); }
        }
        public bool IsExpanded { get; set; }
        public List<COptimizeArgsNode> Children { get; set; }
        public COptimizeArgsNode ParentNode { get; set; }
        public bool HasChild { get; set; }
        public bool HasParent { get; set; }
        /// <summary>
        /// 任务ID
        /// </summary>
        public string TaskID { get; set; }

        public object Obj { get; set; }

        /// <summary>
        /// Descendants are overwritten only when HasChild is true, so a node whose Children list is
        /// filled but whose HasChild is false updates ancestors only.
        /// </summary>
        public void CheckTreeNode()
        {
            if (HasChild)
            {
                CheckTreeNodeChilds(this);
            }
            if (ParentNode != null)
            {
                CheckTreeNodeParents(ParentNode);
            }
        }
        private void CheckTreeNodeChilds(COptimizeArgsNode childTreeNode)
        {
            if (childTreeNode == null) return;
            if (childTreeNode.Children.Count > 0)
            {
                foreach (COptimizeArgsNode node in childTreeNode.Children)
                {
                    // The parent's value is copied as is, so an indeterminate (null) node also
                    // makes every descendant null.
                    node.IsChecked = childTreeNode.IsChecked;

                    CheckTreeNodeChilds(node);
                }
            }
        }
        private void CheckTreeNodeParents(COptimizeArgsNode parentTreeNode)
        {
            if (parentTreeNode == null) return;

            var sunNullCheckedCount = parentTreeNode.Children != null ? parentTreeNode.Children.Where(it => it.IsChecked == null).Count() : 0;
            var checkedCount = parentTreeNode.Children != null ? parentTreeNode.Children.Where(it => it.IsChecked == true).Count() : 0;

            // Example with three children: none true and none null gives false; two true and one
            // false gives null; all three true gives true. A child that is null while none is true
            // falls into the null branch.
            if ((checkedCount == 0) && (sunNullCheckedCount == 0))
            {
                parentTreeNode.IsChecked = false;
            }
            else if ((parentTreeNode.Children.Count > checkedCount))
            {
                parentTreeNode.IsChecked = null;
            }
            else if ((parentTreeNode.Children.Count == checkedCount))
            {
                parentTreeNode.IsChecked = true;
            }
            // The climb continues to the root even when this parent's value did not change.
            CheckTreeNodeParents(parentTreeNode.ParentNode);
        }
    }
}
