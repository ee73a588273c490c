/*
 * Shows two checkbox grids on the left, one of 板块 (quote types) and one of goods, next to a
 * bottom-tabbed area holding a records grid and a K-line chart page that is built on first visit.
 * Choosing quote types passes them to the ViewModel, then reselects the earlier goods by nCodeID
 * in the new goods list, or the first row, and sends that goods choice on. m_isQuoteSelecting
 * mutes the goods handler while that list is reselected, so the ViewModel receives one goods
 * update. All wiring is done once in OnLoad.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using BriviVik.Modules.Common;

namespace BriviVik.Modules.KChart.Views
{
    public partial class PickResultDetailUC : UserControl
    {
        /// <summary>
        /// Set on the first OnLoad; later calls return early so handlers are not subscribed twice
        /// and record columns are not added again.
        /// </summary>
        bool bLoaded = false;

        /// <summary>
        /// True only while GvQuotesTypes_SelectionChanged rewrites the goods selection;
        /// GvGoods_SelectionChanged ignores events during that time.
        /// </summary>
        private bool m_isQuoteSelecting;

        public PickResultDetailViewModel ViewModel { get; private set; } = new PickResultDetailViewModel();

        public PickResultDetailUC()
        {
            this.InitializeComponent();
            this.ControlAutoSize(false, false, true, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (bLoaded)
                return;
            bLoaded = true;

            InitGridView(gvQuotesTypes);
            gcQuotesTypes.DataSource = ViewModel.QuotesTypeItems;
            gcQuotesTypes.MouseDoubleClick += GridControl_MouseDoubleClick;
            // Cleared before the handler is attached, so this reset raises no ViewModel update.
            gvQuotesTypes.ClearSelection();
            gvQuotesTypes.SelectionChanged += GvQuotesTypes_SelectionChanged;
            InitGridView(gvGoods);
            gcGoods.DataSource = ViewModel.GoodsItems;
            gcGoods.MouseDoubleClick += GridControl_MouseDoubleClick;
            gvGoods.ClearSelection();
            gvGoods.SelectionChanged += GvGoods_SelectionChanged;

            // Selecting row 0 raises GvQuotesTypes_SelectionChanged, which fills and selects
            // goods; with no quote types nothing is selected.
            if (ViewModel.QuotesTypeItems.Count > 0)
            {
                gvQuotesTypes.SelectRow(0);
            }

            DevWfHelper.InitGridControl(this.gcRecords);
            this.gvRecords.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.gvRecords.OptionsSelection.MultiSelect = false;
            this.gvRecords.OptionsView.ShowFooter = false;
            this.gvRecords.OptionsBehavior.AutoPopulateColumns = false;
            this.gvRecords.OptionsCustomization.AllowColumnMoving = false;
            this.gvRecords.OptionsCustomization.AllowFilter = false;
            this.gvRecords.OptionsCustomization.AllowGroup = false;
            this.gvRecords.OptionsView.ShowIndicator = true;
            this.gvRecords.CustomDrawRowIndicator += GvDatas_CustomDrawRowIndicator;
            this.gvRecords.RowCountChanged += GvDatas_RowCountChanged;
            // AutoPopulateColumns is off, so only the ViewModel's columns appear; each item is
            // cast to GridColumn before it is added.
            foreach (var item in ViewModel.Columns)
            {
                var col = item as GridColumn;
                gvRecords.Columns.Add(col);
            }
            gcRecords.DataSource = ViewModel.DataItems;

            xtraTabControl1.SelectedPageChanged += XtraTabControl1_SelectedPageChanged;
        }

        private void XtraTabControl1_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // The assignment both records whether the K-line page is current and tests it; the
            // chart is built only then, while LoadCurrentPage runs for either page.
            if (ViewModel.IsCurrentKChartPage = (xtraTabControl1.SelectedTabPage == pageKChart))
            {
                loadKChartUserControl();
            }
            ViewModel.LoadCurrentPage();
        }

        private void GvGoods_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (!m_isQuoteSelecting)
            {
                // Row handles are mapped to their GoodsItem and only the CodeID values are passed
                // on.
                ViewModel.SetSelectGoods(
                    gvGoods.GetSelectedRows()
                        .Select(c => (gvGoods.GetRow(c) as GoodsItem).CodeID)
                        .ToList());
            }
        }
        private void GvQuotesTypes_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            m_isQuoteSelecting = true;
            // Read before SetSelectQuotes so the earlier choice can be matched against GoodsItems
            // as it stands after that call.
            var oldSelectGoods = ViewModel.SelectedGoods;
            ViewModel.SetSelectQuotes(
                gvQuotesTypes.GetSelectedRows()
                    .Select(c => gvQuotesTypes.GetRow(c) as QuotesType)
                    .ToList());
            var newSelGoodsIndexs = new System.Collections.Generic.List<int>();
            if (oldSelectGoods != null)
            {
                foreach (var goods in oldSelectGoods)
                {
                    // The found list index is used as a row handle, which holds because sorting
                    // and filtering are off for this grid. Goods are matched by nCodeID, not by
                    // reference.
                    var index = ViewModel.GoodsItems.FindIndex(c => c.CodeID.nCodeID == goods.nCodeID);
                    if (index >= 0)
                        newSelGoodsIndexs.Add(index);
                }
            }
            // Example: goods A and B were selected and neither is in the new list, so row 0 is
            // selected; if the new list is empty, nothing is selected.
            if (newSelGoodsIndexs.Count == 0 && ViewModel.GoodsItems.Count > 0)
            {
                newSelGoodsIndexs.Add(0);
            }

            // Batching keeps the clear and reselect from raising a SelectionChanged event per row.
            gvGoods.BeginSelection();
            gvGoods.ClearSelection();
            newSelGoodsIndexs.ForEach(x =>
            {
                gvGoods.SelectRow(x);
            });
            gvGoods.EndSelection();
            m_isQuoteSelecting = false;
            // Called directly once the flag is cleared, so the ViewModel gets the final goods
            // selection in a single call.
            GvGoods_SelectionChanged(sender, e);
        }

        #region 表格整理

        void GvDatas_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            if (e.Info.IsRowIndicator)
            {
                // Negative handles are not data rows; data rows get 1-based numbers.
                if (e.RowHandle >= 0)
                    e.Info.DisplayText = (e.RowHandle + 1).ToString();
            }
        }

        void GvDatas_RowCountChanged(object sender, EventArgs e)
        {
            var view = (GridView)sender;
            // Digit count of the row count, e.g. 1234 rows gives 4, so width is max(50, 26+40) =
            // 66; 99 rows gives 2, so 46 is raised to 50.
            var cnt = view.RowCount.ToString().Length;
            view.IndicatorWidth = Math.Max(50, 26 + cnt * 10);
        }

        void GridControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            // Double-clicking a data row narrows a multi-selection to the focused row only.
            var gridView = (sender as DevExpress.XtraGrid.GridControl).MainView as DevExpress.XtraGrid.Views.Grid.GridView;
            if (gridView.IsEditing || gridView.FocusedRowHandle < 0)
                return;
            var hitInfo = gridView.CalcHitInfo(e.Location);
            if (hitInfo.HitTest == GridHitTest.Row ||
                hitInfo.HitTest == GridHitTest.RowCell)
            {
                var rows = gridView.GetSelectedRows();
                // Already the only selected row, so nothing changes and no SelectionChanged event
                // is raised.
                if (rows.Length == 1 && rows[0] == gridView.FocusedRowHandle)
                {
                    return;
                }
                gridView.BeginSelection();
                gridView.ClearSelection();
                gridView.SelectRow(gridView.FocusedRowHandle);
                gridView.EndSelection();
            }
        }

        private void InitGridView(GridView gv)
        {

            gv.OptionsBehavior.KeepFocusedRowOnUpdate = true;
            gv.OptionsBehavior.ImmediateUpdateRowPosition = false;
            gv.OptionsSelection.EnableAppearanceHideSelection = false;
            gv.OptionsSelection.EnableAppearanceFocusedCell = false;
            gv.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gv.OptionsSelection.MultiSelectMode =
                   DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.RowSelect;
            gv.OptionsView.ShowFooter = false;
            gv.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.False;
            gv.OptionsView.ColumnAutoWidth = true;
            gv.OptionsView.ShowColumnHeaders = true;
            gv.OptionsBehavior.Editable = false;
            gv.OptionsBehavior.ReadOnly = true;
            gv.Appearance.FocusedRow.BackColor = Color.LightBlue;
            gv.OptionsDetail.EnableMasterViewMode = false;
            gv.OptionsView.ShowIndicator = false;
            gv.OptionsSelection.MultiSelect = true;
            // Replaces the RowSelect mode set above, so rows are chosen by a 36-pixel checkbox
            // column with a select-all box in the header.
            gv.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            gv.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DefaultBoolean.True;
            gv.OptionsSelection.CheckBoxSelectorColumnWidth = 36;

            // Sorting is disabled only for columns present when this runs; it keeps row handles
            // equal to list indexes for the goods grid.
            foreach (var c in gv.Columns)
            {
                ((GridColumn)c).OptionsColumn.AllowSort = DefaultBoolean.False;
            }
        }

        #endregion

        public void loadKChartUserControl()
        {
            // A non-null KChartModel means the chart already exists, so it is built at most once.
            if (ViewModel.KChartModel != null)
                return;

            var parentForm = this.FindForm();
            // The form caption is saved here and written back at the end, so the host window keeps
            // its title after the chart is set up.
            var title = parentForm.Text;

            var viewModel = new KChartGraphUserControlModel(ServiceLocator.Current.GetInstance<IGoodsSettingService>());
            // The model stays stopped while it is configured, and starts only after the chart is
            // marked inited.
            viewModel.StartOrStop(false);
            viewModel.T1TermChecked = viewModel.W1TermChecked = true;
            viewModel.TradeQuoteType = eTradeQuoteType.Second;

            var kChartSecondControl = new KChartGraphUserControl()
            {
                FromPage = false,
            };
            kChartSecondControl.SetViewModel(viewModel);
            viewModel.RegUIAction(new KChartFormAction(kChartSecondControl));
            viewModel.RegInstance();
            var superchart = new Chart.SuperChart(kChartSecondControl);
            superchart.ModuleItemInfo.IsCloseNotSave = true;
            superchart.Tag = superchart.ModuleItemInfo;

            // Stored before starting, which also makes later calls to this method return early.
            ViewModel.KChartModel = viewModel;

            superchart.KLineChartInstance.ViewModel.IsInited = true;
            viewModel.StartOrStop(true);

            // Added to the K-line tab page and docked to fill it.
            pageKChart.Controls.Add(superchart);
            superchart.Dock = DockStyle.Fill;

            parentForm.Text = title;

        }




    }
}
