/*
 * Generic observable tree node for bound tree views. Each property setter raises a
 * property-changed notification, and nodes link to their Parent and their Children. The node
 * offers lookups for the selected node, a node by value, all leaves and checked leaves. It also
 * keeps tri-state check boxes consistent: CheckTreeNode pushes a node's IsChecked down to every
 * descendant, then recomputes each ancestor as checked, unchecked or partial (null). HasChild is a
 * separate flag, set for example by TreeHelper.BuildTree, and GetCheckNodes relies on it rather
 * than on Children.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Entities;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;
using torsafen;
using BriviVik.Common;
using static BriviVik.Common.SysGlobals;

namespace BriviVik.Modules.Common.Common
{
    public class TreeNode<T> : ObservableEntity
    {
        private int level;

        /// <summary>
        /// Item becomes default(T), and Children starts as an empty collection.
        /// </summary>
        public TreeNode() : this(default(T)) { }

        public TreeNode(T data)
        {
            Item = data;
            Children = new ObservableCollection<TreeNode<T>>();

            Children.CollectionChanged += Children_CollectionChanged;
        }
        /// <summary>
        /// 树节点层级
        /// </summary>
        public int Level
        {
            get { return level; }
            // Unlike the other setters, Level raises a notification even when the value is
            // unchanged.
            set
            {
                level = value;
                RaisePropertyChanged("Level");
            }
        }
        
        bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// New nodes start unchecked (false), not partial (null).
        /// </summary>
        bool? isChecked = false;
        /// <summary>
        /// 树视图前置checked框状态（null为部分选中图标，false为不选中图标，true为选中图标）
        /// </summary>
        public bool? IsChecked
        {
            get { return isChecked; }
            set 
            {
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                RaisePropertyChanged("IsChecked");
            }
        }

        bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                {
                    return;
                }

                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }




        bool _hasChild;

        public bool HasChild
        {
            get { return _hasChild; }
            set
            {
                if (_hasChild == value)
                {
                    return;
                }

                _hasChild = value;
                RaisePropertyChanged("HasChild");
            }
        }

        /// <summary>
        /// Nodes are visible by default.
        /// </summary>
        bool _visibility = true;

        public bool Visibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility == value)
                {
                    return;
                }

                _visibility = value;
                RaisePropertyChanged("Visibility");
            }
        }


        TreeNode<T> parent;

        public TreeNode<T> Parent
        {
            get { return parent; }
            set
            {
                if (parent == value)
                {
                    return;
                }

                parent = value;
                RaisePropertyChanged("Parent");
            }
        }

        T item;

        public T Item
        {
            get { return item; }
            set
            {
                // When the current item is null, Equals is skipped, so any assignment, even null,
                // is stored and raises a notification.
                if (item != null && item.Equals(value))
                {
                    return;
                }

                item = value;
                RaisePropertyChanged("Item");
            }
        }

        ObservableCollection<TreeNode<T>> children;

        public ObservableCollection<TreeNode<T>> Children
        {
            get { return children; }
            set
            {
                if (children == value)
                {
                    return;
                }

                children = value;
                RaisePropertyChanged("Children");
            }
        }

        void Children_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Depth-first pre-order search that returns this node if selected, otherwise the first
        /// selected node in Children order. Returns null when nothing in the subtree is selected.
        /// </summary>
        public TreeNode<T> GetSelectedNode()
        {
            if (IsSelected)
            {
                return this;
            }
            TreeNode<T> rstItem = null;
            foreach (TreeNode<T> node in Children)
            {
                rstItem = node.IsSelected ? node : node.GetSelectedNode();
                if (rstItem != null)
                {
                    return rstItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Static, so a null root simply returns null. The callback receives the node's item and
        /// the searched value, for example comparing an id field.
        /// </summary>
        public static TreeNode<T> FindNodeByValue<TV>(TreeNode<T> parent, Func<T, TV, bool> findCallBack, TV value)
        {
            if (parent == null)
            {
                return null;
            }
            TreeNode<T> rstItem = null;
            // A node is tested before its children, so a matching ancestor is returned instead of
            // any matching descendant.
            if (findCallBack(parent.item, value))
            {
                return parent;
            }
            foreach (var node in parent.Children)
            {
                rstItem = FindNodeByValue(node, findCallBack, value);
                if (rstItem != null)
                {
                    break;
                }
            }
            return rstItem;
        }

        /// <summary>
        /// 获得所有最底层的节点
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TreeNode<T>> GetSubNodes()
        {
            // A leaf here means Children is empty, so a childless node returns itself. Example:
            // root with A (children A1, A2) and B returns A1, A2, B.
            List<TreeNode<T>> Items = new List<TreeNode<T>>();

            if (Children.Count <= 0)
            {
                Items.Add(this);
            }

            if (Children.Count > 0)
            {
                foreach (var node in Children)
                {
                    Items.AddRange(node.GetSubNodes());
                }

            }

            return Items;
        }

        /// <summary>
        /// 获得所有最底层的Checked节点
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TreeNode<T>> GetCheckNodes()
        {
            // Only nodes with IsChecked true and HasChild false are collected; partial (null) and
            // unchecked nodes are skipped. Descent depends on HasChild, so a node whose children
            // exist but whose HasChild is false is treated as a leaf.
            List<TreeNode<T>> Items = new List<TreeNode<T>>();

            if (IsChecked.HasValue)
            {
                if (IsChecked.Value && !HasChild)
                {
                    Items.Add(this);
                }
            }

            if (HasChild)
            {
                foreach (var node in Children)
                {
                    Items.AddRange(node.GetCheckNodes());
                }

            }

            return Items;
        }
        /// <summary>
        /// 选中树节点及其子父节点
        /// </summary>
        public void CheckTreeNode()
        {
            // Descendants are updated first and ancestors second, so every ancestor is recomputed
            // from already-updated children. This node's own IsChecked is never changed here.
            if (HasChild)
            {
                //检测子节点
                CheckTreeNodeChilds(this);
            }
            if (Parent != null)
            {
                //检测父节点
                CheckTreeNodeParents(Parent);
            }
        }
        private void CheckTreeNodeChilds(TreeNode<T> childTreeNode)
        {
            if (childTreeNode == null || childTreeNode.Children.Count <= 0)
                return;
            foreach (var node in childTreeNode.Children)
            {
                // Each child gets the parent's value, including null, and the call recurses so the
                // whole subtree ends up matching.
                node.IsChecked = childTreeNode.IsChecked;
                CheckTreeNodeChilds(node);
            }
        }

        private void CheckTreeNodeParents(TreeNode<T> parentTreeNode)
        {
            if (parentTreeNode == null)
                return;
            // nullCount counts partial children, and notNullCount counts children that are checked
            // (true).
            int nullCount = parentTreeNode.Children != null ? parentTreeNode.Children.Where(it => !it.IsChecked.HasValue).Count() : 0;
            int notNullCount = parentTreeNode.Children != null ? parentTreeNode.Children.Where(it => it.IsChecked == true).Count() : 0;
            // Example with 3 children: all false gives false; two true and one false gives null (3
            // > 2); all true gives true; one null and two false gives null, because nullCount is 1
            // and 3 > 0.
            if (notNullCount == 0 && nullCount == 0)
            {
                parentTreeNode.IsChecked = false;
            }
            else if (parentTreeNode.Children.Count > notNullCount)
            {
                parentTreeNode.IsChecked = null;
            }
            else if (parentTreeNode.Children.Count == notNullCount)
            {
                parentTreeNode.IsChecked = true;
            }
            // Walks up to the root, re-evaluating each ancestor from the states set at the level
            // below.
            CheckTreeNodeParents(parentTreeNode.Parent);
        }
    }
}
