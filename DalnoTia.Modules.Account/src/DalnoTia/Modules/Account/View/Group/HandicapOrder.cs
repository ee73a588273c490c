/*
 * Hosts an order-entry panel beside deal details, an account-manage panel, an account-setting
 * panel, a time-sharing chart and a K-line chart. The constructor builds the layout and creates
 * the charts, deal details and account-manage panel before the order panel exists, so they start
 * with a default NativeCodeID. The order panel and the account-setting panel are created only on
 * first load. When the order panel reports a contract change, the account-setting panel is chosen
 * again and the change is passed back to the order panel. Key events go to whichever chart has
 * focus, otherwise to the order panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LanroVik.Extension;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.KChart.Views.Chart;
using BriviVik.Modules.Model.Templates;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using DalnoTia.Modules.Trader.View.Handicap;
using CyvaNix.Common;


using torsafen;
namespace DalnoTia.Modules.Account.View.Group
{
    /// <summary>
    /// 盘口下单组
    /// </summary>
    public class HandicapOrder : BaseUserControl
    {
        #region Fields

        /// <summary>
        /// Set on the first OnLoad so that the order panel and account settings are created only
        /// once, even if OnLoad runs again.
        /// </summary>
        bool isLoaded = false;
        private HandicapOrderUC handicapOrderUC;
        private DealDetails dealDetails;
        private SuperChart timeSharingChart;
        private SuperChart klineChart;
        private AccountManageTypeOne accountManageTypeOne;
        private TradeAccountSetting tradeAccountSetting;//期货帐户设置
        private StockAccountSetting stockAccountSetting;//股票股票帐户设置
        #endregion

        /// <summary>
        /// 二级菜单 -> 交易 -> 盘口下单
        /// </summary>
        public HandicapOrder()
        {
            // Must run first: Init hooks Paint on the splitters and adds modules to panels that
            // are created here.
            InitializeComponent();
            ControlAppearance.ControlAutoSize(this, false, false, false, false);
            Init();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (isLoaded) return;//防止初始化两次

            isLoaded = true;

            // Must come before InitTradeAccountSetting, which reads handicapOrderUC.CurCodeID and
            // binds to its ViewModel.
            InitHandicapOrderUC();
            InitTradeAccountSetting();
        }

        public override void Cleanup()
        {
            base.Cleanup();

            CleanupModules();
        }

        private void Init()
        {
            #region 内部方法
            void InitControls()
            {
               // Each splitter draws itself through an extension method: the horizontal one with
               // one pixel of bottom padding, the vertical one with its own routine. If the sender
               // is not a Splitter, nothing is drawn.
               splitterH.Paint += (sender,e) =>
               {
                   Control ctl = sender as Splitter;
                   if (!(sender is Splitter)) return;

                   (ctl as Splitter).SplitterPaint(e, new Padding(0, 0, 0, 1));
               };

                splitterV.Paint += (sender,e) =>
                 {
                     Control ctl = sender as Splitter;
                     if (!(sender is Splitter)) return;

                     (ctl as Splitter).SplitterVerticalPaint(e);
                 };
            }

            #endregion

            ModuleItemInfo = ModuleItemConstant.SuperOrderGroup;
            UseExStyleComposited = true;
            IsHideMenuShortcutKey = true;
            IsGroupModule = true;
            // Runs from the constructor, when handicapOrderUC is still null, so GetCodeID gives
            // these modules a new NativeCodeID.
            InitModules();
            InitControls();
        }

        #region 盘口下单UC

        void InitHandicapOrderUC()
        {
            panelMain.SuspendLayout();
            handicapOrderUC = new HandicapOrderUC();
            // The starting contract comes from the main form's ganged message.
            handicapOrderUC.CurCodeID = AppHelper.CMainForm.GetGangedMsg().ContractCodeId;            
            panelMain.Controls.Add(handicapOrderUC);

            // This is a plain assignment, so it replaces any callback already set on the view
            // model.
            handicapOrderUC.ViewModel.CodeIDChanged = CodeIDChanged;

            panelMain.ResumeLayout(false);
        }
        #endregion

        #region 订单帐户面板

        void InitTradeAccountSetting()
        {
            // Decides which panel is created and shown. For a stock contract, the stock panel is
            // created if it is missing or disposed, then shown, and any futures panel is hidden.
            // Both panels can end up in panelAccPos at once, but only one stays visible.
            bool isStock = handicapOrderUC.CurCodeID.IsStockContract();

            //初始化期货帐户设置
            void InitFutureAccountSetting()
            {
                if (tradeAccountSetting == null || tradeAccountSetting.IsDisposed)
                {
                    // Each panel gets its own BindingSource over the same order view model.
                    BindingSource bs = new BindingSource();
                    bs.DataSource = handicapOrderUC.ViewModel;
                    tradeAccountSetting = new TradeAccountSetting(bs, false, false);
                    panelAccPos.Controls.Add(tradeAccountSetting);
                }
            }

            //初始化股票帐户设置
            void InitStockAccountSetting()
            {
                if (stockAccountSetting == null || stockAccountSetting.IsDisposed)
                {
                    BindingSource bs = new BindingSource();
                    bs.DataSource = handicapOrderUC.ViewModel;
                    stockAccountSetting = new StockAccountSetting(bs, false, false);
                    panelAccPos.Controls.Add(stockAccountSetting);
                }
            }
            void ShowAccountSetting()
            {
                // The null checks are needed because only one of the two panels may have been
                // created so far.
                if(stockAccountSetting != null) stockAccountSetting.Visible = isStock;
                if (tradeAccountSetting != null) tradeAccountSetting.Visible = !isStock;
            }

            if (isStock)
            {
                InitStockAccountSetting();
            }
            else
            {
                InitFutureAccountSetting();
            }
            ShowAccountSetting();
        }
        #endregion

        #region KChart

        private void InitModules()
        {
            NativeCodeID codeId = GetCodeID();

            if (dealDetails == null)
            {
                dealDetails = new DealDetails(codeId);
                // Places the deal list just right of the head area.
                dealDetails.DealsLocation = new Point(dealDetails.HeadWidth, 0);
                dealDetails.DetailsType = EDetailsType.InHandicap;
                dealDetails.UseInputCode = true;
                panelCodeInfo.Controls.Add(dealDetails);
            }

            if (accountManageTypeOne == null)
            {
                accountManageTypeOne = new AccountManageTypeOne();
                accountManageTypeOne.CheckShowCodeType(false);
                accountManageTypeOne.SetUI(2, 0);
                panelDatas.Controls.Add(accountManageTypeOne);
            }

            InitCharts(codeId);

            // Applies the sizing rules once the modules are in place.
            ChangeSize();
        }

        private void InitCharts(NativeCodeID codeId)
        {
            if (timeSharingChart == null)
            {
                // The false flag gives a time-sharing chart, which is why TimeSharingChartInstance
                // is configured. The K-line chart below passes true.
                timeSharingChart = new SuperChart(false, codeId, (KChartRelationItem)null);
                timeSharingChart.TimeSharingChartInstance.IsShowDealDetails = false;
                panelRTop.Controls.Add(timeSharingChart);
            }

            if (klineChart == null)
            {
                klineChart = new SuperChart(true, codeId, (KChartRelationItem)null);
                // Adds the MA strategy to the K-line chart.
                klineChart.InsertStrategyesByCode("MA");
                klineChart.KLineChartInstance.KLineChart.IsShowHighLowInfo = false;
                panelRBottom.Controls.Add(klineChart);
            }
        }

        private void CleanupModules()
        {
            // Each module is cleaned up, disposed, then set to null. A second call skips modules
            // that are already released, and InitModules would create new ones.
            if (dealDetails != null)
            {
                dealDetails.Cleanup();
                dealDetails.Dispose();
                dealDetails = null;
            }
            if (handicapOrderUC != null)
            {
                handicapOrderUC.Cleanup();
                handicapOrderUC.Dispose();
                handicapOrderUC = null;
            }
            if (accountManageTypeOne != null)
            {
                accountManageTypeOne.Cleanup();
                accountManageTypeOne.Dispose();
                accountManageTypeOne = null;
            }

            if (timeSharingChart != null)
            {
                timeSharingChart.Cleanup();
                timeSharingChart.Dispose();
                timeSharingChart = null;
            }

            if (klineChart != null)
            {
                klineChart.Cleanup();
                klineChart.Dispose();
                klineChart = null;
            }
        }

        private NativeCodeID GetCodeID()
        {
            // Falls back to a default NativeCodeID while the order panel does not exist.
            return handicapOrderUC?.CurCodeID ?? new NativeCodeID();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Reapplies the fixed widths and proportional heights on every resize.
            ChangeSize();
        }

        private void ChangeSize()
        {
            SuspendLayout();
            // The order panel keeps a width of 500 scaled for DPI, whatever the control's size.
            panelMain.Width = Win32Helper.DpiH(500);
            // The upper grid takes 70% of the height. For example, a height of 600 gives 420, and
            // panelDatas fills what is left below the splitter.
            tlpFour.Height = (int)(Height * 0.7);
            ResumeLayout(false);
        }

        #endregion

        #region  Event

        /// <summary>
        /// 合约切换事件
        /// </summary>
        /// <param name="codeID"></param>
        void CodeIDChanged(NativeCodeID codeID)
        {
            // Picks the stock or futures panel from handicapOrderUC.CurCodeID, not from the codeID
            // argument, and does this before the change is forwarded.
            InitTradeAccountSetting();

            handicapOrderUC?.CodeIDChanged(codeID);
        }
        #endregion

        #region IBaseForm 成员
        /// <summary>
        /// 委托主界面键盘处理
        /// </summary>
        /// <param name="e"></param>
        public override void OnFormKeyDown(KeyEventArgs e)
        {
            base.OnFormKeyDown(e);
            //判断谁是当前活动UC，交给对应UC的OnFormKeyDown处理
            GetCurrentModule()?.OnFormKeyDown(e);
        }

        public override void OnFormKeyPress(KeyPressEventArgs e)
        {
            base.OnFormKeyPress(e);
            GetCurrentModule()?.OnFormKeyPress(e);
        }

        public override void OnFormKeyUp(KeyEventArgs e)
        {
            base.OnFormKeyUp(e);

            GetCurrentModule()?.OnFormKeyUp(e);
        }

        /// <summary>
        /// The K-line chart is checked before the time-sharing chart. Otherwise the order panel
        /// gets the keys; after Cleanup it is null, which is why callers use ?. here.
        /// </summary>
        private BaseUserControl GetCurrentModule()
        {
            if (klineChart.HasFocused()) return klineChart;
            if (timeSharingChart.HasFocused()) return timeSharingChart;

            return handicapOrderUC;
        }

        #endregion

        #region 组件设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private ToolTip toolTip;
        private Splitter splitterV;
        private Panel panelMain;
        private Splitter splitterH;
        private Control panelRBottom;
        private Control panelRTop;
        private Control panelCodeInfo;
        private Control panelAccPos;
        private Control panelDatas;
        private Panel panelRight;
        private TableLayoutPanel tlpFour;

        /// <summary>
        /// Only the components container, which holds the tooltip, is disposed here. The child
        /// controls are left to base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inside panelRight, tlpFour is added last, so it docks to the top first. splitterH docks
        /// below it, and panelDatas fills the rest. tlpFour is a 2x2 grid: the left column is fixed
        /// at 528 and holds deal details above account settings. The right column holds the
        /// time-sharing chart above the K-line chart.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            splitterV = new Splitter();
            panelMain = new Panel();
            splitterH = new Splitter();
            panelRBottom = new Control();
            panelRTop = new Control();
            panelCodeInfo = new Control();
            panelDatas = new Control();
            panelAccPos = new Control();
            panelRight = new Panel();
            tlpFour = new TableLayoutPanel();
            panelRight.SuspendLayout();
            tlpFour.SuspendLayout();
            SuspendLayout();
            // 
            // splitterV
            // 
            splitterV.BackColor = SystemColors.Control;
            splitterV.Location = new Point(460, 0);
            splitterV.Name = "splitterV";
            splitterV.Size = new Size(5, 600);
            splitterV.TabIndex = 3;
            splitterV.TabStop = false;
            // 
            // panelMain
            // 
            panelMain.Dock = DockStyle.Left;
            panelMain.Location = new Point(0, 0);
            panelMain.Name = "panelMain";
            panelMain.Padding = new Padding(2);
            panelMain.Size = new Size(460, 600);
            panelMain.TabIndex = 0;
            // 
            // splitterH
            // 
            splitterH.BackColor = SystemColors.Control;
            splitterH.Dock = DockStyle.Top;
            splitterH.Location = new Point(0, 400);
            splitterH.Name = "splitterH";
            splitterH.Size = new Size(740, 5);
            splitterH.TabIndex = 0;
            splitterH.TabStop = false;
            // 
            // panelRBottom
            // 
            panelRBottom.Dock = DockStyle.Fill;
            panelRBottom.Location = new Point(528, 200);
            panelRBottom.Margin = new Padding(0);
            panelRBottom.Name = "panelRBottom";
            panelRBottom.Size = new Size(212, 200);
            panelRBottom.TabIndex = 1;
            // 
            // panelRTop
            // 
            panelRTop.Dock = DockStyle.Fill;
            panelRTop.Location = new Point(528, 0);
            panelRTop.Margin = new Padding(0);
            panelRTop.Name = "panelRTop";
            panelRTop.Size = new Size(212, 200);
            panelRTop.TabIndex = 0;
            // 
            // panelCodeInfo
            // 
            panelCodeInfo.Dock = DockStyle.Fill;
            panelCodeInfo.Location = new Point(3, 3);
            panelCodeInfo.Name = "panelCodeInfo";
            panelCodeInfo.Size = new Size(522, 194);
            panelCodeInfo.TabIndex = 1;
            // 
            // panelDatas
            // 
            panelDatas.Dock = DockStyle.Fill;
            panelDatas.Location = new Point(0, 400);
            panelDatas.Name = "panelDatas";
            panelDatas.Padding = new Padding(0, 0, 5, 0);
            panelDatas.Size = new Size(740, 200);
            panelDatas.TabIndex = 2;
            // 
            // panelAccPos
            // 
            panelAccPos.Dock = DockStyle.Fill;
            panelAccPos.Location = new Point(0, 200);
            panelAccPos.Margin = new Padding(0);
            panelAccPos.Name = "panelAccPos";
            panelAccPos.Size = new Size(528, 200);
            panelAccPos.TabIndex = 5;
            // 
            // panelRight
            // 
            panelRight.Controls.Add(splitterH);
            panelRight.Controls.Add(panelDatas);
            panelRight.Controls.Add(tlpFour);
            panelRight.Dock = DockStyle.Fill;
            panelRight.Location = new Point(460, 0);
            panelRight.Name = "panelRight";
            panelRight.Size = new Size(740, 600);
            panelRight.TabIndex = 6;
            // 
            // tlpFour
            // 
            tlpFour.ColumnCount = 2;
            tlpFour.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 528F));
            tlpFour.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpFour.Controls.Add(panelCodeInfo, 0, 0);
            tlpFour.Controls.Add(panelAccPos, 0, 1);
            tlpFour.Controls.Add(panelRTop, 1, 0);
            tlpFour.Controls.Add(panelRBottom, 1, 1);
            tlpFour.Dock = DockStyle.Top;
            tlpFour.Location = new Point(0, 0);
            tlpFour.MinimumSize = new Size(0, 200);
            tlpFour.Name = "tlpFour";
            tlpFour.RowCount = 2;
            tlpFour.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tlpFour.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tlpFour.Size = new Size(740, 400);
            tlpFour.TabIndex = 6;
            // 
            // HandicapOrder
            // 
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(splitterV);
            Controls.Add(panelRight);
            Controls.Add(panelMain);
            Name = "HandicapOrder";
            Size = new Size(1200, 600);
            panelRight.ResumeLayout(false);
            tlpFour.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
