/*
 * Lets the user pick running trade tactics through a chain of filter levels, collect the events
 * their create sources expose, edit each event's key/value parameters and publish an event to
 * chosen targets. RefreshData gathers one row per tactic from program trade services and K-line
 * instances and builds sorted item sets per level. RefreshUI, or SelectItemsChanged after a grid
 * selection, runs RecountDatas, which fills each level's bound list from the rows left by the
 * levels before it in LevelTypes and caches those rows in m_dtLevelDatas. Init or RefreshEvents
 * merge the event keys of the chosen sources into m_dtGeneralEvents. Each change of
 * SelectEventIndex first saves the previous event's parameters to the event service before loading
 * the next. Send saves, picks the targets and publishes.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System.Collections.Generic;
using System.Linq;
using DalnoTia.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using TransImportClass = CyvaNix.Common;
using ZenleTec.Modules.Services;
using ZenleTec.Modules.Entities.KChart;
using System;
using System.ComponentModel;
using ZenleTec.Modules.Interfaces.KChart;
using BriviVik.Common;
using System.Threading.Tasks;
using torsafen;

namespace ZenleTec.Modules.Rpt.Views
{
    public class GeneralEventManagerViewModel : BindableBase
    {
        #region 变量及属性

        /// <summary>
        /// Events and KeyValueDatas must exist before SelectEventIndex is set, because its setter
        /// runs RefreshKeyValues; at that point SelectEvent is null, so nothing is saved and the
        /// key list is only cleared.
        /// </summary>
        public GeneralEventManagerViewModel()
        {
            WorkSpaceItems = new BindingList<CGeneralEventItem>();
            GroupItems = new BindingList<CGeneralEventItem>();
            UnitItems = new BindingList<CGeneralEventItem>();
            StrategyItems = new BindingList<CGeneralEventItem>();
            CategoryItems = new BindingList<CGeneralEventItem>();
            GoodsItems = new BindingList<CGeneralEventItem>();

            SelectWorkSpaceItems = new List<CGeneralEventItem>();
            SelectGroupItems = new List<CGeneralEventItem>();
            SelectUnitItems = new List<CGeneralEventItem>();
            SelectStrategyItems = new List<CGeneralEventItem>();
            SelectCategoryItems = new List<CGeneralEventItem>();
            SelectGoodsItems = new List<CGeneralEventItem>();

            LevelTypes = new List<EGeneralEventItemType>();
            Events = new BindingList<string>();
            KeyValueDatas = new BindingList<GeneralEventKeyValueData>();
            m_eventService = ServiceLocator.Current.GetInstance<ISysGeneralEventService>();
            // One icon byte array is shared by every key/value row created in this class.
            m_ImageBuffer = TransImportClass.NormalCommon.ImageToByteArray(BriviVik.Common.Resources.OptimizeReport_Delete);
            SelectEventIndex = -1;

            DataItems = new BindingList<CGeneralEventUnitData>();
            OtherTargetItems = new BindingList<CGeneralEventItem>();
            SelectOtherTargetItems = new List<CGeneralEventItem>();

            // The target list may be null, in which case OtherTargetItems stays empty and
            // AllTargetItem stays null.
            var allTargets = m_eventService.GetTargetExceptAutoTrade();
            if (allTargets != null)
            {
                allTargets.Sort();
                foreach (var target in allTargets)
                {
                    OtherTargetItems.Add(new CGeneralEventItem(target));
                }
                // OtherTargetItems was filled in the same order as the sorted list, so the index
                // matches. Example: sorted [A, B, all] gives idxAll 2, and the all-subscribers
                // item is moved to position 0.
                var idxAll = allTargets.IndexOf("所有订阅者");
                if(idxAll >= 0)
                {
                    AllTargetItem = OtherTargetItems[idxAll];
                    if(idxAll > 0)
                    {
                        OtherTargetItems.RemoveAt(idxAll);
                        OtherTargetItems.Insert(0, AllTargetItem);
                    }
                }
            }
        }

        /// <summary>
        /// Maps event name to merged event data. It is null until InitEvents first runs.
        /// </summary>
        private Dictionary<string, GeneralEventData> m_dtGeneralEvents;
        internal ISysGeneralEventService m_eventService;
        private byte[] m_ImageBuffer;
        /// <summary>
        /// Set while Events is rebuilt so that any SelectEventIndex change during the rebuild
        /// neither saves nor reloads key values.
        /// </summary>
        private bool m_bEventsChanging;
        /// <summary>
        /// Used as the category and goods value for rows whose unit has no goods, so all such rows
        /// group under one item.
        /// </summary>
        private const string EmptyStr = "无";

        /// <summary>
        /// Bound lists shown in the level grids. RecountDatas clears and refills them in place, so
        /// the view keeps its binding to the same instances.
        /// </summary>
        public BindingList<CGeneralEventItem> WorkSpaceItems { get; set; }
        public BindingList<CGeneralEventItem> GroupItems { get; set; }
        public BindingList<CGeneralEventItem> UnitItems { get; set; }
        public BindingList<CGeneralEventItem> StrategyItems { get; set; }
        public BindingList<CGeneralEventItem> CategoryItems { get; set; }
        public BindingList<CGeneralEventItem> GoodsItems { get; set; }

        /// <summary>
        /// Every distinct item per level from the last RefreshData, keyed by item key and inserted
        /// in Code order.
        /// </summary>
        private Dictionary<string, CGeneralEventItem> m_dtWorkSpaces = new Dictionary<string, CGeneralEventItem>();
        private Dictionary<string, CGeneralEventItem> m_dtGroups = new Dictionary<string, CGeneralEventItem>();
        private Dictionary<string, CGeneralEventItem> m_dtUnits = new Dictionary<string, CGeneralEventItem>();
        private Dictionary<string, CGeneralEventItem> m_dtStrategies = new Dictionary<string, CGeneralEventItem>();
        private Dictionary<string, CGeneralEventItem> m_dtCategories = new Dictionary<string, CGeneralEventItem>();
        private Dictionary<string, CGeneralEventItem> m_dtGoods = new Dictionary<string, CGeneralEventItem>();
        /// <summary>
        /// Every row from the last RefreshData. RecountDatas compares references against this list
        /// to tell whether its input is unfiltered.
        /// </summary>
        private List<CGeneralEventUnitData> m_lsAllDatas = new List<CGeneralEventUnitData>();

        /// <summary>
        /// Current selection per level. SelectItemsChanged replaces these references; RecountDatas
        /// clears and refills them.
        /// </summary>
        public List<CGeneralEventItem> SelectWorkSpaceItems { get; set; }
        public List<CGeneralEventItem> SelectGroupItems { get; set; }
        public List<CGeneralEventItem> SelectUnitItems { get; set; }
        public List<CGeneralEventItem> SelectStrategyItems { get; set; }
        public List<CGeneralEventItem> SelectCategoryItems { get; set; }
        public List<CGeneralEventItem> SelectGoodsItems { get; set; }

        /// <summary>
        /// For each selected level, the rows that pass that level's selection and the selections of
        /// every level before it in LevelTypes.
        /// </summary>
        private Dictionary<EGeneralEventItemType, List<CGeneralEventUnitData>> m_dtLevelDatas = new Dictionary<EGeneralEventItemType, List<CGeneralEventUnitData>>();
        
        /// <summary>
        /// View callbacks. GridSelectAction receives positions in the level's bound list to select,
        /// and DataGridSelectAction receives positions in the data grid.
        /// </summary>
        public Action<EGeneralEventItemType, List<int>> GridSelectAction { get; set; }
        public Action<EGeneralEventItemType> RefreshColCaptionAction { get; set; }
        public Action<List<int>> DataGridSelectAction { get; set; }

        /// <summary>
        /// Supplies the rows selected in the data grid. RefreshEvents reads their create sources as
        /// event sources.
        /// </summary>
        public Func<List<CGeneralEventUnitData>> GetSelectDatasFunc { get; set; }

        public BindingList<CGeneralEventUnitData> DataItems { get; set; }
        public BindingList<CGeneralEventItem> OtherTargetItems { get; set; }
        public List<CGeneralEventItem> SelectOtherTargetItems { get; set; }
        /// <summary>
        /// Data rows are the event source only while no other target is selected; the two sources
        /// are mutually exclusive.
        /// </summary>
        public bool EnableDataItems { get { return !(SelectOtherTargetItems?.Count > 0); } }
        public CGeneralEventItem AllTargetItem { get; set; }

        /// <summary>
        /// Levels in the order they got a selection. Each level is filtered by the levels before
        /// it, and clearing a level drops it and every level after it.
        /// </summary>
        public List<EGeneralEventItemType> LevelTypes { get; set; }

        public string StrColWorkSpace
        {
            get { return GetProperty(() => StrColWorkSpace); }
            set { SetProperty(() => StrColWorkSpace, value); }
        }
        public string StrColGroup
        {
            get { return GetProperty(() => StrColGroup); }
            set { SetProperty(() => StrColGroup, value); }
        }
        public string StrColUnit
        {
            get { return GetProperty(() => StrColUnit); }
            set { SetProperty(() => StrColUnit, value); }
        }
        public string StrColStrategy
        {
            get { return GetProperty(() => StrColStrategy); }
            set { SetProperty(() => StrColStrategy, value); }
        }
        public string StrColCategory
        {
            get { return GetProperty(() => StrColCategory); }
            set { SetProperty(() => StrColCategory, value); }
        }
        public string StrColGoods
        {
            get { return GetProperty(() => StrColGoods); }
            set { SetProperty(() => StrColGoods, value); }
        }

        #endregion

        #region 事件管理

        public BindingList<string> Events { get; set; }
        /// <summary>
        /// Each set calls RefreshKeyValues, which saves the event named by SelectEvent before
        /// switching to the new index.
        /// </summary>
        public int SelectEventIndex
        {
            get { return GetProperty(() => SelectEventIndex); }
            set
            {
                SetProperty(() => SelectEventIndex, value);
                RefreshKeyValues();
            }
        }
        public string SelectEvent { get; set; }
        public BindingList<GeneralEventKeyValueData> KeyValueDatas { get; set; }

        /// <summary>
        /// Inverts target → event → keys into event → (targets, keys). Example: T1 {E1:[a,b]} and
        /// T2 {E1:[b,c]} give E1 with targets [T1,T2] and keys a, b, c, with b added once.
        /// </summary>
        private void InitEvents(Dictionary<string, Dictionary<string, List<string>>> dtEventSources)
        {
            var dtDatas = new Dictionary<string, GeneralEventData>();
            GeneralEventData data = null;
            foreach (var dtTarget in dtEventSources)
            {
                foreach (var dtKeys in dtTarget.Value)
                {
                    if(!dtDatas.TryGetValue(dtKeys.Key, out data))
                    {
                        dtDatas.Add(dtKeys.Key, data = new GeneralEventData(dtKeys.Key));
                    }
                    data.Targets.Add(dtTarget.Key);
                    foreach (var key in dtKeys.Value)
                    {
                        if (!data.KeyValues.Exists(c => string.Compare(c.Key, key) == 0))
                        {
                            data.KeyValues.Add(new GeneralEventKeyValueData(key) { ImageDelete = m_ImageBuffer, IsRealEvent = true });
                        }
                    }
                }
            }
            // The previous merged data is replaced as a whole, so rows removed earlier with
            // RemoveKeyValue come back if the source still lists them.
            m_dtGeneralEvents = dtDatas;

            var lsEvents = dtDatas.Keys.ToList();
            lsEvents.Sort();

            m_bEventsChanging = true;
            Events.Clear();
            foreach (var ev in lsEvents)
            {
                Events.Add(ev);
            }
            m_bEventsChanging = false;
            // Keeps the previously selected event when it is still listed, otherwise picks the
            // first event, otherwise -1. Example: old "E2" in [E1,E2] gives 1; old "E9" gives 0;
            // no events gives -1.
            var idx = -1;
            if (!string.IsNullOrEmpty(SelectEvent))
            {
                idx = lsEvents.IndexOf(SelectEvent);
            }
            if(idx < 0 && lsEvents.Count > 0)
            {
                idx = 0;
            }
            // SelectEvent still names the old event here, so the setter saves the old parameters
            // before loading the new event's parameters.
            SelectEventIndex = idx;
        }

        /// <summary>
        /// 用给定目标的事件初始化（事件发送窗口）。
        /// </summary>
        public void Init(Dictionary<string, Dictionary<string, List<string>>> dtEventSources)
        {
            InitEvents(dtEventSources);
            // Only this path sets the flag to false when the list is empty.
            EnableSendEvents = Events.Count > 0;
        }

        /// <summary>
        /// 含当前事件的目标。
        /// </summary>
        public List<string> SelectEventTargets
        {
            get
            {
                GeneralEventData data;
                // Returns the stored target list itself, not a copy, or a new empty list when no
                // event matches.
                return m_dtGeneralEvents != null && m_dtGeneralEvents.TryGetValue(SelectEvent ?? string.Empty, out data) ? data.Targets : new List<string>();
            }
        }

        public bool EnableSendEvents
        {
            get { return GetProperty(() => EnableSendEvents); }
            set { SetProperty(() => EnableSendEvents, value); }
        }

        #endregion

        #region 刷新

        /// <summary>
        /// Uses create sources of the selected data rows or the keys of the selected other targets
        /// as event sources, skipping sources with no events. EnableSendEvents is only ever raised
        /// here and never cleared.
        /// </summary>
        public void RefreshEvents()
        {
            var dtSources = new Dictionary<string, Dictionary<string, List<string>>>();
            if (EnableDataItems)
            {
                var selectDatas = GetSelectDatasFunc?.Invoke();
                if (selectDatas != null)
                {
                    foreach (var item in selectDatas)
                    {
                        var events = m_eventService.GetDtEventKeys(item.CreateSource);
                        if (events.Count > 0)
                        {
                            // Rows sharing a create source write to the same entry, so each source
                            // is merged once.
                            dtSources[item.CreateSource] = events;
                        }
                    }
                }
            }
            else
            {
                foreach (var item in SelectOtherTargetItems)
                {
                    var events = m_eventService.GetDtEventKeys(item.Key);
                    if (events.Count > 0)
                    {
                        dtSources[item.Key] = events;
                    }
                }
            }
            
            InitEvents(dtSources);
            if (Events.Count > 0)
            {
                EnableSendEvents = true;
            }
        }

        /// <summary>
        /// Builds one row per tactic that has a create source. Units that are not loaded, removed
        /// or waiting are skipped, and only a unit's first goods sets category and goods.
        /// Afterwards RefreshUI must run to show the result.
        /// </summary>
        public void RefreshData()
        {
            var lsDatas = new List<CGeneralEventUnitData>();
            foreach (var pgtService in ProgramServiceManager.Instance.ProgramTradeServiceDic.Values.ToList())
            {
                foreach (var tradeUnit in pgtService.TradeUnits.ToList())
                {
                    var unit = tradeUnit.DataObject;
                    if (unit == null || !unit.Loaded || unit.Removed || unit.IsStatuWait)
                    {
                        continue;
                    }

                    // A unit with no goods gets EmptyStr for category, goods and goods key.
                    var goods = unit.Goods.FirstOrDefault();
                    foreach (var tactic in tradeUnit.DataObject.Formulars.ToList())
                    {
                        var source = pgtService.GetCreateSource(unit.ID, tactic.Code);
                        if(string.IsNullOrEmpty(source))
                        {
                            continue;
                        }

                        lsDatas.Add(new CGeneralEventUnitData()
                        {
                            WorkSpace = pgtService.WorkSpaceName,
                            Group = unit.GroupName,
                            Unit = unit.UnitName,
                            Tactic = tactic,
                            CreateSource = source,
                            Category = goods == null ? EmptyStr : goods.CodeType,
                            Goods = goods == null ? EmptyStr : goods.GoodsSetting.GoodsKey.GoodsEx,
                            GoodsKey = goods == null ? EmptyStr : goods.GoodsSetting.GoodsKey.Desc
                        });
                    }
                }
            }

            foreach (var graph in KLineInstanceManager.Instance.KLineInstanceDic.Values.ToList())
            {
                var model = graph.TradeModel;
                if (model == null)
                {
                    continue;
                }

                // Goods index 0 is used, matching the first-goods rule above.
                var goods = model.ReadTradeGoods(0);
                var service = graph.TradeSolutionService;
                if (service == null)
                {
                    continue;
                }
                var tradeSolution = service.TradeSolution;
                if (tradeSolution == null)
                {
                    continue;
                }
                // Workspace, group and unit for K-line rows come from the trade solution's name,
                // and graphs without model, service, solution or name are skipped.
                var key = tradeSolution.GetName();
                if (key == null)
                {
                    continue;
                }

                foreach (var tactic in model.ReadAllFormular())
                {
                    var source = tradeSolution.GetCreateSource(tactic.Code);
                    if (string.IsNullOrEmpty(source))
                    {
                        continue;
                    }

                    lsDatas.Add(new CGeneralEventUnitData()
                    {
                        WorkSpace = key.workspace_name,
                        Group = key.group_name,
                        Unit = key.unit_name,
                        Tactic = tactic,
                        CreateSource = source,
                        Category = goods == null ? EmptyStr : goods.CodeType,
                        Goods = goods == null ? EmptyStr : goods.GoodsSetting.GoodsKey.GoodsEx,
                        GoodsKey = goods == null ? EmptyStr : goods.GoodsSetting.GoodsKey.Desc
                    });
                }
            }

            // Collapses rows into distinct items per level. Strategy and goods are keyed by their
            // key fields but display their own names, so two goods with the same name and
            // different keys give two items.
            var dicWS = new Dictionary<string, CGeneralEventItem>();
            var dicGroup = new Dictionary<string, CGeneralEventItem>();
            var dicUnit = new Dictionary<string, CGeneralEventItem>();
            var dicStrategy = new Dictionary<string, CGeneralEventItem>();
            var dicCategory = new Dictionary<string, CGeneralEventItem>();
            var dicGoods = new Dictionary<string, CGeneralEventItem>();
            foreach (var unitData in lsDatas)
            {
                if (!dicWS.ContainsKey(unitData.WorkSpace))
                {
                    dicWS.Add(unitData.WorkSpace, new CGeneralEventItem(unitData.WorkSpace));
                }
                if (!dicGroup.ContainsKey(unitData.Group))
                {
                    dicGroup.Add(unitData.Group, new CGeneralEventItem(unitData.Group));
                }
                if (!dicUnit.ContainsKey(unitData.Unit))
                {
                    dicUnit.Add(unitData.Unit, new CGeneralEventItem(unitData.Unit));
                }
                if (!dicStrategy.ContainsKey(unitData.StrategyKey))
                {
                    dicStrategy.Add(unitData.StrategyKey, new CGeneralEventItem(unitData.Strategy, unitData.StrategyKey));
                }
                if (!dicCategory.ContainsKey(unitData.Category))
                {
                    dicCategory.Add(unitData.Category, new CGeneralEventItem(unitData.Category));
                }
                if (!dicGoods.ContainsKey(unitData.GoodsKey))
                {
                    dicGoods.Add(unitData.GoodsKey, new CGeneralEventItem(unitData.Goods, unitData.GoodsKey));
                }
            }

            //中文排序
            m_dtWorkSpaces = dicWS.OrderBy(c => c.Value.Code).ToDictionary(c => c.Key, d => d.Value);
            m_dtGroups = dicGroup.OrderBy(c => c.Value.Code).ToDictionary(c => c.Key, d => d.Value);
            m_dtUnits = dicUnit.OrderBy(c => c.Value.Code).ToDictionary(c => c.Key, d => d.Value);
            m_dtStrategies = dicStrategy.OrderBy(c => c.Value.Code).ToDictionary(c => c.Key, d => d.Value);
            m_dtCategories = dicCategory.OrderBy(c => c.Value.Code).ToDictionary(c => c.Key, d => d.Value);
            m_dtGoods = dicGoods.OrderBy(c => c.Value.Code).ToDictionary(c => c.Key, d => d.Value);
            m_lsAllDatas = lsDatas;
        }

        /// <summary>
        /// While set, SelectItemsChanged ignores grid selection events raised by RecountDatas.
        /// </summary>
        public bool IsRefreshing { get; set; }

        /// <summary>
        /// Processes selected levels first in LevelTypes order, then every other level type, so
        /// each selected level filters all later ones.
        /// </summary>
        public void RefreshUI()
        {
            IsRefreshing = true;

            var lsTypes = LevelTypes.ToList();
            foreach (EGeneralEventItemType type in Enum.GetValues(typeof(EGeneralEventItemType)))
            {
                if (!lsTypes.Contains(type))
                {
                    lsTypes.Add(type);
                }
            }

            RecountDatas(lsTypes, m_lsAllDatas);

            IsRefreshing = false;
        }
        /// <summary>
        /// For each level in lsTypes it refills the bound list with items present in the narrowing
        /// row set, keeps earlier selections that still appear, and narrows the rows by those
        /// selections. A selected level that loses every selection is dropped from LevelTypes with
        /// all later levels. Enumerating lsTypes, not LevelTypes, keeps that removal from breaking
        /// the loop.
        /// </summary>
        private void RecountDatas(List<EGeneralEventItemType> lsTypes, List<CGeneralEventUnitData> lastDatas)
        {
            BindingList<CGeneralEventItem> bindItems = null;
            List<CGeneralEventItem> selectItems = null;
            Dictionary<string, CGeneralEventItem> dtAllItems = null;
            var preIndex = -1;
            CGeneralEventItem item = null;
            string key = string.Empty;
            HashSet<string> dtKeys = new HashSet<string>();
            foreach (var curLevelType in lsTypes)
            {
                GetEventItems(curLevelType, out bindItems, out selectItems, out dtAllItems);

                //更新显示列表
                dtKeys.Clear();
                bindItems.Clear();
                // A reference check: the unfiltered input shows every item without building a key
                // set.
                if (lastDatas == m_lsAllDatas)
                {
                    foreach (var idItem in dtAllItems)
                    {
                        bindItems.Add(idItem.Value);
                    }
                }
                else
                {
                    foreach (var data in lastDatas)
                    {
                        key = data.GetKey(curLevelType);
                        if (!dtKeys.Contains(key))
                        {
                            dtKeys.Add(key);
                        }
                    }
                    foreach (var idItem in dtAllItems)
                    {
                        if (dtKeys.Contains(idItem.Key))
                        {
                            bindItems.Add(idItem.Value);
                        }
                    }
                }

                //清理之前的选项
                preIndex = LevelTypes.IndexOf(curLevelType);
                var preSelectItems = new List<CGeneralEventItem>(selectItems);
                selectItems.Clear();
                if (preIndex >= 0)
                {
                    var dtTypeKeys = new HashSet<string>();
                    if (bindItems.Count > 0)
                    {
                        foreach (var preItem in preSelectItems)
                        {
                            if (dtAllItems.TryGetValue(preItem.Key, out item))
                            {
                                // dtKeys is empty on the unfiltered path, so any previous
                                // selection still present in the full item set is kept.
                                if (dtKeys.Count == 0 || dtKeys.Contains(preItem.Key))
                                {//如果显示列表项中包含上一等级的选项那么保留，否则清除
                                    selectItems.Add(item);
                                    dtTypeKeys.Add(preItem.Key);
                                }
                            }
                        }
                    }
                    if (selectItems.Count == 0)
                    {//清除后续等级
                        // With no surviving selection, the rows are not narrowed. Later types in
                        // lsTypes then get -1 and lose their selections.
                        LevelTypes.RemoveRange(preIndex, LevelTypes.Count - preIndex);
                    }
                    else
                    {//刷新后续等级数据
                        var lsDatas = new List<CGeneralEventUnitData>();
                        foreach(var data in lastDatas)
                        {
                            key = data.GetKey(curLevelType);
                            if(dtTypeKeys.Contains(key))
                            {
                                lsDatas.Add(data);
                            }
                        }
                        lastDatas = lsDatas;
                        m_dtLevelDatas[curLevelType] = lsDatas;
                    }
                }

                //刷新grid列名
                RefreshColCaptionAction?.Invoke(curLevelType);
                //表格选择刷新
                GridSelectAction?.Invoke(curLevelType, selectItems.Select(c => bindItems.IndexOf(c)).ToList());
            }

            //刷新数据列表
            var seq = 1;
            DataItems.Clear();
            foreach(var data in lastDatas)
            {
                data.Seq = seq++;
                DataItems.Add(data);
            }

            // When data rows are the event source, a new row set makes the listed events stale.
            // Setting -1 still saves the current event's parameters before the list is emptied.
            if (EnableDataItems)
            {
                EnableSendEvents = false;
                Events.Clear();

                SelectEventIndex = -1;
            }
        }

        public bool IsRecounting { get { return m_isRecount; } }
        private bool m_isRecount = false;

        /// <summary>
        /// Stores the new selection, adds or removes the level in LevelTypes, filters the rows of
        /// the previous level by this selection and caches them, then recounts later and unselected
        /// levels. The guard stops re-entry from grid events raised during the recount.
        /// </summary>
        public void SelectItemsChanged(EGeneralEventItemType type, List<CGeneralEventItem> selectItems)
        {
            if(IsRefreshing || m_isRecount)
            {
                return;
            }
            m_isRecount = true;

            switch (type)
            {
                case EGeneralEventItemType.WorkSpace:
                    SelectWorkSpaceItems = selectItems;
                    break;
                case EGeneralEventItemType.Group:
                    SelectGroupItems = selectItems;
                    break;
                case EGeneralEventItemType.Unit:
                    SelectUnitItems = selectItems;
                    break;
                case EGeneralEventItemType.Strategy:
                    SelectStrategyItems = selectItems;
                    break;
                case EGeneralEventItemType.Category:
                    SelectCategoryItems = selectItems;
                    break;
                default:
                    SelectGoodsItems = selectItems;
                    break;
            }
            var levelTypeIndex = LevelTypes.IndexOf(type);
            bool smallLevelChanged = false;
            //加或者减高级别
            if (selectItems.Count == 0)
            {
                if (levelTypeIndex >= 0)
                {
                    LevelTypes.RemoveRange(levelTypeIndex, LevelTypes.Count - levelTypeIndex);
                    smallLevelChanged = true;
                }
            }
            else
            {
                if (levelTypeIndex < 0)
                {//加selectType
                    LevelTypes.Add(type);
                    smallLevelChanged = true;
                }
            }
            if (smallLevelChanged)
            {
                RefreshColCaptionAction?.Invoke(type);
            }

            // The base rows come from the level just before this one in LevelTypes. When this
            // level was just removed, the base is the last remaining level. Example: LevelTypes
            // [WorkSpace, Unit] and Unit cleared give WorkSpace's rows; with no levels left, all
            // rows are used.
            var lastDatas = m_lsAllDatas;
            int lastLevelTypeIndex = LevelTypes.Count - 1;
            levelTypeIndex = LevelTypes.IndexOf(type);
            if (levelTypeIndex >= 0)
            {
                lastLevelTypeIndex = levelTypeIndex - 1;
            }
            if (lastLevelTypeIndex >= 0)
            {
                var lastLevelType = LevelTypes[lastLevelTypeIndex];
                // Expects a cache entry for that level; one is written whenever a level is
                // selected here or keeps a selection in RecountDatas.
                lastDatas = m_dtLevelDatas[lastLevelType];
            }

            if (selectItems.Count == 0)
            {
                // A level without a selection passes the base rows through unchanged.
                m_dtLevelDatas[type] = lastDatas;
            }
            else
            {
                HashSet<string> dtKeys = new HashSet<string>();
                foreach (var item in selectItems)
                {
                    dtKeys.Add(item.Key);
                }
                var key = string.Empty;
                var lsDatas = new List<CGeneralEventUnitData>();
                foreach (var data in lastDatas)
                {
                    key = data.GetKey(type);
                    if (dtKeys.Contains(key))
                    {
                        lsDatas.Add(data);
                    }
                }
                m_dtLevelDatas[type] = lsDatas;
            }

            //刷新所有下级列表
            var lsTypes = new List<EGeneralEventItemType>();
            var index = LevelTypes.IndexOf(type);
            if (index >= 0 && index < LevelTypes.Count-1)
            {
                lsTypes.AddRange(LevelTypes.GetRange(index + 1, LevelTypes.Count - index - 1));
            }
            foreach(EGeneralEventItemType filterType in Enum.GetValues(typeof(EGeneralEventItemType)))
            {
                if(!LevelTypes.Contains(filterType) && filterType != type)
                {
                    lsTypes.Add(filterType);
                }
            }
            RecountDatas(lsTypes, m_dtLevelDatas[type]);

            m_isRecount = false;
        }

        /// <summary>
        /// Switching to other targets clears any data grid selection. The event list is always
        /// emptied and, through SelectEventIndex, the current parameters are saved first.
        /// </summary>
        public void SelectOtherTargetsChanged(List<CGeneralEventItem> selectItems)
        {
            SelectOtherTargetItems = selectItems;
            RaisePropertyChanged("EnableDataItems");

            if (!EnableDataItems)
            {
                if (GetSelectDatasFunc?.Invoke().Count > 0)
                {
                    DataGridSelectAction?.Invoke(new List<int>());//清除选择
                }
            }
            EnableSendEvents = false;
            Events.Clear();
            SelectEventIndex = -1;
        }

        /// <summary>
        /// Maps a level to its bound list, its selection and its full item set. Any type not named
        /// explicitly maps to goods.
        /// </summary>
        private void GetEventItems(EGeneralEventItemType type, out BindingList<CGeneralEventItem> bindItems, out List<CGeneralEventItem> selectItems, out Dictionary<string, CGeneralEventItem> dtItems)
        {
            switch (type)
            {
                case EGeneralEventItemType.WorkSpace:
                    bindItems = WorkSpaceItems;
                    selectItems = SelectWorkSpaceItems;
                    dtItems = m_dtWorkSpaces;
                    break;
                case EGeneralEventItemType.Group:
                    bindItems = GroupItems;
                    selectItems = SelectGroupItems;
                    dtItems = m_dtGroups;
                    break;
                case EGeneralEventItemType.Unit:
                    bindItems = UnitItems;
                    selectItems = SelectUnitItems;
                    dtItems = m_dtUnits;
                    break;
                case EGeneralEventItemType.Strategy:
                    bindItems = StrategyItems;
                    selectItems = SelectStrategyItems;
                    dtItems = m_dtStrategies;
                    break;
                case EGeneralEventItemType.Category:
                    bindItems = CategoryItems;
                    selectItems = SelectCategoryItems;
                    dtItems = m_dtCategories;
                    break;
                default:
                    bindItems = GoodsItems;
                    selectItems = SelectGoodsItems;
                    dtItems = m_dtGoods;
                    break;
            }
        }
        #endregion

        #region 动态参数管理

        /// <summary>
        /// Saves the previous event's rows first, then loads the default keys from the merged event
        /// data and overlays values stored in the service. Stored keys missing from the defaults
        /// are added as extra rows. The default rows are the objects held in m_dtGeneralEvents, so
        /// values set here persist there.
        /// </summary>
        private void RefreshKeyValues()
        {
            if (m_bEventsChanging)
            {//正在更新，忽略
                return;
            }

            SaveCurrentEvent();//保存事件，防止选择被复位

            // An index out of range, including -1, yields an empty name and an empty key list.
            SelectEvent = SelectEventIndex >= 0 && SelectEventIndex < Events.Count ?
                        Events[SelectEventIndex] : string.Empty;

            KeyValueDatas.Clear();
            if (string.IsNullOrEmpty(SelectEvent))
            {
                return;
            }

            GeneralEventData data;
            if (m_dtGeneralEvents.TryGetValue(SelectEvent, out data))
            {
                foreach (var key in data.KeyValues)
                {//添加默认的key列表
                    KeyValueDatas.Add(key);
                }
            }

            var item = m_eventService.GetGeneralEventItem(SelectEvent);
            if (item != null)
            {
                foreach (var keyValue in item.KeyValues)
                {
                    //替换当前编辑内容
                    var itemValue = KeyValueDatas.FirstOrDefault(c => string.Compare(c.Key, keyValue.StrKey) == 0);
                    if (itemValue != null)
                    {
                        itemValue.Value = keyValue.StrValue;
                    }
                    else
                    {
                        KeyValueDatas.Add(new GeneralEventKeyValueData(keyValue) { ImageDelete = m_ImageBuffer });
                    }
                }
            }
        }

        /// <summary>
        /// Writes every current row of the selected event to the service as a key/value pair. It
        /// does nothing when no event is selected.
        /// </summary>
        private void SaveCurrentEvent()
        {
            if (string.IsNullOrEmpty(SelectEvent))
            {
                return;
            }

            //设置动态参数
            m_eventService.SetGeneralEventItem(new GeneralEvent(SelectEvent)
            {
                KeyValues = KeyValueDatas.Select(
                    c => new GeneralEventKeyValue(c.Key, c.Value)).ToList()
            });
        }

        /// <summary>
        /// The in-memory save is synchronous; the file write runs on a separate task that is not
        /// awaited, so callers such as Send continue before it finishes.
        /// </summary>
        public void SaveConfigs()
        {
            SaveCurrentEvent();
            new Task(() =>
            {
                m_eventService.SaveToEventFile();
            }).Start();
        }

        /// <summary>
        /// Updates an existing key in place or appends a new row, returning the row position.
        /// Example: rows [a,b] and key b give 1; key c is appended at 2.
        /// </summary>
        public int AddKeyValue(string key, string value)
        {
            var index = KeyValueDatas.FindIndex(c => string.Compare(c.Key, key) == 0);
            if (index >= 0)
            {
                KeyValueDatas[index].Value = value;
                return index;
            }
            KeyValueDatas.Add(new GeneralEventKeyValueData(key, value) { ImageDelete = m_ImageBuffer });
            return KeyValueDatas.Count - 1;
        }
        /// <summary>
        /// Removes the row from the view and from the merged defaults. SelectEvent must name an
        /// event present in m_dtGeneralEvents.
        /// </summary>
        public void RemoveKeyValue(GeneralEventKeyValueData keyValue)
        {
            KeyValueDatas.Remove(keyValue);
            m_dtGeneralEvents[SelectEvent].KeyValues.Remove(keyValue);
        }
        #endregion

        #region 发送

        /// <summary>
        /// The all-subscribers item overrides every other choice, and selected other targets
        /// replace the caller's list; otherwise lsTargets from data rows is used. Keys in lsDatas
        /// must be distinct, since ToDictionary throws on a repeated key.
        /// </summary>
        public string Send(List<GeneralEventKeyValueData> lsDatas, List<string> lsTargets)
        {
            SaveConfigs();

            if (AllTargetItem != null && SelectOtherTargetItems.Contains(AllTargetItem))
            {
                lsTargets = new List<string> { AllTargetItem.Key };
            }
            else if(!EnableDataItems)
            {
                lsTargets = SelectOtherTargetItems.Select(c => c.Key).ToList();
            }
            m_eventService.publishEvent(SelectEvent, lsDatas.ToDictionary(c => c.Key, d => d.Value), lsTargets);

            // The result is always an empty string.
            return string.Empty;
        }

        #endregion
    }
}
