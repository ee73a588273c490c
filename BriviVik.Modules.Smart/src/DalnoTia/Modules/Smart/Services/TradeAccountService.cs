/*
 * Keeps sorted, versioned lists of logged-in trading accounts (all, stock and future) and a
 * per-instrument index of each account's positions, both fed by change events from the DataManager
 * data center. The constructor seeds the position index from the current position list and then
 * subscribes to account, capital and position events, which Close detaches again. Account events
 * add accounts to or remove them from the three lists under objLock and raise each list's version
 * counter. Position events update positionRecordDC and goodsPositionRecordDC, then raise the
 * version of every touched instrument entry. Readers pass the version they last saw and get a
 * fresh snapshot only when a refresh is forced or the stored version is newer; otherwise they get
 * null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Services;
using torsafen;
using torsafen.FutureBiz;
using BriviVik.Modules.Interfaces;
using DalnoTia.Modules.Interfaces.Trade;
using DalnoTia.Modules.Trader.Services;

namespace DalnoTia.Modules.Smart.Services
{
    /// <summary>
    /// 此接口用于为交易面板，创建海量的交易账号列表，以及交易账户的资金信息，和交易账户的头寸信息
    /// 原直接使用NativeProxyManager的TradeAccountService。能够非常快速得交易大量的交易账户信息
    /// 关键点可以总结为以下两点:
    /// 只有那些主面板上checked的账户被单独选中的，才去遍历其所有的Position数据。大多数账户是没有checked，不做遍历
    /// 重用下拉框上需要显示的头寸信息。
    /// 另外把交易账户列表改成强类型的数据类型，直接选择使用交易账户实体类，剩余其它的交易数据转换优化。
    /// </summary>
    [Export(typeof(IPlaceOrderAccountService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TradeAccountService :IPlaceOrderAccountService
    {
        /// <summary>
        /// Version counters for the three account lists. Each is raised under objLock whenever its
        /// list gains or loses an account, and readers compare the caller's last-seen value against
        /// it to decide whether to return a new snapshot.
        /// </summary>
        long AllTradeAccListVersion;
        long StockTradeAccListVersion;
        long FutureTradeAccListVersion;
        /// <summary>
        /// Versions handed out by the position reads that take no code. Within this class they are
        /// only read, so they keep their initial value of zero.
        /// </summary>
        long EmptyStockOrderPositionListVesion;
        long EmptyFutureOrderPositionListVesion;
        /// <summary>
        /// Each add replaces these lists with freshly sorted instances, so a reference taken
        /// earlier does not reflect later adds. Readers therefore copy the current list under
        /// objLock instead of holding on to it.
        /// </summary>
        protected BindingList<TradeAccountEntity> AllTradeAccList = new BindingList<TradeAccountEntity>();
        protected BindingList<TradeAccountEntity> StockTradeAccList = new BindingList<TradeAccountEntity>();
        protected BindingList<TradeAccountEntity> FutureTradeAccList = new BindingList<TradeAccountEntity>();


        /// <summary>
        /// Records which accounts this service already knows, and the presence of a key decides
        /// whether an account event adds the account or may remove it. The TradeAccountDataInfo
        /// values are created empty and are not filled here.
        /// </summary>
        Dictionary<TradeAccountEntity, TradeAccountDataInfo> tradeAccountDC = new Dictionary<TradeAccountEntity, TradeAccountDataInfo>();

        /// <summary>
        /// Maps each position record key to its latest entity, so a remove event can find the
        /// stored entity, and with it the code and account, from the record of the incoming one.
        /// </summary>
        ConcurrentDictionary<PositionSizeRecord, PositionSizeEntity> positionRecordDC = new ConcurrentDictionary<PositionSizeRecord, PositionSizeEntity>();

        /// <summary>
        /// Per-instrument index: for each code, the position held by each account plus a version
        /// that rises whenever that code's positions are updated or removed.
        /// </summary>
        ConcurrentDictionary<NativeCodeID, GoodsPositionsDataInfo> goodsPositionRecordDC = new ConcurrentDictionary<NativeCodeID, GoodsPositionsDataInfo>();

        /// <summary>
        /// Guards the three account lists and their version counters; the position maps rely on
        /// their own concurrency instead.
        /// </summary>
        private object objLock = new object();

        /// <summary>
        /// Seeds the position index from the data center's current positions before subscribing, so
        /// later position events build on existing state. The account lists start empty and fill
        /// only from account events.
        /// </summary>
        public TradeAccountService()
        {
            //初始化头寸相关信息
            var listPSE = DataManager.Instance.DataCenter.PsData.GetPositionList();
            UpdateGoodsPositionSizeData(listPSE);
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.CapitalData.CapitalDataChanged += CapitalData_CapitalDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged += PsData_PositionSizeDataChanged;
        }

        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            var acc = e.TradeAccountEntity;
            // An account seen for the first time is marked checked, so every newly added account
            // starts out selected on the main panel.
            if (!tradeAccountDC.ContainsKey(acc))
            {
                acc.IsChecked = true;
            }
            if (tradeAccountDC.ContainsKey(acc))
            {
                // Removal acts only on accounts already known: it drops the account from the
                // membership map and from every list that holds it.
                if (e.Action == DataCollectionChangedAction.Remove)
                {
                    tradeAccountDC.Remove(acc);
                    RemoveTradeAccount(acc);
                }
            }
            else
            {
                var tradeAccountDataInfo = new TradeAccountDataInfo();
                tradeAccountDC.Add(acc, tradeAccountDataInfo);
                // The lists and their versions change together under objLock, so a reader copying
                // a list under the same lock never sees a half-applied add.
                lock (objLock)
                {
                    AllTradeAccList.Add(acc);
                    if (acc.IsStockAccount)
                    {
                        StockTradeAccList.Add(acc);
                        // Each add appends, re-sorts by TradeId into a new list and raises that
                        // list's version; for example, adding TradeId 5 to [3, 8] gives a new list
                        // [3, 5, 8] and raises the version by one.
                        StockTradeAccList = new BindingList<TradeAccountEntity>(StockTradeAccList.OrderBy(it => it.TradeId).ToList());
                        StockTradeAccListVersion++;
                    }
                    else
                    {
                        // Every account that is not a stock account goes to the future list.
                        FutureTradeAccList.Add(acc);
                        FutureTradeAccList = new BindingList<TradeAccountEntity>(FutureTradeAccList.OrderBy(it => it.TradeId).ToList());
                        FutureTradeAccListVersion++;
                    }
                    AllTradeAccList = new BindingList<TradeAccountEntity>(AllTradeAccList.OrderBy(it => it.TradeId).ToList());
                    AllTradeAccListVersion++;
                }
            }
        }

        /// <summary>
        /// Capital changes are subscribed to but cause no action here.
        /// </summary>
        private void CapitalData_CapitalDataChanged(object sender, CapitalDataArgs e)
        {
        }


        /// <summary>
        /// Removes the first entry that matches by Equals from the all list and from either the
        /// stock or the future list, chosen by IsStockAccount. A version rises only when a match
        /// was actually removed.
        /// </summary>
        private void RemoveTradeAccount(TradeAccountEntity tradeAccountEntity)
        {
            lock (objLock)
            {
                for (int i = 0; i < AllTradeAccList.Count; i++)
                {
                    if (AllTradeAccList[i].Equals(tradeAccountEntity))
                    {
                        AllTradeAccList.RemoveAt(i);
                        AllTradeAccListVersion++;
                        break;
                    }
                }
                if (tradeAccountEntity.IsStockAccount)
                {
                    for (int i = 0; i < StockTradeAccList.Count; i++)
                    {
                        if (StockTradeAccList[i].Equals(tradeAccountEntity))
                        {
                            StockTradeAccList.RemoveAt(i);
                            StockTradeAccListVersion++;
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < FutureTradeAccList.Count; i++)
                    {
                        if (FutureTradeAccList[i].Equals(tradeAccountEntity))
                        {
                            FutureTradeAccList.RemoveAt(i);
                            FutureTradeAccListVersion++;
                            break;
                        }
                    }
                }
            }
        }
        private void PsData_PositionSizeDataChanged(object sender, PositionSizeDataArgs e)
        {
            // Remove events take the removal path; every other action is treated as an add or
            // update of the listed positions.
            if (e.Action == DataCollectionChangedAction.Remove)
                RemoveGoodsPositionSizeData(e.ChangedPSEList);
            else
                UpdateGoodsPositionSizeData(e.ChangedPSEList);
        }

        /// <summary>
        /// 对头寸数据的更新
        /// </summary>
        /// <param name="changedPSEList"></param>
        private void UpdateGoodsPositionSizeData(List<PositionSizeEntity> changedPSEList)
        {
            // Versions are raised only after the whole batch is stored, so a reader that sees the
            // new version finds every position in the batch. A code that appears twice in one
            // batch is queued twice, which raises its version by 2.
            var goodsPositionsDataInfoList = new List<GoodsPositionsDataInfo>();
            foreach (var positionEntity in changedPSEList)
            {
                var positionRecord = positionEntity.GetPositionSizeInfo();
                // The latest entity for a record key always replaces the stored one.
                positionRecordDC.AddOrUpdate(positionRecord, positionEntity, (key, oldValue) =>
                {
                    return positionEntity;
                });
                GoodsPositionsDataInfo goodsPositionsDataInfo = null;
                if (goodsPositionRecordDC.ContainsKey(positionEntity.CodeID))
                {
                    goodsPositionsDataInfo = goodsPositionRecordDC[positionEntity.CodeID];
                }
                else
                {
                    // A new instrument entry starts at version 1 and ends this batch at 2 or more,
                    // so a reader that got version 1 from an empty entry still sees a change.
                    goodsPositionsDataInfo = new GoodsPositionsDataInfo() { Version = 1 };
                    goodsPositionRecordDC.AddOrUpdate(positionEntity.CodeID, goodsPositionsDataInfo, (key, oldvalue) =>
                     {
                         return goodsPositionsDataInfo;
                     });
                }
                goodsPositionsDataInfoList.Add(goodsPositionsDataInfo);
                var tradeAccount = positionEntity.GetTradeAccountID();
                // The position is filed under its own account, replacing any earlier position that
                // account held for this code.
                goodsPositionsDataInfo.AddOrUpdatePositionSizeOnTradeAccount(tradeAccount, positionEntity);
            }

            foreach (var item in goodsPositionsDataInfoList)
            {
                item.Version += 1;
            }
        }
        /// <summary>
        /// 对头寸数据的移除
        /// </summary>
        /// <param name="changedPSEList"></param>
        private void RemoveGoodsPositionSizeData(List<PositionSizeEntity> changedPSEList)
        {
            var goodsPositionsDataInfoList = new List<GoodsPositionsDataInfo>();
            foreach (var positionEntity in changedPSEList)
            {
                var positionRecord = positionEntity.GetPositionSizeInfo();
                PositionSizeEntity psEntity;
                // Only positions that were stored before are removed; unknown records are skipped
                // without touching any instrument entry.
                if (positionRecordDC.TryRemove(positionRecord, out psEntity))
                {
                    GoodsPositionsDataInfo goodsPositionsDataInfo = null;
                    if (goodsPositionRecordDC.ContainsKey(psEntity.CodeID))
                    {
                        goodsPositionsDataInfo = goodsPositionRecordDC[psEntity.CodeID];

                        var tradeAccount = psEntity.GetTradeAccountID();
                        // Drops the account's position for this code and queues the entry so its
                        // version rises, which makes readers rebuild without that position.
                        goodsPositionsDataInfo.RemovePositionSizeOnTradeAccount(tradeAccount);
                        goodsPositionsDataInfoList.Add(goodsPositionsDataInfo);
                    }
                    else
                    {
                        // When no entry exists for the code, an empty one is registered instead
                        // and its version is not raised.
                        goodsPositionsDataInfo = new GoodsPositionsDataInfo() { Version = 1 };
                        goodsPositionRecordDC.AddOrUpdate(psEntity.CodeID, goodsPositionsDataInfo, (key, oldvalue) =>
                        {
                            return goodsPositionsDataInfo;
                        });
                    }

                }
            }
            foreach (var item in goodsPositionsDataInfoList)
            {
                item.Version += 1;
            }
        }

        /// <summary>
        /// Init has no body; all setup happens in the constructor.
        /// </summary>
        public void Init()
        {
        }

        /// <summary>
        /// Returns a snapshot stamped with the current version when a refresh is forced or the
        /// caller's version is older; null tells the caller its copy is current. Example: passing 2
        /// while StockTradeAccListVersion is 3 returns a new list with Version 3, and passing 3
        /// returns null.
        /// </summary>
        public LoginedTradeAccountVersionInfo ReadTradeAccountListOnStock(long version, bool performRefresh)
        {
            if (performRefresh || version < StockTradeAccListVersion)
            {
                var listTemp = ReadTradeAccountListOnStock();
                return new LoginedTradeAccountVersionInfo() { Version = StockTradeAccListVersion, TradeAccList = listTemp };
            }
            return null;
        }

        /// <summary>
        /// Copies the stock list under objLock into a new BindingList, skipping any entry that
        /// Equals one already copied, so the caller binds to its own list and not the shared one.
        /// </summary>
        private BindingList<TradeAccountEntity> ReadTradeAccountListOnStock()
        {
            var bL = new BindingList<TradeAccountEntity>();
            lock (objLock)
            {
                foreach (var tradeAcc in StockTradeAccList)
                {
                    // The duplicate check scans the copy built so far, so copying n accounts takes
                    // up to n squared comparisons.
                    if (bL.FindIndex(c => c.Equals(tradeAcc)) < 0)
                    {
                        bL.Add(tradeAcc);
                    }
                }
            }
            return bL;
        }
        /// <summary>
        /// Future-side counterpart of the stock read, compared against FutureTradeAccListVersion.
        /// </summary>
        public LoginedTradeAccountVersionInfo ReadTradeAccountListOnFuture(long version, bool performRefresh)
        {
            if (performRefresh || version < FutureTradeAccListVersion)
            {
                var listTemp = ReadTradeAccountListOnFuture();
                return new LoginedTradeAccountVersionInfo() { Version = FutureTradeAccListVersion, TradeAccList = listTemp };
            }
            return null;
        }

        /// <summary>
        /// Same copy-and-deduplicate step as the stock read, applied to the future list under
        /// objLock.
        /// </summary>
        private BindingList<TradeAccountEntity> ReadTradeAccountListOnFuture()
        {
            var bL = new BindingList<TradeAccountEntity>();
            lock (objLock)
            {
                foreach (var tradeAcc in FutureTradeAccList)
                {
                    if (bL.FindIndex(c => c.Equals(tradeAcc)) < 0)
                    {
                        bL.Add(tradeAcc);
                    }
                }
            }
            return bL;
        }

        /// <summary>
        /// 此接口主要为了经纪账户化证券交易面板，原有机制导致无法新增下单账户创建之前，必须先做出初始化后，才可以导出头寸的弊端。
        /// </summary>
        /// <returns></returns>
        public PlaceOrderPositionVersionInfo ReadOrderPositionListOnStock(long version, bool performRefresh, IList<TradeAccountEntity> tradeAccList)
        {
            // Builds one entry per checked account in the caller's list and ignores unchecked
            // ones. A caller whose version is at or above EmptyStockOrderPositionListVesion gets
            // null unless a refresh is forced.
            if (performRefresh || version < EmptyStockOrderPositionListVesion)
            {
                var result = new PlaceOrderPositionVersionInfo() { Version = EmptyStockOrderPositionListVesion };
                foreach (var item in tradeAccList)
                {
                    if (item.IsChecked)
                    {
                        TradeAccPositionEntity tape = PlaceOrderAccountHelper.CreateTradeAccPositionEntity(item);
                        result.PostionList.Add(tape);
                    }
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// 做市专用下单面板读取头寸的方法
        /// </summary>
        /// <param name="version"></param>
        /// <param name="performRefresh"></param>
        /// <param name="tradeAccList"></param>
        /// <param name="codeId"></param>
        /// <returns></returns>
        public PlaceOrderPositionVersionInfo ReadOrderPositionListOnStock(long version, bool performRefresh, IList<TradeAccountEntity> tradeAccList, NativeCodeID codeId)
        {
            // Looks up the instrument entry for the code, registering an empty one if needed, so
            // the version check below always has a value. A code not seen yet starts at version 1
            // with no positions, so checked accounts get entries whose quantities stay as created.
            GoodsPositionsDataInfo goodsPositionsDataInfo = null;
            if (goodsPositionRecordDC.ContainsKey(codeId))
            {
                goodsPositionsDataInfo = goodsPositionRecordDC[codeId];
            }
            else
            {
                goodsPositionsDataInfo = new GoodsPositionsDataInfo() { Version = 1 };
                // If another thread adds the same code first, its entry is kept and read below,
                // so positions already stored there for this code stay reachable through the map.
                goodsPositionsDataInfo = goodsPositionRecordDC.GetOrAdd(codeId, goodsPositionsDataInfo);
            }
            // Example: passing 0 for a new code meets entry version 1, so a result with Version 1
            // is returned; passing 1 again returns null until a position event raises the entry to
            // 2.
            if (performRefresh || version < goodsPositionsDataInfo.Version)
            {
                var result = new PlaceOrderPositionVersionInfo() { Version = goodsPositionsDataInfo.Version };
                foreach (var item in tradeAccList)
                {
                    if (item.IsChecked)
                    {
                        TradeAccPositionEntity tape = PlaceOrderAccountHelper.CreateTradeAccPositionEntity(item);
                        // Setting CodeId lets the batch update below find this code's entry from
                        // the first element of a returned list.
                        tape.CodeId = codeId;
                        result.PostionList.Add(tape);
                        UpdateTradeAccPositionEntity(tape, goodsPositionsDataInfo);
                    }
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// 此接口主要为了经纪账户化证券交易面板，原有机制导致无法新增下单账户创建之前，必须先做出初始化后，才可以导出头寸的弊端。
        /// </summary>
        /// <param name="version"></param>
        /// <param name="performRefresh"></param>
        /// <returns></returns>
        public PlaceOrderPositionVersionInfo ReadOrderPositionListOnFuture(long version, bool performRefresh, IList<TradeAccountEntity> tradeAccList)
        {
            // Future counterpart of the code-less stock read, compared against
            // EmptyFutureOrderPositionListVesion.
            if (performRefresh || version < EmptyFutureOrderPositionListVesion)
            {
                var result = new PlaceOrderPositionVersionInfo() { Version = EmptyFutureOrderPositionListVesion };
                foreach (var item in tradeAccList)
                {
                    if (item.IsChecked)
                    {
                        TradeAccPositionEntity tape = PlaceOrderAccountHelper.CreateTradeAccPositionEntity(item);
                        result.PostionList.Add(tape);
                    }
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// 做市专用下单面板读取头寸的方法
        /// </summary>
        /// <param name="version"></param>
        /// <param name="performRefresh"></param>
        /// <param name="tradeAccList"></param>
        /// <param name="codeId"></param>
        /// <returns></returns>
        public PlaceOrderPositionVersionInfo ReadOrderPositionListOnFuture(long version, bool performRefresh, IList<TradeAccountEntity> tradeAccList, NativeCodeID codeId)
        {
            GoodsPositionsDataInfo goodsPositionsDataInfo = null;
            if (goodsPositionRecordDC.ContainsKey(codeId))
            {
                goodsPositionsDataInfo = goodsPositionRecordDC[codeId];
            }
            else
            {
                goodsPositionsDataInfo = new GoodsPositionsDataInfo() { Version = 1 };
                // If another thread adds the same code first, its entry is kept and read below,
                // so positions already stored there for this code stay reachable through the map.
                goodsPositionsDataInfo = goodsPositionRecordDC.GetOrAdd(codeId, goodsPositionsDataInfo);
            }
            // Same version rule as the stock read with a code: an older caller version or a forced
            // refresh rebuilds, otherwise null is returned.
            if (performRefresh || version < goodsPositionsDataInfo.Version)
            {
                var result = new PlaceOrderPositionVersionInfo() { Version = goodsPositionsDataInfo.Version };
                foreach (var item in tradeAccList)
                {
                    if (item.IsChecked)
                    {
                        TradeAccPositionEntity tape = PlaceOrderAccountHelper.CreateTradeAccPositionEntity(item);
                        tape.CodeId = codeId;
                        result.PostionList.Add(tape);
                        UpdateTradeAccPositionEntity(tape, goodsPositionsDataInfo);
                    }
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Refreshes quantities on existing entries without rebuilding them. Only the entry for the
        /// first element's code is looked up and applied to every element, so all elements must
        /// share that code; an empty list or an unknown code leaves everything unchanged.
        /// </summary>
        public void UpdateTradeAccPositionEntity(IList<TradeAccPositionEntity> tradeAccPositionList)
        {
            if (tradeAccPositionList.Count == 0)
            {
                return;
            }
            var codeId = tradeAccPositionList[0].CodeId;
            GoodsPositionsDataInfo goodsPositionsDataInfo;
            if (goodsPositionRecordDC.ContainsKey(codeId))
            {
                goodsPositionsDataInfo = goodsPositionRecordDC[codeId];
            }
            else
            {
                return;
            }
            foreach (var item in tradeAccPositionList)
            {
                UpdateTradeAccPositionEntity(item, goodsPositionsDataInfo);
            }

        }

        /// <summary>
        /// When the account holds nothing for this code, the entry keeps its current values and is
        /// not zeroed. Long total and long available come from the record's Long side, short
        /// available from its Short side, and salable lots and short total from the entity itself;
        /// several paired properties receive the same value.
        /// </summary>
        private void UpdateTradeAccPositionEntity(TradeAccPositionEntity tradeAccPositionEntity, GoodsPositionsDataInfo goodsPositionsDataInfo)
        {
            var positionSizeEntity = goodsPositionsDataInfo.ReadAccPosition(tradeAccPositionEntity.TradeAcc);
            if (positionSizeEntity != null)
            {
                PositionSizeRecord record = positionSizeEntity.GetPositionSizeInfo();
                tradeAccPositionEntity.KeHuanQuantity = positionSizeEntity.SalableLots;
                tradeAccPositionEntity.LongTotal = tradeAccPositionEntity.SecuritiesQuantity = record.Long.total;
                tradeAccPositionEntity.LongAvailablePosition = tradeAccPositionEntity.SellQuantity = record.Long.availablePosition;
                tradeAccPositionEntity.ShortTotal = tradeAccPositionEntity.ReturnedQuantity = positionSizeEntity.ShortTotal;
                tradeAccPositionEntity.ShortAvailablePosition = record.Short.availablePosition;
            }
        }

        /// <summary>
        /// 当下单账户面板点击确定时，通过此接口更新主面板上的勾选项。
        /// 主面板上，勾选上的数据存在在DataManager.Instance.DataCenter.TradeAccountData.TradeAccountEntityDic中
        /// 此方法是主面板 下单账户面板 进行交互的一个桥梁
        /// </summary>
        /// <param name="listTradeAccount"></param>
        public void UpdateTradeAccountChecked(List<TradeAccountEntity> listTradeAccount)
        {
            // A null list changes nothing and leaves the current checks in place.
            if (listTradeAccount == null)
            {
                return;
            }
            // All known accounts are first unchecked under objLock, then only those whose trade
            // account ID appears in the given list are checked again; IDs not in the all list are
            // ignored. Example: with known accounts A, B and C, the input [B, D] leaves only B
            // checked.
            var tradeAccountDCTemp = new Dictionary<NativeTradeAccountID, TradeAccountEntity>();
            lock (objLock)
            {
                foreach (var tae in AllTradeAccList)
                {
                    tae.IsChecked = false;
                    // Trade account IDs must be distinct within the all list, because Add throws
                    // on a repeated key.
                    tradeAccountDCTemp.Add(tae.GetTradeAccount(), tae);
                }
            }
            foreach (TradeAccountEntity tae in listTradeAccount)
            {
                var taId = tae.GetTradeAccount();
                if (tradeAccountDCTemp.ContainsKey(taId))
                {
                    tradeAccountDCTemp[taId].IsChecked = true;
                }
            }
        }
        public void Close()
        {
            // Detaches the three handlers attached in the constructor; after this the account
            // lists and the position index no longer change.
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
            DataManager.Instance.DataCenter.CapitalData.CapitalDataChanged -= CapitalData_CapitalDataChanged;
            DataManager.Instance.DataCenter.PsData.PositionSizeDataChanged -= PsData_PositionSizeDataChanged;
        }

    }

    /// <summary>
    /// 交易账户的信息，与账户对应的资金数据，与账户对应的头寸数据相关联
    /// </summary>
    public class TradeAccountDataInfo
    {

        /// <summary>
        /// 用于标记数据的版本号，以确定数据是否有发生过变化
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// 对应交易账户的资金信息
        /// </summary>
        public CapitalEntity Capital { get; set; }

        /// <summary>
        /// 经过设计，交易账户对应的头寸
        /// </summary>
        Dictionary<PositionSizeRecord, PositionSizeEntity> PositionsDC = new Dictionary<PositionSizeRecord, PositionSizeEntity>();
    }

    /// <summary>
    /// Holds one instrument's positions keyed by trade account, plus the version that readers
    /// compare against. Every access to the map locks on the map itself, so the service's event
    /// handlers and readers can use it from different threads.
    /// </summary>
    public class GoodsPositionsDataInfo
    {

        /// <summary>
        /// Version is a plain property read and written without a lock; the service raises it after
        /// changes.
        /// </summary>
        public long Version { get; set; }

        /// <summary>
        /// Holds at most one position per account; a later position for the same account replaces
        /// the earlier one.
        /// </summary>
        Dictionary<NativeTradeAccountID, PositionSizeEntity> TradePositionsDC { get; set; } = new Dictionary<NativeTradeAccountID, PositionSizeEntity>();

        /// <summary>
        /// Returns null when the account has no position for this instrument.
        /// </summary>
        public PositionSizeEntity ReadAccPosition(NativeTradeAccountID tradeAccount)
        {
            lock (TradePositionsDC)
            {
                if (TradePositionsDC.ContainsKey(tradeAccount))
                {
                    return TradePositionsDC[tradeAccount];
                }
                return null;
            }
        }
        public bool ContainsTradeAccount(NativeTradeAccountID tradeAccount)
        {
            lock (TradePositionsDC)
            {
                return TradePositionsDC.ContainsKey(tradeAccount);
            }
        }

        public void AddOrUpdatePositionSizeOnTradeAccount(NativeTradeAccountID tradeAccount, PositionSizeEntity positionSizeEntity)
        {
            lock (TradePositionsDC)
            {
                if (TradePositionsDC.ContainsKey(tradeAccount))
                {
                    TradePositionsDC[tradeAccount] = positionSizeEntity;
                }
                else
                {
                    TradePositionsDC.Add(tradeAccount, positionSizeEntity);
                }
            }
        }

        /// <summary>
        /// Removing an account that is not present does nothing.
        /// </summary>
        public void RemovePositionSizeOnTradeAccount(NativeTradeAccountID tradeAccount)
        {
            lock (TradePositionsDC)
            {
                TradePositionsDC.Remove(tradeAccount);
            }
        }
    }
}
