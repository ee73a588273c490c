/*
 * Lets the user edit a grid of benchmark equity values per trade account, passing every action to
 * a BenchmarkInterestsViewModel. Construction creates the view model, binds the grid to its
 * BenchmarkInterestList and only then wires the five buttons. Each button handler gathers grid
 * selections, dialog choices or a CSV path and hands them to the view model. The view model asks
 * for the window to close through its ClosingRequest event, which this control turns into an OK or
 * Cancel result.
 */
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Model;
using torsafen;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.Views.Setting
{
    /// <summary>
    /// 基准权益设置
    /// </summary>
    public partial class BenchmarkInterests : BaseUserControl, IBenchmarkInterests
    {
        BenchmarkInterestsViewModel viewModel;

        /// <summary>
        /// Hides the base ViewModel with a typed one; the setter writes both, so base-class code
        /// and this class see the same instance.
        /// </summary>
        public new BenchmarkInterestsViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        public BenchmarkInterests(bool isStockMode)
        {
            InitializeComponent();

            InitData(isStockMode);

            ControlAppearance.ControlAutoSize(this, false, false, true, true);
        }

        private void InitData(bool isStockMode)
        {
            // The view model must exist before BindingData runs, because BindingData reads its
            // BenchmarkInterestList.
            ViewModel = new BenchmarkInterestsViewModel(this, isStockMode);
            ViewModel.ClosingRequest += ViewModel_ClosingRequest;

            InitGridControl();

            BindingData();
        }

        public override void Cleanup()
        {
            base.Cleanup();

            DevWfHelper.ClearEventHandle(dgBenchmarkInterest);
        }

        private void BindingData()
        {
            dgBenchmarkInterest.DataSource = ViewModel.BenchmarkInterestList;

            btnImport.Click += BtnImport_Click;
            btnExport.Click += BtnExport_Click;
            btnAppend.Click += BtnAppend_Click;
            btnDelete.Click += BtnDelete_Click;
            btnSave.Click += BtnSave_Click;
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            // Each selected row handle is mapped to its bound object; with no selection the view
            // model receives an empty list.
            var selectRows = gvBenchmarkInterest.GetSelectedRows();
            List<AccBenchmarkInterest> selectedList = new List<AccBenchmarkInterest>();
            foreach (var index in selectRows)
            {
                var trade = gvBenchmarkInterest.GetRow(index) as AccBenchmarkInterest;
                selectedList.Add(trade);
            }
            ViewModel.Delete(selectedList);
        }

        private void BtnAppend_Click(object sender, EventArgs e)
        {
            AppendTradeAccountUC uc = new AppendTradeAccountUC();
            uc.Init(ViewModel.isStockMode ? EShowTradeAccountMode.Stock : EShowTradeAccountMode.Future);
            // The check model is read before the dialog opens and inspected only after OK; any
            // other result leaves the view model untouched.
            var model = uc.AccountCheckModel;
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("选择交易账户设置基准权益", uc.Size, true, null)) != DialogResult.OK)
            {
                return;
            }
            List<NativeTradeAccountID> selectedList = new List<NativeTradeAccountID>();
            // Only ticked items are kept, e.g. three listed accounts with two ticked give a list
            // of two IDs.
            foreach (var item in model.CheckItems)
            {
                if (!item.IsSelected)
                    continue;
                selectedList.Add(item.TradeAccountID);
            }
            ViewModel.Apprend(selectedList);
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
                return;
            ViewModel.SaveCmdExecute();
        }

        private void BtnExport_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
                return;
            ImportExportData(ExportType.Export);
        }

        private void BtnImport_Click(object sender, EventArgs e)
        {
            if (ViewModel == null)
                return;
            ImportExportData(ExportType.Import);
        }

        private void InitGridControl()
        {
            DevWfHelper.InitGridControl(dgBenchmarkInterest, false, "", "", false, true, null, null);
            gvBenchmarkInterest.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            // The view is made editable here, but the account column stays read-only through its
            // designer options, so only the benchmark value can be typed in.
            gvBenchmarkInterest.OptionsBehavior.ReadOnly = false;
            gvBenchmarkInterest.OptionsBehavior.Editable = true;
            gcBenchmarkInterest.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        }

        private void ImportExportData(ExportType exportType)
        {
            // One file name and filter serve both directions; exportType tells the helper which
            // kind of dialog to show.
            string fullName = ClientHelper.GetFileDialogFileName(
                "账户基准权益设置", "csv", "*.csv|*.csv|所有(*.*)|*.*", exportType);
            // An empty name, such as from a cancelled dialog, skips both import and export.
            if (!string.IsNullOrEmpty(fullName))
            {
                switch (exportType)
                {
                    case ExportType.Import:
                        ViewModel.ImportCsv(fullName);
                        break;
                    case ExportType.Export:
                        ViewModel.ExportCsv(fullName);
                        break;
                }
            }
        }

        private void ViewModel_ClosingRequest(object sender, DialogEventArgs e)
        {
            // DialogResult is a nullable bool, so only true maps to OK; false and null both close
            // with Cancel.
            ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);
        }
    }
}
