/*
 * Shows the live trading-account list. It loads the current accounts and capital from the shared
 * data centre and then follows their change events. LoadInitData subscribes to account and capital
 * changes before the first load, and Cleanup removes both handlers so the view model is no longer
 * called after disposal. Account changes update rows, and capital changes update capital and then
 * the summaries.
 */
using DevExpress.Mvvm.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 实盘交易账户列表ViewModel
    /// </summary>
    public class RealAccountListViewModel : AccountListViewModel
    {
        /// <summary>
		/// 实例化实盘交易账户列表ViewModel
		/// </summary>
		/// <param name="view"></param>
        public RealAccountListViewModel(IAccountList view) : base(view) { }


        #region 实现方法


        /// <summary>
        /// 更新交易账户权益值
        /// </summary>
        public override void UpdateSummaries()
        {
            // Recomputes the summaries from the current rows.
            this.UpdateSummaries(this.ReadTradeAccountSummaryList());
        }

        /// <summary>
        /// 加载初始数据
        /// </summary>
        protected override void LoadInitData()
        {
            // These subscriptions stay live until Cleanup removes them, so the two must remain
            // paired.
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.CapitalData.CapitalDataChanged += CapitalData_CapitalDataChanged;
            LoadData();
        }

        /// <summary>
        /// 全选交易账号
        /// </summary>
        /// <param name="isCheck"></param>
        public override void CheckAllTradeAccount(bool isCheck)
        {
            foreach (TradeAccountInfo item in this.TradeAccountInfoList)
            {
                item.TradeAccountEntity.IsChecked = isCheck;
            }
        }

        private void LoadData()
        {
            List<TradeAccountEntity> resultList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
            // Works on the list returned by CloneTradeAccountEntityList rather than on the data
            // centre's list.
            resultList = CommonHelper.CloneTradeAccountEntityList(resultList);
            for (int i = 0; i < resultList.Count; i++)
            {
                // The initial load passes false for both flags, whereas change events pass true
                // for the last one.
                this.RefreshTradeAccountData(resultList[i], false, false);
            }
            foreach (TradeAccountInfo item in this.TradeAccountInfoList)
            {
                // Capital is attached only after every account row exists.
                SetCapitalEntity(item);
            }
            this.UpdateSummaries(this.ReadTradeAccountSummaryList());
        }

        /// <summary>
        /// 清除资源
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.CapitalData.CapitalDataChanged -= CapitalData_CapitalDataChanged;
        }

        /// <summary>
        /// 交易账户列表发送改变接口
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">交易账户数据变化参数</param>
        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            // A clone of the event's entity is passed, and the add-or-update action selects
            // insert-or-update rather than removal.
            this.RefreshTradeAccountData(e.TradeAccountEntity.Clone() as TradeAccountEntity, e.Action == DataCollectionChangedAction.AddOrUpdate, true);

        }

        /// <summary>
        /// 资金账户列表数据发生改变接口
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">资金账户数据变化参数</param>
        private void CapitalData_CapitalDataChanged(object sender, CapitalDataArgs e)
        {
            // A remove action is passed as a flag, and summaries are refreshed after every capital
            // change.
            this.RefreshCapitalData(e.ChangedCEList, e.Action == DataCollectionChangedAction.Remove);
            this.UpdateSummaries();
        }
        #endregion
    }
}
