/*
 * Shows the keys from the view model in a check-box grid, lets the user tick the ones to delete,
 * and passes the ticked keys to the view model before closing the host form. The constructor
 * builds the grid columns. OnLoad binds KeyItems and gives the view model a callback that returns
 * the key rows the grid currently shows. The OK button copies the ticked rows into SelectedKey
 * before running YesCommand. ViewModel must be set before the control loads, because OnLoad and
 * BindData read it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Modules.Common;
using DevExpress.Mvvm.Native;
using ZenleTec.Modules.Entities.Rpt;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace ZenleTec.Modules.Rpt.Views.DataCenter
{
    public partial class BasicDataCleanUC : UserControl
    {
        private bool bLoaded;
        public BasicDataCleanViewModel ViewModel { get; set; }
        public BasicDataCleanUC()
        {
            InitializeComponent();
            // Columns are added only when not in design mode; in the designer the grid keeps the
            // bare layout from InitializeComponent.
            if (!DesignMode)
            {
                CreateGridColumn();
            }
            ControlAppearance.ControlAutoSize(this, false, false, true, false);
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (bLoaded)
            {
                return;
            }
            BindData();
            // The view model can call this delegate later to read which key records are on screen
            // in the grid at that moment.
            this.ViewModel.GetVisibleKeyItemsFunc = this.GetVisibleKeyItems;

         }
        private List<int> ReadVisibleRowHandleList(GridView gridView)
        {
            List<int> gridRowHandelList = new List<int>();
            // Walks visible indexes 0 to RowCount-1 and turns each into a row handle. A row is
            // kept only when the view reports it as Visible, so rows scrolled out of view or only
            // partly shown are left out.
            for (int i = 0; i < gridView.RowCount; i++)
            {
                int gridRowHandle = gridView.GetRowHandle(i);
                if (gridView.IsRowVisible(gridRowHandle) == RowVisibleState.Visible)
                {
                    gridRowHandelList.Add(gridRowHandle);
                }
            }
            return gridRowHandelList;
        }
        private List<CBasicDataSettingKey> GetVisibleKeyItems()
        {
            List<CBasicDataSettingKey> visibleItems = new List<CBasicDataSettingKey>();
            var visibleIds = ReadVisibleRowHandleList(this.viewKeys);
            foreach (int i in visibleIds)
            {
                // Rows that are not CBasicDataSettingKey records come back as null from the cast
                // and are skipped.
                CBasicDataSettingKey dic = this.viewKeys.GetRow(i) as CBasicDataSettingKey;
                if (dic != null)
                {
                    visibleItems.Add(dic);
                }
            }
            return visibleItems;
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null)
            {
                return;
            }
            // SelectedKey is rebuilt on each press, so a key unticked since an earlier press is no
            // longer in it.
            this.ViewModel.SelectedKey.Clear();
            // In CheckBoxRowSelect mode the selected rows are the rows whose check boxes are
            // ticked.
            int[] selectedRows = this.viewKeys.GetSelectedRows();
           
            foreach (int selRow in selectedRows)
            {
                CBasicDataSettingKey key = this.viewKeys.GetRow(selRow) as CBasicDataSettingKey;
                if (key == null)
                {
                    continue;
                }
                key.Selected = true;
                this.ViewModel.SelectedKey.Add(key);
            }
            // The host form is closed with OK only when YesCommand leaves DocumentResult at OK;
            // otherwise the dialog stays open.
            ViewModel.YesCommand.Execute(null);
            if (ViewModel.DocumentResult == EDocumentResult.OK)
            {
                this.FindForm().DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (this.ViewModel != null)
            {
                ViewModel.CancelCommand.Execute(null);
            }
            // Cancel closes the form even when no view model is attached.
            this.FindForm().DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        private void CreateGridColumn()
        {
            int nCol = 0;
            ((System.ComponentModel.ISupportInitialize)gridKeys).BeginInit();
            DevWfHelper.InitGridViewOptions(viewKeys);
            this.viewKeys.OptionsView.ShowIndicator = true;
            this.viewKeys.OptionsSelection.MultiSelect = true;
            // The header check box ticks or clears every row at once, and the ticked rows are what
            // btnOK_Click reads.
            this.viewKeys.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            this.viewKeys.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DevExpress.Utils.DefaultBoolean.True;
            this.viewKeys.OptionsSelection.CheckBoxSelectorColumnWidth = 40;

            // Field names Code, Desc and TypeDesc bind to properties of the KeyItems records, and
            // nCol++ gives them visible indexes 0, 1 and 2.
            var colSelected = DevWfHelper.CreateGridColumn("Code", "键名", nCol++, 100, false, DevExpress.Utils.HorzAlignment.Near);
            colSelected.OptionsFilter.AllowFilter = false;
            viewKeys.Columns.Add(colSelected);

            colSelected = DevWfHelper.CreateGridColumn("Desc", "说明", nCol++, 80, false, DevExpress.Utils.HorzAlignment.Near);
            colSelected.OptionsFilter.AllowFilter = false;
            viewKeys.Columns.Add(colSelected);

            colSelected = DevWfHelper.CreateGridColumn("TypeDesc", "类型", nCol++, 60, false, DevExpress.Utils.HorzAlignment.Near);
            colSelected.OptionsFilter.AllowFilter = false;
            viewKeys.Columns.Add(colSelected);

            ((System.ComponentModel.ISupportInitialize)gridKeys).EndInit();
        }

        private void BindData()
        {
            // The grid is bound to the view model's own KeyItems list.
            this.gridKeys.DataSource = this.ViewModel.KeyItems;
        }
    }
}
