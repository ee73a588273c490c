/*
 * Static helpers that build context-menu items and set up columns for a ucGridDataView. Menu items
 * get a Name made of a fixed prefix plus the caption's hash code; CreateCheckMenuItem builds on
 * CreateMenuItem, SingleCheck gives a parent's items radio-style checking, and CreateSubMenuItem
 * attaches the AutoCloseSubItems hover handlers. LoadUcGridDataViewColuns turns column descriptors
 * into typed grid columns, and SetDataGridViewColumnAutoSizeMode then widens visible columns in
 * proportion to the primary screen width.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CyvaNix.Common;
namespace LanroVik
{
    public static class ControlHelper
    {
        /// <summary>
        /// Prefix used in every Name that CreateMenuItem generates.
        /// </summary>
        private const string POPMENU_ITEM = "_POPUPMENU_";
        /// <summary>
        /// 创建标准的菜单项
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="shortcutKeyDisplayString"></param>
        /// <param name="hint"></param>
        /// <returns></returns>
        public static ToolStripMenuItem CreateMenuItem(string caption, string shortcutKeyDisplayString = null, string hint = null,bool isChecked =false)
        {
            // Two items with the same caption get the same Name, because the name comes only from
            // the prefix and caption.GetHashCode(); a null caption throws at that call.
            return new ToolStripMenuItem()
            {
                Name = string.Format("{0}{1}", POPMENU_ITEM, caption.GetHashCode()),
                Text = caption,
                ShortcutKeyDisplayString = shortcutKeyDisplayString,
                ToolTipText = hint,
                Checked=isChecked
            };
        }
        /// <summary>
        /// 创建带选中效果的菜单项
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="isChecked"></param>
        /// <returns></returns>
        public static ToolStripMenuItem CreateCheckMenuItem(string caption, bool isChecked,object tag=null,int groupIndex=0)
        {
            // Only isChecked is forwarded, so the item has no shortcut text or tooltip, and the
            // tag is attached afterwards.
            var result=ControlHelper.CreateMenuItem(caption,isChecked: isChecked);
            result.Tag = tag;
            return result;
        }
        /// <summary>
        /// 分隔菜单项
        /// </summary>
        /// <returns></returns>
        public static ToolStripSeparator CreateSeparatorItem()
        {
            return new ToolStripSeparator();
        }
        /// <summary>
        /// 子菜单项
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static ToolStripMenuItem CreateSubMenuItem(string text)
        {
            // The submenu gets the hover handlers when it is created, so callers do not have to
            // attach them.
            var item = new ToolStripMenuItem(text);
            //--防止菜单自己消失
            item.AutoCloseSubItems();
            return item;
        }
        public static void AutoCloseSubItems(this ToolStripMenuItem subMenuItem)
        {
            // AutoClose is off while the pointer is inside the drop-down and back on when it
            // leaves, so the drop-down does not close while it is being hovered. Each call adds
            // another pair of handlers.
            if (subMenuItem.DropDown != null)
            {
                //--防止菜单自己消失
                subMenuItem.DropDown.MouseEnter += (sender, eArgs) => subMenuItem.DropDown.AutoClose = false;
                subMenuItem.DropDown.MouseLeave += (sender, eArgs) => subMenuItem.DropDown.AutoClose = true;
            }

        }
        /// <summary>
        /// 设置一个菜单相斥的菜单选中
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="checkObj"></param>
        public static void SingleCheck(ToolStripMenuItem parent,ToolStripMenuItem checkObj)
        {
            // Entries that are not ToolStripMenuItem, such as separators, are skipped by the as
            // cast. If checkObj is not among the children, every child menu item ends up
            // unchecked.
            foreach(var menuObj in parent.DropDownItems)
            {
                var menu = menuObj as ToolStripMenuItem;
                if (menu != null)
                {
                    if (menu != checkObj)
                        menu.Checked = false;
                    else
                        menu.Checked = true;
                }
            }
        }
        public static void LoadUcGridDataViewColuns(ucGridDataView ucGridDataView, List<CDGVColumnAddInfos> lsInfos)
        {
            // The same variable is reused across iterations, but each pass assigns a fresh column
            // before it is configured.
            DataGridViewColumn dgvc = null;
            foreach (var info in lsInfos)
            {
                // An unrecognized ColumnType falls back to a text box column, and only the
                // checkbox column has its AutoSizeMode set to None.
                switch (info.ColumnType)
                {
                    case ETBDGVColumnTypes.Column_TextBox:
                        dgvc = new DataGridViewTextBoxColumn();
                 
                        break;
                    case ETBDGVColumnTypes.Column_CheckBox:
                        dgvc = new DataGridViewCheckBoxColumn();
                        dgvc.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        break;
                    case ETBDGVColumnTypes.Column_ComboBox:
                        dgvc = new DataGridViewComboBoxColumn();
                        break;
                    case ETBDGVColumnTypes.Column_Button:
                        dgvc = new DataGridViewButtonColumn(); 
                        break;
                    case ETBDGVColumnTypes.Column_Image:
                        dgvc = new DataGridViewImageColumn();
                        break;
                    case ETBDGVColumnTypes.Column_Link:
                        dgvc = new DataGridViewLinkColumn();
                        break;
                    default:
                        dgvc = new DataGridViewTextBoxColumn();
                        break;
                }
                // Every descriptor property is copied onto the new column regardless of its type,
                // and columns are appended in list order.
                dgvc.HeaderText = info.HeaderText;
                dgvc.ReadOnly = info.ReadOnly;
                dgvc.SortMode = info.SortMode;
                dgvc.Width = info.Width;
                dgvc.FillWeight = (float)info.FillWeight;
                dgvc.Visible = info.Visible;
                dgvc.DefaultCellStyle.Alignment = info.ColumnAlignment;
                dgvc.DefaultCellStyle.Format = info.strFormat;
                ucGridDataView.Columns.Add(dgvc);
            }
        }

        public static void SetDataGridViewColumnAutoSizeMode(ucGridDataView control)
        {
            // Scaling happens only when a non-null control is given and the primary screen is
            // wider than DefaultWindowSize.Width; otherwise the widths are left unchanged.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > DefineHelper.Instance.DefaultWindowSize.Width && control != null)
            {
                foreach (DataGridViewColumn col in control.Columns)
                {
                    if (col.Visible == true)
                    {
                        // Integer arithmetic truncates. For example, with a 1920 screen and a
                        // default width of 1280, a width of 100 becomes 150 and a width of 75
                        // becomes 112. Hidden columns keep their width, and calling the method
                        // again scales the already scaled widths.
                        col.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width * col.Width / DefineHelper.Instance.DefaultWindowSize.Width;
                    }
                }
            }
        }
    }
}
