/*
 * Keeps the history trading-account list of capital records supplied from outside, rather than
 * following live data. SetData stores a source mode and a capital list sorted newest day first,
 * clears the rows and calls LoadHistoryData. LoadHistoryData builds one row per capital record
 * whose user can be resolved, checks rows by the latest trading day and rebuilds the per-user
 * dictionary and the summaries. RefreshData copies new capital into records already held, and
 * SendGangedMsg passes the checked rows and source mode to linked views. The source mode must be
 * set by SetData before LoadHistoryData runs, because user lookup reads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Rpt.Views;
using BriviVik.Modules.Services.Futures;
using torsafen;

namespace DalnoTia.Modules.Account.ViewModel.DataList
{
    /// <summary>
    /// 历史交易账户列表ViewModel
    /// </summary>
    public class HistoryAccountListViewModel : AccountListViewModel
    {
        /// <summary>
        /// 实例化历史交易账户列表ViewModel
        /// </summary>
        /// <param name="view"></param>
        public HistoryAccountListViewModel(IAccountList view) : base(view)
        {
            // Marks the base list as history and tags it with the history trade region before any
            // data is loaded.
            this.IsHistory = true;
            TradeRegion = ZenleTec.Modules.Entities.TradeUnit.TBTradeRegion.History;
        }

        /// <summary>
        /// 资金账户数据源
        /// </summary>
        private ZenleTec.Modules.Rpt.Views.SourceMode sourceMode;

        /// <summary>
        ///  获取交易账户
        /// <param name="accInfoList"> 交易账户</param>
        protected override Dictionary<TradeUserEntity, TradeAccountInfo> ReadTradeAccountInfo(IEnumerable<TradeAccountInfo> accInfoList)
        {
            Dictionary<TradeUserEntity, TradeAccountInfo> dicTemp = new Dictionary<TradeUserEntity, TradeAccountInfo>();
            TradeAccountInfo info = null;
            foreach (TradeAccountInfo entity in accInfoList)
            {
                if (entity.TradeUserEntity != null && entity.CapitalEntity != null)
                {
                    // Keeps one record per trade user, the one with the latest trading day; on
                    // equal days the first one seen stays. For example, records for one user on
                    // days 3 and 5 leave the day 5 record.
                    if (!dicTemp.TryGetValue(entity.TradeUserEntity, out info) || info.CapitalEntity.TradingDay < entity.CapitalEntity.TradingDay)
                    {
                        dicTemp[entity.TradeUserEntity] = entity;
                    }
                }
            }
            return dicTemp;
        }
        /// <summary>
        /// 设置交易账户总账号
        protected override void SetSummaryTradeId()
        {
            // The summary row's trade id shows how many distinct trade users are loaded, not an
            // actual account id.
            this.AccountListSummary.TradeAccountEntity.TradeId = this.tradeUserEntityDic.Count.ToString();
        }

        /// <summary>
        ///  加载初始数据
        protected override void LoadInitData()
        {
            LoadHistoryData();
        }

/// <summary>
		/// 获取交易用户
		/// </summary>
		/// <param name="tradeAccountID">交易账号唯一ID</param>
		protected override TradeUserEntity GetTradeUserEntity(NativeTradeAccountID tradeAccountID)
        {
            // Looks the user up by login id first; if that misses, it matches a key's id against
            // the trade id. It returns null when neither matches, since the default pair has a
            // null Value.
            if (this.tradeUserEntityDic.ContainsKey(tradeAccountID.userId))
            {
                return this.tradeUserEntityDic[tradeAccountID.userId];
            }
            else
            {
                return this.tradeUserEntityDic.FirstOrDefault(c => string.Compare(c.Key.id, tradeAccountID.tradeId) == 0).Value;
            }
        }

        /// <summary>
		/// 全选交易账号
		/// </summary>
		/// <param name="isCheck"></param>
		public override void CheckAllTradeAccount(bool isCheck)
        {
            // Checking all does not simply tick every row. It picks a trading day and hands it to
            // CheckAllHistory instead. Unchecking, or an empty list, sets every row's flag
            // directly.
            if (isCheck && this.TradeAccountInfoList.Count > 0)
            {
                List<TradeAccountInfo> tempList = this.TradeAccountInfoList.Where(c => c.TradeAccountEntity.IsChecked).ToList();
                if (tempList.Count() > 0)
                {
                    // If some rows are already checked, it uses the latest day among them.
                    // Otherwise it uses the latest day in the whole list.
                    this.CheckAllHistory(tempList.Max(c => c.CapitalEntity.TradingDay));
                }
                else
                {
                    this.CheckAllHistory(this.TradeAccountInfoList.Max(c => c.CapitalEntity.TradingDay));
                }
            }
            else
            {
                foreach (TradeAccountInfo item in this.TradeAccountInfoList)
                {
                    item.TradeAccountEntity.IsChecked = isCheck;
                }
            }
        }

        #region 实现方法
        /// <summary>
        /// 加载历史数据
        /// </summary>
        private void LoadHistoryData()
        {
            Dictionary<NativeInterLoginId, TradeUserEntity> dicTemp = new Dictionary<NativeInterLoginId, TradeUserEntity>();
            NativeTradeAccountID tradeAccountID = null;

            // Rows are appended in m_lsDatas order, which SetData has sorted by descending date.
            // This method does not clear TradeAccountInfoList, so callers that reload must clear
            // it first.
            foreach (CapitalEntity entity in this.m_lsDatas)
            {
                tradeAccountID = entity.GetTradeAccountID();
                if (tradeAccountID != null)
                {
                    // Records whose user cannot be resolved under the current source mode get no
                    // row.
                    TradeUserEntity tradeUserEntity = TradeUserData.GetTradeUser(tradeAccountID.userId, this.sourceMode.Value);
                    if (tradeUserEntity != null)
                    {
                        this.TradeAccountInfoList.Add(new TradeAccountInfo
                        {
                            TradeAccountEntity = new TradeAccountEntity(tradeAccountID),
                            CapitalEntity = entity,
                            TradeUserEntity = tradeUserEntity
                        });
                        // Several days of one user share a single dictionary entry, keyed by
                        // account index.
                        if (!dicTemp.ContainsKey(tradeUserEntity.AccountIndex))
                        {
                            dicTemp.Add(tradeUserEntity.AccountIndex, tradeUserEntity);
                        }
                    }
                }
            }
            if (this.TradeAccountInfoList.Count > 0)
            {
                // After a load, rows are checked through CheckAllHistory using the most recent
                // trading day present.
                this.CheckAllHistory(this.TradeAccountInfoList.Max(c => c.CapitalEntity.TradingDay));
            }
            // The dictionary is replaced only after every row is built, so GetTradeUserEntity and
            // SetSummaryTradeId see the complete set.
            this.tradeUserEntityDic = dicTemp;
            this.UpdateSummaries(this.ReadTradeAccountSummaryList());
        }

        /// <summary>
        /// 资金账户数据源
        /// </summary>
        public override ZenleTec.Modules.Rpt.Views.SourceMode SourceMode
        {
            get { return this.sourceMode; }
        }

        

        /// <summary>
        /// 交易账户报表集合
        /// </summary>
        private List<CapitalEntity> m_lsDatas = new List<CapitalEntity>();
        

        /// <summary>
        /// 设置历史数据
        /// <param name="lsDatas"></param>
        /// <param name="sourceMode"></param>
        public override void SetData(List<CapitalEntity> lsDatas, ZenleTec.Modules.Rpt.Views.SourceMode sourceMode)
        {
            this.sourceMode = sourceMode;

            // Sorts the caller's list in place by date only, ignoring time of day, newest first.
            lsDatas.Sort((a, b) => { return b.TradingDay.Date.CompareTo(a.TradingDay.Date); });
            this.m_lsDatas = lsDatas;
            this.TradeAccountInfoList.Clear();
            LoadHistoryData();
            // After reloading, linked views are told which rows are now checked.
            this.SendGangedMsg();
        }

        /// <summary>
        /// 刷新详细报表数据
        /// </summary>
        /// <param name="newDatas">新数据</param>
        public override void RefreshData(IEnumerable<CapitalEntity> newDatas)
        {
            foreach (var item in newDatas)
            {
               var newTradeAccountID = item.GetTradeAccountID();
                if (newTradeAccountID != null)
                {
                   var res = this.m_lsDatas.FirstOrDefault(x => {
                        var oldTradeAccountID = x.GetTradeAccountID();
                        if (oldTradeAccountID == null)
                            return false;
                        // A record matches only if its trade account id and full TradingDay value
                        // are both equal. New items with no match are ignored, not appended.
                        return oldTradeAccountID.Equals(newTradeAccountID)&&x.TradingDay== item.TradingDay;
                    });
                    if (res != null)
                    {
                        res.SetCaptial(item.GetCaptial());
                    }
                }
            }
            // Summaries are recomputed after the updates, but rows and checks are left as they
            // are.
            this.UpdateSummaries(this.ReadTradeAccountSummaryList());
        }

        /// <summary>
        /// 发送联动消息
        /// </summary>
        protected override void SendGangedMsg()
        {
            // Nothing is sent when no handler is attached.
            this.RefreshDetailDatasAction?.Invoke(this.TradeAccountInfoList.Where(c => c.TradeAccountEntity.IsChecked).ToList(), this.sourceMode);
        }
        #endregion
    }
}
