/*
 * Shows a grid of pending orders, each row carrying an account id, so the user can review, tick
 * and adjust quantities before sending. The view model passed in supplies the row list, the footer
 * totals and the send command. The pane type hides columns and, for panes other than Normal and
 * SingleOrder, chooses which command the send button runs. The constructor stores the view model
 * and pane type, then InitInfo sets up the grid and attaches its event handlers; BindData runs on
 * the first load and binds the price panel only for a PositionPlaceOrderViewModel. The header
 * check state lives in isCheckedAll and is pushed to the view model on each toggle, and each
 * quantity edit is posted to its row and then triggers a summary recompute.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using BelriVia.Core.Common;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Smart;
using BriviVik.Modules.Smart.ViewModel;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// Confirmation grid for multi-account orders. It reads its rows, summaries and send commands
    /// from whichever view model it is given, with pane type choosing columns and send path.
    /// </summary>
    public class ConfirmPlaceOrder : BaseUserControl, IConfirmPlaceOrder
    {
        #region
        bool isLoaded = false;
        /// <summary>
        /// Scratch rectangle that is overwritten each time a TradeId cell is drawn; it holds the
        /// icon bounds of the last cell painted.
        /// </summary>
        private Rectangle buttonRect;
        /// <summary>
        /// Starts true, so the header check box is drawn ticked before any click. Each header click
        /// flips it and sends the new value to the view model.
        /// </summary>
        bool isCheckedAll = true;
        private PlaceOrderPane placeOrderPaneType;
        /// <summary>
        /// The constructor sets this before InitInfo. InitInfo reads it once to hide columns, while
        /// BtnSend_Click reads it on every click, so a later change affects only the send path.
        /// </summary>
        public PlaceOrderPane PlaceOrderPaneType { get => placeOrderPaneType; set => placeOrderPaneType = value; }
        #endregion
        /// <summary>
        /// Single source for every price-panel binding made in BindData; Cleanup disposes it.
        /// </summary>
        BindingSource bs = new BindingSource();
        /// <summary>
        /// popType defaults to Normal, which sends the order by view model type rather than by pane
        /// type.
        /// </summary>
        public ConfirmPlaceOrder(object viewModel,PlaceOrderPane popType = PlaceOrderPane.Normal)
        {
            // InitializeComponent must run first because InitInfo uses the controls it creates.
            // ViewModel must be set before InitInfo, because the grid data source and spin
            // increment are read from it.
            InitializeComponent();
            // The as cast leaves ViewModel null for any object that is not a ViewModelCore. Every
            // later type test then fails, so no rows, totals or send command are wired.
            ViewModel = viewModel as ViewModelCore;
            this.PlaceOrderPaneType = popType;
            InitInfo();               
            ControlAppearance.ControlAutoSize(this, false, false, true, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // OnLoad can run again when the control's handle is recreated. This guard keeps
            // BindData from adding the same DataBindings twice, which WinForms rejects with an
            // ArgumentException.
            if (isLoaded)
                return;
            isLoaded = true;
            BindData();
        }

        /// <summary>
        /// Passes false to the base cleanup, then disposes the BindingSource that the BindData
        /// panel bindings read from.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup(false);

            this.bs?.Dispose();
        }

        /// <summary>
        /// Runs once, from the constructor. It sizes the control, prepares the grid, hides columns
        /// by pane type, sets the quantity step and attaches the grid and button handlers. Because
        /// the handlers are attached here and not in OnLoad, each one is attached only once.
        /// </summary>
        private void InitInfo()
        {
            this.Width = TW;
            InitGridControl();
            // The trigger price column stays hidden for every pane except ConditionOrder.
            gcTriggerPrice.Visible = false;

            // The open/close column is hidden for the batch, stock algorithm, iceberg, auction,
            // percentage, VWAP and time-queue panes. Panes not named in these tests, such as
            // Normal, SingleOrder, Handicap and ConditionOrder, keep it visible.
            if (PlaceOrderPaneType == PlaceOrderPane.BatchStockOrder)
            {
                gcPsType.Visible = false;
            }
            else if(PlaceOrderPaneType == PlaceOrderPane.ConditionOrder)
            {
                Width = TW;
                gcTriggerPrice.Visible = true;
            }
            else if (PlaceOrderPaneType == PlaceOrderPane.StockAdjustOrder
                || PlaceOrderPaneType == PlaceOrderPane.StockFarAjustOrder
                || PlaceOrderPaneType == PlaceOrderPane.StockIntelligentTWAPOrder
                || PlaceOrderPaneType == PlaceOrderPane.IcebergOrder
                || PlaceOrderPaneType == PlaceOrderPane.AuctionOrder
                )
            {
                gcPsType.Visible = false;
            }
            else if (PlaceOrderPaneType == PlaceOrderPane.StockForwardingOrder
                    || PlaceOrderPaneType == PlaceOrderPane.StockTWAPOrder
                    || PlaceOrderPaneType == PlaceOrderPane.StockVWAPOrder
                    || PlaceOrderPaneType == PlaceOrderPane.StockStealthOrder
                    || PlaceOrderPaneType == PlaceOrderPane.PercentageOrder
                    || PlaceOrderPaneType == PlaceOrderPane.VwapOrder
                    || PlaceOrderPaneType == PlaceOrderPane.TimeQueueOrder
                    || PlaceOrderPaneType == PlaceOrderPane.BatchStockOrder
                )
            {
                gcPsType.Visible = false;
            }

            // Any other view model type leaves the spin editor at the increment set by the
            // designer.
            if (ViewModel is StockOrderViewModel)
            {
                var stockOrderViewModel = ViewModel as StockOrderViewModel;
                // For stock view models, the quantity spin buttons step by the order screen's own
                // increment.
                repositoryItemSpinEdit1.Increment = stockOrderViewModel.SelectedPlaceOrderNumIncrement;
            }

            // btnJysz is not wired here, because InitializeComponent already connects it to
            // BtnSetting_Click.
            this.btnSend.Click += BtnSend_Click;
            gvConfirmPlaceOrder.CustomDrawCell += GvConfirmPlaceOrder_CustomDrawCell;
            gvConfirmPlaceOrder.RowCellStyle += GvConfirmPlaceOrder_RowCellStyle;
            gvConfirmPlaceOrder.Click += GvConfirmPlaceOrder_Click;
            gvConfirmPlaceOrder.CustomSummaryCalculate += GvConfirmPlaceOrder_CustomSummaryCalculate;
            gvConfirmPlaceOrder.CustomColumnDisplayText += GvConfirmPlaceOrder_CustomColumnDisplayText;
            gvConfirmPlaceOrder.CustomDrawColumnHeader += GvConfirmPlaceOrder_CustomDrawColumnHeader;
            // This fires for each spin step or typed change, so the summaries are recomputed after
            // every single change, not only when editing ends.
            repositoryItemSpinEdit1.ValueChanged += RepositoryItemSpinEdit1_ValueChanged;
        }

        /// <summary>
        /// Runs once, on the first load. It decides whether the stop-confirmation box shows and,
        /// for a PositionPlaceOrderViewModel only, binds the price panel. For every other view
        /// model the panel keeps the designer's Visible = false.
        /// </summary>
        private void BindData()
        {
            // Only the composition view model hides the box. Every other view model shows it
            // unchecked, so each new confirmation starts with confirmations still turned on.
            if (this.ViewModel is CompositionOrderViewModel)
            {
                this.ckbStopConfirm.Visible = false;
            }
            else
            {
                this.ckbStopConfirm.Visible = true;
                this.ckbStopConfirm.Checked = false;
            }
            if (this.ViewModel is PositionPlaceOrderViewModel modelX)
            {
                // Lets the view model ask the grid to re-read its rows after it changes the order
                // list.
                modelX.RefreshdOrderList = RefreshdOrderList;
                // All panel bindings share this one BindingSource. OnPropertyChanged pushes edits
                // to the view model as they happen, rather than on validation.
                bs.DataSource = ViewModel;
                // The panel is hidden by the designer and is made visible only in this branch.
                panelPrice.Visible = true;
                // This binding is added before the SelectedValue binding so the item list is
                // already in place when the selected price type is pushed into the combo box.
                comboBoxPriceType.DataBindings.Add("DataSource", this.bs, nameof(modelX.PoPriceTypes), false, DataSourceUpdateMode.OnPropertyChanged);
                // The property is named by a string literal, not nameof, so renaming
                // SelectedPlaceOrderPriceType will not be caught at compile time.
                comboBoxPriceType.DataBindings.Add("SelectedValue", this.bs, "SelectedPlaceOrderPriceType", false, DataSourceUpdateMode.OnPropertyChanged);
                labelPY.DataBindings.Add("Visible", this.bs, nameof(modelX.PoPyVisible), false, DataSourceUpdateMode.OnPropertyChanged);
                numericUpDownPrice.DataBindings.Add("DecimalPlaces", this.bs, nameof(modelX.DecDigits), false, DataSourceUpdateMode.OnPropertyChanged);
                numericUpDownPrice.DataBindings.Add("Increment", this.bs, nameof(modelX.PriceTick), false, DataSourceUpdateMode.OnPropertyChanged);
                // The designer gives this box a very wide Minimum and Maximum so that a bound
                // price does not fall outside the range. NumericUpDown throws when Value is set
                // outside its range.
                numericUpDownPrice.DataBindings.Add("Value", this.bs, nameof(modelX.PoEntityPrice), false, DataSourceUpdateMode.OnPropertyChanged);
                numericUpDownPrice.DataBindings.Add("Visible", this.bs, nameof(modelX.PoPriceVisible), false, DataSourceUpdateMode.OnPropertyChanged);
                // The price box and the offset box are both enabled by the same PriceOffsetEnable
                // flag.
                numericUpDownPrice.DataBindings.Add("Enabled", this.bs, nameof(modelX.PriceOffsetEnable), false, DataSourceUpdateMode.OnPropertyChanged);
                // txtDisable sits at the same location as numericUpDownPrice. Which of the two
                // shows depends on PoPriceHidden and PoPriceVisible.
                txtDisable.DataBindings.Add("Visible", this.bs, nameof(modelX.PoPriceHidden), false, DataSourceUpdateMode.OnPropertyChanged);
                // The offset box allows -100 to 100 ticks: the designer sets Minimum to -100 and
                // Maximum keeps its default. NormOffset has to stay in that range for the binding
                // to set Value.
                numericUpDownPY.DataBindings.Add("Value", this.bs, nameof(modelX.NormOffset), false, DataSourceUpdateMode.OnPropertyChanged);
                numericUpDownPY.DataBindings.Add("Enabled", this.bs, nameof(modelX.PriceOffsetEnable), false, DataSourceUpdateMode.OnPropertyChanged);
                labelT.DataBindings.Add("Visible", this.bs, nameof(modelX.PoPyVisible), false, DataSourceUpdateMode.OnPropertyChanged);
                checkBoxTradeRule.DataBindings.Add("Checked", this.bs, nameof(modelX.EnableTradeRule), false, DataSourceUpdateMode.OnPropertyChanged);
                checkBoxTemplate.DataBindings.Add("Checked", this.bs, nameof(modelX.EnableTemplate), false, DataSourceUpdateMode.OnPropertyChanged);
            }
        }
        /// <summary>
        /// Re-reads the list object that InitGridControl set as DataSource. It does not assign
        /// DataSource again, so the view model must change that same list in place for the grid to
        /// show the change.
        /// </summary>
        private void RefreshdOrderList()
        {
            gvConfirmPlaceOrder.RefreshData();
        }
        private void RepositoryItemSpinEdit1_ValueChanged(object sender, EventArgs e)
        {
            // Commits the spin editor's value into the row before the summaries are recomputed.
            // Without it, UpdateConfirmPoSummaries would still see the old quantity.
            gvConfirmPlaceOrder.PostEditor();
            // Only BasePlaceOrderCommon view models recompute here. For any other view model the
            // edit is still posted to the row, but the footer is not refreshed by this handler.
            if (this.ViewModel is BasePlaceOrderCommon vmCommon)
            {
                vmCommon.UpdateConfirmPoSummaries();
            }
        }

        /// <summary>
        /// Custom-paints only the account and price cells, and every other cell keeps the grid's
        /// default drawing. Both branches draw text 3 pixels below the cell top so the two columns
        /// line up.
        /// </summary>
        private void GvConfirmPlaceOrder_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            if (e.Column != gcTradeId && e.Column != gcShowPlacePrice)
                return;

            // Takes the object behind the row handle and reads its Direct, PsType, TradeId,
            // ShowPlacePrice and Offset below.
            PlaceOrderEntity row = gvConfirmPlaceOrder.GetRow(e.RowHandle) as PlaceOrderEntity;

            if (e.Column == gcTradeId)
            {
                Image image = ConventImage(row.Direct, row.PsType);
                // The direction icon is 13x19 logical pixels scaled by DPI. For example, at a
                // scale of 1.5 it becomes 19x28 after truncation. The account text starts 18
                // pixels to the right of the icon.
                buttonRect = e.Bounds;
                buttonRect.X = buttonRect.X;
                buttonRect.Y = buttonRect.Y + 3;
                buttonRect.Width = (int)(13 * Win32Helper.ScaleX);
                buttonRect.Height = (int)(19 * Win32Helper.ScaleY);
                e.Graphics.DrawImage(image, buttonRect);
                e.Graphics.DrawString(row.TradeId, Font, System.Drawing.Brushes.Black,
                        new RectangleF(e.Bounds.X + 18, e.Bounds.Y + 3, e.Bounds.Width - 18, e.Bounds.Height));
                // Handled stops the grid from drawing its default text over the custom drawing.
                e.Handled = true;
            }
            else if (e.Column == gcShowPlacePrice)
            {
                // The price text is the row's ShowPlacePrice string drawn as it is, with no
                // formatting applied here.
                e.Graphics.DrawString(row.ShowPlacePrice, Font, System.Drawing.Brushes.Black,
                                      new RectangleF(e.Bounds.X, e.Bounds.Y + 3, e.Bounds.Width, e.Bounds.Height));
                // The tick offset is drawn in the same cell, 36 scaled pixels right of the price.
                // For example, offset 2 shows "有利2跳" and offset -3 shows "不利3跳".
                if (row.Offset != 0)
                {
                    string origin = ConverPriceString(row.Direct, row.Offset);
                    e.Graphics.DrawString(origin, Font, System.Drawing.Brushes.Black,
                                      new RectangleF(e.Bounds.X + 36 * Win32Helper.ScaleX, e.Bounds.Y + 3, e.Bounds.Width - 36 * Win32Helper.ScaleX, e.Bounds.Height - 3));
                }
                e.Handled = true;
            }
        }
        /// <summary>
        /// The sign of offset picks the word, and Math.Abs removes the sign from the count.
        /// Math.Abs throws OverflowException for int.MinValue.
        /// </summary>
        string ConverPriceString(torsafen.FutureBiz.Direct direct, int offset)
        {
            if (offset == 0)
                return string.Empty;
            string desc = offset > 0 ? "有利" : "不利";
            return desc + Math.Abs(offset) + "跳";
        }

        /// <summary>
        /// Picks the icon from direction and open/close: buy and open gives BuyL, buy and close
        /// gives BuyS, sell and open gives SellS, sell and close gives SellL.
        /// </summary>
        private Image ConventImage(torsafen.FutureBiz.Direct direct, torsafen.FutureBiz.PositionType positionType)
        {
            Image image = null;
            if (direct.IsBuy())
            {
                if (positionType.IsOpen())
                {
                    image = Resources.BuyL;
                }
                else
                {
                    image = Resources.BuyS;
                }
                return image;
            }
            // Any direction for which IsBuy is false reaches this point and is given a sell icon.
            if (positionType.IsOpen())
            {
                image = Resources.SellS;
            }
            else
            {
                image = Resources.SellL;
            }
            return image;
        }
        /// <summary>
        /// Colors only the Direct and PsType cells, using DataToColor on the cell's enum value. All
        /// other cells keep the grid's default appearance.
        /// </summary>
        private void GvConfirmPlaceOrder_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Unboxing a null CellValue to an enum would throw, so null cells keep the default
            // style.
            if (e.CellValue == null)
                return;
            if (e.Column == gcDirect)
            {
                // The unboxing cast needs the Direct field to hold exactly a
                // torsafen.FutureBiz.Direct. A value of any other boxed type throws
                // InvalidCastException.
                e.Appearance.ForeColor = ((torsafen.FutureBiz.Direct)e.CellValue).DataToColor(true);
            }
            else if (e.Column == gcPsType)
            {
                e.Appearance.ForeColor = ((torsafen.FutureBiz.PositionType)e.CellValue).DataToColor();
            }
        }
        /// <summary>
        /// Fires on any click in the grid. The helper is given the view, the check column's field
        /// name "IsChecked" and the current state, and it decides whether the click hit the header
        /// check box.
        /// </summary>
        private void GvConfirmPlaceOrder_Click(object sender, EventArgs e)
        {
            var vmCommon = this.ViewModel as BasePlaceOrderCommon;
            // The flag flips only when the helper reports a click on the header check box. The new
            // state is passed to the view model so it can tick or untick every row.
            if (DevWfHelper.ClickGridCheckBox(sender as GridView, gcCheckAll.FieldName, isCheckedAll))
            {
                this.isCheckedAll = !isCheckedAll;
                // For a view model that is not a BasePlaceOrderCommon, the header state still
                // flips, but no row is changed.
                if (vmCommon != null)
                    vmCommon.CheckAllConfirmTradeAccountCmd.Execute(isCheckedAll);
            }
        }
        /// <summary>
        /// Only the check-column header is drawn by hand; every other header keeps the default
        /// painting.
        /// </summary>
        private void GvConfirmPlaceOrder_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == gcCheckAll)
            {
                // The default header is painted first and the check box is drawn on top of it.
                // Handled stops the grid from painting over both.
                e.Painter.DrawObject(e.Info);
                // The header check box is drawn from isCheckedAll alone, not from the rows'
                // IsChecked values.
                DevWfHelper.DrawCheckBox(e, isCheckedAll);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Replaces the raw CodeId, Direct and PsType values with text from CommonHelper. Other
        /// columns show their default text. Both branches below use the same lookup against their
        /// own view model's RspPlaceOrderList.
        /// </summary>
        private void GvConfirmPlaceOrder_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            // The BasePlaceOrderCommon test comes first, so a view model that matches both types
            // takes this branch.
            if (ViewModel is BasePlaceOrderCommon)
            {
                var vm = ViewModel as BasePlaceOrderCommon;
                // ListSourceRowIndex indexes RspPlaceOrderList directly. That relies on the grid's
                // DataSource being this same list, as set in InitGridControl. Rows with no list
                // source row arrive with a negative index and are skipped.
                if (vm == null || vm.RspPlaceOrderList == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= vm.RspPlaceOrderList.Count)
                    return;

                var row = vm.RspPlaceOrderList[e.ListSourceRowIndex];
                if (e.Column == gcCodeId)
                {
                    e.DisplayText = CommonHelper.GetCodeIDSymbolName(row.CodeId);
                }
                else if (e.Column == gcDirect)
                {
                    e.DisplayText = CommonHelper.GetDirectText(row.Direct);
                }
                else if (e.Column == gcPsType)
                {
                    e.DisplayText = CommonHelper.GetPositionTypeText(row.PsType);
                }
            }
            else if (ViewModel is CompositionOrderViewModel)
            {
                var vm = ViewModel as CompositionOrderViewModel;
                if (vm == null || vm.RspPlaceOrderList == null || e.ListSourceRowIndex < 0 || e.ListSourceRowIndex >= vm.RspPlaceOrderList.Count)
                    return;

                var row = vm.RspPlaceOrderList[e.ListSourceRowIndex];
                if (e.Column == gcCodeId)
                {
                    e.DisplayText = CommonHelper.GetCodeIDSymbolName(row.CodeId);
                }
                else if (e.Column == gcDirect)
                {
                    e.DisplayText = CommonHelper.GetDirectText(row.Direct);
                }
                else if (e.Column == gcPsType)
                {
                    e.DisplayText = CommonHelper.GetPositionTypeText(row.PsType);
                }
            }
        }
        /// <summary>
        /// For Normal and SingleOrder the path is chosen by view model type, and for every other
        /// pane it is chosen by pane type. On each path, a checked stop-confirm box clears
        /// IsShowOrderDialog, and the send runs whether or not the box is checked.
        /// </summary>
        private void BtnSend_Click(object sender, EventArgs e)
        {
            // For Default and SingleOrder, the send path is picked by view model type and the
            // first matching type wins. A base type listed earlier would capture its subclasses.
            if (this.PlaceOrderPaneType == PlaceOrderPane.Normal || this.PlaceOrderPaneType == PlaceOrderPane.SingleOrder)
            {
                if (ViewModel is BatchOrderViewModel)
                {
                    var vm = ViewModel as BatchOrderViewModel;
                    // Turning off future confirmations is applied before the send command runs.
                    if (this.ckbStopConfirm.Checked)
                    {
                        vm.IsShowOrderDialog = false;
                    }
                    vm.SendPlaceOrderCmd.Execute(null);
                }
                else if (ViewModel is QuickOrderViewModel)
                {
                    var vm = ViewModel as QuickOrderViewModel;
                    if (this.ckbStopConfirm.Checked)
                    {
                        vm.IsShowOrderDialog = false;
                    }
                    vm.SendPlaceOrderCmd.Execute(null);
                }
                else if (ViewModel is PositionPlaceOrderViewModel)
                {
                    var vm = ViewModel as PositionPlaceOrderViewModel;
                    if (this.ckbStopConfirm.Checked)
                    {
                        vm.IsShowOrderDialog = false;
                    }
                    // This path calls a method on the view model directly instead of executing a
                    // command object.
                    vm.SendPlaceOrderCmdExecute();
                }
                else if (ViewModel is CompositionOrderViewModel)
                {
                    // No confirmation flag is set here, because BindData hides ckbStopConfirm for
                    // this view model.
                    var vm = ViewModel as CompositionOrderViewModel;
                    vm.SendPlaceOrderCmd.Execute(null);
                }
                else if (ViewModel is BaseFuturePlaceOrderViewModel)
                {
                    var vm = ViewModel as BaseFuturePlaceOrderViewModel;
                    if (this.ckbStopConfirm.Checked)
                    {
                        vm.IsShowOrderDialog = false;
                    }
                    vm.SendPlaceOrderCmd.Execute(null);
                }
            }
            else
            {
                // For the other panes, the send path is picked by pane type. The constructor must
                // receive the view model type used here, because `as` yields null for any other
                // type.
                if (this.PlaceOrderPaneType == PlaceOrderPane.BatchStockOrder)
                {
                    // BatchStockOrder needs a BatchStockOrderViewModel. A pane type that matches
                    // none of the tests in this block, such as ConditionOrder or IcebergOrder,
                    // sends nothing on click.
                    var vm = ViewModel as BatchStockOrderViewModel;
                    if (this.ckbStopConfirm.Checked)
                    {
                        vm.IsShowOrderDialog = false;
                    }
                    vm.SendPlaceOrderCmd.Execute(null);
                }
                else if (this.PlaceOrderPaneType == PlaceOrderPane.StockFarAjustOrder)
                {
                    // Only StockFarAjustOrder uses SendAdjustPlaceOrderCmd; StockAdjustOrder goes
                    // through SendStockOrderCmd in the next branch.
                    var vm = ViewModel as StockOrderViewModel;
                    if (this.ckbStopConfirm.Checked)
                    {
                        vm.IsShowOrderDialog = false;
                    }
                    vm.SendAdjustPlaceOrderCmd.Execute(null);
                }
                else if (this.PlaceOrderPaneType == PlaceOrderPane.StockAdjustOrder
                        || this.PlaceOrderPaneType == PlaceOrderPane.StockForwardingOrder
                        || this.PlaceOrderPaneType == PlaceOrderPane.StockTWAPOrder
                        || this.PlaceOrderPaneType == PlaceOrderPane.StockVWAPOrder
                        || this.PlaceOrderPaneType == PlaceOrderPane.StockStealthOrder
                        || this.PlaceOrderPaneType == PlaceOrderPane.StockIntelligentTWAPOrder)
                {
                    var vm = ViewModel as StockOrderViewModel;
                    if (this.ckbStopConfirm.Checked)
                    {
                        vm.IsShowOrderDialog = false;
                    }
                    vm.SendStockOrderCmd.Execute(null);
                }
                else if (this.PlaceOrderPaneType == PlaceOrderPane.Handicap 
                    || this.PlaceOrderPaneType == PlaceOrderPane.AuctionOrder)
                {
                    // Handicap and auction panes send only when the view model is a
                    // BaseHandicapOrderViewModel. Otherwise the click does nothing.
                    if (ViewModel is BaseHandicapOrderViewModel)
                    {
                        var vm = ViewModel as BaseHandicapOrderViewModel;
                        if (this.ckbStopConfirm.Checked)
                        {
                            vm.IsShowOrderDialog = false;
                        }
                        vm.SendHandicapPlaceOrderCmd.Execute(null);
                    }
                }
            }
        }

        /// <summary>
        /// The footer shows two custom items, TradeId with format "汇总:({0})" and Quantity with
        /// format "{0}". For example, if ConfirmPoeSummary.Quantity is 25, the Quantity footer
        /// reads 25 no matter what quantities the rows hold.
        /// </summary>
        private void GvConfirmPlaceOrder_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            // Totals are set once, in the Finalize stage. They are taken from the view model's
            // ConfirmPoeSummary instead of being aggregated from the rows.
            if (!e.IsTotalSummary || e.SummaryProcess != CustomSummaryProcess.Finalize)
                return;

            if (ViewModel is BasePlaceOrderCommon)
            {
                var vm = ViewModel as BasePlaceOrderCommon;
                var row = ViewModel == null ? null : vm.ConfirmPoeSummary;
                if (row == null)
                    return;
                // This cast holds because the designer defines only column summary items, on
                // TradeId and Quantity.
                string fieldName = ((GridColumnSummaryItem)e.Item).FieldName;
                // A summary item on any other field leaves TotalValue unset.
                switch (fieldName)
                {
                    case "TradeId":
                        e.TotalValue = row.TradeId;
                        break;
                    case "Quantity":
                        e.TotalValue = row.Quantity;
                        break;
                }
            }
            else if (ViewModel is CompositionOrderViewModel)
            {
                var vm = ViewModel as CompositionOrderViewModel;
                var row = ViewModel == null ? null : vm.ConfirmPoeSummary;
                if (row == null)
                    return;
                string fieldName = ((GridColumnSummaryItem)e.Item).FieldName;
                switch (fieldName)
                {
                    case "TradeId":
                        e.TotalValue = row.TradeId;
                        break;
                    case "Quantity":
                        e.TotalValue = row.Quantity;
                        break;
                }
            }
        }
        /// <summary>
        /// Called from InitInfo, so it runs once in the constructor after ViewModel has been
        /// assigned.
        /// </summary>
        private void InitGridControl()
        {
            DevWfHelper.InitGridControl(dgConfirmPlaceOrder, false, "", "", false, true, this.barManager1);
            gvConfirmPlaceOrder.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // Turning editing on for the whole view leaves only Quantity and the check column
            // editable, because the designer sets AllowEdit to false on every other column.
            gvConfirmPlaceOrder.OptionsBehavior.ReadOnly = false;
            gvConfirmPlaceOrder.OptionsBehavior.Editable = true;
            gvConfirmPlaceOrder.OptionsView.ShowFooter = true;

            // The grid's DataSource is the view model's own list object, not a copy. A view model
            // of any other type leaves the grid without a data source, so it shows no rows.
            if (ViewModel is BasePlaceOrderCommon)
            {
                var vm = ViewModel as BasePlaceOrderCommon;
                dgConfirmPlaceOrder.DataSource = vm.RspPlaceOrderList;
            }
            else if (ViewModel is CompositionOrderViewModel)
            {
                var vm = ViewModel as CompositionOrderViewModel;
                dgConfirmPlaceOrder.DataSource = vm.RspPlaceOrderList;
            }
        }
        /// <summary>
        /// Re-runs CustomSummaryCalculate so the footer shows the current ConfirmPoeSummary after
        /// the view model changes it.
        /// </summary>
        public void UpdateDgTotalSummary()
        {
            this.gvConfirmPlaceOrder.UpdateTotalSummary();
        }
        /// <summary>
        /// Wired to btnJysz in InitializeComponent. It opens the system settings at the
        /// MutiAccTradeSettings item.
        /// </summary>
        private void BtnSetting_Click(object sender, EventArgs e)
        {
            BelriVia.Core.Common.Common.ShowSysSettings(ModuleItemConstant.MutiAccTradeSettings);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components owns popupMenu1 and barManager1, since both are created with
            // this.components, so disposing it also releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnSend = new System.Windows.Forms.Button();
            this.dgConfirmPlaceOrder = new DevExpress.XtraGrid.GridControl();
            this.gvConfirmPlaceOrder = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcCheckAll = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gcTradeId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCodeId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDirect = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPsType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcQuantity = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcTriggerPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcShowPlacePrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcOrderSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.panelPrice = new System.Windows.Forms.Panel();
            this.btnJysz = new System.Windows.Forms.Button();
            this.numericUpDownPrice = new System.Windows.Forms.NumericUpDown();
            this.txtDisable = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPY = new System.Windows.Forms.NumericUpDown();
            this.checkBoxTemplate = new System.Windows.Forms.CheckBox();
            this.checkBoxTradeRule = new System.Windows.Forms.CheckBox();
            this.comboBoxPriceType = new System.Windows.Forms.ComboBox();
            this.labelT = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelPY = new System.Windows.Forms.Label();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ckbStopConfirm = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgConfirmPlaceOrder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConfirmPlaceOrder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.panelPrice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.ckbStopConfirm, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnSend, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.dgConfirmPlaceOrder, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelPrice, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(830, 480);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(687, 447);
            this.btnSend.Margin = new System.Windows.Forms.Padding(3, 3, 8, 8);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(77, 25);
            this.btnSend.TabIndex = 0;
            this.btnSend.Text = "发送(&S)";
            this.btnSend.UseVisualStyleBackColor = true;
            // 
            // dgConfirmPlaceOrder
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.dgConfirmPlaceOrder, 3);
            this.dgConfirmPlaceOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgConfirmPlaceOrder.Location = new System.Drawing.Point(8, 8);
            this.dgConfirmPlaceOrder.MainView = this.gvConfirmPlaceOrder;
            this.dgConfirmPlaceOrder.Margin = new System.Windows.Forms.Padding(8);
            this.dgConfirmPlaceOrder.Name = "dgConfirmPlaceOrder";
            this.dgConfirmPlaceOrder.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemTextEdit1});
            this.dgConfirmPlaceOrder.Size = new System.Drawing.Size(814, 428);
            this.dgConfirmPlaceOrder.TabIndex = 1;
            this.dgConfirmPlaceOrder.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvConfirmPlaceOrder});
            // 
            // gvConfirmPlaceOrder
            // 
            this.gvConfirmPlaceOrder.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcCheckAll,
            this.gcTradeId,
            this.gcCodeId,
            this.gcDirect,
            this.gcPsType,
            this.gcQuantity,
            this.gcTriggerPrice,
            this.gcShowPlacePrice,
            this.gcOrderSource});
            this.gvConfirmPlaceOrder.GridControl = this.dgConfirmPlaceOrder;
            this.gvConfirmPlaceOrder.Name = "gvConfirmPlaceOrder";
            // 
            // gcCheckAll
            // 
            this.gcCheckAll.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gcCheckAll.FieldName = "IsChecked";
            this.gcCheckAll.Name = "gcCheckAll";
            this.gcCheckAll.OptionsColumn.AllowMove = false;
            this.gcCheckAll.OptionsColumn.AllowSize = false;
            this.gcCheckAll.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcCheckAll.OptionsColumn.ShowCaption = false;
            this.gcCheckAll.OptionsFilter.AllowFilter = false;
            this.gcCheckAll.ToolTip = "选取所有交易账户";
            this.gcCheckAll.Visible = true;
            this.gcCheckAll.VisibleIndex = 0;
            this.gcCheckAll.Width = 20;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // gcTradeId
            // 
            this.gcTradeId.Caption = "资金账户";
            this.gcTradeId.FieldName = "TradeId";
            this.gcTradeId.Name = "gcTradeId";
            this.gcTradeId.OptionsColumn.AllowEdit = false;
            this.gcTradeId.OptionsColumn.ReadOnly = true;
            this.gcTradeId.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcTradeId.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "TradeId", "汇总:({0})")});
            this.gcTradeId.Visible = true;
            this.gcTradeId.VisibleIndex = 1;
            this.gcTradeId.Width = 180;
            // 
            // gcCodeId
            // 
            this.gcCodeId.Caption = "商品名称";
            this.gcCodeId.FieldName = "CodeId";
            this.gcCodeId.Name = "gcCodeId";
            this.gcCodeId.OptionsColumn.AllowEdit = false;
            this.gcCodeId.OptionsColumn.ReadOnly = true;
            this.gcCodeId.OptionsFilter.AllowFilter = false;
            this.gcCodeId.Visible = true;
            this.gcCodeId.VisibleIndex = 2;
            this.gcCodeId.Width = 110;
            // 
            // gcDirect
            // 
            this.gcDirect.Caption = "买卖";
            this.gcDirect.FieldName = "Direct";
            this.gcDirect.Name = "gcDirect";
            this.gcDirect.OptionsColumn.AllowEdit = false;
            this.gcDirect.OptionsColumn.ReadOnly = true;
            this.gcDirect.OptionsFilter.AllowFilter = false;
            this.gcDirect.Visible = true;
            this.gcDirect.VisibleIndex = 3;
            this.gcDirect.Width = 50;
            // 
            // gcPsType
            // 
            this.gcPsType.Caption = "开平";
            this.gcPsType.FieldName = "PsType";
            this.gcPsType.Name = "gcPsType";
            this.gcPsType.OptionsColumn.AllowEdit = false;
            this.gcPsType.OptionsColumn.ReadOnly = true;
            this.gcPsType.OptionsFilter.AllowFilter = false;
            this.gcPsType.Visible = true;
            this.gcPsType.VisibleIndex = 4;
            this.gcPsType.Width = 50;
            // 
            // gcQuantity
            // 
            this.gcQuantity.Caption = "数量";
            this.gcQuantity.ColumnEdit = this.repositoryItemSpinEdit1;
            this.gcQuantity.FieldName = "Quantity";
            this.gcQuantity.Name = "gcQuantity";
            this.gcQuantity.OptionsFilter.AllowFilter = false;
            this.gcQuantity.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.gcQuantity.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Custom, "Quantity", "{0}")});
            this.gcQuantity.Visible = true;
            this.gcQuantity.VisibleIndex = 5;
            this.gcQuantity.Width = 100;
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemSpinEdit1.Mask.EditMask = "#######0##";
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            this.repositoryItemSpinEdit1.ValidateOnEnterKey = true;
            // 
            // gcTriggerPrice
            // 
            this.gcTriggerPrice.Caption = "触发价格";
            this.gcTriggerPrice.FieldName = "ShowTriggerPrice";
            this.gcTriggerPrice.Name = "gcTriggerPrice";
            this.gcTriggerPrice.OptionsColumn.AllowEdit = false;
            this.gcTriggerPrice.OptionsColumn.ReadOnly = true;
            this.gcTriggerPrice.OptionsFilter.AllowFilter = false;
            this.gcTriggerPrice.Visible = true;
            this.gcTriggerPrice.VisibleIndex = 6;
            this.gcTriggerPrice.Width = 60;
            // 
            // gcShowPlacePrice
            // 
            this.gcShowPlacePrice.Caption = "委托价格";
            this.gcShowPlacePrice.FieldName = "ShowPlacePrice";
            this.gcShowPlacePrice.Name = "gcShowPlacePrice";
            this.gcShowPlacePrice.OptionsColumn.AllowEdit = false;
            this.gcShowPlacePrice.OptionsColumn.ReadOnly = true;
            this.gcShowPlacePrice.OptionsFilter.AllowFilter = false;
            this.gcShowPlacePrice.Visible = true;
            this.gcShowPlacePrice.VisibleIndex = 7;
            this.gcShowPlacePrice.Width = 100;
            // 
            // gcOrderSource
            // 
            this.gcOrderSource.Caption = "委托来源";
            this.gcOrderSource.FieldName = "OrderSource";
            this.gcOrderSource.Name = "gcOrderSource";
            this.gcOrderSource.OptionsColumn.AllowEdit = false;
            this.gcOrderSource.OptionsColumn.ReadOnly = true;
            this.gcOrderSource.OptionsFilter.AllowFilter = false;
            this.gcOrderSource.Visible = true;
            this.gcOrderSource.VisibleIndex = 8;
            this.gcOrderSource.Width = 85;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // panelPrice
            // 
            this.panelPrice.Controls.Add(this.btnJysz);
            this.panelPrice.Controls.Add(this.numericUpDownPrice);
            this.panelPrice.Controls.Add(this.txtDisable);
            this.panelPrice.Controls.Add(this.numericUpDownPY);
            this.panelPrice.Controls.Add(this.checkBoxTemplate);
            this.panelPrice.Controls.Add(this.checkBoxTradeRule);
            this.panelPrice.Controls.Add(this.comboBoxPriceType);
            this.panelPrice.Controls.Add(this.labelT);
            this.panelPrice.Controls.Add(this.label1);
            this.panelPrice.Controls.Add(this.labelPY);
            this.panelPrice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPrice.Location = new System.Drawing.Point(3, 447);
            this.panelPrice.Name = "panelPrice";
            this.panelPrice.Size = new System.Drawing.Size(634, 30);
            this.panelPrice.TabIndex = 2;
            this.panelPrice.Visible = false;
            // 
            // btnJysz
            // 
            this.btnJysz.Location = new System.Drawing.Point(253, 0);
            this.btnJysz.Name = "btnJysz";
            this.btnJysz.Size = new System.Drawing.Size(75, 25);
            this.btnJysz.TabIndex = 163;
            this.btnJysz.Text = "交易设置";
            this.btnJysz.UseVisualStyleBackColor = true;
            this.btnJysz.Click += new System.EventHandler(this.BtnSetting_Click);
            // 
            // numericUpDownPrice
            // 
            this.numericUpDownPrice.Location = new System.Drawing.Point(129, 1);
            this.numericUpDownPrice.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numericUpDownPrice.Minimum = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
            this.numericUpDownPrice.Name = "numericUpDownPrice";
            this.numericUpDownPrice.Size = new System.Drawing.Size(95, 21);
            this.numericUpDownPrice.TabIndex = 158;
            this.numericUpDownPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtDisable
            // 
            this.txtDisable.Enabled = false;
            this.txtDisable.Location = new System.Drawing.Point(129, 1);
            this.txtDisable.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txtDisable.Name = "txtDisable";
            this.txtDisable.Size = new System.Drawing.Size(95, 21);
            this.txtDisable.TabIndex = 159;
            this.txtDisable.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // numericUpDownPY
            // 
            this.numericUpDownPY.Location = new System.Drawing.Point(169, 1);
            this.numericUpDownPY.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPY.Name = "numericUpDownPY";
            this.numericUpDownPY.Size = new System.Drawing.Size(55, 21);
            this.numericUpDownPY.TabIndex = 157;
            this.numericUpDownPY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // checkBoxTemplate
            // 
            this.checkBoxTemplate.AutoSize = true;
            this.checkBoxTemplate.Location = new System.Drawing.Point(430, 3);
            this.checkBoxTemplate.Name = "checkBoxTemplate";
            this.checkBoxTemplate.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTemplate.TabIndex = 162;
            this.checkBoxTemplate.Text = "启用算法交易";
            this.checkBoxTemplate.UseVisualStyleBackColor = true;
            // 
            // checkBoxTradeRule
            // 
            this.checkBoxTradeRule.AutoSize = true;
            this.checkBoxTradeRule.Location = new System.Drawing.Point(332, 3);
            this.checkBoxTradeRule.Name = "checkBoxTradeRule";
            this.checkBoxTradeRule.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTradeRule.TabIndex = 161;
            this.checkBoxTradeRule.Text = "启用交易规则";
            this.checkBoxTradeRule.UseVisualStyleBackColor = true;
            // 
            // comboBoxPriceType
            // 
            this.comboBoxPriceType.DisplayMember = "Description";
            this.comboBoxPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPriceType.FormattingEnabled = true;
            this.comboBoxPriceType.Location = new System.Drawing.Point(45, 1);
            this.comboBoxPriceType.Name = "comboBoxPriceType";
            this.comboBoxPriceType.Size = new System.Drawing.Size(81, 20);
            this.comboBoxPriceType.TabIndex = 156;
            this.comboBoxPriceType.ValueMember = "value";
            // 
            // labelT
            // 
            this.labelT.AutoSize = true;
            this.labelT.Location = new System.Drawing.Point(228, 5);
            this.labelT.Name = "labelT";
            this.labelT.Size = new System.Drawing.Size(17, 12);
            this.labelT.TabIndex = 153;
            this.labelT.Text = "跳";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 154;
            this.label1.Text = "价格:";
            // 
            // labelPY
            // 
            this.labelPY.AutoSize = true;
            this.labelPY.Location = new System.Drawing.Point(137, 5);
            this.labelPY.Name = "labelPY";
            this.labelPY.Size = new System.Drawing.Size(29, 12);
            this.labelPY.TabIndex = 155;
            this.labelPY.Text = "偏移";
            // 
            // popupMenu1
            // 
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(830, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 480);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(830, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 480);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(830, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 480);
            // 
            // ckbStopConfirm
            // 
            this.ckbStopConfirm.AutoSize = true;
            this.ckbStopConfirm.Location = new System.Drawing.Point(585, 450);
            this.ckbStopConfirm.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.ckbStopConfirm.Name = "ckbStopConfirm";
            this.ckbStopConfirm.Size = new System.Drawing.Size(96, 16);
            this.ckbStopConfirm.TabIndex = 163;
            this.ckbStopConfirm.Text = "关闭下单确认";
            this.ckbStopConfirm.UseVisualStyleBackColor = true;
            // 
            // ConfirmPlaceOrder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ConfirmPlaceOrder";
            this.Size = new System.Drawing.Size(830, 480);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgConfirmPlaceOrder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvConfirmPlaceOrder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.panelPrice.ResumeLayout(false);
            this.panelPrice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private int PW = 700;
        /// <summary>
        /// InitInfo sets the control's Width to this value, replacing the 830 set by the designer.
        /// </summary>
        private int TW = 750;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnSend;
        private DevExpress.XtraGrid.GridControl dgConfirmPlaceOrder;
        private DevExpress.XtraGrid.Views.Grid.GridView gvConfirmPlaceOrder;
        /// <summary>
        /// Bound to each row's IsChecked. Its header check box is painted in CustomDrawColumnHeader
        /// from isCheckedAll, not from the rows.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gcCheckAll;
        private DevExpress.XtraGrid.Columns.GridColumn gcTradeId;
        private DevExpress.XtraGrid.Columns.GridColumn gcCodeId;
        private DevExpress.XtraGrid.Columns.GridColumn gcDirect;
        private DevExpress.XtraGrid.Columns.GridColumn gcPsType;
        private DevExpress.XtraGrid.Columns.GridColumn gcQuantity;
        private DevExpress.XtraGrid.Columns.GridColumn gcShowPlacePrice;
        private DevExpress.XtraGrid.Columns.GridColumn gcOrderSource;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        /// <summary>
        /// Editor for the Quantity column, capped at 999999999 by the designer. InitInfo may change
        /// its Increment for stock view models, and its ValueChanged event drives the summary
        /// recompute.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        /// <summary>
        /// Bound to ShowTriggerPrice. InitInfo shows it only for the ConditionOrder pane.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn gcTriggerPrice;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.Panel panelPrice;
        private System.Windows.Forms.NumericUpDown txtDisable;
        private System.Windows.Forms.NumericUpDown numericUpDownPrice;
        /// <summary>
        /// Offset entry box that BindData binds to NormOffset. It shares its Enabled flag with
        /// numericUpDownPrice.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownPY;
        private System.Windows.Forms.CheckBox checkBoxTemplate;
        private System.Windows.Forms.CheckBox checkBoxTradeRule;
        private System.Windows.Forms.ComboBox comboBoxPriceType;
        private System.Windows.Forms.Label labelT;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelPY;
        private System.Windows.Forms.Button btnJysz;
        /// <summary>
        /// Read by BtnSend_Click, where a checked box clears IsShowOrderDialog before the send.
        /// BindData resets it to unchecked on the first load.
        /// </summary>
        private System.Windows.Forms.CheckBox ckbStopConfirm;
    }
}
