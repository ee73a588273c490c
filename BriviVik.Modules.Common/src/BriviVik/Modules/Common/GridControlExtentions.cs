/*
 * Adds a setter for the layout-ignore flag to any DevExpress EditorContainer, such as a grid or
 * tree list. The flag is stored in the GridControlTag held in the control's Tag; a null control,
 * or one whose Tag is something else, is left untouched.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;

namespace BriviVik.Modules.Common
{
    public static class GridControlExtentions
    {
        /// <summary>
        /// 设置是否忽略表头布局标志
        /// </summary>
        /// <param name="gridControl"></param>
        /// <param name="isIgnoreLayout"></param>
        public static void SetIsIgnoreLayout(this EditorContainer gridControl, bool isIgnoreLayout)
        {
            var gridTag = gridControl?.Tag as GridControlTag;
            if (gridTag != null)
            {
                gridTag.IsIgnoreLayout = isIgnoreLayout;
            }
        }
    }
}
