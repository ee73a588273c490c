/*
 * Shows live per-code-type positions from the data centre and refreshes them on account and
 * position-size changes. Account changes refresh at once. Position changes refresh at once only if
 * more than a second has passed since the last load; otherwise the latest change time is recorded
 * and a one-second WinForms timer is created on the view's UI thread. When it fires, it refreshes
 * if a change arrived after the last load. The refresh flag and timer field stop a burst of events
 * from starting more than one timer.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using torsafen;
using System.Windows.Forms;
using System;
using CyvaNix.Log;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 实盘代码类别持仓列表ViewModel
    /// </summary>
    public class RealCodeTypePositionListViewModel : CodeTypePositionListViewModel
    {

        /// <summary>
        /// Set while a timer creation has been posted to the UI thread but the timer may not exist
        /// yet.
        /// </summary>
        private volatile bool refreshFlag = false;
        private Timer refreshTimer;
        /// <summary>
        /// Time of the latest position change that was deferred rather than loaded.
        /// </summary>
        private DateTime dtRefresh = DateTime.Now;
        /// <summary>
        /// Time of the latest load started by this throttling.
        /// </summary>
        private DateTime dtLoadData = DateTime.Now;

        /// <summary>
        /// 实例化实盘代码类别持仓列表ViewModel
        /// </summary>
        /// <param name="view"></param>
        public RealCodeTypePositionListViewModel(IDataList view) : base(view) { }

        /// <summary>
        /// 初始化委托事件
        /// </summary>
        protected override void InitEvent()
        {
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;
        }
        /// <summary>
        /// 清除资源
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -= PsData_PositionSizeDataChanged;
        }

        /// <summary>
        /// 交易账号变化处理
        /// </summary>
        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// 持仓数量变化处理
        /// </summary>
        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            DateTime curTime = DateTime.Now;
            TimeSpan ts = curTime - this.dtLoadData;
            // Example: the last load was at 0 s and an event comes at 1.5 s, so it loads at once.
            // An event at 1.8 s is deferred to the timer.
            if (ts.TotalMilliseconds > 1000)
            {
                this.dtLoadData = curTime;
                RefreshData();
                return;
            }
            if (this.view == null) return;
            dtRefresh = curTime;
            // A pending timer will pick up this change through dtRefresh, so no second one is
            // made.
            if (refreshTimer != null) return;
            UserControl ctrl = this.view as UserControl;
            if (ctrl != null && !ctrl.IsDisposed
                && ctrl.IsHandleCreated)
            {
                if (refreshFlag) return;
                refreshFlag = true;
                try
                {
                    // The timer is created through BeginInvoke so that it lives on the UI thread,
                    // where its Tick also runs.
                    ctrl.BeginInvoke(new Action(() =>
                    {
                        this.refreshTimer = new Timer
                        {
                            Interval = 1000
                        };
                        this.refreshTimer.Tick += RefreshTimer_Tick;
                        this.refreshTimer.Start();
                    }));
                }
                catch(Exception err)
                {
                    Logger.Info("PsData_PositionSizeDataChanged," + err.Message);
                }
                
            }
           
        }

        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            // The timer fires once: it is stopped and dropped so the next deferred change can
            // create a new one.
            this.refreshTimer?.Stop();
            this.refreshTimer = null;
            this.refreshFlag = false;
            // Refreshes only if a change arrived after the last load. With a deferral at 1.8 s and
            // a load at 1.5 s, it refreshes.
            if (dtRefresh > dtLoadData)
            {
                this.dtLoadData = DateTime.Now;
                RefreshData();
            }
        }

        /// <summary>
        /// 载入代码类别持仓列表数据
        /// </summary>
        protected override void LoadCodeTypeData()
        {
            GangedMsg msg;
            // When a linked message is obtained, the method returns without setting the page.
            // Otherwise it sets the page from msg.PageCode.
            if (TryGetGangedMsg(out msg))
            {
                return;
            }
            SetPageGangedMsg(msg.PageCode);
        }

        /// <summary>
        /// 过滤数据
        /// </summary>
        /// <param name="tradeAccounts"></param>
        protected override void FilterData(List<TradeAccountEntity> tradeAccounts)
        {
        }
        /// <summary> 
        /// 获取选中交易账号列表
        /// <param name="tradeAccList"> 交易账号列表</param>
        protected override void GetSelectedTradeAccounts(ref List<NativeTradeAccountID> tradeAccList)
        {
            if(this.ChoseTradeAccount==null)
            {
                List<TradeAccountEntity> gangedDatas = this.GetGangedMsg().TradeAccounts;
                if (gangedDatas == null)
                {

                    // With no linked selection, all accounts currently known to the data centre
                    // are used.
                    gangedDatas = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
                }
                GetSelectedTradeAccounts(gangedDatas, ref tradeAccList);
            }
            else
            {
                tradeAccList = new List<NativeTradeAccountID> { this.ChoseTradeAccount };
            }
           
        }
       protected override List<CodeTypePosition> ReadCodeTypePositionList(List<NativeTradeAccountID> tradeAccIdList)
        {
            List<CodeTypePosition> codeTypePositions = new List<CodeTypePosition>();
            // Returns an empty list when no account is selected or the data centre holds no
            // accounts.
            if (tradeAccIdList != null && tradeAccIdList.Count > 0
                && DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList().Count > 0)
            {
                DataManager.Instance.DataCenter.PsData.GetCodeTypePositions(tradeAccIdList, IsShowCoveredPosition, IsShowCoveredHisPosition, IsShowNotFill, out codeTypePositions);
            }
            return codeTypePositions;
        }
    }
}
