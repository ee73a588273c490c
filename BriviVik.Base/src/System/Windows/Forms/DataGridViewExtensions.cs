/*
 * Extension methods for a WinForms DataGridView that read the bound objects behind selected rows,
 * select a row by index, apply a fixed single-row full-row-select style, and commit checkbox edits
 * at once. All three row-selection methods pass through SelectRowCore, which ignores negative
 * indices and empty grids and clamps large indices to the last row. Both style methods end in
 * ToFixedSingleRowSelectStyleCore; the row-number variant also attaches a RowPostPaint handler
 * that uses the shared RowIndexFormat. Each handler-attaching method adds one more handler to the
 * grid on every call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms
{
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// One centered format shared by every grid, so the row number sits in the middle of its
        /// header rectangle both ways.
        /// </summary>
        static readonly StringFormat RowIndexFormat = new StringFormat()
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center,
        };

        /// <summary>
        /// 得到选中的数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public static List<T> GetSelectedRowDatas<T>(this DataGridView dgv)
        {
            if (dgv == null) { throw new ArgumentNullException("dgv"); }
            // Each DataBoundItem must be a T, or Cast throws InvalidCastException; the list
            // follows the order of the SelectedRows collection.
            return dgv.SelectedRows.Cast<DataGridViewRow>()
                .Select(x => x.DataBoundItem)
                .Cast<T>()
                .ToList();
        }

        /// <summary>
        /// 得到第一个选择的数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public static T GetSelectedFirstRow<T>(this DataGridView dgv)
        {
            if (dgv == null) { throw new ArgumentNullException("dgv"); }
            // With no selected rows this returns default(T), which is null for reference types.
            return dgv.SelectedRows.Cast<DataGridViewRow>()
                .Select(x => x.DataBoundItem)
                .Cast<T>()
                .FirstOrDefault();
        }

        /// <summary>
        /// 选择指定行
        /// </summary>
        /// <param name="dgv"></param>
        /// <exception cref="ArgumentNullException">当dgv为null时</exception>
        public static void SelectRow(this DataGridView dgv, int rowIndexToSelect)
        {
            if (dgv == null) { throw new ArgumentNullException("dgv"); }
            SelectRowCore(dgv, rowIndexToSelect);
        }

        private static void SelectRowCore(DataGridView dgv, int rowIndexToSelect)
        {
            // A negative index or an empty grid does nothing; an index past the end is clamped, so
            // with RowCount 5 an index of 9 selects row 4.
            if (rowIndexToSelect < 0 || dgv.RowCount == 0) { return; }
            dgv.Rows[Math.Min(dgv.RowCount - 1, rowIndexToSelect)].Selected = true;
        }

        /// <summary>
        /// 选择最后一行
        /// </summary>
        /// <param name="dgv"></param>
        public static void SelectLastRow(this DataGridView dgv)
        {
            if (dgv == null) { throw new ArgumentNullException("dgv"); }
            // GetLastRow with None matches any row and returns -1 when there are no rows, which
            // SelectRowCore then ignores.
            int lastRowIndex = dgv.Rows.GetLastRow(DataGridViewElementStates.None);
            SelectRowCore(dgv, lastRowIndex);
        }

        /// <summary>
        /// 智能选择行
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="index"></param>
        public static void SmartSelectRow(this DataGridView dgv, int index)
        {
            if (dgv == null) { throw new ArgumentNullException("dgv"); }
            // Clamping first turns negative indices into 0, so index -3 on four rows selects row
            // 0; on an empty grid this yields 0, but SelectRowCore still returns because RowCount
            // is 0.
            SelectRowCore(dgv, Math.Max(0, Math.Min(dgv.RowCount - 1, index)));
        }

        /// <summary>
        /// 一像素设为 FullRowSelect 选择模式
        /// </summary>
        /// <param name="dgv"></param>
        /// <exception cref="ArgumentNullException">当dgv为null时</exception>
        public static void ToFixedSingleRowSelectStyle(this DataGridView dgv)
        {
            if (dgv == null) { throw new ArgumentNullException("dgv"); }
            dgv.RowHeadersVisible = false;
            ToFixedSingleRowSelectStyleCore(dgv);
        }

        private static void ToFixedSingleRowSelectStyleCore(DataGridView dgv)
        {
            // The row template only affects rows created after this call, so it should run before
            // data is bound.
            dgv.RowTemplate.Height = 23;
            dgv.RowTemplate.Resizable = DataGridViewTriState.False;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.MultiSelect = false;
            // With auto-generation off, columns must be defined by hand before binding or the grid
            // shows none.
            dgv.AutoGenerateColumns = false;
        }

        /// <summary>
        /// 一像素设为 FullRowSelect 选择模式, 并且显示行号
        /// </summary>
        /// <param name="dgv"></param>
        /// <exception cref="ArgumentNullException">当dgv为null时</exception>
        public static void ToFixedSingleRowSelectWithRowIndexStyle(this DataGridView dgv)
        {
            if (dgv == null) { throw new ArgumentNullException("dgv"); }
            dgv.RowHeadersVisible = true;
            // The 40-pixel header is the space the row number is drawn into.
            dgv.RowHeadersWidth = 40;
            dgv.RowPostPaint += (sender, e) =>
            {
                // RowIndex is zero-based, so the first row shows "1".
                var rowNumber = (e.RowIndex + 1).ToString();
                // The rectangle covers only the header width at the row's left edge, not the whole
                // row.
                var r = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
                e.Graphics.DrawString(
                    rowNumber,
                    dgv.Font,
                    SystemBrushes.ControlText,
                    r,
                    RowIndexFormat);
            };
            ToFixedSingleRowSelectStyleCore(dgv);
        }

        /// <summary>
        /// 立即提交指定的复选框列
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="column"></param>
        public static void ImediateCommitCheckBoxColumn(this DataGridView dgv, DataGridViewCheckBoxColumn column)
        {
            if (dgv == null) { throw new ArgumentNullException("dgv"); }
            if (column == null) { throw new ArgumentNullException("column"); }
            dgv.CellContentClick += (sender, e) => //因为 CurrentCellDirtyStateChanged 不会引发当 check box 为只读时，一旦为只读，就不想事件了。故使用 CellContentClick，也就是所有情况都会触发的事件
            {
                // Clicks on other columns or on a read-only column are ignored; CommitEdit pushes
                // the toggled value to the cell immediately instead of waiting for the current
                // cell to change.
                if (!column.ReadOnly && dgv.Columns[e.ColumnIndex] == column)
                {
                    //有可能用 click 事件移动到 check box 之上
                    dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            };
        }
    }
}
