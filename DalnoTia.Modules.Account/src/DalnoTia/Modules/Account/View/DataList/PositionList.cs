/*
 * Shows the real-time position grid for stock and futures accounts and turns the selected rows
 * into order requests. A bottom flow panel of buttons does one of two things. Some buttons open
 * order patterns looked up by key. Others pop up a shared context menu whose items call back into
 * the net, long or short adjust handlers with a chosen amount. The operation picked by the button
 * is kept in a field until a menu item is clicked. The grid's right-click menu adds one-click
 * close, reverse and option exercise entries that fill a lazily created place-order view model and
 * run its send command, while grid data comes from the view model's position list through a
 * real-time source and layouts are read and saved per display type.
 */
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using BriviVik.Common;
using BriviVik.Common.Interface;
using DalnoTia.Modules.Account.ViewModel.DataList;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart;
using BriviVik.Modules.Smart.Views.PlaceOrders;
using ZenleTec.Modules.Entities;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torsafen;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Trader.Interface;
using CyvaNix.Common;
using CPattern = ZenleTec.Modules.Entities.StrategyCreator.CPatternItem;
using IPatternCreatorService = ZenleTec.Modules.Interfaces.StrategyCreator.IPatternCreatorService;
using TBLayoutConfig = ZenleTec.Modules.Entities.TradeUnit.TBLayoutConfig;
using TBTradeCompement = ZenleTec.Modules.Entities.TradeUnit.TBTradeCompement;
using TBTradeRegion = ZenleTec.Modules.Entities.TradeUnit.TBTradeRegion;
using BriviVik.Modules.Smart.Views.Account;

namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// Position grid view that binds to RealPositionListViewModel in Init. CreateBottomToolBar must
    /// have run before any adjust menu is shown, because it creates the shared context menu that
    /// showAdjustPositionMenu fills.
    /// </summary>
    public class PositionList : BasePositionList
    {
        #region 委托
        protected Button btnAddPositionPercent;

        protected Button btnSubPositionPercent;

        protected Button btnBackhandPercent;

        protected Button btnUnLock;

        protected Button btnMovePosition;

        protected Button btnStopWin;

        protected Button btnStopLoss;

        protected Button btnComposite;

        protected Button btnExercise;

        protected Button btnShowHistoryK;

        /// <summary>
        /// Holds the bottom buttons. Being a FlowLayoutPanel, it places its children in the order
        /// they are added, so the Location values given to the buttons do not decide where they
        /// appear.
        /// </summary>
        protected FlowLayoutPanel flpToolBar;
        #endregion

        #region 变量
        /// <summary>
        /// 按持仓类型显示弹出菜单
        /// </summary>
        private ContextMenuStrip cmsClosePositionMenu;

        /// <summary>
        /// 弹出的菜单持仓操作量
        /// </summary>
        private EPositionOperater m_ShowMenuPositionOperater;

        /// <summary>
        /// 菜单项大小
        /// </summary>
        private Size m_menuItemSize = new Size(192, 22);

        /// <summary>
        /// Level the shared menu was last built for. It is null before the first build, then 0, 1
        /// or -1 as passed to showAdjustPositionMenu, and the menu is rebuilt only when a different
        /// level is asked for.
        /// </summary>
        private int? m_menuValuesLevel;

        /// <summary>
        /// Wraps the view model's position list as the grid's data source; it is wired up in Init.
        /// </summary>
        private RealTimeSource realTimeSource = new RealTimeSource();

        private PositionPlaceOrderViewModel positionPlaceOrder;
        #endregion

        #region 属性
        /// <summary>
        /// Created on first read and then reused for every one-click close or reverse, so each
        /// SendPositionPlaceOrder call overwrites its flags before using it.
        /// </summary>
        public PositionPlaceOrderViewModel PositionPlaceOrder
        {
            // The view model is built around a PositionPlaceOrder that is given this view, and the
            // same instance is returned on every later read.
            get { return positionPlaceOrder ?? (positionPlaceOrder = new PositionPlaceOrderViewModel(new PositionPlaceOrder(this))); }
        }
        #endregion
        /// <summary>
        /// Default view covers both stock and futures accounts and hides the contract type check
        /// box.
        /// </summary>
        public PositionList()
            : base(EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future, false)
        {
        }

        /// <summary>
        /// 设置No Account View
        /// </summary>
        /// <param name="showTradeAccountMode">模式</param>
        /// <param name="codeTypeCheckBoxVisible">是否显示合约类型复选框</param>
        public PositionList(EShowTradeAccountMode showTradeAccountMode, bool codeTypeCheckBoxVisible)
            : base(showTradeAccountMode, codeTypeCheckBoxVisible)
        {
        }

        /// <summary>
        /// Adds the grid columns in the order listed, which becomes the column collection order.
        /// The base call runs first, and the column fields read here are read only after it
        /// returns.
        /// </summary>
        protected override void CreateGridColumn()
        {
            base.CreateGridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewPositionList)).BeginInit();
            // Adding between BeginInit and EndInit lets the view apply the whole batch of columns
            // at once instead of reacting after each one.
            this.gridViewPositionList.Columns.AddRange(new GridColumn[] {
            this.gridColAcc,
            this.gridColTradeInvestor,
            this.gridColCodeSymbolName,
            this.gridColCustomType,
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

		/// <summary>
		/// Ignores the bar manager and places the flow-layout button bar in the bottom panel
		/// instead.
		/// </summary>
		protected override void CreateToolBar(BarManager barManager)
		{
            FlowLayoutPanel panel = CreateBottomToolBar();
            this.panelBottom.Controls.Add(panel);
        }

        #region 组件初始化
        /// <summary>
        /// 创建底部工具菜单
        /// </summary>
        public FlowLayoutPanel CreateBottomToolBar()
        {
            // Each call creates a fresh panel, fresh buttons and a fresh context menu, and rebinds
            // the fields to them.
            this.flpToolBar = new FlowLayoutPanel();
            this.btnAddPositionPercent = new Button();
            this.btnSubPositionPercent = new Button();
            this.btnBackhandPercent = new Button();
            this.btnUnLock = new Button();
            this.btnMovePosition = new Button();
            this.btnStopWin = new Button();
            this.btnStopLoss = new Button();
            this.btnComposite = new Button();
            this.btnExercise = new Button();
            this.btnShowHistoryK = new Button();
            // Layout is suspended while the buttons are added and configured, then resumed and
            // performed once at the end.
            this.flpToolBar.SuspendLayout();
            // Add order is the on-screen order. btnStopLoss is added before btnStopWin, so it
            // shows first whatever their Location values say.
            this.flpToolBar.Controls.Add(btnAddPositionPercent);
            this.flpToolBar.Controls.Add(btnSubPositionPercent);
            this.flpToolBar.Controls.Add(btnBackhandPercent);
            this.flpToolBar.Controls.Add(btnUnLock);
            this.flpToolBar.Controls.Add(btnMovePosition);
            this.flpToolBar.Controls.Add(btnStopLoss);
            this.flpToolBar.Controls.Add(btnStopWin);
            this.flpToolBar.Controls.Add(btnShowHistoryK);
            #region flpToolBar
            this.flpToolBar.AutoSize = true;

            // The panel starts at x 190 when the code type check box is shown and at x 140
            // otherwise, 50 pixels further right in the first case.
            if (this.CodeTypeCheckBoxVisible)
            {
                this.flpToolBar.Location = new System.Drawing.Point(190, 0);
            }
            else
            {
                this.flpToolBar.Location = new System.Drawing.Point(140, 0);
            }
            this.flpToolBar.Margin = new System.Windows.Forms.Padding(0);
            this.flpToolBar.Name = "flpToolBar";
            this.flpToolBar.Size = new System.Drawing.Size(1500, 25);
            this.flpToolBar.TabIndex = 0;
            #endregion
            #region btnAddPositionPercent
            this.btnAddPositionPercent.Location = new System.Drawing.Point(300, 0);
            this.btnAddPositionPercent.Name = "btnAddPositionPercent";
            this.btnAddPositionPercent.Size = new System.Drawing.Size(60, 23);
            this.btnAddPositionPercent.TabIndex = 1;
            this.btnAddPositionPercent.Text = "加仓";
            this.btnAddPositionPercent.UseVisualStyleBackColor = true;
            // The add, reduce and reverse buttons go through getSameGoodsSelects and the adjust
            // menu. Unlock, move, stop loss and trailing stop instead open order patterns by key
            // through ShowModelPlaceOrder.
            this.btnAddPositionPercent.Click += new System.EventHandler(this.btnAddPositionPercent_Click);
            #endregion
            #region btnSubPositionPercent
            this.btnSubPositionPercent.Location = new System.Drawing.Point(375, 0);
            this.btnSubPositionPercent.Name = "btnSubPositionPercent";
            this.btnSubPositionPercent.Size = new System.Drawing.Size(60, 23);
            this.btnSubPositionPercent.TabIndex = 2;
            this.btnSubPositionPercent.Text = "减仓";
            this.btnSubPositionPercent.UseVisualStyleBackColor = true;
            this.btnSubPositionPercent.Click += new System.EventHandler(this.btnSubPositionPercent_Click);
            #endregion
            #region btnBackhandPercent
            this.btnBackhandPercent.Location = new System.Drawing.Point(450, 0);
            this.btnBackhandPercent.Name = "btnBackhandPercent";
            this.btnBackhandPercent.Size = new System.Drawing.Size(60, 23);
            this.btnBackhandPercent.TabIndex = 3;
            this.btnBackhandPercent.Text = "反手";
            this.btnBackhandPercent.UseVisualStyleBackColor = true;
            this.btnBackhandPercent.Click += new System.EventHandler(this.btnBackhandPercent_Click);
            #endregion
            #region btnUnLock
            btnUnLock.Location = new System.Drawing.Point(525, 0);
            btnUnLock.Name = "btnUnLock";
            btnUnLock.Size = new System.Drawing.Size(60, 23);
            btnUnLock.TabIndex = 3;
            btnUnLock.Text = "解锁";
            btnUnLock.UseVisualStyleBackColor = true;
            btnUnLock.Click += new System.EventHandler(this.btnUnLock_Click);
            #endregion
            #region btnMovePosition
            btnMovePosition.Location = new System.Drawing.Point(600, 0);
            btnMovePosition.Name = "btnMovePosition";
            btnMovePosition.Size = new System.Drawing.Size(60, 23);
            btnMovePosition.TabIndex = 3;
            btnMovePosition.Text = "移仓";
            btnMovePosition.UseVisualStyleBackColor = true;
            btnMovePosition.Click += new System.EventHandler(this.btnMovePosition_Click);
            #endregion
            #region btnStopWin
            btnStopWin.Location = new System.Drawing.Point(675, 0);
            btnStopWin.Name = "btnStopWin";
            btnStopWin.Size = new System.Drawing.Size(90, 23);
            btnStopWin.TabIndex = 3;
            btnStopWin.Text = "触发跟踪止盈";
            btnStopWin.UseVisualStyleBackColor = true;
            btnStopWin.Click += new System.EventHandler(this.btnStopWin_Click);
            #endregion
            #region btnStopLoss
            btnStopLoss.Location = new System.Drawing.Point(750, 0);
            btnStopLoss.Name = "btnStopLoss";
            btnStopLoss.Size = new System.Drawing.Size(60, 23);
            btnStopLoss.TabIndex = 3;
            btnStopLoss.Text = "止损";
            btnStopLoss.UseVisualStyleBackColor = true;
            btnStopLoss.Click += new System.EventHandler(this.btnStopLoss_Click);
            #endregion
            #region btnComposite
            this.btnComposite.Location = new System.Drawing.Point(525, 0);
            this.btnComposite.Name = "btnComposite";
            this.btnComposite.Size = new System.Drawing.Size(60, 23);
            this.btnComposite.TabIndex = 8;
            this.btnComposite.Text = "组合";
            this.btnComposite.UseVisualStyleBackColor = true;
            this.btnComposite.Click += new System.EventHandler(this.btnComposite_Click);
            #endregion
            #region btnExercise
            this.btnExercise.Location = new System.Drawing.Point(525, 0);
            this.btnExercise.Name = "btnExercise";
            this.btnExercise.Size = new System.Drawing.Size(60, 23);
            this.btnExercise.TabIndex = 9;
            this.btnExercise.Text = "行权";
            this.btnExercise.UseVisualStyleBackColor = true;
            this.btnExercise.Click += new System.EventHandler(this.btnExercise_Click);
            #endregion
            #region btnShowHistoryK
            this.btnShowHistoryK.Location = new System.Drawing.Point(525, 0);
            this.btnShowHistoryK.Name = "btnShowHistoryK";
            this.btnShowHistoryK.Size = new System.Drawing.Size(60, 23);
            this.btnShowHistoryK.TabIndex = 9;
            this.btnShowHistoryK.Text = "复盘";
            this.btnShowHistoryK.UseVisualStyleBackColor = true;
            this.btnShowHistoryK.Click += new System.EventHandler(this.btnShowHistoryK_Click);
            #endregion

            this.flpToolBar.ResumeLayout(false);
            this.flpToolBar.PerformLayout();

            // The shared adjust menu is created empty here. showAdjustPositionMenu fills it on
            // first use and reuses it while the requested level stays the same.
            cmsClosePositionMenu = new ContextMenuStrip();
            return this.flpToolBar;
        }
        #endregion

        #region 按钮点击事件
        /// <summary>
        /// 加仓
        /// </summary>
        private void btnAddPositionPercent_Click(object sender, EventArgs e)
        {
            // Selection is limited to rows of the same kind as the first selected row, stock or
            // non-stock. An empty selection does nothing.
            List<PositionSizeEntity> selectPositionSizes = getSameGoodsSelects(false);
            if (selectPositionSizes.Count() > 0)
            {
                // Level 1 gives net, long and short submenus, each with amount choices. It is used
                // when some row has long available and some row has short available, not
                // necessarily the same row; otherwise level 0 offers only net amounts. Example:
                // one row with long 10 and short 0 plus another with long 0 and short 5 gives
                // level 1.
                if (selectPositionSizes.Exists(c => c.LongAvailablePosition != 0) &&
                    selectPositionSizes.Exists(c => c.ShortAvailablePosition != 0))
                {
                    // The operator is stored before the menu opens because the menu item handlers
                    // read it only when clicked.
                    m_ShowMenuPositionOperater = EPositionOperater.EPositionOperater_AddPositionPercent;
                    showAdjustPositionMenu(btnAddPositionPercent, 1);
                }
                else
                {
                    m_ShowMenuPositionOperater = EPositionOperater.EPositionOperater_AddPositionPercent;
                    showAdjustPositionMenu(btnAddPositionPercent, 0);
                }
            }
        }

        /// <summary>
        /// 减仓按钮
        /// </summary>
        private void btnSubPositionPercent_Click(object sender, EventArgs e)
        {
            // Same flow as the add button, with the reduce operator stored for the menu handlers
            // to map.
            List<PositionSizeEntity> selectPositionSizes = getSameGoodsSelects(false);
            if (selectPositionSizes.Count() > 0)
            {
                if (selectPositionSizes.Exists(c => c.LongAvailablePosition != 0) &&
                    selectPositionSizes.Exists(c => c.ShortAvailablePosition != 0))
                {
                    m_ShowMenuPositionOperater = EPositionOperater.EPositionOperater_SubPositionPercent;
                    showAdjustPositionMenu(btnSubPositionPercent, 1);
                }
                else
                {
                    m_ShowMenuPositionOperater = EPositionOperater.EPositionOperater_SubPositionPercent;
                    showAdjustPositionMenu(btnSubPositionPercent, 0);
                }
            }
        }

        /// <summary>
        /// 反手
        /// </summary>
        private void btnBackhandPercent_Click(object sender, EventArgs e)
        {
            List<PositionSizeEntity> selectPositionSizes = getSameGoodsSelects(false);
            if (selectPositionSizes.Count() > 0)
            {
                // Only the first row is tested. It stands for all of them because
                // getSameGoodsSelects(false) kept only rows of the same stock or non-stock kind.
                if (CodeIDExtensions.IsStockContract(selectPositionSizes.First().CodeID))
                {
                    //证券反手为减仓
                    if (MessageBox.Show("证券不支持反手，是否要减仓？", "是否减仓", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // For stock, the reverse becomes a reduce order on confirmation. It is
                        // sent straight to the place-order dialog without the menu and with no
                        // amount.
                        ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(this.Form, selectPositionSizes, EPositionOperater.EPositionOperater_SubPositionPercent);
                    }
                }
                else
                {
                    // Non-stock rows with both sides available get level -1: net, long and short
                    // items with no amount submenu, each calling its handler with null.
                    if (selectPositionSizes.Exists(c => c.LongAvailablePosition != 0) &&
                        selectPositionSizes.Exists(c => c.ShortAvailablePosition != 0))
                    {
                        m_ShowMenuPositionOperater = EPositionOperater.EPositionOperater_BackhandPercent;
                        showAdjustPositionMenu(btnBackhandPercent, -1);
                    }
                    else
                    {
                        // One-sided non-stock selections skip the menu and open the reverse order
                        // directly.
                        ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(this.Form, selectPositionSizes, EPositionOperater.EPositionOperater_BackhandPercent);
                    }
                }
            }
        }
        /// <summary>
        /// 解锁
        /// </summary>
        private void btnUnLock_Click(object sender, EventArgs e)
        {
            ShowModelPlaceOrder("解锁");
        }


        /// <summary>
        /// Searches the pattern creator's items for the one whose Key equals modelkey exactly. If
        /// none matches, it reports the key as unsupported and stops; otherwise it passes the item
        /// on with the field name of the focused grid column.
        /// </summary>
        private void ShowModelPlaceOrder(string modelkey)
        {
            CPattern cp = ServiceLocator.Current.GetInstance<IPatternCreatorService>().GetPatternItems(false, true,
                NativeRuleVisualType.ERuleVisual_All, CPattern.TradeStyles(),
                true, true).Find(c => string.Compare(c.Key, modelkey) == 0);
            if (cp == null)
            {
                MessageBox.Show("模式：" + modelkey + " 系统不支持", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Null when no column has focus; the null-conditional keeps that from throwing.
            string fieldName = this.gridViewPositionList.FocusedColumn?.FieldName;
            ShowModelPlaceOrder(cp, fieldName);
        }

        /// <summary>
        /// 移仓
        /// </summary>
        private void btnMovePosition_Click(object sender, EventArgs e)
        {
            ShowModelPlaceOrder("移仓");
        }
        /// <summary>
        /// 止盈
        /// </summary>
        private void btnStopWin_Click(object sender, EventArgs e)
        {
            ShowModelPlaceOrder("触发跟踪止盈");
        }
        /// <summary>
        /// 止损
        /// </summary>
        private void btnStopLoss_Click(object sender, EventArgs e)
        {
            // The lookup key differs from the button caption. Only the key must match a pattern
            // item.
            ShowModelPlaceOrder("固定止损");
        }
        /// <summary>
        /// Shows the shared adjust menu beside btn. Level 0 gives a flat net list: by market value,
        /// a separator, then default, 100%, 50% and 30%. A positive level gives net, long and short
        /// submenus, each holding that same list. A negative level gives the three items with no
        /// submenu, and they call their handler with null. The handler receives null for default,
        /// 100, 50 or 30, or -1 for by market value.
        /// </summary>
        private void showAdjustPositionMenu(Button btn, int valuesLevel)
        {
            ToolStripMenuItem[] getPsTypeItems(bool haveChildLevel)
            {
                return new ToolStripMenuItem[]
                {
                    getPsTypeItem(btnAdjustPositionNet_Click, haveChildLevel, "按净仓"),
                    getPsTypeItem(btnAdjustPositionLong_Click, haveChildLevel, "按多仓"),
                    getPsTypeItem(btnAdjustPositionShort_Click, haveChildLevel, "按空仓"),
                };
            }
            // Builds one side item. With children it nests the amount list under it; without
            // children its own click calls the action with null.
            ToolStripMenuItem getPsTypeItem(Action<double?> adjustAction, bool haveChildLevel, string text)
            {
                ToolStripMenuItem psTypeItem = new ToolStripMenuItem(text);
                psTypeItem.Size = m_menuItemSize;
                if (haveChildLevel)
                {
                    psTypeItem.DropDownItems.Add(getValueItem(adjustAction, -1));
                    psTypeItem.DropDownItems.Add(new ToolStripSeparator());
                    psTypeItem.DropDownItems.AddRange(getValueItems(adjustAction));
                }
                else
                {
                    psTypeItem.Click += (o, e) =>
                    {
                        adjustAction(null);
                    };
                }
                return psTypeItem;
            }

            ToolStripMenuItem[] getValueItems(Action<double?> adjustAction)
            {
                return new ToolStripMenuItem[]
                {
                    getValueItem(adjustAction, null),
                    getValueItem(adjustAction, 100),
                    getValueItem(adjustAction, 50),
                    getValueItem(adjustAction, 30),
                };
            }
            ToolStripMenuItem getValueItem(Action<double?> adjustAction, int? value)
            {
                // Label rule: null shows the default caption, and a positive value shows a
                // percentage, so 50 gives "50%". Zero or below, here -1, shows the by-market-value
                // caption.
                ToolStripMenuItem item = new ToolStripMenuItem(value == null ? "默认" : value.Value > 0 ? string.Format("{0}%", value.Value) : "按市值");
                item.Size = m_menuItemSize;
                // The lambda captures value, so each item passes its own amount when clicked.
                item.Click += (o, e) => { adjustAction(value); };
                return item;
            }
            //使用新的菜单
            if (!m_menuValuesLevel.HasValue || m_menuValuesLevel.Value != valuesLevel)
            {
                // Rebuild only when the level changes. Items bind to the handler methods, which
                // read m_ShowMenuPositionOperater and the selection at click time, so a cached
                // menu stays valid when another button reuses the same level.
                m_menuValuesLevel = valuesLevel;
                // Layout is suspended while the items are cleared and re-added.
                cmsClosePositionMenu.SuspendLayout();
                cmsClosePositionMenu.Items.Clear();
                switch (valuesLevel)
                {
                    case 0:
                        // Level 0 uses only the net handler.
                        cmsClosePositionMenu.Items.Add(getValueItem(btnAdjustPositionNet_Click, -1));
                        cmsClosePositionMenu.Items.Add(new ToolStripSeparator());
                        cmsClosePositionMenu.Items.AddRange(getValueItems(btnAdjustPositionNet_Click));
                        break;
                    default:
                        // valuesLevel > 0 decides whether the three side items carry amount
                        // submenus or act directly with a null amount.
                        cmsClosePositionMenu.Items.AddRange(getPsTypeItems(valuesLevel > 0));
                        break;
                }
                cmsClosePositionMenu.ResumeLayout(false);
                cmsClosePositionMenu.PerformLayout();
            }
            // Opens the menu at the button's right edge, level with its top.
            cmsClosePositionMenu.Show(btn, btn.Width, 0);
        }

        /// <summary>
        /// 净仓加仓/减仓 类似持仓列表的平仓
        /// </summary>
        private void btnAdjustPositionNet_Click(double? value)
        {
            // Maps the operator stored by the last button to its net variant. Add and reverse map
            // to their own net variant; any other value, including the reduce operator, maps to
            // reduce.
            EPositionOperater getPO()
            {
                switch (m_ShowMenuPositionOperater)
                {
                    case EPositionOperater.EPositionOperater_AddPositionPercent:
                        return EPositionOperater.EPositionOperater_AddPositionPercent_Net;
                    case EPositionOperater.EPositionOperater_BackhandPercent:
                        return EPositionOperater.EPositionOperater_BackhandPercent_Net;
                    default:
                        return EPositionOperater.EPositionOperater_SubPositionPercent_Net;
                }
            }
            // Selection is read again at click time, so it may differ from when the menu was
            // opened. Nothing is sent when it is empty.
            IEnumerable<PositionSizeEntity> selectPositionSizes = getSameGoodsSelects(false);
            if (selectPositionSizes.Count() > 0)
            {
                // value is the menu amount: null for default, 100, 50 or 30, or -1 for by market
                // value.
                ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(this.Form, selectPositionSizes.ToList(), getPO(), value);
            }
        }

        /// <summary>
        /// 下单
        /// </summary>
        private void btnAdjustPositionLong_Click(double? value)
        {
            // Same mapping as the net handler, but to the long variants.
            EPositionOperater getPO()
            {
                switch (m_ShowMenuPositionOperater)
                {
                    case EPositionOperater.EPositionOperater_AddPositionPercent:
                        return EPositionOperater.EPositionOperater_AddPositionPercent_Long;
                    case EPositionOperater.EPositionOperater_BackhandPercent:
                        return EPositionOperater.EPositionOperater_BackhandPercent_Long;
                    default:
                        return EPositionOperater.EPositionOperater_SubPositionPercent_Long;
                }

            }
            IEnumerable<PositionSizeEntity> selectPositionSizes = getSameGoodsSelects(false);
            if (selectPositionSizes.Count() > 0)
            {
                ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(this.Form, selectPositionSizes.ToList(), getPO(), value);
            }
        }

        /// <summary>
        /// 下单
        /// </summary>
        private void btnAdjustPositionShort_Click(double? value)
        {
            // Same mapping as the net handler, but to the short variants.
            EPositionOperater getPO()
            {
                switch (m_ShowMenuPositionOperater)
                {
                    case EPositionOperater.EPositionOperater_AddPositionPercent:
                        return EPositionOperater.EPositionOperater_AddPositionPercent_Short;
                    case EPositionOperater.EPositionOperater_BackhandPercent:
                        return EPositionOperater.EPositionOperater_BackhandPercent_Short;
                    default:
                        return EPositionOperater.EPositionOperater_SubPositionPercent_Short;
                }
            }
            IEnumerable<PositionSizeEntity> selectPositionSizes = getSameGoodsSelects(false);
            if (selectPositionSizes.Count() > 0)
            {
                ServiceLocator.Current.GetInstance<IModuleService>().ShowPlaceOrder(this.Form, selectPositionSizes.ToList(), getPO(), value);
            }
        }

        /// <summary>
        /// 组合
        /// </summary>
        private void btnComposite_Click(object sender, EventArgs e)
        {
            ReadFirstSelectdRow(out PositionSizeEntity row);
        }

        /// <summary>
        /// 期权行权
        /// </summary>
        private void btnExercise_Click(object sender, EventArgs e)
        {
            ReadFirstSelectdRow(out PositionSizeEntity row);
        }

        /// <summary>
        /// 复盘
        /// </summary>
        private void btnShowHistoryK_Click(object sender, EventArgs e)
        {
            // Replays history for the first selected row. When nothing is selected it shows a
            // prompt asking the user to choose a position.
            if (ReadFirstSelectdRow(out PositionSizeEntity row))
            {
                ViewModel.ShowHistoryK(true, row);
            }
            else
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Info, "请选择需要复盘的持仓合约");
            }
        }

        /// <summary>
        /// Returns true with the first selected row, or false with null when the selection is empty
        /// or its first entry is null.
        /// </summary>
        private bool ReadFirstSelectdRow(out PositionSizeEntity firstSelectedRow)
        {
            List<PositionSizeEntity> selectedRowHandles = GetSelectedRows(false);
            if (selectedRowHandles.Count == 0)
            {
                firstSelectedRow = null;
                return false;
            }
            PositionSizeEntity row = selectedRowHandles.FirstOrDefault();
            if (row == null)
            {
                firstSelectedRow = null;
                return false;
            }
            firstSelectedRow = row;
            return true;
        }

        /// <summary>
        /// Returns the selected rows narrowed to those like the first row. With isSameGoods true,
        /// only rows with an equal CodeID are kept. With false, which every caller here passes, a
        /// row is kept when its stock test matches the first row's. Example: selecting a stock then
        /// a future keeps only the stock. Zero or one row is returned as is, so callers must still
        /// check for empty.
        /// </summary>
        private List<PositionSizeEntity> getSameGoodsSelects(bool isSameGoods = true)
        {
            List<PositionSizeEntity> selectedRowHandles = GetSelectedRows(false);
            if (selectedRowHandles.Count <= 1)
            {
                //不需要调整的情况
                return selectedRowHandles;
            }
            PositionSizeEntity first = selectedRowHandles[0];
            if (isSameGoods)
            {
                return selectedRowHandles.Where(c => c.CodeID.Equals(first.CodeID)).ToList();
            }
            else
            {
                var isStock = first.CodeID.IsStockContract();
                return selectedRowHandles.Where(c => c.CodeID.IsStockContract() == isStock).ToList();
            }
        }

        private void BsiDisplayType_Popup(object sender, EventArgs e)
        {
            foreach (BarCheckItem item in htDisplayItem.Values)
            {
                item.Checked = false;
            }
            if (this.ViewModel == null || !htDisplayItem.ContainsKey(this.ViewModel.DisplayType))
                return;
            htDisplayItem[this.ViewModel.DisplayType].Checked = true;
        }
        #endregion

        /// <summary>
        /// Creates the view model and binds the grid through the real-time source. The source wraps
        /// the view model's PositionSizeList, so the view model must exist first.
        /// </summary>
        protected override void Init()
        {
            this.ViewModel =
                new RealPositionListViewModel(this, this.ShowTradeAccountMode);


            this.realTimeSource.DisplayableProperties = null;
            this.realTimeSource.UseWeakEventHandler = true;
            this.realTimeSource.DataSource = this.ViewModel.PositionSizeList;
            // The grid reads the real-time source rather than the list itself, so list updates
            // reach the grid through the source.
            this.gridControlPositionList.DataSource = this.realTimeSource;
            this.gridViewPositionList.EnableDynamicLocate = true;
        }

        #region 布局设置

        /// <summary>
        /// Layout is keyed by the position component, the real region and the current display type,
        /// so each display type keeps its own saved layout. The result is also stored in
        /// CurrentLayoutConfig.
        /// </summary>
        protected override TBLayoutConfig ReadCurrentLayoutConfig()
        {
            this.CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.Position, TBTradeRegion.Real, this.ViewModel.DisplayType);
            return this.CurrentLayoutConfig;
        }

        protected override void ResetCurrentLayoutConfig()
        {
            // Replaces the current layout with the system default for this display type without
            // saving it. Only SaveCurrentLayoutConfig writes CurrentLayoutConfig back as the user
            // layout.
            this.CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.Position, TBTradeRegion.Real, this.ViewModel.DisplayType);
        }

        protected override void SaveCurrentLayoutConfig()
        {
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.Position, TBTradeRegion.Real, this.ViewModel.DisplayType, this.CurrentLayoutConfig);
        }
        #endregion

        /// <summary>
        /// Converts a grid row handle to a data source index unless it already is one, since
        /// sorting and grouping make the two differ. For example, handle 0 may show source row 5
        /// after a sort. Returns null while there is no view model.
        /// </summary>
        protected override PositionSizeEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            int sourceRowIndex = rowHandle;
            if (!isSourceIndex)
            {
                sourceRowIndex = this.gridViewPositionList.GetDataSourceRowIndex(rowHandle);
            }
            return this.ViewModel?.GetPositionSizeEntity(sourceRowIndex);
        }


        protected override void InsertRealContextMenus(PopupMenu popupMenu)
        {
        }

        /// <summary>
        /// Builds the right-click entries from the current selection. An all-stock selection, which
        /// includes an empty one, gets a single close-all item. Otherwise close-all becomes a
        /// submenu with all, long and short entries, with long and short enabled only when that
        /// side's total is above zero, and a matching reverse submenu is added. An exercise item
        /// appears when any selected row can exercise.
        /// </summary>
        protected override void InsertOtherContextMenus(PopupMenu popupMenu)
        {
            GetPositionListHasLongShort(out bool isAllStock, out bool hasLong, out bool hasShort, out bool hasCanOptionExer);
            if (isAllStock)
            {
                BarButtonItem bsiAllPosition = new BarButtonItem() { Name = "bbiAllPosition", Caption = "一键全平" };
                // isLongCheck null means all sides; isCover true means close rather than reverse.
                bsiAllPosition.ItemClick += ((o, e) => SendPositionPlaceOrder(null, true));
                popupMenu.ItemLinks.Add(bsiAllPosition);
            }
            else
            {
                BarSubItem bsiAllPosition = new BarSubItem() { Name = "bsiCloseAllPosition", Caption = "一键全平" };
                popupMenu.ItemLinks.Add(bsiAllPosition);
                BarButtonItem bbiAllPosition = new BarButtonItem() { Name = "bbiAllPosition", Caption = "全部" };
                bbiAllPosition.ItemClick += ((o, e) => SendPositionPlaceOrder(null, true));
                bsiAllPosition.ItemLinks.Add(bbiAllPosition);
                BarButtonItem bbiLongPosition = new BarButtonItem() { Name = "bbiLongPosition", Caption = "多头", Enabled = hasLong };
                bbiLongPosition.ItemClick += ((o, e) => SendPositionPlaceOrder(true, true));
                bsiAllPosition.ItemLinks.Add(bbiLongPosition);
                BarButtonItem bbiShortPosition = new BarButtonItem() { Name = "bbiShortPosition", Caption = "空头", Enabled = hasShort };
                bbiShortPosition.ItemClick += ((o, e) => SendPositionPlaceOrder(false, true));
                bsiAllPosition.ItemLinks.Add(bbiShortPosition);
            }
            if (!isAllStock)
            {
                BarSubItem bsiBackPosition = new BarSubItem() { Name = "bbiBackPosition", Caption = "一键反手"};
                popupMenu.ItemLinks.Add(bsiBackPosition);
                BarButtonItem bbiBackAllPosition = new BarButtonItem() { Name = "bbiBackAllPosition", Caption = "全部" };
                // isCover false sends a reverse for the same all, long or short choice.
                bbiBackAllPosition.ItemClick += ((o, e) => SendPositionPlaceOrder(null, false));
                bsiBackPosition.ItemLinks.Add(bbiBackAllPosition);
                BarButtonItem bbiBackLongPosition = new BarButtonItem() { Name = "bbiBackLongPosition", Caption = "多头", Enabled = hasLong };
                bbiBackLongPosition.ItemClick += ((o, e) => SendPositionPlaceOrder(true, false));
                bsiBackPosition.ItemLinks.Add(bbiBackLongPosition);
                BarButtonItem bbiBackShortPosition = new BarButtonItem() { Name = "bbiBackShortPosition", Caption = "空头", Enabled = hasShort };
                bbiBackShortPosition.ItemClick += ((o, e) => SendPositionPlaceOrder(false, false));
                bsiBackPosition.ItemLinks.Add(bbiBackShortPosition);
            }
            if (hasCanOptionExer)
            {
                BarButtonItem bbiOptionExer = new BarButtonItem() { Name = "bbiOptionExer", Caption = "行权" };
                bbiOptionExer.ItemClick += ((o, e) => ShowOptionExer());
                popupMenu.ItemLinks.Add(bbiOptionExer);
            }
        }

        /// <summary>
        /// Shows the account column only when more than one trade account is present, and then
        /// moves it to the first position.
        /// </summary>
        protected override void SwitchSingleAccountView()
        {
            gridColAcc.Visible = DataManager.Instance.DataCenter.TradeAccountData.IsMultipleAccount();
            if (gridColAcc.Visible)
            {
                gridColAcc.VisibleIndex = 0;
            }
        }

        /// <summary>
        /// Scans the view model's full selection, not the same-kind subset the buttons use. Any
        /// non-stock row clears isAllStock, long and short totals are summed, and any exercisable
        /// row sets hasCanOptionExer. Example: LongTotal 3 and 0 sum to 3, so hasLong is true. With
        /// no rows, isAllStock stays true and every other flag is false.
        /// </summary>
        private void GetPositionListHasLongShort(out bool isAllStock, out bool hasLong, out bool hasShort, out bool hasCanOptionExer)
        {
            //合约列表是否有长仓
            long sumLongTotal = 0;
            //合约列表是否有空仓
            long sumShortTotal = 0;
            hasCanOptionExer = false;
            isAllStock = true;
            foreach (PositionSizeEntity item in this.ViewModel.SelectedPositionSizes)
            {
                if (!CodeIDExtensions.IsStockContract(item.CodeID))
                {
                    isAllStock = false;
                }
                // Totals are summed into long variables, and a side counts as present only if its
                // sum is above zero.
                sumLongTotal += item.LongTotal;
                sumShortTotal += item.ShortTotal;

                if (item.IsCanOptionExer())
                {
                    hasCanOptionExer = true;
                }
            }
            hasLong = sumLongTotal > 0;
            hasShort = sumShortTotal > 0;
        }

        /// <summary>
        /// 发送下单
        /// </summary>
        /// <param name="isCover">是否是一键全平(反手)</param>
        /// <param name="isLongCheck">后台是否校验多空 全部(null)、多头(true)、空头（false)</param>
        private void SendPositionPlaceOrder(bool? isLongCheck, bool isCover)
        {
            // The shared view model keeps these flags between calls, so both are set each time
            // before InitData loads the selection and SendCmd runs.
            PositionPlaceOrder.IsLongCheck = isLongCheck;
            PositionPlaceOrder.IsCover = isCover;
            PositionPlaceOrder.InitData(this.ViewModel.SelectedPositionSizes);
            PositionPlaceOrder.SendCmd.Execute(null);
        }

        /// <summary>
        /// 期权行权
        /// </summary>
        private void ShowOptionExer()
        {
            // Only the first exercisable row is used; if there is none, nothing opens.
            PositionSizeEntity positionSizeEntity = this.ViewModel.SelectedPositionSizes.FirstOrDefault(c => c.IsCanOptionExer());
            if (positionSizeEntity == null)
            {
                return;
            }
            OptionExerUC optionExerUC = new OptionExerUC();
            // The control's view model is given the chosen row before the dialog opens, and the
            // dialog takes the control's own size.
            optionExerUC.ViewModel.Init(positionSizeEntity);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(optionExerUC, new FormOptions("期权行权", optionExerUC.Size, true, null));
        }

        /// <summary>
        /// 持仓列表部分下单需要的操作菜单，弹出菜单功能，分菜单
        /// </summary>
        /// <param name="adjustAction">调整持仓的操作 委托</param>
        /// <returns></returns>
        private ToolStripMenuItem[] GetValueMenuItems(Action<double?> adjustAction)
        {
            return new ToolStripMenuItem[]
            {
                    GetValueMenuItem(adjustAction, null),
                    GetValueMenuItem(adjustAction, 100),
                    GetValueMenuItem(adjustAction, 50),
                    GetValueMenuItem(adjustAction, 30),
            };
        }

        /// <summary>
        /// 持仓列表部分下单需要的操作菜单，弹出菜单功能
        /// </summary>
        /// <param name="adjustAction">调整持仓的操作 委托</param>
        /// <param name="value">调整持仓的具体值</param>
        /// <returns></returns>
        private ToolStripMenuItem GetValueMenuItem(Action<double?> adjustAction, int? value)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(value == null ? "默认" : value.Value > 0 ? string.Format("{0}%", value.Value) : "按市值");
            item.Size = m_menuItemSize;
            item.Click += (o, e) => { adjustAction(value); };
            return item;
        }
    }
}
