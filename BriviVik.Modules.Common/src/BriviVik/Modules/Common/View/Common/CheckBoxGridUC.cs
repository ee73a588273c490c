/*
 * Shows a list of NormalCheckItem rows in a DevExpress grid, with a fixed check box column
 * followed by read-only columns the caller defines. It is backed by CheckBoxGridViewModel<T>,
 * whose CheckItems list is bound to the grid. The control draws a select-all box in the check
 * column header from AllSelect, flips AllSelect on a header click, and narrows the selection to
 * one row on a left double-click. Cell check box edits are sent to the view model's commands,
 * which recompute AllSelect and raise OnFilter. The isSetting flag stops the AllSelect setter, the
 * commands and the item updates from re-entering each other.
 */
using DevExpress.Mvvm;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.Common.View.Common
{
    public partial class CheckBoxGridUC<T> : UserControl where T : NormalCheckItem
    {
        public CheckBoxGridViewModel<T> ControlModel { get; private set; }

        /// <summary>
        /// InitializeComponent must run first so the grid, view and check column exist. Columns and
        /// event wiring are skipped in the designer.
        /// </summary>
        public CheckBoxGridUC(List<TBColumnInfo> headers, CheckBoxGridViewModel<T> viewModel)
        {
            InitializeComponent();

            ControlModel = viewModel;
            if (!DesignMode)
            {
                CreateColumns(headers);
                InitGridControl();
            }
        }
        /// <summary>
        /// The designer's check column holds VisibleIndex 0, and ++i starts the caller's columns at
        /// 1. For example, headers [A,B] get indexes 1 and 2. Each added column is read-only with
        /// filtering off.
        /// </summary>
        private void CreateColumns(List<TBColumnInfo> headers)
        {
            var i = 0;
            List<GridColumn> columns = new List<GridColumn>(headers.Count);
            foreach (var item in headers)
            {
                GridColumn column = new GridColumn();
                columns.Add(column);
                column.AppearanceHeader.Options.UseTextOptions = true;
                column.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                column.Caption = item.Caption;
                column.FieldName = item.FieldName;
                column.Name = "col" + item.FieldName;
                column.OptionsColumn.AllowEdit = false;
                column.OptionsColumn.ReadOnly = true;
                column.OptionsFilter.AllowFilter = false;
                column.Visible = true;
                column.VisibleIndex = ++i;
                column.Width = item.Width;
            }
            // Adds all columns in one initialization block on the view.
            viewAccount.BeginInit();
            viewAccount.Columns.AddRange(columns.ToArray());
            viewAccount.EndInit();
        }
        /// <summary>
        /// Editable is turned on at view level so the check column can be edited, while each
        /// generated column turns editing off for itself. Assigning RefreshSelectAllAction lets the
        /// view model repaint the header.
        /// </summary>
        private void InitGridControl()
        {
            DevWfHelper.InitGridControl(gridAccount, false, "", "", false, true);
            viewAccount.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            viewAccount.OptionsView.ShowFooter = false;
            viewAccount.OptionsView.ColumnAutoWidth = true;
            viewAccount.OptionsBehavior.Editable = true;
            viewAccount.OptionsBehavior.ReadOnly = false;
            gridAccount.DataSource = ControlModel.CheckItems;
            viewAccount.CustomDrawColumnHeader += viewAccount_CustomDrawColumnHeader;
            viewAccount.Click += viewAccount_Click;
            gridAccount.MouseDoubleClick += gridAccount_MouseDoubleClick;
            riceAccountSelect.EditValueChanged += RiceAccountSelect_EditValueChanged;
            ControlModel.RefreshSelectAllAction = SetAccountCheckdState;
        }
        /// <summary>
        /// Click carries no location, so the current mouse position is mapped into grid
        /// coordinates. Only a click on the check column's header flips AllSelect. The AllSelect
        /// setter pushes the new state into every item, and RefreshData repaints the rows.
        /// </summary>
        private void viewAccount_Click(object sender, EventArgs e)
        {
            var p = gridAccount.PointToClient(MousePosition);
            var hitInfo = viewAccount.CalcHitInfo(p);
            if (hitInfo.InColumn && hitInfo.Column == colAccountSelected)
            {
                ControlModel.AllSelect = !ControlModel.AllSelect;
                viewAccount.RefreshData();
            }
        }
        /// <summary>
        /// Draws the normal header first, then overlays a check box that reflects AllSelect.
        /// Setting Handled stops the default paint from drawing over it.
        /// </summary>
        private void viewAccount_CustomDrawColumnHeader(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == colAccountSelected)
            { //是复选框所在列
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, ControlModel.AllSelect);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Only left double-clicks on a row or cell count. The item comes from the focused row
        /// handle, not from the hit info, and becomes the only selected item.
        /// </summary>
        private void gridAccount_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            CheckBoxGridViewModel<T> controlModel = ControlModel;
            if (controlModel == null)
                return;

            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = viewAccount.CalcHitInfo(e.Location);
            if (hitInfo.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.Row ||
                hitInfo.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell)
            {
                var selectItem = viewAccount.GetRow(viewAccount.FocusedRowHandle) as NormalCheckItem;
                if (selectItem == null)
                    return;

                controlModel.OnlyCheckOne(selectItem);
                viewAccount.RefreshData();
            }
        }
        /// <summary>
        /// The sender is the in-cell CheckEdit, whose EditValue is cast to bool. The item is
        /// updated first, so the command sees its new state when it recomputes the header.
        /// </summary>
        private void RiceAccountSelect_EditValueChanged(object sender, EventArgs e)
        {
            NormalCheckItem selectItem = viewAccount.GetRow(viewAccount.FocusedRowHandle) as NormalCheckItem;
            if (selectItem == null)
                return;

            var checkEdit = sender as DevExpress.XtraEditors.CheckEdit;
            if (checkEdit == null)
                return;

            if ((bool)checkEdit.EditValue)
            {//选中
                selectItem.IsSelected = true;
                ControlModel.CheckedCommand.Execute(null);
            }
            else
            {
                selectItem.IsSelected = false;
                ControlModel.UnCheckedCommand.Execute(null);
            }
        }
        /// <summary>
        /// Invalidates only the check column header, so viewAccount_CustomDrawColumnHeader repaints
        /// it with the current AllSelect.
        /// </summary>
        private void SetAccountCheckdState()
        {
            viewAccount.InvalidateColumnHeader(colAccountSelected);
        }
    }
    /// <summary>
    /// Describes one caller column. FieldName is what the grid binds to on each row.
    /// </summary>
    public class TBColumnInfo
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// 绑定项
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// 列宽
        /// </summary>
        public int Width { get; set; }
    }
    /// <summary>
    /// Holds the rows and the select-all state. Every selection change ends in OnFilter.
    /// </summary>
    public class CheckBoxGridViewModel<T> : ViewModelCore where T : NormalCheckItem
    {
        public BindingList<T> CheckItems { get; set; } = new BindingList<T>();
        /// <summary>
        /// Raised after any selection change made through this view model.
        /// </summary>
        public event EventHandler<EventArgs> OnFilter = null;
        public CheckBoxGridViewModel()
        {
            UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
            CheckedCommand = new DelegateCommand(Checked_Executed);
        }
        #region 方法
        /// <summary>
        /// Appends to CheckItems without clearing it. AllSelect is computed from the passed list
        /// only: true when no item is unselected, so an empty list also gives true.
        /// SetAllSelectState keeps the AllSelect setter from rewriting the items. fireSelect
        /// decides whether OnFilter is raised.
        /// </summary>
        public void SetDatas(List<T> normalCheckItems,bool fireSelect)
        {
            using (CheckItems.BatchUpdate())
            {
                foreach (var item in normalCheckItems)
                {
                    CheckItems.Add(item);
                }
            }
            bool allState = true;
            if (normalCheckItems.FindIndex(c => !c.IsSelected) >= 0)
                allState = false;

            SetAllSelectState(allState);

            if (fireSelect)
            {
                OnSelectChange();
            }
        }
        /// <summary>
        /// Selects data and clears every other item, matching items by reference. AllSelect ends
        /// true only when data is the sole item. For example, with three items and the second
        /// passed in, the first and third are cleared and AllSelect becomes false. isSetting is
        /// held during the loop so the AllSelect setter does not undo the result. OnFilter fires
        /// only if some item changed.
        /// </summary>
        public void OnlyCheckOne(NormalCheckItem data)
        {
            if (isSetting)
                return;

            List<T> items = CheckItems.ToList();
            if (items.Count < 1)
                return;

            isSetting = true;
            bool isDataSelected = false;
            bool curAllSelectSate = true;
            foreach (T item in items)
            {
                if (item == data)
                {
                    if (!item.IsSelected)
                    {
                        item.IsSelected = true;
                        isDataSelected = true;
                    }
                    continue;
                }

                curAllSelectSate = false;
                if (item.IsSelected)
                {
                    item.IsSelected = false;
                    isDataSelected = true;
                }
            }

            if (AllSelect != curAllSelectSate)
                AllSelect = curAllSelectSate;

            isSetting = false;

            if (isDataSelected)
            {
                OnSelectChange();
            }
        }
        #endregion
        #region 属性
        /// <summary>
        /// Re-entry guard shared by the setter, the commands and the item updates.
        /// </summary>
        private bool isSetting = false;
        /// <summary>
        /// Stores the value, then pushes it into every item unless isSetting is held.
        /// </summary>
        public bool AllSelect
        {
            get { return GetProperty(() => AllSelect); }
            set
            {
                SetProperty(() => AllSelect, value);
                SetItemsSelectState(value);
            }
        }
        public DelegateCommand UnCheckedCommand { get; set; }
        public DelegateCommand CheckedCommand { get; set; }
        public Action RefreshSelectAllAction { get; set; }
        #endregion
        #region 事件
        /// <summary>
        /// AllSelect becomes true only when no unselected item remains. Nothing happens when the
        /// list is empty.
        /// </summary>
        private void Checked_Executed()
        {
            if (isSetting)
                return;

            var items = CheckItems.ToList();
            if (items.Count < 1)
                return;

            bool newState = true;
            if (items.FindIndex(c => !c.IsSelected) >= 0)
                newState = false;

            SetAllSelectState(newState);
            OnSelectChange();
        }
        /// <summary>
        /// One unchecked item is enough to make AllSelect false.
        /// </summary>
        private void UnChecked_Executed()
        {
            if (isSetting)
                return;

            SetAllSelectState(false);
            OnSelectChange();
        }
        /// <summary>
        /// Holds isSetting so the AllSelect setter only stores the value and leaves the items
        /// alone. It then asks the control to repaint the header.
        /// </summary>
        private void SetAllSelectState(bool isSelect)
        {
            isSetting = true;

            this.AllSelect = isSelect;
            RefreshSelectAllAction?.Invoke();

            isSetting = false;
        }
        /// <summary>
        /// Changes only the items whose state differs. OnFilter is raised once after the loop, even
        /// when no item changed.
        /// </summary>
        private void SetItemsSelectState(bool isSelect)
        {
            if (isSetting)
                return;

            var items = CheckItems.ToList();
            isSetting = true;
            foreach (var item in items)
            {
                if (item.IsSelected != isSelect)
                    item.IsSelected = isSelect;
            }
            isSetting = false;
            OnSelectChange();
        }
        private void OnSelectChange()
        {
            OnFilter?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
