/*
 * Shows closed ("已平") historical positions in a DevExpress grid fed by a
 * PLinqInstantFeedbackSource. The source's GetEnumerable handler returns the view model's
 * PositionSizeList. CreateToolBar replaces the usual toolbar with a bottom panel holding a replay
 * ("复盘") button. The button passes the selected row to ViewModel.ShowHistoryK, or warns when
 * nothing is selected. AfterGridInit turns multi-select off, so the selection holds at most one
 * row. The account mode and checkbox flag given to the constructor feed both the view model in
 * Init and the toolbar position. Layouts are kept per position component, History region and
 * DisplayType.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.PLinq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;

namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// 【已平】列表
    /// </summary>
    public class HistoryPositionList : BasePositionList
    {
        /// <summary>
        /// Bound as gridControlPositionList's DataSource in Init; it pulls rows only through its
        /// GetEnumerable event.
        /// </summary>
        private readonly PLinqInstantFeedbackSource pLinqInstantFeedbackSource = new PLinqInstantFeedbackSource();
        /// <summary>
        /// Set by CreateBottomToolBar; each call replaces both this and btnShowHistoryK with new
        /// instances.
        /// </summary>
        protected FlowLayoutPanel flpToolBar;
        protected Button btnShowHistoryK;

        /// <summary>
        /// 构造服务
        /// </summary>
        public HistoryPositionList() : base(EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future, false)
        {
        }

        /// <summary>
        /// 构造服务
        /// </summary>
        public HistoryPositionList(EShowTradeAccountMode showTradeAccountMode, bool codeTypeCheckBoxVisible) : base(
            showTradeAccountMode, codeTypeCheckBoxVisible)
        {
        }

        /// <summary>
        /// Runs the base setup, then registers the inherited column fields on the view inside
        /// BeginInit/EndInit. Unlike the order and trade lists, it sets no default sort.
        /// </summary>
        protected override void CreateGridColumn()
        {
            base.CreateGridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPositionList)).BeginInit();
            // The array order becomes the order of the view's column collection.
            this.gridViewPositionList.Columns.AddRange(new GridColumn[] {
            this.gridColAcc,
            this.gridColTradeInvestor,
            this.gridColCodeSymbolName,
            this.gridColCustomType,
            this.gridColTradingDay,
            this.gridColNetLever,
            this.gridColNetPosition,
            this.gridColTodayPosition,
            this.gridColLongTotal,
            this.gridColShortTotal,
            this.gridColTodayProfitC,
            this.gridColTodayProfitS,
            this.gridColCloseProfit,
            this.gridColCloseProfitS,
            this.gridColAvgPrice,
            this.gridColAvgPriceP,
            this.gridColLastPrice,
            this.gridColAimType,
            this.gridColCode,
            this.gridColFloatingProfit,
            this.gridColFloatProfitP,
            this.gridColProfitPercentageO,
            this.gridColCloseProfitO,
            this.gridColNetMarketValue,
            this.gridColCancelTimes,
            this.gridColSlideDifference,
            this.gridColSlidePoint,
            this.gridColChgClosePercent,
            this.gridColChgSettlePercent,
            this.gridColLongLever,
            this.gridColShortLever,
            this.gridColTotalPosition,
            this.gridColMargin,
            this.gridColRisk,
            this.gridColTodayProfitCateRatioC,
            this.gridColTodayProfitCateRatioS,
            this.gridColLongAvgPrice,
            this.gridColLongMarketValue,
            this.gridColLongProfit,
            this.gridColLongTodayPosition,
            this.gridColShortAvgPrice,
            this.gridColShortMarketValue,
            this.gridColShortProfit,
            this.gridColShortTodayPosition,
            this.gridColPreClose,
            this.gridColInitialPosition,
            this.gridColPreSettle,
            this.gridColLongAvailablePosition,
            this.gridColShortAvailablePosition,
            this.gridColRefMarketValue,
            this.gridColPosLever,
            this.gridColRefProfit,
            this.gridColLongFrozenClose,
            this.gridColShareHolder,
            this.gridColExch,
            this.gridColFillVolume,
            this.gridColumnFillAmount,
            this.gridColCommissionCharge,
            this.gridColLongShortDesc,
            this.gridColYestodayPosition,
            this.gridColLongShortAvailablePosition,
            this.gridColColumnStrategySource});
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPositionList)).EndInit();
        }

        /// <param name="barManager"></param>
        protected override void CreateToolBar(DevExpress.XtraBars.BarManager barManager)
        {
            // The bar manager argument is not used. Instead the checkbox filter is hidden and a
            // WinForms panel is docked into panelBottom.
            this.HideCheckBoxFilter();
            var tempFlp = this.CreateBottomToolBar();
            // CreateBottomToolBar only builds and returns the panel; this line is what puts it on
            // screen.
            this.panelBottom.Controls.Add(tempFlp);
        }

        /// <summary>
        /// 增加复盘功能
        /// </summary>
        /// <returns></returns>
        public FlowLayoutPanel CreateBottomToolBar()
        {
            // Each call creates a fresh panel and button and overwrites the two fields with them.
            this.flpToolBar = new FlowLayoutPanel();
            this.btnShowHistoryK = new Button();

            // Layout is suspended while the button is added and the properties are set.
            // ResumeLayout(false) followed by PerformLayout then applies the layout once, at the
            // end.
            this.flpToolBar.SuspendLayout();
            this.flpToolBar.Controls.Add(this.btnShowHistoryK);
            // 
            // flpToolBar
            // 
            this.flpToolBar.AutoSize = true;
            // The panel starts at x=60 when the code-type checkbox is visible and at x=5
            // otherwise, so its left edge follows the constructor's codeTypeCheckBoxVisible flag.
            if (CodeTypeCheckBoxVisible)
                this.flpToolBar.Location = new Point(60, 0);
            else
                this.flpToolBar.Location = new Point(5, 0);
            this.flpToolBar.Margin = new Padding(0);
            this.flpToolBar.Name = "flpToolBar";
            // With AutoSize on and the default GrowOnly mode, the panel can grow past 1500×25 to
            // fit its contents but does not shrink below that size.
            this.flpToolBar.Size = new Size(1500, 25);
            this.flpToolBar.TabIndex = 0;

            // 
            // btnShowHistoryK
            // 
            this.btnShowHistoryK.Location = new Point(525, 0);
            this.btnShowHistoryK.Name = "btnShowHistoryK";
            this.btnShowHistoryK.Size = new Size(60, 23);
            this.btnShowHistoryK.TabIndex = 9;
            this.btnShowHistoryK.Text = "复盘";
            this.btnShowHistoryK.UseVisualStyleBackColor = true;
            // This is the only event wiring in the toolbar: clicking replay runs
            // btnShowHistoryK_Click.
            this.btnShowHistoryK.Click += new System.EventHandler(this.btnShowHistoryK_Click);
            this.flpToolBar.ResumeLayout(false);
            this.flpToolBar.PerformLayout();
            return this.flpToolBar;
        }


        /// <summary>
        /// Replays the selected closed position. If a row is found it calls
        /// ViewModel.ShowHistoryK(true, row); otherwise it shows a warning box asking the user to
        /// pick the position contract to replay.
        /// </summary>
        private void btnShowHistoryK_Click(object sender, System.EventArgs e)
        {
            PositionSizeEntity firstSelectedRow;
            if (ReadFirstSelectdRow(out firstSelectedRow))
                ViewModel.ShowHistoryK(true, firstSelectedRow);
            else
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "请选择需要复盘的持仓合约");
        }

        /// <summary>
        /// Returns true and the first selected row, or false with null. False covers both an empty
        /// selection and a first element that is null.
        /// </summary>
        bool ReadFirstSelectdRow(out PositionSizeEntity firstSelectedRow)
        {
            // The selection comes from the base class's GetSelectedRows(false). Because
            // multi-select is off, this holds at most one row in practice.
            var rows = GetSelectedRows(false);
            if (rows.Count == 0)
            {
                firstSelectedRow = null;
                return false;
            }
            var row = rows.FirstOrDefault();
            // This second check catches a selection whose first entry is null, which the count
            // check alone would let through.
            if (row == null)
            {
                firstSelectedRow = null;
                return false;
            }

            firstSelectedRow = row;
            return true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Init()
        {
            // The account mode stored from the constructor is passed to the view model. The
            // parameterless constructor passes Stock | Future.
            ViewModel = new HistoryPositionListViewModel(this, ShowTradeAccountMode);

            pLinqInstantFeedbackSource.GetEnumerable += PLinqInstantFeedbackSource_GetEnumerable;

            gridControlPositionList.DataSource = pLinqInstantFeedbackSource;
        }

        protected override TBLayoutConfig ReadCurrentLayoutConfig()
        {
            CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.Position, TBTradeRegion.History, ViewModel.DisplayType);
            return CurrentLayoutConfig;
        }

        protected override void ResetCurrentLayoutConfig()
        {
            CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.Position, TBTradeRegion.History, ViewModel.DisplayType);
        }

        protected override void SaveCurrentLayoutConfig()
        {
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.Position, TBTradeRegion.History, ViewModel.DisplayType, CurrentLayoutConfig);
        }

        /// <summary>
        /// 返回当前行的数据,异常返回NULL
        /// </summary>
        /// <param name="rowHandle"></param>
        /// <param name="isSourceIndex"></param>
        /// <returns>返回当前行数据</returns>
        protected override PositionSizeEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            // The as-cast yields null for any row that isn't a PositionSizeEntity after
            // DevWfHelper.SourceRow.
            return DevWfHelper.SourceRow(gridViewPositionList.GetRow(rowHandle)) as PositionSizeEntity;
        }

        /// <summary>
        /// 刷新界面展示的数据
        /// </summary>
        protected override void RefreshUIDataSource()
        {
            // Uses the Count of PositionSizeList, the same list the GetEnumerable handler returns.
            DevWfHelper.HandleGridRefreshOnServerMode(gridViewPositionList, ViewModel.PositionSizeList.Count,
                 pLinqInstantFeedbackSource);
        }

        private void PLinqInstantFeedbackSource_GetEnumerable(object sender, GetEnumerableEventArgs e)
        {
            // Reads ViewModel.PositionSizeList each time the source asks for data, so a list
            // replaced in the view model is picked up on the next pull.
            e.Source = ViewModel.PositionSizeList;
        }


        protected override void AfterGridInit()
        {
            // With single selection only, ReadFirstSelectdRow's first row is the one selected row,
            // so replay always targets exactly one position.
            this.gridViewPositionList.OptionsSelection.MultiSelect = false;
        }
    }
}
