/*
 * Shows the live account's working orders in a grid fed by a RealTimeSource over the view model's
 * FilterOrderList, and adds a bottom toolbar that cancels all orders, cancels the focused order,
 * opens a reprice menu or chases the price. Reprice and chase both take the focused row through
 * GetRowData and refuse missing or finished orders. Each then loads a trade rule from
 * TacticService and hands an OrderTradeEntity to the module service's dialog. Reprice also
 * proposes a price taken from the latest market data and the order direction. The layout overrides
 * key their configurations on OrderTrade, Real and the current DisplayType. The layout methods and
 * most handlers dereference ViewModel, so they depend on Init having run.
 */
using DevExpress.Data;
using System;
using System.Windows.Forms;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Quote;
using ZenleTec.Services.Tactic;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.ViewModel.DataList;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using Microsoft.Practices.ServiceLocation;
using System.Linq;

namespace DalnoTia.Modules.Account.View.DataList
{
    /// <summary>
    /// Working-order list for the live account. Its bottom toolbar has cancel-all, cancel, reprice
    /// and chase buttons.
    /// </summary>
    public class OrderList : BaseOrderList
    {
        /// <summary>
        /// These buttons are assigned only in CreateBottomToolBar, so they stay null until
        /// CreateToolBar has run.
        /// </summary>
        protected Button btnCancelAllOrder;
        protected Button btnCancelSingleOrder;
        protected Button btnChangeOrderPrice;
        protected Button btnChasingOrderPrice;


        /// <summary>
        /// This popup is opened by the reprice button, and each of its four items calls
        /// OrderChangePrice with a different price type.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmsChangePriceMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;


        protected override void CreateGridColumn()
        {
            base.CreateGridColumn();
            // BeginInit and EndInit batch the column and sort changes, so the view applies them
            // together.
            this.gridViewOrderList.BeginInit();
            // The cancel column comes first and the account id column second, which matches the
            // VisibleIndex of 1 that SwitchSingleAccountView gives the account column.
            this.gridViewOrderList.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnCancelOrder,
            this.gridColTradeId,
            this.gridColTradeInvestor,
            this.gridColumnCode,
            this.gridColumnCodeSymbolName,
            this.gridColumnInsertTime,
            this.gridColumnPrice,
            this.gridColumnStatus,
            this.gridColumnDirect,
            this.gridColumnPsType,
            this.gridColumnOrderVolume,
            this.gridColumnFilledVolume,
            this.gridColumnFillPrice,
            this.gridColumnFillAmount,
            this.gridColumnSurplusVolume,
            this.gridColumnInstructionTypeDesc,
            this.gridColumnAimType,
            this.gridColumnOrderNo,
            this.gridColumnOrderSource,
            this.gridColumnFailReason,
            this.gridColumn22,
            this.gridColumnIndex,
            this.gridColumnCommissionCharge,
            this.gridColumnTheoryPrice,
            this.gridColumnCompetitorPrice,
            this.gridColumnCancelTime,
            this.gridColumnCancelSource});

            // Newest orders sort first.
            this.gridViewOrderList.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnInsertTime, DevExpress.Data.ColumnSortOrder.Descending)});

            this.gridViewOrderList.EndInit();
        }

        /// <summary>
        /// The bar manager is not used. This list's toolbar is made of plain buttons on the flow
        /// panel.
        /// </summary>
        protected override void CreateToolBar(DevExpress.XtraBars.BarManager barManager)
        {
            this.CreateBottomToolBar();
        }


        /// <summary>
        /// Builds the bottom toolbar buttons and the reprice popup menu. The fixed locations are
        /// overridden by the flow layout panel that hosts them.
        /// </summary>
        private void CreateBottomToolBar()
        {
            this.btnCancelAllOrder = new System.Windows.Forms.Button();
            this.btnCancelSingleOrder = new System.Windows.Forms.Button();
            this.btnChangeOrderPrice = new System.Windows.Forms.Button();
            this.btnChasingOrderPrice = new System.Windows.Forms.Button();

            // Layout is suspended while the four buttons are added and configured.
            // ResumeLayout(false) followed by PerformLayout then arranges them in a single pass.
            this.flpToolBar.SuspendLayout();

            // The order of these Add calls sets the order of the buttons on the panel.
            this.flpToolBar.Controls.Add(this.btnCancelAllOrder);
            this.flpToolBar.Controls.Add(this.btnCancelSingleOrder);
            this.flpToolBar.Controls.Add(this.btnChangeOrderPrice);
            this.flpToolBar.Controls.Add(this.btnChasingOrderPrice);


            this.btnCancelAllOrder.Location = new System.Drawing.Point(300, 3);
            this.btnCancelAllOrder.Name = "btnCancelAllOrder";
            this.btnCancelAllOrder.Size = new System.Drawing.Size(60, 25);
            this.btnCancelAllOrder.TabIndex = 1;
            this.btnCancelAllOrder.Text = "全撤";
            this.btnCancelAllOrder.UseVisualStyleBackColor = true;
            this.btnCancelAllOrder.Click += new System.EventHandler(this.btnCancelAllOrder_Click);

            this.btnCancelSingleOrder.Location = new System.Drawing.Point(375, 3);
            this.btnCancelSingleOrder.Name = "btCancel";
            this.btnCancelSingleOrder.Size = new System.Drawing.Size(60, 25);
            this.btnCancelSingleOrder.TabIndex = 1;
            this.btnCancelSingleOrder.Text = "撤单";
            this.btnCancelSingleOrder.UseVisualStyleBackColor = true;
            this.btnCancelSingleOrder.Click += new System.EventHandler(this.btnCancelSingleOrder_Click);

            this.btnChangeOrderPrice.Location = new System.Drawing.Point(450, 3);
            this.btnChangeOrderPrice.Name = "btnChangeOrderPrice";
            this.btnChangeOrderPrice.Size = new System.Drawing.Size(60, 25);
            this.btnChangeOrderPrice.TabIndex = 1;
            this.btnChangeOrderPrice.Text = "改价";
            this.btnChangeOrderPrice.UseVisualStyleBackColor = true;
            this.btnChangeOrderPrice.Click += new System.EventHandler(this.btnChangeOrderPrice_Click);

            this.btnChasingOrderPrice.Location = new System.Drawing.Point(525, 3);
            this.btnChasingOrderPrice.Name = "btnChasingOrderPrice";
            this.btnChasingOrderPrice.Size = new System.Drawing.Size(60, 25);
            this.btnChasingOrderPrice.TabIndex = 1;
            this.btnChasingOrderPrice.Text = "追价";
            this.btnChasingOrderPrice.UseVisualStyleBackColor = true;
            this.btnChasingOrderPrice.Click += new System.EventHandler(this.btnChasingOrderPrice_Click);

            // The panel is laid out here, after every button has its size and text.
            this.flpToolBar.ResumeLayout(false);
            this.flpToolBar.PerformLayout();

            // Each reprice menu item passes a different price source to OrderChangePrice.
            this.cmsChangePriceMenu = new System.Windows.Forms.ContextMenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            // The strip's layout is suspended until all four items are added and sized, then
            // resumed at the end.
            this.cmsChangePriceMenu.SuspendLayout();
            // 
            // cmsChangePriceMenu
            // 
            this.cmsChangePriceMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
            this.cmsChangePriceMenu.Name = "cmsChangePriceMenu";
            this.cmsChangePriceMenu.Size = new System.Drawing.Size(193, 92);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(192, 22);
            this.toolStripMenuItem1.Text = "最新价";
            // These lambdas read the focused row only when clicked, so a row focused after the
            // menu opened is the one that gets repriced.
            this.toolStripMenuItem1.Click += (o, e) => { OrderChangePrice(EOrderChangePriceType.Last); };
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(192, 22);
            this.toolStripMenuItem2.Text = "对手价";
            this.toolStripMenuItem2.Click += (o, e) => { OrderChangePrice(EOrderChangePriceType.Ask); };
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(192, 22);
            this.toolStripMenuItem3.Text = "挂单价";
            this.toolStripMenuItem3.Click += (o, e) => { OrderChangePrice(EOrderChangePriceType.Bid); };
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(192, 22);
            this.toolStripMenuItem4.Text = "自定义";
            // Custom skips the market lookup, so the dialog opens with the order's own price for
            // manual entry.
            this.toolStripMenuItem4.Click += (o, e) => { OrderChangePrice(EOrderChangePriceType.Custom); };


            this.cmsChangePriceMenu.ResumeLayout(false);
            this.cmsChangePriceMenu.PerformLayout();
        }




        /// <summary>
        /// This list instance owns one RealTimeSource, which Init configures and binds.
        /// </summary>
        private DevExpress.Data.RealTimeSource realTimeSource = new DevExpress.Data.RealTimeSource();

        private void btnCancelAllOrder_Click(object sender, EventArgs e)
        {
            // Cancel-all needs no selected row. If the view model is not yet created, the click
            // does nothing.
            this.ViewModel?.DirectCancelAllOrderCmd.Execute(null);
        }

        /// <summary>
        /// This handler dereferences ViewModel without a null check, unlike cancel-all.
        /// </summary>
        private void btnCancelSingleOrder_Click(object sender, EventArgs e)
        {
            // Uses the focused row. With no focused row there is no entity, and the user is
            // prompted instead.
            var order = this.GetRowData(this.gridViewOrderList.FocusedRowHandle, false);
            if (order == null)
            {
                MessageBox.Show("请先选择委托单！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The entity comes from the focused row mapped through the filtered source, so it is
            // the order the user sees selected.
            this.ViewModel.CancelOrderCmd.Execute(order);
        }


        private void btnChangeOrderPrice_Click(object sender, EventArgs e)
        {
            // The reprice menu opens at the right edge of its button.
            this.cmsChangePriceMenu.Show(this.btnChangeOrderPrice, this.btnChangeOrderPrice.Width, 0);
        }

        /// <summary>
        /// Chasing has no menu and goes straight to OrderAppendPrice, which does its own checks.
        /// </summary>
        private void btnChasingOrderPrice_Click(object sender, EventArgs e)
        {
            this.OrderAppendPrice();
        }


        /// <summary>
        /// Recheck the display-type menu on open. Every item is cleared first, so with no view
        /// model or an unknown type nothing stays checked.
        /// </summary>
        private void BsiDisplayType_Popup(object sender, EventArgs e)
        {
            // Clearing every item first keeps an earlier selection from staying checked after the
            // type has changed.
            foreach (var item in this.htDisplayItem.Values)
            {
                item.Checked = false;
            }

            if (this.ViewModel == null)
            {
                return;
            }

            // This guard keeps the indexed lookup below from running for a display type that has
            // no menu item.
            if (!this.htDisplayItem.ContainsKey(this.ViewModel.DisplayType))
            {
                return;
            }

            this.htDisplayItem[this.ViewModel.DisplayType].Checked = true;
        }

        /// <summary>
        /// Same as the display menu, for the filter type.
        /// </summary>
        private void BsiFilterType_Popup(object sender, EventArgs e)
        {
            // Clearing every item first keeps an earlier selection from staying checked after the
            // type has changed.
            foreach (var item in this.htFilterItem.Values)
            {
                item.Checked = false;
            }

            if (this.ViewModel == null)
            {
                return;
            }

            // The same guard as for the display menu, applied to the filter type.
            if (!this.htFilterItem.ContainsKey(this.ViewModel.FilterType))
            {
                return;
            }

            this.htFilterItem[this.ViewModel.FilterType].Checked = true;
        }

        protected override string GetBoardString()
        {
            // This fixed string is the same for every instance of the live list.
            return "Real";
        }

        protected override void Init()
        {
            // The grid binds to FilterOrderList, the filtered view, so GetRowData indexes into
            // that list.
            this.ViewModel = new RealOrderListViewModel(this);
            // With weak handlers, updates from the list do not keep this control referenced
            // through the source's subscriptions.
            this.realTimeSource.DisplayableProperties = null;
            this.realTimeSource.UseWeakEventHandler = true;
            // The filtered list is the one bound here, so hidden orders never get row handles.
            this.realTimeSource.DataSource = this.ViewModel.FilterOrderList;
            this.gridControlOrderList.DataSource = this.realTimeSource;
            this.gridViewOrderList.EnableDynamicLocate = true;


        }

        protected override TBLayoutConfig ReadCurrentLayoutConfig()
        {
            // The loaded layout is cached so that the save override writes back this same object.
            this.CurrentLayoutConfig = TradeLayoutService.Instance.ReadUserLayout(TBTradeCompement.OrderTrade, TBTradeRegion.Real, this.ViewModel.DisplayType);
            return this.CurrentLayoutConfig;
        }

        protected override void ResetCurrentLayoutConfig()
        {
            // This only replaces the cached config with the system layout. Nothing is persisted
            // until a save.
            this.CurrentLayoutConfig = TradeLayoutService.Instance.RestoreSysLayout(TBTradeCompement.OrderTrade, TBTradeRegion.Real, this.ViewModel.DisplayType);
        }

        protected override void SaveCurrentLayoutConfig()
        {
            // This writes whatever CurrentLayoutConfig holds, so a read or reset must have set it
            // first.
            TradeLayoutService.Instance.SaveUserLayout(TBTradeCompement.OrderTrade, TBTradeRegion.Real, this.ViewModel.DisplayType, this.CurrentLayoutConfig);
        }

        /// <summary>
        /// Maps a view row handle to the source index, unless the caller already passes a source
        /// index.
        /// </summary>
        protected override OrderEntity GetRowData(int rowHandle, bool isSourceIndex)
        {
            int index = rowHandle;
            if (!isSourceIndex)
            {
                // With the grid sorted by insert time descending, the newest order has row handle
                // 0 while its source index may be the last one.
                index = this.gridViewOrderList.GetDataSourceRowIndex(rowHandle);
            }
            // The cancel, reprice and chase handlers treat a null result as having no selected
            // order.
            return this.ViewModel.GetOrderEntity(index);
        }

        protected override void InsertRealContextMenus(DevExpress.XtraBars.PopupMenu popupMenu)
        {
            DevExpress.XtraBars.BarButtonItem bbiOrderAskWatch = new DevExpress.XtraBars.BarButtonItem();
            bbiOrderAskWatch.Name = "barButtonItem1";
            bbiOrderAskWatch.Caption = "快速全撤";
            // This item calls ShowCancelAllOrder, not the view model's DirectCancelAllOrderCmd
            // that the toolbar button runs.
            bbiOrderAskWatch.ItemClick += (o, e) => { this.ShowCancelAllOrder(); };

            popupMenu.ItemLinks.Add(bbiOrderAskWatch);

        }
        protected override void SwitchSingleAccountView()
        {
            // Visibility is recomputed on each call from whether more than one trade account is
            // loaded.
            this.gridColTradeId.Visible = DataManager.Instance.DataCenter.TradeAccountData.IsMultipleAccount();
            // When the column is hidden, its VisibleIndex is left unchanged.
            if (this.gridColTradeId.Visible)
            {
                // Index 1 keeps the account column after the cancel column at index 0.
                this.gridColTradeId.VisibleIndex = 1;
            }
        }

        /// <summary>
        /// 自定义改价类型
        /// </summary>
        private enum EOrderChangePriceType
        {
            /// <summary>
            /// 委托下单框最新价
            /// </summary>
            Last = 0,
            /// <summary>
            /// 委托下单框对手价
            /// </summary>
            Ask,
            /// <summary>
            /// 委托下单框挂单价
            /// </summary>
            Bid,
            /// <summary>
            /// 自定义
            /// </summary>
            Custom,
        }
        /// <summary>
        /// 自定义改价
        /// </summary>
        private void OrderChangePrice(EOrderChangePriceType priceType)
        {
            // Both checks run first, so a reprice needs a focused, unfinished order. A null order
            // or null native order counts as finished.
            var order = this.GetRowData(this.gridViewOrderList.FocusedRowHandle, false);
            // A focused group row or no focused row gives a null entity here.
            if (order == null)
            {
                MessageBox.Show("请先选择委托单！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The ?. operators give null when GetOrder returns nothing, and null != false is true,
            // so the order is refused.
            if (order?.GetOrder()?.IsFinish() != false)
            {
                MessageBox.Show("请选择未完成的委托单！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //取改价模式
            var rule = TacticService.Instance.GetTradeRuleProerty("委托改价", true);
            // The reprice mode comes from the "委托改价" trade rule and must be a price-type rule, or
            // nothing opens.
            if (rule == null || rule.RuleType != NativeTradeRuleType.ERule_SystemModel)
            {
                // Both a missing rule and a rule of any other type end here, before any market
                // data is read.
                MessageBox.Show("获取[委托改价]模式配置失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            #region 取对应价格
            //根据委托方向取对手价所需要的参数
            double changePrice = order.Price;

            // Custom never reads market data, so changePrice keeps order.Price and the dialog is
            // told to take the price the user enters.
            bool useInputPrice = priceType == EOrderChangePriceType.Custom;
            // This flag is set only when a market price is actually found. The dialog receives
            // useInputPrice || !changePriceSuccess. For example, an Ask reprice with an empty
            // depth list opens for manual entry, prefilled with the order's own price.
            bool changePriceSuccess = false;

            //非自定义价情形，取最新价
            if (!useInputPrice)
            {
                //取堆栈，为空则使用自定义价
                NativeDepthMarketData market = new NativeDepthMarketData();
                // An empty error string means market data was read. Any error keeps the order
                // price.
                var err = QuoteService.Instance.GetLastMarketData(new GoodsKey(order.CodeID), ref market);
                // A non-empty error skips every branch below, so the flag stays false and the
                // order price is proposed.
                if (string.IsNullOrEmpty(err))
                {
                    // The null check covers the case where the ref call leaves market set to null.
                    if (market != null)
                    {
                        // Last takes the last traded price with no buy or sell swap.
                        if (priceType == EOrderChangePriceType.Last)
                        {
                            changePriceSuccess = true;
                            changePrice = market.last;
                        }
                        else   //买入时对手价用卖价、挂单价用买件，卖出时反之
                        {
                            // Only the first depth level is used. With no levels the price stays
                            // unresolved.
                            NativeBidAsk market_bid_ask = market.bidAsks?.FirstOrDefault();
                            // FirstOrDefault returns null when the list is empty, and bidAsks?.
                            // also gives null when the list itself is missing. Both cases skip
                            // this block.
                            if (market_bid_ask != null)
                            {
                                changePriceSuccess = true;
                                // For a buy, Ask means the ask side and Bid the bid side, and a
                                // sell swaps them. For example, at bid 100 and ask 101, a buy
                                // "Ask" reprice proposes 101 and a sell "Ask" reprice proposes
                                // 100.
                                bool isBuy = order.Direct.IsBuy();
                                // Last and Custom are handled before this point, so only Ask and
                                // Bid reach this switch.
                                switch (priceType)
                                {
                                    case EOrderChangePriceType.Ask:
                                        changePrice = isBuy ? market_bid_ask.ask : market_bid_ask.bid;
                                        break;
                                    case EOrderChangePriceType.Bid:
                                        changePrice = isBuy ? market_bid_ask.bid : market_bid_ask.ask;
                                        break;
                                    default:
                                        break;
                                }
                            }


                        }
                    }

                }

            }


            #endregion

            //弹框改价
            ServiceLocator.Current.GetInstance<IModuleService>().ShowChangePriceModePlaceOrder(this.Form, new OrderTradeEntity(order), changePrice, useInputPrice || !changePriceSuccess, new CPatternItem(rule));//如果是下单框则使用下单框的填写价格
        }

        /// <summary>
        /// 委托追价
        /// </summary>
        private void OrderAppendPrice()
        {
            // Chasing has the same preconditions as repricing: a focused, unfinished order and a
            // price-type "委托追价" rule.
            var order = this.GetRowData(this.gridViewOrderList.FocusedRowHandle, false);
            // A null entity here means no usable focused row, as in OrderChangePrice.
            if (order == null)
            {
                MessageBox.Show("请先选择委托单！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A missing native order is refused the same way as a finished one.
            if (order?.GetOrder()?.IsFinish() != false)
            {
                MessageBox.Show("请选择未完成的委托单！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //取委托追价价格类型
            var rule = TacticService.Instance.GetTradeRuleProerty("委托追价", true);
            // The rule has to be the same system-model type that repricing requires, under the
            // chase rule name instead.
            if (rule == null || rule.RuleType != NativeTradeRuleType.ERule_SystemModel)
            {
                MessageBox.Show("获取[委托追价]模式配置失败！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //弹框追价
            ServiceLocator.Current.GetInstance<IModuleService>().ShowAppendPriceModePlaceOrder(this.Form, new OrderTradeEntity(order), new CPatternItem(rule));

        }

    }
}
