/*
 * Hosts a two-tab order-placement view with a futures-mode child control and a stock-mode child
 * control, each created only when first needed. The Init methods store their input in fields and
 * also pass it to any child that already exists. EnsureStockUC and EnsureFutureUC replay the
 * stored data into a child when it is built, so Init calls may come before or after the children
 * exist. A child is built by the CurCodeID setter, by a tab change, or through the tab selection
 * that OnLoad makes once via SwitchUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Views.Trade;
using BriviVik.Modules.Common.Forms;
using torsafen;

using ModelInitPatternEntity = ZenleTec.Modules.Entities.StrategyCreator.ModelInitPatternParams;
using global::ZenleTec.Modules.Entities.Trade;
using DevExpress.Utils;
using DalnoTia.Modules.Trader.ViewModel;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public class ModeIndexStart : BaseUserControl
    {
        private NativeCodeID curCodeID;
        /// <summary>
        /// Split from InitByPositionSize and kept so a child built later still receives its share;
        /// null until that method gets a non-empty list.
        /// </summary>
        private List<PositionSizeEntity> initFuturePsList;
        private List<PositionSizeEntity> initStockPsList;
        private List<PmVolumnData> initFutureVolumnList;
        private List<PmVolumnData> initStockVolumnList;
        /// <summary>
        /// The same instance goes to whichever child is active or built next, so both children
        /// share its Inited flag.
        /// </summary>
        private ModelInitPatternEntity m_initParams;

        private System.ComponentModel.IContainer components = null;
        private XtraTabControl tcMain;
        private XtraTabPage xtpFutures;
        private XtraTabPage xtpStock;

        /// <summary>
        /// The flag methods below use this to pick one child, so the tab selected at call time
        /// decides which child gets the setting; the designer selects the futures tab by default.
        /// </summary>
        public bool IsFutures
        {
            get { return tcMain.SelectedTabPage == xtpFutures; }
        }
        public NativeCodeID CurCodeID
        {
            get { return curCodeID; }
            // A futures contract with trading enabled goes to the futures child, unless broker
            // functions are disabled; then the stock child is built and the early return skips
            // setting CurrentCPEntity on it.
            set
            {
                curCodeID = value;
                var cp = curCodeID.GetContractPropertyEntity();
                if (m_EnableTrade && CurCodeID.IsFutureContract())
                {
                    if (AppHelper.BrokerCommFuncDisabled)
                    {
                        EnsureStockUC();
                        return;
                    }
                    EnsureFutureUC();
                    FutureOrder.ControlModel.CurrentCPEntity = cp;
                }
                else
                {
                    EnsureStockUC();
                    StockOrder.ControlModel.CurrentCPEntity = cp;
                }
            }
        }

        private bool m_EnableTrade = true;
        private List<NativeCodeID> m_initStockIDs = new List<NativeCodeID>();
        private List<NativeCodeID> m_initOtherIDs = new List<NativeCodeID>();
        private List<NativeTradeAccountID> m_initAccountIDs = new List<NativeTradeAccountID>();
        private bool m_isShowSuccessGoto = true;
        /// <summary>
        /// Codes with an empty code are dropped. With trading disabled, futures codes join the
        /// stock list. Example: enableTrade true, [futures A, stock B] gives others=[A] and
        /// stocks=[B]; with both children built, the stock tab is selected first and then the
        /// futures tab, so futures ends up selected.
        /// </summary>
        public void InitGoods(List<NativeCodeID> codeIds, bool enableTrade)
        {
            m_EnableTrade = enableTrade;
            var stocks = new List<NativeCodeID>();
            var others = new List<NativeCodeID>();
            foreach (var codeID in codeIds)
            {
                if (!string.IsNullOrEmpty(codeID.code))
                {
                    if (m_EnableTrade && codeID.category.IsFutureContract())
                    {
                        others.Add(codeID);
                    }
                    else
                    {
                        stocks.Add(codeID);
                    }
                }
            }
            m_initStockIDs = stocks;
            m_initOtherIDs = others;
            if (StockOrder != null && stocks.Count > 0)
            {
                // The second argument is true when trading is disabled.
                StockOrder.InitGoods(stocks, !m_EnableTrade);
                tcMain.SelectedTabPage = xtpStock;
            }
            if (FutureOrder != null && others.Count > 0)
            {
                FutureOrder.InitGoods(others);
                tcMain.SelectedTabPage = xtpFutures;
            }
        }
        /// <summary>
        /// A null or empty list is ignored and the earlier stored list is kept. Each child receives
        /// the whole list, unfiltered, if it holds at least one account of that child's kind.
        /// </summary>
        public void InitTradeAccounts(List<NativeTradeAccountID> tradeAccIDs)
        {
            if (null == tradeAccIDs || tradeAccIDs.Count == 0) return;
            m_initAccountIDs = tradeAccIDs;
            if (FutureOrder != null)
            {
                if (tradeAccIDs.Exists(it => !TradeAccountEntity.GetIsStockAccount(it)))
                {
                    FutureOrder.InitTradeAccounts(tradeAccIDs);
                }
            }
            if (StockOrder != null)
            {
                if (tradeAccIDs.Exists(it => TradeAccountEntity.GetIsStockAccount(it)))
                {
                    StockOrder.InitTradeAccounts(tradeAccIDs);
                }
            }
        }

        /// <summary>
        /// Entries that are neither futures nor stock contracts are dropped. The stored lists are
        /// replaced even when a subset is empty, but a child is updated only from a non-empty
        /// subset.
        /// </summary>
        public void InitByPositionSize(List<PositionSizeEntity> positions)
        {
            if (null == positions || positions.Count == 0) return;

            initFuturePsList = positions.Where(it => it.CodeID.IsFutureContract()).ToList();
            initStockPsList = positions.Where(it => it.CodeID.IsStockContract()).ToList();
            if (FutureOrder != null && initFuturePsList.Count > 0)
            {
                FutureOrder.ControlModel.InitPositionSizeList = initFuturePsList;
            }
            if (StockOrder != null && initStockPsList.Count > 0)
            {
                StockOrder.ControlModel.InitPositionSizeList = initStockPsList;
            }
        }
        public void InitByVolumn(List<PmVolumnData> volumns)
        {
            if (null == volumns || volumns.Count == 0) return;

            initFutureVolumnList = volumns.Where(it => it.Goods.IsFutureContract()).ToList();
            initStockVolumnList = volumns.Where(it => it.Goods.IsStockContract()).ToList();
            if (FutureOrder != null && initFutureVolumnList.Count > 0)
            {
                FutureOrder.ControlModel.SetInitVolumnList(initFutureVolumnList);
            }
            if (StockOrder != null && initStockVolumnList.Count > 0)
            {
                StockOrder.ControlModel.SetInitVolumnList(initStockVolumnList);
            }
        }
        /// <summary>
        /// Only the child matching the current tab gets the pattern now; the other gets
        /// m_initParams when EnsureStockUC or EnsureFutureUC builds or refreshes it.
        /// </summary>
        public void InitPattern(ModelInitPatternEntity initParams)
        {
            m_initParams = initParams;
            if (IsFutures && FutureOrder != null)
            {
                FutureOrder.ControlModel.InitPattern(m_initParams);
                if (FutureOrder.ControlModel.SelectPattern != null)
                {
                    FutureOrder.InitPatternParamUC();
                }
            }
            else if (StockOrder != null)
            {
                StockOrder.ControlModel.InitPattern(m_initParams);
                if (StockOrder.ControlModel.SelectPattern != null)
                {
                    StockOrder.InitPatternParamUC();
                }
            }

            // When the pattern allows neither trading nor a data source, hiding the header stops
            // the user from switching modes.
            if (!initParams.PatternItem.EnableTrade && !initParams.PatternItem.EnableDataSource)
            { //隐藏tab页
                tcMain.ShowTabHeader = DefaultBoolean.False;
            }
        }

        /// <summary>
        /// Unlike InitEnableShowSuccessGoto, this value is not stored, so a child built later does
        /// not receive it.
        /// </summary>
        public void InitEnableTradeRule(bool enable)
        {
            if (IsFutures && FutureOrder != null)
            {
                FutureOrder.ControlModel.EnableTradeRule = enable;
            }
            else if (StockOrder != null)
            {
                StockOrder.ControlModel.EnableTradeRule = enable;
            }
        }
        public void InitEnableIgnoreHistory(bool enable)
        {
            if (IsFutures && FutureOrder != null)
            {
                FutureOrder.ControlModel.IsIgnoreHistory = enable;
            }
            else if (StockOrder != null)
            {
                StockOrder.ControlModel.IsIgnoreHistory = enable;
            }
        }
        /// <summary>
        /// Stored in m_isShowSuccessGoto so that children built later also receive it.
        /// </summary>
        public void InitEnableShowSuccessGoto(bool enable)
        {
            m_isShowSuccessGoto = enable;
            if (IsFutures && FutureOrder != null)
            {
                FutureOrder.ControlModel.IsShowSuccessGoto = enable;
            }
            else if (StockOrder != null)
            {
                StockOrder.ControlModel.IsShowSuccessGoto = enable;
            }
        }

        public ModeIndexStart()
        {
            InitializeComponent();
            ModuleItemInfo = ModuleItemConstant.ModePlaceOrder;
            // Module identity is set before any load, because OnLoad reads
            // ModuleItemInfo.ModuleTitle for the form caption.
            ControlAppearance.ControlAutoSize(this, false, false, false, false);
        }

        
        /// <summary>
        /// Hides the base property so the value also reaches existing children; children built
        /// later copy it in EnsureStockUC or EnsureFutureUC.
        /// </summary>
        public new bool IsGlobalGanged
        {
            get
            {
                return base.IsGlobalGanged;
            }
            set
            {
                base.IsGlobalGanged = value;
                if (FutureOrder != null)
                {
                    FutureOrder.IsGlobalGanged = value;
                }
                if (StockOrder != null)
                {
                    StockOrder.IsGlobalGanged = value;
                }
            }
        }
        /// <summary>
        /// Index 0 is the futures page and index 1 the stock page, following the AddRange order in
        /// InitializeComponent. Changing the selection raises SelectedPageChanged, whose handler
        /// builds the matching child.
        /// </summary>
        private void SwitchUI()
        {
            if (m_EnableTrade && CurCodeID.IsFutureContract())
            {
                tcMain.SelectedTabPageIndex = 0;
            }
            else
            {
                tcMain.SelectedTabPageIndex = 1;
                // With trading disabled, only stock mode applies, so the tab header is hidden.
                if (!m_EnableTrade) tcMain.ShowTabHeader = DefaultBoolean.False;
            }
        }

        #region 委托界面

        private FutureModeStartV2UC m_FutureOrder;
        public FutureModeStartV2UC FutureOrder
        {
            get { return m_FutureOrder; }
            private set { m_FutureOrder = value; }
        }

        private StockModeStartV2UC m_StockOrder;
        public StockModeStartV2UC StockOrder
        {
            get { return m_StockOrder; }
            private set { m_StockOrder = value; }
        }

        #endregion

        #region load event

        /// <summary>
        /// All replay sits inside the null check, so the stock child is filled only once. Settings
        /// come first, then the pattern, accounts and goods, and the control is added to the UI
        /// last.
        /// </summary>
        private void EnsureStockUC()
        {
            if (null == StockOrder)
            {
                
                StockOrder = new StockModeStartV2UC();
                StockOrder.IsGlobalGanged = IsGlobalGanged;
                StockOrder.ControlModel.InitPositionSizeList = initStockPsList;
                StockOrder.ControlModel.SetInitVolumnList(initStockVolumnList);
                StockOrder.ControlModel.IsShowSuccessGoto = m_isShowSuccessGoto;
                // A new child with no selected pattern gets the shared params with Inited cleared
                // before InitPattern receives them.
                if (null == StockOrder.ControlModel.SelectPattern && null != m_initParams)
                {
                    m_initParams.Inited = false;
                }
                StockOrder.ControlModel.InitPattern(m_initParams);
                if (StockOrder.ControlModel.SelectPattern != null)
                {
                    StockOrder.InitPatternParamUC();
                }
                if (m_initAccountIDs.Exists(it => TradeAccountEntity.GetIsStockAccount(it)))
                {
                    StockOrder.InitTradeAccounts(m_initAccountIDs);
                }
                StockOrder.InitGoods(m_initStockIDs, !m_EnableTrade);
                // Cleared after hand-over so the stored stock codes are passed on only here.
                m_initStockIDs = null;
                // With broker functions disabled, the tab control is hidden and the stock child is
                // placed directly on this control.
                if (AppHelper.BrokerCommFuncDisabled)
                {
                    tcMain.Visible = false;
                    Controls.Add(StockOrder);
                }
                else 
                {
                    // Layout is suspended while the child is added, then resumed with a forced
                    // layout pass.
                    xtpStock.SuspendLayout();
                    xtpStock.Controls.Add(StockOrder);
                    xtpStock.ResumeLayout(true);
                }
            }
        }
        /// <summary>
        /// Only construction and placement are guarded. Pattern, accounts, goods and the panel
        /// reset run on every call, such as each switch to the futures tab or each futures
        /// CurCodeID.
        /// </summary>
        private void EnsureFutureUC()
        {
            if (null == FutureOrder)
            {
                FutureOrder = new FutureModeStartV2UC();
                FutureOrder.IsGlobalGanged = IsGlobalGanged;
                FutureOrder.ControlModel.InitPositionSizeList = initFuturePsList;
                FutureOrder.ControlModel.SetInitVolumnList(initFutureVolumnList);
                FutureOrder.ControlModel.IsShowSuccessGoto = m_isShowSuccessGoto;
                xtpFutures.SuspendLayout();
                xtpFutures.Controls.Add(FutureOrder);
                xtpFutures.ResumeLayout(true);
            }
            if (null == FutureOrder.ControlModel.SelectPattern && null != m_initParams)
            {
                m_initParams.Inited = false;
            }
            FutureOrder.ControlModel.InitPattern(m_initParams);
            if (FutureOrder.ControlModel.SelectPattern != null)
            {
                FutureOrder.InitPatternParamUC();
            }
            if (m_initAccountIDs.Exists(it => !TradeAccountEntity.GetIsStockAccount(it)))
            {
                FutureOrder.InitTradeAccounts(m_initAccountIDs);
            }
            FutureOrder.InitGoods(m_initOtherIDs);
            FutureOrder.ResetPanelVisibleWithPattern();
            // Set to null once handed to the futures child.
            m_initOtherIDs = null;
        }
        #endregion

        #region control event
        /// <summary>
        /// Any page other than the stock page is treated as futures.
        /// </summary>
        private void tcMain_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.Page == xtpStock)
            {
                EnsureStockUC();
            }
            else
            {
                EnsureFutureUC();
            }
        }
        #endregion

        /// <summary>
        /// 界面初次显示时执行的事件 ，进行数据初始化
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The isLoaded guard makes the caption and tab selection happen only on the first
            // load.
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;

            if (null != m_initParams)
            {
                // The host form's caption becomes the module title followed by the strategy name.
                FindForm().Text = ModuleItemInfo.ModuleTitle + " - " + m_initParams.PatternItem.StrategyName;
            }

            SwitchUI();
        }
        private bool isLoaded = false;

        /// <summary>
        /// Standard container disposal before the base control is disposed.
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
        /// Designer layout: the futures page is added first, so it is index 0 and selected by
        /// default. SelectedPageChanged is wired here, which makes tab switches build children.
        /// </summary>
        private void InitializeComponent()
        {
            this.tcMain = new XtraTabControl();
            this.xtpFutures = new XtraTabPage();
            this.xtpStock = new XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).BeginInit();
            this.tcMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Dock = DockStyle.Fill;
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedTabPage = this.xtpFutures;
            this.tcMain.Size = new System.Drawing.Size(800, 450);
            this.tcMain.TabIndex = 0;
            this.tcMain.TabPages.AddRange(new XtraTabPage[] {
            this.xtpFutures,
            this.xtpStock});
            this.tcMain.SelectedPageChanged += new TabPageChangedEventHandler(this.tcMain_SelectedPageChanged);
            // 
            // xtpFutures
            // 
            this.xtpFutures.Name = "xtpFutures";
            this.xtpFutures.Size = new System.Drawing.Size(794, 421);
            this.xtpFutures.Text = "期货模式";
            // 
            // xtpStock
            // 
            this.xtpStock.Name = "xtpStock";
            this.xtpStock.Size = new System.Drawing.Size(1036, 371);
            this.xtpStock.Text = "股票模式";
            // 
            // ModeIndexStart
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tcMain);
            this.Name = "ModeIndexStart";
            this.Size = new System.Drawing.Size(800, 450);
            ((System.ComponentModel.ISupportInitialize)(this.tcMain)).EndInit();
            this.tcMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
