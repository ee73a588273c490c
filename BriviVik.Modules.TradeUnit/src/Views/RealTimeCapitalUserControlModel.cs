/*
 * Drives a real-time capital curve view over data sources that are trade solutions or trade units,
 * each known by a RefID. Sources live in Config, which is the set that is saved, and in
 * sourceIDDic, which is mirrored into TradeUnitCheckModel. Their IDs are passed to
 * CapitalCurveService, and instance register and unregister events mark them connected or broken.
 * TryGetData drains the service's queued messages into per-account InvestorCapitalCurveModel
 * objects and adds newly seen accounts to AccountCheckModel and TargetList. RefreshTargetVisible
 * and RefreshTradeUnits apply the user's check box choices. After Close, TryGetData returns false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Common.View.Common;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using BriviVik.Modules.TradeUnit.Services;
using Microsoft.Practices.ServiceLocation;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Views
{
    public class RealTimeCapitalUserControlModel
    {
        /// <summary>
        /// Resolved from the service locator; raises register and unregister events and looks up
        /// instances by RefID. Set to null by Close.
        /// </summary>
        private IInstanceService instanceService;
        public RealTimeCapitalUserControlModel()
        {
            // These handlers are detached only in Close.
            instanceService = ServiceLocator.Current.GetInstance<IInstanceService>();
            instanceService.OnRegister += InstanceService_OnRegister;
            instanceService.OnUnRegister += InstanceService_OnUnRegister;
        }
        public CheckBoxGridViewModel<TradingAccountCheckItem> AccountCheckModel { get; private set; } = new CheckBoxGridViewModel<TradingAccountCheckItem>();
        public CheckBoxGridViewModel<TradeUnitCheckItem> TradeUnitCheckModel { get; private set; } = new CheckBoxGridViewModel<TradeUnitCheckItem>();
        public BindingList<CapitalCurveTargetModel> TargetList { get; set; } = new BindingList<CapitalCurveTargetModel>();
        public CapitalCurveConfig Config { get; private set; } = new CapitalCurveConfig();
        /// <summary>
        /// Visibility per account index. An index first read through ReadInvestorVisible defaults
        /// to visible, and a Clear message does not empty this map, so user choices survive a chart
        /// clear.
        /// </summary>
        private Dictionary<long, bool> investorStatusDic = new Dictionary<long, bool>();
        private CapitalCurveService capitalCurveService = new CapitalCurveService();
        /// <summary>
        /// One curve model per account index, created on demand by GetInvestorCapitalCurveModel and
        /// emptied when a Clear message arrives.
        /// </summary>
        private Dictionary<long, InvestorCapitalCurveModel> capitalCurveDataDic = new Dictionary<long, InvestorCapitalCurveModel>();
        /// <summary>
        /// Sources keyed by RefID. Each entry has a matching TradeUnitCheckItem, and AddSourceID
        /// and RemoveSourceID keep the two in step.
        /// </summary>
        private Dictionary<string, CapitalCurveDataSourceItem> sourceIDDic = new Dictionary<string, CapitalCurveDataSourceItem>();
        /// <summary>
        /// Unregistering only marks a known source as Break; it stays in Config, sourceIDDic and
        /// the check list.
        /// </summary>
        private void InstanceService_OnUnRegister(object sender, InstanceEventArgs e)
        {
            CapitalCurveDataSourceItem sourceItem;
            UpdateStatus(e.RefID, EDataSourceStatus.Break, out sourceItem);
        }

        /// <summary>
        /// The probe item carries only the RefID, so whether Config contains it depends on how the
        /// HashSet compares CapitalCurveDataSourceItem values.
        /// </summary>
        private void InstanceService_OnRegister(object sender, InstanceEventArgs e)
        {
            var dataSourceItem = new CapitalCurveDataSourceItem() { RefID = e.RefID };
            if (!Config.Contains(dataSourceItem))
            {
                return;
            }
            var instance = e.Instance;
            var idList = new List<int>();
            // Any other instance type leaves idList empty, so nothing is sent to the service.
            if (instance is TradeSolutionModel)
            {
                var solution = (TradeSolutionModel)instance;
                idList.Add(solution.SolutionID);
                dataSourceItem.ID = solution.SolutionID;
                dataSourceItem.ShowName = solution.ReadSolumnName();
                dataSourceItem.GoodsDesc = solution.ReadCodeAndTermDesc();
                dataSourceItem.Status = EDataSourceStatus.Connect;
            }
            else if (instance is TradeUnitModel)
            {
                var tradeUnit = (TradeUnitModel)instance;
                idList.Add(tradeUnit.ID);
                dataSourceItem.ID = tradeUnit.ID;
                dataSourceItem.ShowName = tradeUnit.ShowName;
                dataSourceItem.GoodsDesc = string.Join(",", tradeUnit.GetGoodsAndTerms());
                dataSourceItem.Status = EDataSourceStatus.Connect;
            }

            if (idList.Count > 0)
            {
                capitalCurveService.AddDataSource(idList);
            }
            CapitalCurveDataSourceItem sourceItem;
            // A RefID already in sourceIDDic, for example one loaded by LoadConfig, has its
            // existing entry refreshed. A RefID seen for the first time is added together with a
            // new check item.
            if (UpdateStatus(e.RefID, EDataSourceStatus.Connect, out sourceItem))
            {
                sourceItem.ID = dataSourceItem.ID;
                sourceItem.ShowName = dataSourceItem.ShowName;
                sourceItem.GoodsDesc = dataSourceItem.GoodsDesc;
                sourceItem.Status = dataSourceItem.Status;
            }
            else
            {
                AddSourceID(dataSourceItem);
            }
        }

        /// <summary>
        /// Asks the service to drop every source ID in sourceIDDic before disposing it. The null
        /// checks make a second call do nothing.
        /// </summary>
        public void Close()
        {
            if (capitalCurveService != null)
            {
                capitalCurveService.DeleteDataSource(sourceIDDic.Values.Select(c => c.ID).ToList());
                capitalCurveService.Dispose();
                capitalCurveService = null;
            }
            if (instanceService != null)
            {
                instanceService.OnRegister -= InstanceService_OnRegister;
                instanceService.OnUnRegister -= InstanceService_OnUnRegister;
                instanceService = null;
            }
        }

        /// <summary>
        /// Returns false with a null list when the service is closed or reports no data. Otherwise
        /// it reads messages until the service's TryGetData fails. The output list holds each
        /// account touched in this batch once. procMsg ends as the last text message read, and
        /// clearChart is true if any Clear message arrived.
        /// </summary>
        public bool TryGetData(out List<InvestorCapitalCurveModel> investorCapitalCurveModelList, out string procMsg, out bool clearChart)
        {
            procMsg = null;
            clearChart = false;
            if (capitalCurveService == null)
            {
                investorCapitalCurveModelList = null;
                return false;
            }
            if (!capitalCurveService.IsHaveData)
            {
                investorCapitalCurveModelList = null;
                return false;
            }
            investorCapitalCurveModelList = new List<InvestorCapitalCurveModel>();
            var dataMsgList = new List<CurveSpiDataMsgModel>();
            while (true)
            {
                CurveSpiMsgModel curveSpiMsg;
                if (!capitalCurveService.TryGetData(out curveSpiMsg))
                {
                    break;
                }
                switch (curveSpiMsg.MsgType)
                {
                    case eCurveSpiMsgType.eCurveSpiMsgType_Data:
                        // Data messages are buffered instead of applied at once, so a Clear later
                        // in the same batch can discard them.
                        dataMsgList.Add(curveSpiMsg.MsgContent as CurveSpiDataMsgModel);
                        break;
                    case eCurveSpiMsgType.eCurveSpiMsgType_Msg:
                        procMsg = curveSpiMsg.MsgContent as string;
                        CyvaNix.Log.Logger.Info("RealTimeCapitalUserControlModel.TryGetData MsgContent:"+ (curveSpiMsg.MsgContent as string));
                        break;
                    // Clear drops the buffered data and every account model, account check item
                    // and target. Messages after it in the same batch are still applied to fresh
                    // models.
                    case eCurveSpiMsgType.eCurveSpiMsgType_Clear:
                        dataMsgList.Clear();
                        capitalCurveDataDic.Clear();
                        AccountCheckModel.CheckItems.Clear();
                        TargetList.Clear();
                        clearChart = true;
                        CyvaNix.Log.Logger.Info("RealTimeCapitalUserControlModel.TryGetData Clear");
                        break;
                    default:
                        break;
                }
            }

            //先清理资金曲线缓存
            capitalCurveDataDic.Values.ForEach(c => c.ClearCacheDataList()) ;
            // Guards against listing an account twice when it appears in several messages or in
            // both the data and the target lists.
            var capitalCurveModelHset = new HashSet<long>();
            // Every model's changed-point cache was just cleared, so after this loop
            // ReadCacheDataList on each model returns only the points from this batch.
            foreach (var dataMsg in dataMsgList)
            {
                foreach (var spiDataPair in dataMsg.DataList)
                {
                    // The account is found or created by its index. If the index is new, the
                    // account ID from this pair is the one the model keeps.
                    var investorCapitalModel = GetInvestorCapitalCurveModel(spiDataPair.Key);
                    investorCapitalModel.Update(spiDataPair.Value);
                    if (capitalCurveModelHset.Add(investorCapitalModel.InvestorAccountID.index))
                    {
                        investorCapitalCurveModelList.Add(investorCapitalModel);
                    }
                }
                foreach (var target in dataMsg.TargetList)
                {
                    // An account that has only a target and no points still gets a model. When
                    // several targets arrive for one account, the last one wins.
                    var investorCapitalModel = GetInvestorCapitalCurveModel(target.accountID);
                    investorCapitalModel.NativeTarget = target;
                    if (capitalCurveModelHset.Add(investorCapitalModel.InvestorAccountID.index))
                    {
                        investorCapitalCurveModelList.Add(investorCapitalModel);
                    }
                }
            }

            var newCheckAccountList = new List<TradingAccountCheckItem>();
            foreach (var investorCapitalCurveModel in investorCapitalCurveModelList)
            {
                // Pushes the latest native target into the bound target model for each account
                // touched in this batch.
                investorCapitalCurveModel.TargetModel.Update(investorCapitalCurveModel.NativeTarget);
                // Reading an unseen index stores true, so new accounts start visible.
                var isVisible = ReadInvestorVisible(investorCapitalCurveModel.InvestorAccountID.index);
                investorCapitalCurveModel.IsShow = isVisible;
                // Accounts that already have a check item are skipped, so the user's existing
                // selection is not overwritten.
                if (AccountCheckModel.CheckItems.FindIndex(c => c.Index == investorCapitalCurveModel.InvestorAccountID.index) == -1)
                {
                    newCheckAccountList.Add(new TradingAccountCheckItem()
                    {
                        Caption = investorCapitalCurveModel.TargetModel.TradeId,
                        Index = investorCapitalCurveModel.InvestorAccountID.index,
                        IsSelected = isVisible
                    });
                }

                //1.投资账户可见，指标未显示在列表
                if (isVisible)
                {
                    // Only visible accounts whose target is not yet listed are inserted. The
                    // current targets plus the new one are sorted by TradeId and written back
                    // inside a single BatchUpdate(true) scope.
                    if (TargetList.FindIndex(c => c.InvestorAccountID.index == investorCapitalCurveModel.InvestorAccountID.index) == -1)
                    {
                        GetInvestorCapitalCurveModel(investorCapitalCurveModel.InvestorAccountID);
                        var list = new List<CapitalCurveTargetModel>();
                        list.AddRange(TargetList);
                        list.Add(investorCapitalCurveModel.TargetModel);
                        list.Sort((a, b) => { return a.TradeId.CompareTo(b.TradeId); });
                        using (TargetList.BatchUpdate(true))
                        {
                            list.ForEach(c =>
                            {
                                TargetList.Add(c);
                            });
                        }
                    }
                }
            }

            // New and existing items are merged and sorted by caption, then set in one call. For
            // example, existing B and D plus new C give B, C, D. With no new accounts, the list is
            // left as it was.
            if (newCheckAccountList.Count > 0)
            {
                newCheckAccountList.AddRange(AccountCheckModel.CheckItems);
                newCheckAccountList.Sort((a, b) => { return a.Caption.CompareTo(b.Caption); });
                AccountCheckModel.SetDatas(newCheckAccountList, false);
            }
            return true;
        }

        /// <summary>
        /// Stores each account check box as that account's visibility, then adds or removes its
        /// target. A target is re-added only if its model still exists, and it is appended at the
        /// end instead of being sorted in.
        /// </summary>
        public void RefreshTargetVisible()
        {
            using (TargetList.BatchUpdate())
            {
                foreach (var checkItem in AccountCheckModel.CheckItems)
                {
                    SetInvestorVisible(checkItem.Index, checkItem.IsSelected);
                    var index = TargetList.FindIndex(c => c.InvestorAccountID.index == checkItem.Index);
                    if (checkItem.IsSelected)
                    {
                        InvestorCapitalCurveModel investorCapitalCurveModel;
                        if (index == -1 && TryGetInvestorCapitalCurveModel(checkItem.Index, out investorCapitalCurveModel))
                        {
                            TargetList.Add(investorCapitalCurveModel.TargetModel);
                        }
                    }
                    else
                    {
                        if (index != -1)
                        {
                            TargetList.RemoveAt(index);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Compares each trade unit check box with its source's IsShow and sends only the
        /// differences to the service, deletions before additions. RefIDs missing from sourceIDDic
        /// are skipped, and WorkspaceIsChanged is set on every call.
        /// </summary>
        public void RefreshTradeUnits()
        {
            var addIDList = new List<int>();
            var removeIDList = new List<int>();
            foreach (var item in TradeUnitCheckModel.CheckItems)
            {
                CapitalCurveDataSourceItem sourceItem;
                if (!TryGetTradeUnit(item.RefID, out sourceItem))
                {
                    continue;
                }
                if (item.IsSelected != sourceItem.IsShow)
                {
                    if (item.IsSelected)
                    {
                        addIDList.Add(sourceItem.ID);
                    }
                    else
                    {
                        removeIDList.Add(sourceItem.ID);
                    }
                    sourceItem.IsShow = item.IsSelected;
                }
            }
            if (removeIDList.Count > 0)
            {
                capitalCurveService.DeleteDataSource(removeIDList);
            }
            if (addIDList.Count > 0)
            {
                capitalCurveService.AddDataSource(addIDList);
            }
            WorkspaceIsChanged = true;
        }

        /// <summary>
        /// Set by RefreshTradeUnits, and by AddDataSource and DeleteDataSource when they changed
        /// something. Nothing in this class resets it.
        /// </summary>
        public bool WorkspaceIsChanged { get; set; }

        /// <summary>
        /// Refreshes captions and goods text from the live instances. Check items whose RefID has
        /// no readable instance keep their old text.
        /// </summary>
        public void ReLoadTradeUnitGoodsInfo()
        {
            foreach (var checkItem in TradeUnitCheckModel.CheckItems)
            {
                var refID = checkItem.RefID;
                object instance;
                if (instanceService.ReadInstance(refID, out instance))
                {
                    if (instance is TradeSolutionModel)
                    {
                        var solution = (TradeSolutionModel)instance;
                        checkItem.Caption = solution.ReadSolumnName();
                        checkItem.GoodsInfo = solution.ReadCodeAndTermDesc();
                    }
                    else if (instance is TradeUnitModel)
                    {
                        var tradeUnit = (TradeUnitModel)instance;
                        checkItem.Caption = tradeUnit.ReadSolumnName();
                        checkItem.GoodsInfo = string.Join(",", tradeUnit.GetGoodsAndTerms());
                    }
                }
            }
        }

        /// <summary>
        /// 读取投资账户显示标志
        /// </summary>
        private bool ReadInvestorVisible(long tradingIndex)
        {
            bool isVisible;
            if (investorStatusDic.TryGetValue(tradingIndex, out isVisible))
            {
                return isVisible;
            }
            else
            {
                investorStatusDic[tradingIndex] = true;
            }
            return true;
        }

        public void SetInvestorVisible(long tradingIndex, bool isVisible)
        {
            investorStatusDic[tradingIndex] = isVisible;
        }

        /// <summary>
        /// Indexes by account index alone. Two IDs with the same index share one model, which keeps
        /// the first ID.
        /// </summary>
        private InvestorCapitalCurveModel GetInvestorCapitalCurveModel(NativeInvestorAccountID investorAccountID)
        {
            InvestorCapitalCurveModel investorCapitalCurveModel;
            if (capitalCurveDataDic.TryGetValue(investorAccountID.index, out investorCapitalCurveModel))
            {
                return investorCapitalCurveModel;
            }
            investorCapitalCurveModel = new InvestorCapitalCurveModel(investorAccountID);
            capitalCurveDataDic.Add(investorAccountID.index, investorCapitalCurveModel);
            return investorCapitalCurveModel;
        }

        /// <summary>
        /// Lookup only, unlike GetInvestorCapitalCurveModel, which creates missing models.
        /// </summary>
        private bool TryGetInvestorCapitalCurveModel(long tradingIndex,out InvestorCapitalCurveModel investorCapital)
        {
            return capitalCurveDataDic.TryGetValue(tradingIndex, out investorCapital);
        }

        /// <summary>
        /// Only items that Config did not already hold are given check items and sent to the
        /// service. The whole batch goes to the service in one call.
        /// </summary>
        public void AddDataSource(List<CapitalCurveDataSourceItem> dataSourceList)
        {
            var idList = new List<int>();
            foreach (var dataSource in dataSourceList)
            {
                if (Config.Add(dataSource))
                {
                    idList.Add(dataSource.ID);
                    AddSourceID(dataSource);
                }
            }
            if (idList.Count > 0)
            {
                capitalCurveService.AddDataSource(idList);
                WorkspaceIsChanged = true;
            }
        }

        /// <summary>
        /// Only items Config actually held are removed from the check list and the service, in one
        /// service call.
        /// </summary>
        public void DeleteDataSource(List<CapitalCurveDataSourceItem> dataSourceList)
        {
            var idList = new List<int>();
            foreach (var dataSource in dataSourceList)
            {
                if (Config.Remove(dataSource))
                {
                    idList.Add(dataSource.ID);
                    RemoveSourceID(dataSource);
                }
            }
            if (idList.Count > 0)
            {
                capitalCurveService.DeleteDataSource(idList);
                WorkspaceIsChanged = true;
            }
        }

        /// <summary>
        /// Rebuilds sources from saved XML, skipping entries with an empty RefID. Every entry goes
        /// into Config even when its instance is not registered yet, so a later OnRegister for that
        /// RefID will pick it up. Only entries with a readable instance get an ID and a check item.
        /// </summary>
        public void LoadConfig(string settingsXml)
        {
            var config = Serializer.XmlDeserializer<CapitalCurveConfig>(settingsXml);
            var showIDList = new List<int>();
            foreach (var item in config.HsRefIDs)
            {
                if (string.IsNullOrEmpty(item.RefID))
                {
                    continue;
                }
                var refID = item.RefID;
                var source = new CapitalCurveDataSourceItem()
                {
                    RefID = item.RefID,
                    IsShow = item.IsShow
                };
                Config.Add(source);
                object instance;
                if (instanceService.ReadInstance(refID, out instance))
                {
                    if (instance is TradeSolutionModel)
                    {
                        var solution = (TradeSolutionModel)instance;
                        source.ID = solution.SolutionID;
                        source.ShowName = solution.ReadSolumnName();
                        source.GoodsDesc = solution.ReadCodeAndTermDesc();
                        source.Status = EDataSourceStatus.Connect;
                        AddSourceID(source);
                    }
                    else if (instance is TradeUnitModel)
                    {
                        var tradeUnit = (TradeUnitModel)instance;
                        source.ID = tradeUnit.ID;
                        source.ShowName = tradeUnit.ReadSolumnName();
                        source.GoodsDesc = string.Join(",", tradeUnit.GetGoodsAndTerms());
                        source.Status = EDataSourceStatus.Connect;
                        AddSourceID(source);
                    }
                    // Sources saved as hidden still get a check item but are not requested from
                    // the service until RefreshTradeUnits selects them.
                    if (source.IsShow)
                    {
                        showIDList.Add(source.ID);
                    }
                }
            }
            if (showIDList.Count>0)
            {
                capitalCurveService.AddDataSource(showIDList);
            }
        }

        /// <summary>
        /// A RefID already present is ignored. Otherwise the new check item is merged with the
        /// existing ones and the whole list is re-sorted by caption before one SetDatas call.
        /// </summary>
        private void AddSourceID(CapitalCurveDataSourceItem sourceItem)
        {
            if (!sourceIDDic.ContainsKey(sourceItem.RefID))
            {
                var newCheckItems = new List<TradeUnitCheckItem>();
                sourceIDDic.Add(sourceItem.RefID, sourceItem);
                newCheckItems.Add(new TradeUnitCheckItem()
                {
                    Caption = sourceItem.ShowName,
                    RefID = sourceItem.RefID,
                    GoodsInfo = sourceItem.GoodsDesc
                });
                newCheckItems.AddRange(TradeUnitCheckModel.CheckItems);
                newCheckItems.Sort((a, b) => { return a.Caption.CompareTo(b.Caption); });
                TradeUnitCheckModel.SetDatas(newCheckItems, false);
            }
        }

        /// <summary>
        /// The remaining check items are re-sorted by caption and set again only when a matching
        /// item was found.
        /// </summary>
        private void RemoveSourceID(CapitalCurveDataSourceItem sourceItem)
        {
            if (sourceIDDic.ContainsKey(sourceItem.RefID))
            {
                sourceIDDic.Remove(sourceItem.RefID);
                var oldCheckItems = TradeUnitCheckModel.CheckItems.ToList();
                var index = oldCheckItems.FindIndex(c => c.RefID == sourceItem.RefID);
                if (index != -1)
                {
                    oldCheckItems.RemoveAt(index);
                    oldCheckItems.Sort((a, b) => { return a.Caption.CompareTo(b.Caption); });
                    TradeUnitCheckModel.SetDatas(oldCheckItems, false);
                }
            }
        }

        /// <summary>
        /// For an unknown RefID this returns false and changes nothing, which OnRegister uses to
        /// tell new sources from known ones.
        /// </summary>
        private bool UpdateStatus(string refID, EDataSourceStatus status, out CapitalCurveDataSourceItem sourceItem)
        {
            if (sourceIDDic.TryGetValue(refID, out sourceItem))
            {
                sourceItem.Status = status;
                return true;
            }
            return false;
        }

        private bool TryGetTradeUnit(string refID, out CapitalCurveDataSourceItem sourceItem)
        {
            return sourceIDDic.TryGetValue(refID, out sourceItem);
        }

        /// <summary>
        /// Returns a new list of the known sources after refreshing their names and goods text from
        /// live instances. A source whose instance cannot be read is marked Break.
        /// </summary>
        public List<CapitalCurveDataSourceItem> ReadCapitalCurveDataList()
        {
            var dataSourceList = sourceIDDic.Values.ToList();
            foreach (var dataSource in dataSourceList)
            {
                var refID = dataSource.RefID;
                object instance;
                if (instanceService.ReadInstance(refID, out instance))
                {
                    if (instance is TradeSolutionModel)
                    {
                        var solution = (TradeSolutionModel)instance;
                        dataSource.ShowName = solution.ReadSolumnName();
                        dataSource.GoodsDesc = solution.ReadCodeAndTermDesc();
                    }
                    else if (instance is TradeUnitModel)
                    {
                        var tradeUnit = (TradeUnitModel)instance;
                        dataSource.ShowName = tradeUnit.ReadSolumnName();
                        dataSource.GoodsDesc = string.Join(",", tradeUnit.GetGoodsAndTerms());
                    }
                }
                else
                {
                    dataSource.Status = EDataSourceStatus.Break;
                }
            }
            return dataSourceList;
        }
    }

    /// <summary>
    /// Check item for one data source. RefID is the key back into sourceIDDic, and GoodsInfo is
    /// stored through the base class GetProperty and SetProperty.
    /// </summary>
    public class TradeUnitCheckItem : NormalCheckItem
    {
        public string GoodsInfo
        {
            get { return GetProperty(() => GoodsInfo); }
            set { SetProperty(() => GoodsInfo, value); }
        }
        public string RefID { get; set; }
    }

    /// <summary>
    /// Index is the account index used as the key in investorStatusDic and capitalCurveDataDic.
    /// </summary>
    public class TradingAccountCheckItem : NormalCheckItem
    {
        public long Index { get; set; }
    }

    /// <summary>
    /// The saved part of the view state. HsRefIDs is written as an XML array named HsRefIDs with
    /// RefID elements, and Add, Remove and Contains return what the HashSet returns, so a duplicate
    /// Add gives false.
    /// </summary>
    public class CapitalCurveConfig
    {
        public CapitalCurveConfig()
        {
            HsRefIDs = new HashSet<CapitalCurveDataSourceItem>();
        }

        [System.Xml.Serialization.XmlArray("HsRefIDs")]
        [System.Xml.Serialization.XmlArrayItem("RefID")]
        public HashSet<CapitalCurveDataSourceItem> HsRefIDs { get; set; }

        public bool Add(CapitalCurveDataSourceItem refID)
        {
            return HsRefIDs.Add(refID);
        }

        public bool Remove(CapitalCurveDataSourceItem refID)
        {
            return HsRefIDs.Remove(refID);
        }

        public bool Contains(CapitalCurveDataSourceItem refID)
        {
            return HsRefIDs.Contains(refID);
        }
    }

    public class CurveUnit
    {
        public string MyProperty { get; set; }
    }
}
