/*
 * Shows margin records from the view model's MarginInfoList in a grid, with an optional OK/Cancel
 * button panel. The buttons run the view model's OkCmd or CancelCmd. When the view model raises
 * ClosingRequest, the focused row is copied into SelecteMarginInfoList and the hosting window
 * closes with OK or Cancel.
 */
namespace BriviVik.Modules.Smart.Views.Trade.Stock {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DevExpress.Mvvm.UI;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using BriviVik.Modules.Common;
    using BriviVik.Modules.Common.Forms;
    using BriviVik.Modules.Common.ViewModels;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.Smart.ViewModels.Trade.Stock;

    /// <summary>
    /// 融券信息列表
    /// </summary>
    public partial class MarginInfoList : BaseUserControl {
        /// <summary>
        /// 融券信息列表ViewModel
        /// </summary>
        private MarginInfoListViewModel viewModel;

        /// <summary>
        /// 融券信息列表ViewModel
        /// </summary>
        public new MarginInfoListViewModel ViewModel {
            get {
 
                return viewModel; }
            set {
                viewModel = value;
                // Setting the base property too keeps it pointing at this typed view model, since
                // the new modifier hides it.
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// Holds at most one entry, the focused row at closing. It is empty if no row was focused.
        /// </summary>
        public List<MarginInfo> SelecteMarginInfoList = new List<MarginInfo>();

        public MarginInfoList() {
            InitializeComponent();
            ViewModel = new MarginInfoListViewModel();
            ViewModel.ClosingRequest += ViewModel_ClosingRequest;
            // Passing false keeps the button panel visible, so by default the control acts as a
            // picker dialog.
            Init(false);
            ControlAppearance.ControlAutoSize(this, false, false, true, true);
        }

        public void Init(bool isList) {
            btnPanel.Visible = isList ? false : true;
            dgMarginInfo.InitGridControl(false);
            gvMarginInfo.BorderStyle = BorderStyles.Default;
            dgMarginInfo.DataSource = ViewModel.MarginInfoList;
            btnOk.Click += BtnOk_Click;
            btnCancel.Click += BtnCancel_Click;
        }

        private void BtnCancel_Click(object sender, EventArgs e) {
            ViewModel.CancelCmd.Execute(null);
        }

        private void BtnOk_Click(object sender, EventArgs e) {
            ViewModel.OkCmd.Execute(null);
        }

        public override void Cleanup() {
            base.Cleanup();
            dgMarginInfo.ClearEventHandle();
        }

        /// <summary>
        /// 关闭请求
        /// </summary>
        private void ViewModel_ClosingRequest(object sender, DialogEventArgs e) {
            // Reassigned on every close, Cancel included.
            SelecteMarginInfoList = GetSelectedRows();
            // A DialogResult of exactly true maps to OK. Anything else maps to Cancel.
            BriviVik.Modules.Common.ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);
        }

        /// <summary>
        /// 获得表格选中行
        /// </summary>
        private List<MarginInfo> GetSelectedRows() {
            List<MarginInfo> result = new List<MarginInfo>();
            // Only the focused row is taken, not a multi-selection. The cast gives null when no
            // row is focused.
            var row = gvMarginInfo.GetRow(gvMarginInfo.FocusedRowHandle) as MarginInfo;
            if (row != null) {
                result.Add(row);
            }
            return result;
        }
    }
}
