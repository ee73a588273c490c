/*
 * Rescales a WinForms control tree for the screen DPI. The root's size goes through Win32Helper.
 * AddControl records every descendant's position and size in pre-order, and AutoScaleControl walks
 * the same order, using a shared counter to pair each control with its record. Each record is
 * multiplied by scaleX or scaleY. Optional flags also scale grid columns, tree rows and columns,
 * table-layout absolute styles and grid rows. Layout is suspended for the whole pass, and the
 * theme is applied when the control implements ITheme.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using BriviVik.Common;
using CyvaNix.Common;

namespace System.Windows.Forms
{
    /// <summary>
    /// 控件按屏幕DPI自动缩放
    /// </summary>
    public static class ControlAppearance
    {
        /// <summary>
        /// Read once when the class is first used, so a later DPI change is not picked up.
        /// </summary>
        private static float scaleX = Win32Helper.ScaleX;
        private static float scaleY = Win32Helper.ScaleY;

        /// <summary>
        /// Scales the control's size by DPI, then rescales every descendant from recorded sizes,
        /// then applies the theme. The flags (all off by default) turn on grid, tree, table and grid-control specific
        /// scaling.
        /// </summary>
        public static void ControlAutoSize(this Control mForm, bool gridview = false, bool treeList = false, bool tableLayoutPanel = false, bool gridControl = false)
        {
            List<ControlRect> oldCtrl = new List<ControlRect>();
            int ctrlNo = 0;

            mForm.SuspendLayout();
            mForm.Width = Win32Helper.GetDpiAwareX(mForm.Width);
            mForm.Height = Win32Helper.GetDpiAwareY(mForm.Height);

            // The records are taken in the same pre-order that AutoScaleControl walks. Adding or
            // removing controls between the two steps would pair controls with the wrong records.
            AddControl(mForm, ref oldCtrl);
            AutoScaleControl(mForm, gridview, treeList, tableLayoutPanel, gridControl, oldCtrl, ref ctrlNo);
            ApplyTheme();

            mForm.ResumeLayout(true);

            void ApplyTheme()
            {
                if (mForm is ITheme theme)
                {
                    theme.SetTheme(SysGlobals.GlSysSettings.SysFacadeSettings.SysThemeType);
                }
            }
        }

        /// <summary>
        /// 记录所有子控件的原始位置和大小
        /// </summary>
        private static void AddControl(Control ctl, ref List<ControlRect> oldCtrl)
        {
            // Pre-order: a child is recorded before its own descendants, matching the order in
            // which AutoScaleControl reads the records.
            foreach (Control child in ctl.Controls)
            {
                ControlRect rect;
                rect.Left = child.Left;
                rect.Top = child.Top;
                rect.Width = child.Width;
                rect.Height = child.Height;
                oldCtrl.Add(rect);

                if (child.Controls.Count > 0)
                {
                    AddControl(child, ref oldCtrl);
                }
            }
        }

        /// <summary>
        /// 按缩放比例调整子控件
        /// </summary>
        private static void AutoScaleControl(Control ctl, bool gridview, bool treeList, bool tableLayoutPanel, bool gridControl, List<ControlRect> oldCtrl, ref int ctrlNo)
        {
            // Values are truncated by the int cast: a width of 101 at 1.25 gives 126. ctrlNo
            // advances before the recursion, so descendants take the records that follow their
            // parent's.
            foreach (Control child in ctl.Controls)
            {
                // Left- and right-anchored controls get the same scaled Left; a control anchored
                // to neither keeps its current Left.
                if ((child.Anchor & AnchorStyles.Left) == AnchorStyles.Left)
                {
                    child.Left = (int)(oldCtrl[ctrlNo].Left * scaleX);
                }
                else if ((child.Anchor & AnchorStyles.Right) == AnchorStyles.Right)
                {
                    child.Left = (int)(oldCtrl[ctrlNo].Left * scaleX);
                }
                child.Top = (int)(oldCtrl[ctrlNo].Top * scaleY);
                child.Width = (int)(oldCtrl[ctrlNo].Width * scaleX);
                child.Height = (int)(oldCtrl[ctrlNo].Height * scaleY);
                ctrlNo++;

                if (child.Controls.Count > 0)
                {
                    AutoScaleControl(child, gridview, treeList, tableLayoutPanel, gridControl, oldCtrl, ref ctrlNo);
                }

                // The type-specific steps below run after the child's own descendants have been
                // scaled.
                if (child is TabControl)
                {
                    continue;
                }

                if (gridview && child is DataGridView dataGridView)
                {
                    foreach (DataGridViewColumn column in dataGridView.Columns)
                    {
                        column.Width = (int)(column.Width * scaleX);
                    }
                    continue;
                }

                if (treeList && child is TreeList tree)
                {
                    // The new height comes from a fixed base, not the current value. At scaleY
                    // 1.5, a height of exactly 20 becomes 30, and any other height becomes 36.
                    if (tree.RowHeight == 20)
                    {
                        tree.RowHeight = (int)(20f * scaleY);
                    }
                    else
                    {
                        tree.RowHeight = (int)(24f * scaleY);
                    }

                    foreach (TreeListColumn column in tree.Columns)
                    {
                        column.Width = (int)(column.Width * scaleX);
                    }
                    continue;
                }

                if (tableLayoutPanel && child is TableLayoutPanel panel)
                {
                    foreach (RowStyle rowStyle in panel.RowStyles)
                    {
                        // Only Absolute rows and columns are scaled; Percent and AutoSize styles
                        // are left as they are.
                        if (rowStyle.SizeType == SizeType.Absolute)
                        {
                            rowStyle.Height = (int)(rowStyle.Height * scaleY);
                        }
                    }

                    foreach (ColumnStyle columnStyle in panel.ColumnStyles)
                    {
                        if (columnStyle.SizeType == SizeType.Absolute)
                        {
                            columnStyle.Width = (int)(columnStyle.Width * scaleX);
                        }
                    }
                    continue;
                }

                if (gridControl && child is GridControl grid)
                {
                    // Only a GridView main view is adjusted; its row height is set to 24 × scaleY
                    // whatever it was before.
                    GridView view = grid.MainView as GridView;
                    if (view != null)
                    {
                        view.RowHeight = (int)(24f * scaleY);
                        foreach (GridColumn column in view.Columns)
                        {
                            column.Width = (int)(column.Width * scaleX);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One recorded position and size; a value type, so each record in the list is an
        /// independent copy.
        /// </summary>
        private struct ControlRect
        {
            public int Left;
            public int Top;
            public int Width;
            public int Height;
        }
    }
}
