/*
 * Runs the pattern order module, which holds a futures child control and a stock child control on
 * two tab pages and routes preset data to them. The Init* methods split incoming contracts,
 * accounts, position sizes and volume lists into futures and stock parts. They pass these to a
 * child that already exists and also keep them in fields. EnsureFutureUC and EnsureStockUC build a
 * child on first use, feed it those cached presets and then drop the one-shot caches; they run
 * from the CurCodeID setter and from the tab page-changed handler. OnLoad titles the host form and
 * selects a tab once; a resulting page change raises that handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Smart.Views.Trade;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Trade;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    /// <summary>
    /// 模式运行
    /// 根据合约自动切换股票、期货两种形式的主功能模块
    /// </summary>
    public partial class ModeIndexOrder : BaseUserControl
    {
        public ModeIndexOrder()
        {
            InitializeComponent();
            ModuleItemInfo = ModuleItemConstant.ModePlaceOrder;
            // Auto-sizing is applied to this control with every flag false; no explicit Size is
            // taken from the module info here.
            ControlAppearance.ControlAutoSize(this,false,false,false,false);
        }

        // 初始化的股票合约codeID
        private List<torsafen.NativeCodeID> m_initStockIDs = new List<torsafen.NativeCodeID>();

        // 初始化的期货、期权合约codeID
        private List<torsafen.NativeCodeID> m_initOtherIDs = new List<torsafen.NativeCodeID>();

        // 初始化的账户列表 账户字符加类型
        private List<torsafen.NativeTradeAccountID> m_initAccountIDs = new List<torsafen.NativeTradeAccountID>();

        // 期货用户界面
        public FutureModeOrderV2UC FutureOrder { get; private set; }

        // 股票用户界面
        public StockModeOrderV2UC StockOrder { get; private set; }

        // 是否显示功能成功后的提示框
        private bool m_isShowSuccessGoto = true;

        /// <summary>
        /// 选中的是期货模式
        /// </summary>
        public bool IsFutures
        {
            // Derived from the selected tab, not from CurCodeID, so it follows whatever page the
            // user or InitGoods last selected; the Init* methods use it to pick which child gets a
            // setting.
            get { return xtpFutures == tcMain.SelectedTabPage; }
        }

        /// <summary>
        /// Backing field for CurCodeID; the setter creates a child but never changes the selected
        /// tab.
        /// </summary>
        torsafen.NativeCodeID curCodeID;

        /// <summary>
        /// 选择的合约改变后处理
        /// </summary>
        public torsafen.NativeCodeID CurCodeID
        {
            get { return curCodeID; }
            set
            {
                curCodeID = value;
                var contractProperty = curCodeID.GetContractPropertyEntity();

                if (curCodeID.IsFutureContract())
                {
                    // 交易中台无期货权限
                    if (AppHelper.BrokerCommFuncDisabled)
                    {
                        // With broker futures functions disabled, a futures contract still gets
                        // the stock child, and the return skips assigning any contract property.
                        EnsureStockUC();
                        return;
                    }

                    // 自动切换期货
                    EnsureFutureUC();
                    // Only the child matching the contract receives the contract property.
                    FutureOrder.ControlModel.CurrentCPEntity = contractProperty;
                }
                else
                {
                    // 自动切换到股票
                    EnsureStockUC();
                    StockOrder.ControlModel.CurrentCPEntity = contractProperty;
                }
            }
        }

        // 初始化合约ID
        public void InitGoods(List<torsafen.NativeCodeID> codeIds)
        {
            // Fresh lists are built on each call, so earlier cached IDs are replaced, not merged.
            var stockCodeIDs = new List<torsafen.NativeCodeID>();
            var otherCodeIDs = new List<torsafen.NativeCodeID>();

            foreach (var item in codeIds)
            {
                // Entries with a null or empty code go into neither list.
                if (string.IsNullOrEmpty(item.code))
                {
                    continue;
                }
                // Classification uses the category; anything not a futures category, including
                // stock indexes, goes to the stock list.
                if (item.category.IsFutureContract())
                {
                    otherCodeIDs.Add(item);
                }
                else
                {
                    // 股票以及股票指数合约
                    stockCodeIDs.Add(item);
                }
            }

            // 保存待生成的控件对应的合约ID
            m_initStockIDs = stockCodeIDs;
            // Cached for a child created later; the Ensure methods set these to null once the
            // child has consumed them.
            m_initOtherIDs = otherCodeIDs;

            // 向已有的控件赋值
            if (StockOrder != null && codeIds.Exists(it => it.IsStockContract()))
            {
                // The existing child gets its list, and its page is selected, which raises
                // SelectedPageChanged and so ensures and resizes that child.
                StockOrder.InitGoods(stockCodeIDs);
                tcMain.SelectedTabPage = xtpStock;
            }
            if (FutureOrder != null && codeIds.Exists(it => it.IsFutureContract()))
            {
                FutureOrder.InitGoods(otherCodeIDs);
                // Futures are handled after stocks, so when codeIds holds both kinds and both
                // children exist, the futures page ends up selected.
                tcMain.SelectedTabPage = xtpFutures;
            }
        }

        // 初始化交易账户
        public void InitTradeAccounts(List<torsafen.NativeTradeAccountID> tradeAccIDs)
        {
            if (tradeAccIDs == null || tradeAccIDs.Count == 0)
            {
                // Null or empty input leaves the cache as it was, so m_initAccountIDs is never
                // null for the Exists calls in the Ensure methods.
                return;
            }

            // 保存待生成的控件对应的账户
            m_initAccountIDs = tradeAccIDs;
            
            // 向已有的控件赋值
            if (FutureOrder != null && tradeAccIDs.Exists(it => !TradeAccountEntity.GetIsStockAccount(it)))
            {
                // Each child gets the whole list; the Exists checks only decide whether it gets
                // it: futures when any account is non-stock, stock when any account is a stock
                // account.
                FutureOrder.InitTradeAccounts(tradeAccIDs);
            }
            if (StockOrder != null && tradeAccIDs.Exists(it => TradeAccountEntity.GetIsStockAccount(it)))
            {
                StockOrder.InitTradeAccounts(tradeAccIDs);
            }
        }

        // 预设参数列表
        // 此列表会影响到选择的模式控件
        private List<PositionSizeEntity> initFuturePsList;

        private List<PositionSizeEntity> initStockPsList;

        // 根据缓存的列表切换来初始化控件
        public void InitByPositionSize(List<PositionSizeEntity> positions)
        {
            if (positions == null || positions.Count == 0)
            {
                // Null or empty input keeps the previously cached lists.
                return;
            }

            // The list is split by contract type; an entry matching neither predicate lands in
            // neither list.
            initFuturePsList = positions.Where(it => it.CodeID.IsFutureContract()).ToList();
            initStockPsList = positions.Where(it => it.CodeID.IsStockContract()).ToList();

            // 向已有的控件赋值
            if (FutureOrder != null && initFuturePsList.Count > 0)
            {
                // Only a non-empty list overwrites the existing child's preset.
                FutureOrder.ControlModel.InitPositionSizeList = initFuturePsList;
            }
            if (StockOrder != null && initStockPsList.Count > 0)
            {
                StockOrder.ControlModel.InitPositionSizeList = initStockPsList;
            }
        }

        // 预设手数列表
        // 此列表会影响到选择的模式控件
        private List<PmVolumnData> initFutureVolumnList;

        private List<PmVolumnData> initStockVolumnList;

        // 根据缓存的列表切换来初始化控件
        public void InitByVolumn(List<PmVolumnData> volumns)
        {
            if (volumns == null || volumns.Count == 0)
            {
                return;
            }

            // The same split as for position sizes, using each entry's Goods.
            initFutureVolumnList = volumns.Where(it => it.Goods.IsFutureContract()).ToList();
            initStockVolumnList = volumns.Where(it => it.Goods.IsStockContract()).ToList();

            // 向已有的控件赋值
            if (FutureOrder != null && initFutureVolumnList.Count > 0)
            {
                // As with position sizes, only a non-empty list reaches an existing child.
                FutureOrder.ControlModel.SetInitVolumnList(initFutureVolumnList);
            }
            if (StockOrder != null && initStockVolumnList.Count > 0)
            {
                StockOrder.ControlModel.SetInitVolumnList(initStockVolumnList);
            }
        }

        // 预设策略参数
        // 此参数会影响到选择的模式控件
        private ModelInitPatternParams m_initParams = null;

        // 保存参数并初始化当前模式控件
        public void InitPattern(ModelInitPatternParams initParams)
        {
            // Stored even when no child exists yet, so it can be applied when a child is created.
            m_initParams = initParams;
            // With the futures tab selected but no futures child, the else branch applies the
            // params to the stock child if one exists.
            if (IsFutures && FutureOrder != null)
            {
                FutureOrder.ControlModel.InitPattern(m_initParams);
                if (FutureOrder.ControlModel.SelectPattern != null)
                {
                    // The parameter editor is built only when InitPattern left a pattern selected.
                    FutureOrder.InitPatternParamUC();
                }
                FutureOrder.SetPatternTradeStatus();
            }
            else if (StockOrder != null)
            {
                StockOrder.ControlModel.InitPattern(m_initParams);
                if (StockOrder.ControlModel.SelectPattern != null)
                {
                    StockOrder.InitPatternParamUC();
                }
                StockOrder.SetPatternTradeStatus();
            }
        }

        // 是否允许交易规则
        public void InitEnableTradeRule(bool enable)
        {
            if (IsFutures && FutureOrder != null)
            {
                // Applied only to an existing futures child while the futures tab is selected; the
                // value is not stored, so a child created later does not get it.
                FutureOrder.ControlModel.EnableTradeRule = enable;
            }
        }

        // 是否允许忽略历史
        public void InitEnableIgnoreHistory(bool enable)
        {
            if (IsFutures && FutureOrder != null)
            {
                // Also not stored; the stock child gets it whenever the futures branch does not
                // apply.
                FutureOrder.ControlModel.IsIgnoreHistory = enable;
            }
            else if (StockOrder != null)
            {
                StockOrder.ControlModel.IsIgnoreHistory = enable;
            }
        }

        // 是否显示功能成功后跳转
        public void InitEnableShowSuccessGoto(bool enable)
        {
            // Unlike the two methods above, this flag is stored and given to children created
            // later.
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

        /// <summary>
        /// 全局联动，同步到已生成的控件
        /// </summary>
        public new bool IsGlobalGanged
        {
            get
            {
                return base.IsGlobalGanged;
            }
            set
            {
                // Base is set first, so children created later copy the new value through the
                // getter.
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

        // 根据当前合约选择显示对应UI控件
        void SwitchUI()
        {
            if (CurCodeID.IsFutureContract())
            {
                // Index 0 is xtpFutures and 1 is xtpStock per the designer's AddRange order; a
                // page change raises SelectedPageChanged, which ensures the child.
                tcMain.SelectedTabPageIndex = 0;
            }
            else
            {
                tcMain.SelectedTabPageIndex = 1;
            }
        }

        // 确保股票控件生成
        private void EnsureStockUC()
        {
            // Creation runs once, while ResetFormSize at the end runs on every call.
            if (StockOrder == null)
            {
                StockOrder = new StockModeOrderV2UC();
                StockOrder.IsGlobalGanged = IsGlobalGanged;
                // Cached presets and the success-goto flag are assigned before the child is added
                // to its page.
                StockOrder.ControlModel.InitPositionSizeList = initStockPsList;
                StockOrder.ControlModel.SetInitVolumnList(initStockVolumnList);
                StockOrder.ControlModel.IsShowSuccessGoto = m_isShowSuccessGoto;

                if (AppHelper.BrokerCommFuncDisabled)
                {
                    // With broker futures functions disabled, the tab strip is hidden and the
                    // stock child is added directly to this control.
                    tcMain.Visible = false;
                    Controls.Add(StockOrder);
                }
                else
                {
                    xtpStock.SuspendLayout();
                    xtpStock.Controls.Add(StockOrder);
                    xtpStock.ResumeLayout(true);
                }

                // True when the model reports neither a position-size list nor a volume list after
                // the assignments above; at the end, this decides whether the presets are cleared
                // from the model again.
                var isDoNotPutDataToForm = ((StockOrder.ControlModel.InitPositionSizeList == null) && (StockOrder.ControlModel.InitVolumnList == null) ? true : false);

                // Assigned a second time now that the child is on its page.
                StockOrder.ControlModel.InitPositionSizeList = initStockPsList;
                StockOrder.ControlModel.SetInitVolumnList(initStockVolumnList);

                // 未选中策略时重置预设策略的初始化标记
                if ((StockOrder.ControlModel.SelectPattern == null) && (m_initParams != null))
                {
                    // The params object is shared by both children, so clearing Inited here also
                    // affects the futures child later; it is cleared only when the new child has
                    // no selected pattern.
                    m_initParams.Inited = false;
                }
                // Receives null when InitPattern was never called on this control.
                StockOrder.ControlModel.InitPattern(m_initParams);
                if (StockOrder.ControlModel.SelectPattern != null)
                {
                    StockOrder.InitPatternParamUC();
                }

                // 初始化账户
                if (m_initAccountIDs.Exists(it => TradeAccountEntity.GetIsStockAccount(it)))
                {
                    // The full account list is passed only when it holds at least one stock
                    // account.
                    StockOrder.InitTradeAccounts(m_initAccountIDs);
                }

                // 初始股票化合约
                StockOrder.InitGoods(m_initStockIDs);
                // One-shot caches are dropped after use; later Init* calls push straight to the
                // now existing child.
                m_initStockIDs = null;
                initStockPsList = null;
                initStockVolumnList = null;

                // If the model had no presets at creation, its lists are reset to null after
                // InitGoods so they stay empty.
                if (isDoNotPutDataToForm)
                {
                    StockOrder.ControlModel.InitVolumnList = null;
                    StockOrder.ControlModel.InitPositionSizeList = null;
                }
            }

            // Runs on every call, so each switch to the stock page or to a stock contract re-fits
            // the child.
            StockOrder.ResetFormSize();
        }

        // 确保期货控件生成
        private void EnsureFutureUC()
        {
            if (FutureOrder == null)
            {
                FutureOrder = new FutureModeOrderV2UC();
                FutureOrder.IsGlobalGanged = IsGlobalGanged;
                FutureOrder.ControlModel.InitPositionSizeList = initFuturePsList;
                FutureOrder.ControlModel.SetInitVolumnList(initFutureVolumnList);
                FutureOrder.ControlModel.IsShowSuccessGoto = m_isShowSuccessGoto;
                
                // Unlike the stock child, the futures child is always placed on its tab page.
                xtpFutures.SuspendLayout();
                xtpFutures.Controls.Add(FutureOrder);
                xtpFutures.ResumeLayout(true);

                // Same check as in EnsureStockUC: true when the model holds neither preset list
                // after the first assignment.
                var isDisableFormValue = ((FutureOrder.ControlModel.InitPositionSizeList == null) && (FutureOrder.ControlModel.InitVolumnList == null) ? true : false);

                FutureOrder.ControlModel.InitPositionSizeList = initFuturePsList;
                FutureOrder.ControlModel.SetInitVolumnList(initFutureVolumnList);

                // 未选中策略时重置预设策略的初始化标记
                if ((FutureOrder.ControlModel.SelectPattern == null) && (m_initParams != null))
                {
                    // Clears the shared Inited flag only when the new futures child has no
                    // selected pattern.
                    m_initParams.Inited = false;
                }
                FutureOrder.ControlModel.InitPattern(m_initParams);
                if (FutureOrder.ControlModel.SelectPattern != null)
                {
                    FutureOrder.InitPatternParamUC();
                }

                // 初始化账户
                if (m_initAccountIDs.Exists(it => !TradeAccountEntity.GetIsStockAccount(it)))
                {
                    // The full list is passed only when at least one account is not a stock
                    // account.
                    FutureOrder.InitTradeAccounts(m_initAccountIDs);
                }

                // 初始化代码
                FutureOrder.InitGoods(m_initOtherIDs);
                // Futures caches are dropped once the child has consumed them.
                m_initOtherIDs = null;
                initFuturePsList = null;
                initFutureVolumnList = null;

                // 当没有赋值的时候 置空
                if (isDisableFormValue)
                {
                    // Resets the model's lists when no presets were present at creation.
                    FutureOrder.ControlModel.InitVolumnList = null;
                    FutureOrder.ControlModel.InitPositionSizeList = null;
                }
            }

            // Re-fits the futures child on every call, not just at creation.
            FutureOrder.ResetFormSize();
        }

        /// <summary>
        /// Tab页切换：确保对应的股票或期货控件生成
        /// </summary>
        private void tcMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (e.Page == xtpStock)
            {
                // Any page other than xtpStock counts as futures, so only the futures child is
                // created for it.
                EnsureStockUC();
            }
            else
            {
                EnsureFutureUC();
            }
        }

        /// <summary>
        /// 加载后事件，第一次加载时图形自动化处理
        /// </summary>
        /// <param name="e"></param>
        bool isLoaded = false;
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // isLoaded limits the title and the tab selection to the first load.
            if (isLoaded)
            {
                return;
            }
            isLoaded = true;

            // 设置标题
            if (m_initParams != null)
            {
                // The host form's title becomes the module title and the strategy name; e.g. title
                // A and strategy B give "A - B".
                this.FindForm().Text = ModuleItemInfo.ModuleTitle + " - " + m_initParams.PatternItem.StrategyName;
            }

            // The tab is chosen from CurCodeID here; the CurCodeID setter in this control never
            // switches tabs.
            SwitchUI();
        }
    }
}
