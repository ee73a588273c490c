/*
 * Sets up and tears down the order-and-trade view model. The constructor binds the view and the
 * data center's order collection, InitOnLoad subscribes to account changes and applies the initial
 * account filter once, and Cleanup unsubscribes. Trade-account ganged messages and external filter
 * calls all end in the view's account filter. The order and trade change handlers forward updates
 * to the view with a flag that marks removals.
 */
using System;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    public partial class OrderTradeListViewModel
    {
        /// <summary>
        /// Set at the end of the first InitOnLoad so later calls return at once; Cleanup does not
        /// clear it.
        /// </summary>
        private bool inited = false;

        private IOrderTradeList view;

        public OrderTradeListViewModel(IOrderTradeList view)
            : base(view)
        {
            this.view = view;
            // The value is assigned through the DisplayType property, so the default may also be
            // written into the global trade settings when it differs from them.
            DisplayType = this.GetDefaultDisplayType();
            OrderCollection = DataManager.Instance.DataCenter.OrderData.OrderTradeCollection;
        }

        /// <summary>
        /// 初始化，如果在new之后立即调用，可能会出现图表lable消失的情况（因为new时控件还没有创建完成）
        /// </summary>
        public override void InitOnLoad()
        {
            // 如果已经完成初始化，则直接退出
            if (inited)
                return;  

            //注册事件
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;


            //获取页面的初始联动消息
            GangedMsg msg;
            // When no ganged message is available, the page's ganged message is set from
            // msg.PageCode before the filter is applied.
            if (!TryGetGangedMsg(out msg))
            { 
                SetPageGangedMsg(msg.PageCode);
            }
            // Applies the initial account filter; a message with null accounts means every
            // account.
            RaiseAccountFilterChanged();
            inited = true;
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Removes the handler added in InitOnLoad.
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
        }

        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            // An account data change only makes the view show its account-id column; rows are not
            // refiltered here.
            view?.ShowAccIdColumn();
        }

        public event EventHandler NeedBeginUpdate;

        public event EventHandler NeedEndUpdate;

        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
            // Only trade-account messages are handled; null TradeAccounts again stands for every
            // account.
            if (gangedMsg.GangedType == GangedType.TradeAccount)
            {
                var tradeAccountlist = new System.Collections.Generic.List<TradeAccountEntity>();
                if (gangedMsg.TradeAccounts == null)
                    tradeAccountlist.AddRange(DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList());
                else
                    tradeAccountlist.AddRange(gangedMsg.ReadTradeAccountList());
                RaiseAccountFilterChanged(tradeAccountlist);
            }
        }

        /// <summary>
        /// 恢复布局命令方法
        /// </summary>
        /// <param name="obj"></param>
        private void RestoreDefaultLayoutCmdExecute(object obj)
        {
            if (view == null)
                return;

            view?.RestoreDefaultLayout();
        }

        /// <summary>
        /// 调用外部进行账户过滤
        /// </summary>
        /// <param name="tradeAccountList"></param>
        public void HandleAccountFilter(System.Collections.Generic.List<TradeAccountEntity> tradeAccountList)
        {
            RaiseAccountFilterChanged(tradeAccountList);
        }

        #region  监听订单状态改变事件
        /// <summary>
        /// 监听订单状态改变事件， 其中包括委托改变和成交改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrderData_OrderDataChanged(object sender, OrderDataArgs e)
        {
            // Removal is flagged only for the Remove action; every other action is passed on as an
            // add or update.
            view?.RefreshOrderData(e.ChangedOEList, e.Action == DataCollectionChangedAction.Remove);
        }

        /// <summary>
        /// 监听成交状态改变事件， 其中包括委托改变和成交改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TradeData_TradeDataChanged(object sender, TradeDataArgs e)
        {
            view?.RefreshTradeData(e.ChangedTEList, e.Action == DataCollectionChangedAction.Remove);
        }
        #endregion
    }
}
