/*
 * Hosts an editable grid of product-type benchmark prices and passes every user action to a
 * BenchmarkPriceViewModel that it creates with itself as the view. The grid is bound once to the
 * view model's CodeTypeBenchmarkPriceList. Toolbar buttons call view model commands directly, and
 * edits or the in-row "<<" button act on the focused row. Import and export first ask for a CSV
 * path and then hand it to the view model. GetSelectedItems gives the selected grid rows back as
 * CodeTypeBenchmarkPrice items.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Entities;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Smart.ViewModels;

namespace BriviVik.Modules.Smart.Views.Common
{
    public partial class BenchmarkPrice : BaseUserControl, IBenchmarkPrice
    {
        public BenchmarkPrice()
        {
            // The order matters here: the designer controls must exist before InitData binds the
            // grid and attaches handlers. The view model must also exist before InitData reads its
            // list and its ClosingRequest event.
            this.InitializeComponent();
            this.ViewModel = new BenchmarkPriceViewModel(this);
            this.InitData();
            ControlAppearance.ControlAutoSize(this, false, false, true, true);
        }

        #region
        private BenchmarkPriceViewModel viewModel;

        /// <summary>
        /// The setter stores the typed reference and also assigns it to the base class, so both
        /// point to the same instance. The click handlers check this property for null.
        /// </summary>
        public BenchmarkPriceViewModel ViewModel
        {
            get
            {
                return this.viewModel;
            }
            set
            {
                this.viewModel = value;
                base.ViewModel = value;
            }
        }
        #endregion

        #region
        private void InitData()
        {
            // The closing event is subscribed first, then the grid is bound, and the control
            // events are wired last.
            this.ViewModel.ClosingRequest += this.ViewModel_ClosingRequest;
            this.InitGridControl();
            this.BindingData();
        }

        private void BindingData()
        {
            this.btnSyncAllBpPrice.Click += btnSyncAllBpPrice_Click;
            this.btnAdd.Click += btnAdd_Click;
            this.btnDel.Click += btnDel_Click;
            this.btnSave.Click += btnSave_Click;
            this.btnImport.Click += btnImport_Click;
            this.btnExport.Click += btnExport_Click;
            repositoryItemButtonEdit1.Click += repositoryItemButtonEdit1_Click;
            gvBenchmarkPrice.CellValueChanged += gvBenchmarkPrice_CellValueChanged;
            gvBenchmarkPrice.CustomColumnDisplayText += gvBenchmarkPrice_CustomColumnDisplayText;
        }

        /// <summary>
        /// After the base cleanup, DevWfHelper clears the event handlers attached to the grid
        /// control.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            //取消事件订阅
            DevWfHelper.ClearEventHandle(this.dgBenchmarkPrice);
        }

        private void InitGridControl()
        {
            DevWfHelper.InitGridControl(this.dgBenchmarkPrice);
            this.gvBenchmarkPrice.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;

            // 只读属性
            this.gvBenchmarkPrice.OptionsBehavior.ReadOnly = false; //设置为可编辑
            this.gvBenchmarkPrice.OptionsBehavior.Editable = true;//设置为可编辑
            // The list is assigned once, so if the view model later replaces the list object, the
            // grid keeps showing the old one.
            this.dgBenchmarkPrice.DataSource = this.ViewModel.CodeTypeBenchmarkPriceList;
        }

        /// <summary>
        /// A DialogResult of true closes with OK, and false or null closes with Cancel.
        /// </summary>
        private void ViewModel_ClosingRequest(object sender, DialogEventArgs e)
        {
            ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);
        }

        /// <summary>
        /// Returns the item in the focused row, or null when the focused handle is negative or the
        /// grid has no rows. For example, with handle -1 the result is null.
        /// </summary>
        private CodeTypeBenchmarkPrice GetcodeTypePriceser()
        {
            CodeTypeBenchmarkPrice ser = null;
            GridView gview = this.dgBenchmarkPrice.MainView as GridView;

            int focusedRowHandle = gview.FocusedRowHandle;

            if (focusedRowHandle >= 0 && dgBenchmarkPrice.MainView.RowCount > 0)
            {
                ser = gview.GetRow(focusedRowHandle) as CodeTypeBenchmarkPrice;
            }

            return ser;
        }

        private void gvBenchmarkPrice_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (this.ViewModel == null) { return; }

            // Only the exchange column gets custom text: its raw value is shown as the exchange
            // place name. All other columns keep their default text.
            if (e.Column == gcExch)
            {
                e.DisplayText = CommonHelper.GetExchangePlaceName((NativeExchange)e.Value);
            }
        }
        #endregion

        private void btnSyncAllBpPrice_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null) { return; }
            this.ViewModel.SyncAllBenchmarkPriceCmdExecute();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddCodeTypeUC ctlg = new AddCodeTypeUC();
            FormOptions op = new FormOptions("添加合约品种")
            {
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                FormSize = ctlg.Size,
            };

            // Rows are added only when the dialog returns OK and the dialog's view model has a
            // checked list. Cancel changes nothing.
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ctlg, op) == DialogResult.OK)
            {
                if (ctlg.ViewModel == null || ctlg.ViewModel.CheckedCodeTypeList == null) { return; }
                this.ViewModel.BatchAddCodeTypeBenchmarkPrice(ctlg.ViewModel.CheckedCodeTypeList);
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null) { return; }

            this.ViewModel.DelCodeTypeBenchmarkPriceCmdExecute();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null) { return; }
            this.ViewModel.SaveCmdExecute();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null) { return; }
            this.ImportExportData(ExportType.Export);
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            if (this.ViewModel == null) { return; }
            this.ImportExportData(ExportType.Import);
        }

        /// <summary>
        /// This handles the "&lt;&lt;" button in each row. It works on the focused row, not on a
        /// row taken from the event, so clicking the button must first focus that row.
        /// </summary>
        private void repositoryItemButtonEdit1_Click(object sender, EventArgs e)
        {
            // 同步商品基准价
            var ser = GetcodeTypePriceser();

            if (ser == null) { return; }

            this.ViewModel.SyncBenchmarkPriceCmd.Execute(ser);
        }

        /// <summary>
        /// This fires after any cell edit, but the designer blocks editing on every data column
        /// except BenchmarkPrice and Difference. It uses the focused row, not the row handle in the
        /// event arguments.
        /// </summary>
        private void gvBenchmarkPrice_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            //修改品种基准价 实时更新
            var ser = GetcodeTypePriceser();

            if (ser == null) { return; }

            this.ViewModel.BenchmarkPriceChangedCmd.Execute(ser);
        }


        /// <summary>
        /// 获取选择项
        /// </summary>
        /// <returns></returns>
        public IList<CodeTypeBenchmarkPrice> GetSelectedItems()
        {
            IList<CodeTypeBenchmarkPrice> resultMapping = new List<CodeTypeBenchmarkPrice>();
            // Each selected row handle is looked up, and handles that do not map to a
            // CodeTypeBenchmarkPrice are skipped. With nothing selected, the result is an empty
            // list, never null.
            foreach (var rowIndex in this.gvBenchmarkPrice.GetSelectedRows())
            {
                CodeTypeBenchmarkPrice ser = this.gvBenchmarkPrice.GetRow(rowIndex) as CodeTypeBenchmarkPrice;

                if (ser != null)
                {
                    resultMapping.Add(ser);
                }
            }

            return resultMapping;
        }

        /// <summary>
        /// 导入导出
        /// </summary>
        /// <param name="exportType"></param>
        private void ImportExportData(ExportType exportType)
        {
            // An empty or null path means no file was chosen, and nothing is imported or exported.
            // The ExportType is passed to the dialog helper as well as being used in the switch.
            string filePath = ClientHelper.GetFileDialogFileName("品种基准价格设置", "csv", "*.csv|*.csv|所有(*.*)|*.*", exportType);
            if (!string.IsNullOrEmpty(filePath))
            {
                switch (exportType)
                {
                    case ExportType.Import:
                        this.ViewModel.ImportCsv(filePath);
                        break;
                    case ExportType.Export:
                        this.ViewModel.ExportCsv(filePath);
                        break;
                }
            }
        }

        /// <summary>
        /// 将指定滚动到对应的数据行上
        /// </summary>
        /// <param name="data"></param>
        public void ScrollGridToDataRow(object data)
        {
            //do nothing.
        }
    }
}
