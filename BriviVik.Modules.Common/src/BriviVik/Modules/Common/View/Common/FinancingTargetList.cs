/*
 * A dialog control that lists the financing targets of one contract, optionally limited to given
 * trade accounts, in a DevExpress grid with OK and Cancel buttons. Both buttons only run commands
 * on FinancingTargetListViewModel. When the view model raises ClosingRequest, the control stores
 * the selected rows in SelecteFinancingTargetList and closes its host window with OK or Cancel.
 * Changing the focused row copies that row into the view model's CurrFinancingTarget.
 */
using DevExpress.Data;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Windows.Forms;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Common;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Services;
using DevExpress.XtraGrid.Columns;

namespace BriviVik.Modules.Common.View.Common
{
    public partial class FinancingTargetList : BaseUserControl
    {      

        /// <summary>
        /// Keeps the typed field and the base class's ViewModel pointing at the same object.
        /// </summary>
        public FinancingTargetListViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// Filled only when the view model requests closing, for both OK and Cancel; a caller
        /// should check the dialog result before using it.
        /// </summary>
        public List<FinancingTargetEntity> SelecteFinancingTargetList = new List<FinancingTargetEntity>();

        FinancingTargetListViewModel viewModel;

        public FinancingTargetList(torsafen.NativeCodeID codeID,List<torsafen.NativeTradeAccountID> tradeAccIDList = null)
        {
            InitializeComponent();

            ViewModel = new FinancingTargetListViewModel(codeID,tradeAccIDList);
            ViewModel.ClosingRequest += ViewModel_ClosingRequest;

            // false keeps the OK and Cancel buttons visible.
            Init(false);

            ControlAppearance.ControlAutoSize(this);
        }      

        public override void Cleanup()
        {
            base.Cleanup();

            gdFinancingTarget.ClearEventHandle();
        }

        void Init(bool isList)
        {
            btnOk.Visible = !isList;
            btnCancel.Visible = !isList;

            gdFinancingTarget.InitGridControl(false);
            gvFinancingTarget.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            // The grid binds to the view model's list as the data source, before the event
            // handlers are attached.
            gdFinancingTarget.DataSource = ViewModel.FinancingTargetList;
            gvFinancingTarget.CustomColumnDisplayText += GvFinancingTarget_CustomColumnDisplayText;
            gvFinancingTarget.FocusedRowChanged += GvFinancingTarget_FocusedRowChanged;
            btnOk.Click += BtnOk_Click;
            btnCancel.Click += BtnCancel_Click;
        }

        private void GvFinancingTarget_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {           
            ViewModel.CurrFinancingTarget = gvFinancingTarget.GetRow(gvFinancingTarget.FocusedRowHandle) as FinancingTargetEntity;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            ViewModel.CancelCmd.Execute(null);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            ViewModel.OkCmd.Execute(null);
        }

        private void GvFinancingTarget_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Value == null)
            {
                return;
            }
            if (e.Column == gcCollateralRatio
                || e.Column == gcLongMarginRatio)
            {
                // Only the two ratio columns are formatted to two decimals, e.g. 0.5 shows as
                // "0.50"; null values keep their default text.
                e.DisplayText = string.Format("{0:F2}", e.Value);
            }
            else
            {
                return;
            }
        }

        private void ViewModel_ClosingRequest(object sender, DialogEventArgs e)
        {
            // The selection is read before the window closes, while the grid still holds it.
            SelecteFinancingTargetList = GetSelectedRows();

            ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);
        }

        /// <summary>
        /// 获取多选列表的选择信息
        /// </summary>
        /// <returns></returns>
        List<FinancingTargetEntity> GetSelectedRows()
        {
            List<FinancingTargetEntity> lsRows = new List<FinancingTargetEntity>();
            int[] rows = gvFinancingTarget.GetSelectedRows();
            if (rows != null)
            {
                for (int i = 0; i < rows.Count(); i++)
                {
                    // With the as cast, a selected handle whose row is not a FinancingTargetEntity
                    // adds null to the result.
                    var row = gvFinancingTarget.GetRow(rows[i]) as FinancingTargetEntity; 
                    lsRows.Add(row);
                }
            }
            return lsRows;
        }

    }
}
