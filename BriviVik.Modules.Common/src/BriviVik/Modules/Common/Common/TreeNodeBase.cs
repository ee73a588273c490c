/*
 * Non-generic observable tree node with the same notifying Level, selection, tri-state check,
 * expansion, child-flag and visibility properties as TreeNode<T>. Its ParentBase and ChildrenBase
 * links are plain properties that raise no notification, and it performs no check propagation
 * between nodes.
 */
using DevExpress.XtraEditors;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Common.Common
{
    public class TreeNodeBase : ObservableEntity
    {
        private int level;

        public TreeNodeBase()
        {

        }
        bool _isSelected;
        /// <summary>
        /// Level raises a notification on every assignment, even when the value is unchanged.
        /// </summary>
        public int Level
        {
            get { return level; }
            set
            {
                level = value;
                RaisePropertyChanged("Level");
            }
        }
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
        /// Starts unchecked (false). Null is the partial state, which stays distinct from false.
        /// </summary>
        bool? _isChecked = false;
        /// <summary>
        /// 树视图前置checked框状态（null为部分选中图标，false为不选中图标，true为选中图标）
        /// </summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                {
                    return;
                }
                _isChecked = value;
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

        TreeNodeBase parentBase;
        /// <summary>
        /// Setting the parent raises no property-changed notification, unlike the other properties.
        /// </summary>
        public TreeNodeBase ParentBase
        {
            get
            {
                return parentBase;
            }
            set { parentBase = value; }
        }

        /// <summary>
        /// childrenBase starts as null, so a list must be assigned before children can be added.
        /// </summary>
        List<TreeNodeBase> childrenBase;
        public List<TreeNodeBase> ChildrenBase
        {
            get { return childrenBase; }
            set { childrenBase = value; }
        }

        public List<TreeNodeBase> GetCheckNodes()
        {
            return new List<TreeNodeBase>();
        }

        public TreeNodeBase GetSelectedNode()
        {
            return new TreeNodeBase();
        }
    }
}
