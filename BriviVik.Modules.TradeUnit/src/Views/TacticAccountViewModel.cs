/*
 * Backs a strategy-monitoring account view: it starts an asynchronous calculation through the
 * located ITacticMonitorService, takes the result through the ManageCompleteAction callback, and
 * filters that result by the selected trade accounts into AccountItems.
 * TacticMonitorModel.IsQueryEnable acts as a busy gate between CalcTacticSummary and
 * OnQueryComplete. The last successful result is kept, so a later account filter change is applied
 * without a new query.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.TradeUnit.Services;
using System.Linq;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Common;
using tbtp = ZenleTec.Modules.Entities.Trade;
using tbtts = ZenleTec.Modules.Entities.TradeUnit;
using tbpp = ZenleTec.Modules.Interfaces.Trade;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Under MEF's NonShared policy, each import gets its own instance, and so its own callback
    /// registration on the service.
    /// </summary>
    [Export(typeof(TacticAccountViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TacticAccountViewModel : BaseGangedViewModel
    {
        /// <summary>
        /// Holds the query gate, the status text, the reset flag and the per-trader selection map
        /// that RefreshAccountData rebuilds.
        /// </summary>
        public tbtp.TacticMonitorModel TacticMonitorModel { get; set; } = new tbtp.TacticMonitorModel();

        /// <summary>
        /// 策略监控主数据
        /// </summary>
        private tbtp.CTacticMonitorQueryResult m_queryResult = null;

        /// <summary>
        /// 策略监控账户筛选条件
        /// </summary>
        private List<TradeAccountEntity> SelectedAccounts { get; set; } = new List<TradeAccountEntity>();

        [ImportingConstructor]
        public TacticAccountViewModel(BriviVik.Common.Interface.IUserControl userControl)
            : base(userControl)
        {
            // The completion callback is set here, so the service reports each finished
            // calculation to OnQueryComplete. The filter starts with every trade account, so the
            // first result is shown unfiltered by account.
            TacticMonitorService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<tbpp.ITacticMonitorService>();
            TacticMonitorService.ManageCompleteAction = OnQueryComplete;
            SelectedAccounts.AddRange(BriviVik.Modules.Services.Futures.DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList());
        }

        #region 数据获取
        /// <summary>
        /// 查询策略监控数据
        /// </summary>
        public void CalcTacticSummary(List<Tuple<tbtts.TradeTreeUnitModel, IProgramTradeService>> calcTradeUnitList)
        {
            // A second call while a query is running is dropped. IsQueryEnable is turned back on
            // only by OnQueryComplete or by the catch below.
            if (!TacticMonitorModel.IsQueryEnable) return;

            TacticMonitorModel.LoadStatusDesc = "正在查询...";
            TacticMonitorModel.IsQueryEnable = false;
            try
            {
                TacticMonitorService.BeginManageCalculate(TacticMonitorModel, calcTradeUnitList);
            }
            catch (Exception exp)
            {
                // If the call fails synchronously, no completion callback arrives, so the gate
                // must be reopened here or later queries would stay blocked.
                TacticMonitorModel.LoadStatusDesc = "查询出现异常";
                TacticMonitorModel.IsQueryEnable = true;
                CyvaNix.Log.Logger.Info("策略运行管理中的策略监控查询出现异常:" + exp.Message);
            }
        }
        #endregion

        #region 属性
        public tbpp.ITacticMonitorService TacticMonitorService { get; private set; }


        public System.ComponentModel.BindingList<tbtp.CTacticMonitorAccount> AccountItems { get; set; } = new System.ComponentModel.BindingList<tbtp.CTacticMonitorAccount>();
        #endregion
        #region 事件
        /// <summary>
        /// Drops the view, the grid callbacks and the service link, so that later completions no
        /// longer reach this instance. The service property is null afterwards.
        /// </summary>
        public void ManualClose()
        {
            view = null;
            RefreshGridAction = null;
            RefreshGridTotalAction = null;
            ResetGridTopIndexAction = null;

            TacticMonitorModel.EnableChangedAction = null;
            TacticMonitorService.ManageCompleteAction = null;
            TacticMonitorService = null;
        }
        public Action ResetGridTopIndexAction { get; set; }
        public Action RefreshGridAction { get; set; }
        public Action RefreshGridTotalAction { get; set; }
        #endregion
        #region 事件
        /// <summary>
        /// Linked messages from other views are ignored.
        /// </summary>
        public override void ReceiveGangedMsg(GangedMsg gangedMsg)
        {
        }
        /// <summary>
        /// Only the filter is replaced when no result exists yet. Otherwise the stored result is
        /// filtered again at once.
        /// </summary>
        public void HandleAccountFilter(List<TradeAccountEntity> tradeAccountList)
        {
            this.SelectedAccounts.Clear();
            this.SelectedAccounts.AddRange(tradeAccountList);
            RefreshAccountData();
        }

        /// <summary>
        /// Matches by prefix, so a key such as "T01-S3" passes for TradeId "T01". An empty account
        /// list matches nothing.
        /// </summary>
        protected bool FilterHandler(tbtp.CTacticMonitorAccount tacticMonitorAccount, List<TradeAccountEntity> tradeAccounts)
        {
            foreach (TradeAccountEntity item in tradeAccounts)
            {
                if (tacticMonitorAccount.Key.StartsWith(item.TradeId))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region 使用ning
        private void SetDataResetFlag(bool bReseting)
        {
            if (bReseting)
            {
                TacticMonitorModel.IsDataReseting = true;
            }
            else
            {
                TacticMonitorModel.IsDataReseting = false;
            }

        }

        private void OnQueryComplete(tbtp.CTacticMonitorQueryResult result, string taskID, string errorMsg)
        {
            // On error the previous result and AccountItems are kept, and only the gate is
            // reopened.
            if (!string.IsNullOrEmpty(errorMsg))
            {
                TacticMonitorModel.IsQueryEnable = true;

                CyvaNix.Common.ClientMessage.ShowMessage("策略运行管理---策略监控查询",
                    ENotifyMsgType.G_MSG_PROGRAM_TRADE,
                    ENotifyMsgLevel.Error,
                    errorMsg);
                return;
            }

            this.m_queryResult = result;
            // IsDataReseting stays true for the whole refresh, so anything bound to it can tell
            // the rebuild apart from ordinary changes.
            SetDataResetFlag(true);
            RefreshAccountData();
            SetDataResetFlag(false);
            TacticMonitorModel.IsQueryEnable = true;
        }

        /// <summary>
        /// 根据账户数据过滤器,过滤策略数据与策略汇总属性，并刷新账户界面
        /// </summary>
        private void RefreshAccountData()
        {
            if (m_queryResult == null)
            {
                return;
            }

            // A copy is taken, so the loops below work on a snapshot of the filter.
            List<TradeAccountEntity> fOrignTradeAccount = SelectedAccounts.ToList();//选中的账户
            // Rebuilt from scratch, so traders missing from the new result drop out of the map.
            TacticMonitorModel.DtAccountSelects.Clear();
            //交易员账户
            foreach (string DTkey in m_queryResult.DTAccountArgs.Keys)
            {
                bool bSelect = false;
                foreach (TradeAccountEntity tradeAccountEntity in fOrignTradeAccount)
                {
                    if (DTkey.StartsWith(tradeAccountEntity.TradeId))
                    {
                        bSelect = true;
                        break;
                    }
                }
                TacticMonitorModel.DtAccountSelects.Add(DTkey, bSelect);

            }

            // Every item gets a fresh IsSelected flag, including items that were unselected
            // before.
            foreach (var item in m_queryResult.AccountItems)
            {
                item.IsSelected = FilterHandler(item, fOrignTradeAccount);//过滤账户数据
            }
            // Recount is called only after the selection flags and DtAccountSelects are updated,
            // so it receives the result with the current selection.
            TacticMonitorService.Recount(TacticMonitorModel, tbtp.ECurrentQueryLevel.Account, m_queryResult);
            // Items are added inside one batch update, and only the matching ones are added.
            using (AccountItems.BatchUpdate<tbtp.CTacticMonitorAccount>(true))
            {

                foreach (var item in this.m_queryResult.AccountItems)
                {
                    if (FilterHandler(item, fOrignTradeAccount))
                    AccountItems.Add(item);
                }
            }
            // The totals grid is refreshed last, after the Recount above.
            RefreshGridTotalAction?.Invoke();
        }
        #endregion
    }
}
