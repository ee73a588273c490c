/*
 * Tracks trading accounts keyed by login id and shows them as check items in AccountCheckModel.
 * The constructor adds a virtual account, subscribes to account changes, adds the accounts already
 * known, and then binds. Each change event adds or removes one entry and rebuilds the check list
 * with OnFilter raised. ManualClose unsubscribes from the shared data center before Cleanup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views.TacticRunItems
{
    public class TacticOrderTradeViewModel : BaseGangedViewModel
    {
        /// <summary>
        /// 全部交易账号
        /// </summary>
        public Dictionary<NativeInterLoginId, TradeAccountGroupItem> TradeUserEntityDic => tradeUserEntityDic;

        /// <summary>
        /// 账号筛选卡
        /// </summary>
        public NormalCheckViewModel AccountCheckModel { get; set; } = new NormalCheckViewModel();

        public TacticOrderTradeViewModel(IUserControl userControl)
            : base(userControl)
        {
            //虚拟账户
            var trdAct = new NativeTradeAccountID()
            {
                tradeId = "虚拟账户",
                userId = new NativeInterLoginId() { id = "虚拟账户" }
            };
            TradeAccountEntity tradeAccountEntity = new TradeAccountEntity(trdAct);
            // The virtual account is added first, so a real account with the same login id would
            // be skipped.
            AddTradeAccountByLonginId(tradeAccountEntity);

            // The subscription comes before the current list is read; duplicates are ignored on
            // add, so an account reported both ways appears once.
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            var tradeAccountList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
            foreach (var account in tradeAccountList)
            {
                AddTradeAccountByLonginId(account);
            }

            BindCheckItems();
        }

        public void ManualClose()
        {
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            Cleanup();
        }

        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            // Every action other than Remove counts as an add, and an add for a known login id
            // does nothing, so the stored entity is never replaced.
            if (e.Action == DataCollectionChangedAction.Remove)
            {
                RemoveTradeAccountByLonginId(e.TradeAccountEntity);
            }
            else
            {
                AddTradeAccountByLonginId(e.TradeAccountEntity);
            }

            BindCheckItems();
        }

        private Dictionary<NativeInterLoginId, TradeAccountGroupItem> tradeUserEntityDic = new Dictionary<NativeInterLoginId, TradeAccountGroupItem>();

        private void AddTradeAccountByLonginId(TradeAccountEntity tradeAccountEntity)
        {
            var trdAct = tradeAccountEntity.GetTradeAccount();

            // Entries are keyed by userId, not tradeId, so with two trade ids under one login only
            // the first one added is shown.
            if (tradeUserEntityDic.ContainsKey(trdAct.userId))
            {
                return;
            }

            // Each account's check item is created once here; BindCheckItems reuses these objects,
            // so an account keeps its selection across rebinds.
            tradeUserEntityDic.Add(trdAct.userId, new TradeAccountGroupItem()
            {
                CheckItem = new NormalCheckItem(trdAct.tradeId),
                TradeAccount = tradeAccountEntity
            });
        }

        private void BindCheckItems()
        {
            var checkItemList = new List<NormalCheckItem>(tradeUserEntityDic.Count);
            var values = tradeUserEntityDic.Values.ToList();
            foreach (var tradeAccountGroupItem in values)
            {
                checkItemList.Add(tradeAccountGroupItem.CheckItem);
            }
            // SetDatas works out select-all from these items and raises OnFilter.
            AccountCheckModel.SetDatas(checkItemList, true);
        }

        private void RemoveTradeAccountByLonginId(TradeAccountEntity tradeAccountEntity)
        {
            // Dictionary.Remove does nothing for a missing key, so removing an unknown account is
            // harmless.
            tradeUserEntityDic.Remove(tradeAccountEntity.GetTradeAccount().userId);
        }

        /// <summary>
        /// Pairs an account entity with the check item that stands for it in the account filter.
        /// </summary>
        public class TradeAccountGroupItem
        {
            public TradeAccountEntity TradeAccount { get; set; }

            public NormalCheckItem CheckItem { get; set; }
        }
    }
}
