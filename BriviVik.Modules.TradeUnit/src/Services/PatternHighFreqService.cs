/*
 * Keeps a shared set of pattern trade units, each of which lives in two places. One copy is in the
 * native trade-unit engine `m_Native`; the other is a `PatternUnitMapping` stored in
 * `m_htTradeUnit` under the id the engine assigned and shown in the `TradeUnits` tree. Units are
 * stored as one XML file each plus an index file; `Init` reads them back on a background task and
 * passes each to `LoadTradeUnit`, which creates the unit again in the engine and replays its
 * goods, formulas and settings. The engine reports through `PatternHighFreqSpi` into queues and
 * dictionaries, which `Refresh` drains in bounded batches to update mappings, summary totals and
 * order confirmations. Mutating calls pair an engine call with the matching mapping change, so the
 * two sides must be changed together; `OnClose` and `Dispose` tear the engine side down.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.TradeUnit.Views;
using BriviVik.Modules.KChart.Views;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Sys;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Services;
using ZenleTec.Modules.Trade;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Services;
using ZenleTec.Services.Authen;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Trade;
using CyvaNix.Common;
using CyvaNix.Log;
using BriviVik.Common;
using System.Text;
using ZenleTec.Modules.Entities.StockUnit;
using AppContext = ZenleTec.Modules.Services.AppContext;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 策略代理单元管理服务
    /// </summary>
    [Export(typeof(IPatternHighFreqService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PatternHighFreqService : IPatternHighFreqService, IDisposable
    {
        #region Private member variable
        /// <summary>
        /// Receives the engine's callbacks; it is built with this service and registered with
        /// `m_Native` in the constructor, `Refresh` drains its queues, and `Dispose` closes it.
        /// </summary>
        private PatternHighFreqSpi m_Spi = null;
        /// <summary>
        /// Handle to the native engine; every unit id used as a key in this class comes from its
        /// `AddTradeUnit`.
        /// </summary>
        private CNativeTradeUnitSet m_Native = new CNativeTradeUnitSet();
        /// <summary>
        /// Engine unit id to mapping; being present here is what makes a unit live, and most public
        /// methods return early or a plain `NativeError` when the id is missing. Its `IsChange`
        /// flag drives `RefreshPatternUnitMappingList`.
        /// </summary>
        private PatternUnitKeyManager m_htTradeUnit = new PatternUnitKeyManager();
        /// <summary>
        /// Stays empty until `Init` runs; `Init` uses a non-empty value as its run-once guard, and
        /// `GetItemPath` builds every unit file path from it.
        /// </summary>
        private string m_DirPath = string.Empty;
        /// <summary>
        /// Path of the index file that lists the saved units; `SaveAllUnitConfigs` rewrites it and
        /// also locks on this string.
        /// </summary>
        private string m_PatternItemsPath = string.Empty;
        private IInstanceService instanceService = null;
        private IUnitNameManager unitNameManager = null;
        /// <summary>
        /// Display sequence handed to each new tree node with a pre-increment, so the first unit
        /// gets 1; `ResetSeq` renumbers and resets it.
        /// </summary>
        private int m_nSeq = 0;
        /// <summary>
        /// Counter passed by ref to the `UnitNameBaseModel` name generators, which may advance it.
        /// </summary>
        private int m_Seq = 1;
        /// <summary>
        /// Running totals over all units; `RefreshSummaryColumnData` adds changes to it and
        /// `RemoveTradeUnit` takes a removed unit's last share back out.
        /// </summary>
        private PatternUnitSummaryModel summaryData = new PatternUnitSummaryModel() { SelectedCount = 1 };
        /// <summary>
        /// Upper bound on the applied items each queue-draining loop in `Refresh` handles per call;
        /// anything left stays queued for the next call.
        /// </summary>
        private const int C_MAXCOUNTPERTIMES = 100;
        /// <summary>
        /// `RefreshTradeUnitData` rebuilds the sort-column data once `currentCount` passes this
        /// value, which means on every ninth call with the value 8.
        /// </summary>
        public static int MAX_LOOP_COUNT = 8;
        /// <summary>
        /// Upper bound on queued summary entries folded into `summaryData` per call of
        /// `RefreshSummaryColumnData`.
        /// </summary>
        public static int MAX_LOOP_ROWCOUNT = 180;
        /// <summary>
        /// Counts `RefreshTradeUnitData` calls between sort-data rebuilds; it is reset to 0 each
        /// time it passes `MAX_LOOP_COUNT`.
        /// </summary>
        private int currentCount = 0;
        /// <summary>
        /// Number of sort-data rebuild slots reached since the engine last reported new data; only
        /// slots 1 and 2 rebuild, so at most two rebuilds follow each burst of data.
        /// </summary>
        private int relateSortedTimes = 0;
        /// <summary>
        /// True while the background sort loop started by `CheckSortColumn` is running, so that
        /// only one such loop is started at a time.
        /// </summary>
        private bool hHaveSortTask = false;
        /// <summary>
        /// Set by `SetRefreshTradeUnitList` so that the next `RefreshTradeUnitData` reads unit data
        /// even when the engine reports nothing new.
        /// </summary>
        private bool resetRefreshTradeUnitList = false;
        /// <summary>
        /// Fixed workspace name put into every `NativeGroupKey` and into the name manager's
        /// registrations.
        /// </summary>
        private string workSpaceName = "算法代理";

        /// <summary>
        /// Scratch copy of the engine's layer-setting dictionary; it is cleared and refilled on
        /// each `RefreshTradeUnitRecreateTradeGoods` call.
        /// </summary>
        private ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo> tradeUnitRecreateTradeGoodsInfoDic = new ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo>();

        /// <summary>
        /// Cached snapshot of `m_htTradeUnit.Values` that the summary and sort scans walk;
        /// `RefreshPatternUnitMappingList` replaces it.
        /// </summary>
        private List<PatternUnitMapping> listPatternUnitMapping = new List<PatternUnitMapping>();
        /// <summary>
        /// Pending sort refresh work: `RefreshSortColumnData` adds to its list,
        /// `RefreshTradeUnitData` keeps calling `Refresh` on it until it reports complete, and
        /// `CheckSortColumn` clears it.
        /// </summary>
        private PatternSortColumnRefreshTask PatternSortColumnRefreshTask = new PatternSortColumnRefreshTask();
        /// <summary>
        /// 需要汇总的tradeUnit
        /// </summary>
        private List<PatternHighFreqSpi.TradeUnitDataInfo> listNeedSummaryTradeUnitData = new List<PatternHighFreqSpi.TradeUnitDataInfo>();
        /// <summary>
        /// 已经汇总过的tradeUnitData
        /// </summary>
        private Dictionary<int, NativeTradeUnitData> dicSummaryTradeUnit = new Dictionary<int, NativeTradeUnitData>();


        /// <summary>
        /// Visible unit id to the set of inner ids shown for it; `SetRefreshTradeUnitList` builds
        /// it and uses it as its lock. Each set goes to `UpdateTradeUnitData` as `isExist`.
        /// </summary>
        private Dictionary<int, Dictionary<int, bool>> refreshTradeUnitDic = new Dictionary<int, Dictionary<int, bool>>();
        /// <summary>
        /// Ids of the units whose data `RefreshTradeUnitData` and the sort loop ask the engine for;
        /// kept in step with the keys of `refreshTradeUnitDic`.
        /// </summary>
        private List<int> refreshTradeUnitList = new List<int>();

        /// <summary>
        /// Makes `Dispose` run its teardown only once.
        /// </summary>
        private bool disposedValue = false;
        /// <summary>
        /// One-shot flag raised when goods were rebuilt from engine data; `IsRecreateTradeGoods`
        /// returns it and clears it.
        /// </summary>
        private bool isRecreateTradeGoods = false;
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructor]
        public PatternHighFreqService()
        {
            // The callback object must exist before it can be registered, and it keeps a reference
            // to this service.
            this.m_Spi = new PatternHighFreqSpi(this);
            this.m_Native.RegisterSpi(this.m_Spi);
            this.TradeUnits = new ObservableCollection<PatternTreeUnitModel>();
            // Account status reports trigger a refresh of every unit's auto-trade state; `Dispose`
            // removes this handler.
            AppContext.Instance.SpiDelegateObject.OnRspStatus += this.RspStatusDelegate;
            ProgramOrderConfirmViewModel = new AutoTradeOrderConfirmViewModel();
            // Both services are resolved through the service locator at construction, so they must
            // be registered before this service is created.
            this.instanceService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IInstanceService>();
            this.unitNameManager = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IUnitNameManager>();
        }

        #region Public method

        public void Init()
        {
            // Second and later calls do nothing, so the index is read only once per process.
            if (!string.IsNullOrEmpty(m_DirPath))
            {
                return;
            }
            // Unit files live in a fixed subfolder of the current user's config path, which is
            // created if missing.
            m_DirPath = Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "patternhighfrequnits");
            FileCommon.EnsurePath(m_DirPath);
            m_PatternItemsPath = Path.Combine(m_DirPath, "config.ptus");
            List<UnitNameBaseModel> lsNames = null;
            // A missing or unreadable index is treated like an empty one: the catch leaves
            // `lsNames` null and no unit is loaded.
            try
            {
                lsNames = Serializer.XmlDeserializerFromFile<List<UnitNameBaseModel>>(m_PatternItemsPath);
            }
            catch 
            {
            }
            if(null == lsNames || lsNames.Count<1)
            {
                return;
            }
            // Loading runs on a thread-pool task, so `Init` returns before any unit appears in
            // `TradeUnits`, and `LoadTradeUnit` runs off the calling thread.
            Task.Run(() =>
            {
                List<PatternUnitModel> _LocalTradeUnits = new List<PatternUnitModel>(lsNames.Count);
                // A failure while reading one unit file skips only that unit. The other units are
                // still read and loaded.
                foreach (UnitNameBaseModel name in lsNames)
                {
                    try
                    {
                        PatternUnitModel localUnit = this.GetItem(name);
                        if(null != localUnit)
                        {
                            _LocalTradeUnits.Add(localUnit);
                        }
                    }
                    catch
                    {
                    }
                }
                // Nothing is loaded when every unit file was missing, failed to parse or
                // deserialized to null.
                if(_LocalTradeUnits.Count<1)
                {
                    return;
                }
                foreach(PatternUnitModel localUnit in _LocalTradeUnits)
                {
                    // `LoadTradeUnit` copies `RunStatu` into the new model, so this change has to
                    // happen before that call.
                    if(localUnit.RunStatu== EPatternRunStatu.Running)
                    {
                        localUnit.RunStatu = EPatternRunStatu.NotComplete;//程序重新启动以后，运行中的状态变为停止状态
                    }
                    // Points the deserialized strategy setting back at its owning unit before the
                    // load copies and pushes it.
                    localUnit.StrategyTradeSetting.PatternUnit = localUnit;
                    // No load task is passed; the unit gets a new engine id and is registered
                    // again with the instance service.
                    LoadTradeUnit(localUnit, null, true);
                }
            });
        }
        PatternUnitModel GetItem(UnitNameBaseModel item)
        {
            // Returns null when the unit file is missing; an exception from
            // `XmlSerialize.Deserialize` reaches the caller, and `Init` catches it for each unit.
            string filePath = GetItemPath(item);
            if (File.Exists(filePath))
            {
                return XmlSerialize.Deserialize<PatternUnitModel>(filePath,"PatternUnit",true);
            }
            return null;
        }
        public void RemoveItem(UnitNameBaseModel item)
        {
            // Deletes only the unit's own file; the index file changes only when
            // `SaveAllUnitConfigs` runs next.
            string filepath = GetItemPath(item);
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
        }
        string GetItemPath(UnitNameBaseModel model)
        {
            // Builds `<m_DirPath>\<FileName>.ptu`; this depends on `Init` having set `m_DirPath`
            // first.
            return Path.Combine(this.m_DirPath, model.FileName + ".ptu");
        }

        /// <summary>保存正常策略单元到磁盘</summary>
        /// <param name="item">标准策略单元</param>
        public void SaveItem(PatternUnitModel item)
        {
            try
            {
                // Locking on the unit stops two saves of the same unit from writing its file at
                // once; saves also run on background tasks from `RefreshTradeUnitStatus`.
                lock(item)
                {
                    XmlSerialize.Serializer<PatternUnitModel>(item, GetItemPath(item),true);
                }
            }
            catch
            {
            }
        }

        /// <summary>将所有策略保存至磁盘</summary>
        public void SaveAllUnitConfigs()
        {
            // The index is rebuilt from the live units only, one `UnitNameBaseModel` per mapping.
            List<UnitNameBaseModel> lsUnitNames = this.m_htTradeUnit.Values.Select(c => c.DataObject).ToList().Select(c => new UnitNameBaseModel(c)).ToList();
            lsUnitNames.Sort((UnitNameBaseModel a, UnitNameBaseModel b) =>
            {
                // Sorted by unit name with `string.CompareTo`, which is culture-sensitive, so the
                // file order is stable for the same set of names.
                return a.UnitName.CompareTo(b.UnitName);
            });
            try
            {
                // Locking on the path string serializes index writes, for example one started on a
                // task by `ResetSeq` against one from `OnClose`.
                lock(this.m_PatternItemsPath)
                {
                    try
                    {
                        // Written as UTF-16 (`Encoding.Unicode`); write errors are logged, and any
                        // other failure is swallowed by the outer catch.
                        Serializer.XmlSerializerToFile(lsUnitNames, this.m_PatternItemsPath, Encoding.Unicode);
                    }
                    catch(Exception ex)
                    {
                        Logger.Error("SaveAllUnitConfigs",ex);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>手动下单确认界面的数据模型</summary>
        public AutoTradeOrderConfirmViewModel ProgramOrderConfirmViewModel
        {
            // Created in the constructor and filled by `RefreshTradeUnitOrderConfirm`.
            get;
            private set;
        }

        /// <summary>
        /// Raised once, with a null sender argument, for each order confirmation appended during
        /// `Refresh`.
        /// </summary>
        public event EventHandler<EventArgs> OrderConfirm;

        /// <summary>得到策略代理单元数据集合</summary>
        public ObservableCollection<PatternTreeUnitModel> TradeUnits
        {
            get;
            set;
        }

        public PatternUnitSummaryModel SummaryData
        {
            get
            {
                return summaryData;
            }

            set
            {
                this.summaryData = value;
            }
        }

        /// <summary>
        /// When left at `None`, `RefreshTradeUnitData` never rebuilds sort data and
        /// `CheckSortColumn` starts no sort loop.
        /// </summary>
        public ETradeUnitSortColumn SortColumn { get; set; } = ETradeUnitSortColumn.None;

        /// <summary>
        /// Together with a sort column, setting this starts the background loop in
        /// `CheckSortColumn`; that loop clears it again once few rows change.
        /// </summary>
        public bool SortFirst { get; set; } = false;
        public string WorkSpaceName => this.workSpaceName;
        public void OnClose()
        {
            // The index is saved before the unit files, and both are saved before the units are
            // torn down below.
            SaveAllUnitConfigs();
            List<PatternUnitModel> lsNeedSaveTradeUnits=this.m_htTradeUnit.Values.Select(c => c.DataObject).ToList();
            foreach (PatternUnitModel tradeUnit in lsNeedSaveTradeUnits)
            {
                SaveItem(tradeUnit);
            }
            foreach (PatternUnitMapping mapping in this.m_htTradeUnit.Values)
            {
                // Marking each unit `Removed` makes any `loadUnit` still running stop at its next
                // check.
                mapping.DataObject.Removed = true;
                instanceService.UnRegisterInstance(mapping.DataObject.RefUnitID);
                this.unitNameManager.RemoveUnitNameItem(mapping.DataObject);
            }
            // Deletes every engine unit in one call; the mappings stay in `m_htTradeUnit`.
            this.m_Native.DeleteAllTradeUnit();
        }

        public string GetCreateSource(int id, string strategy)
        {
            // Pass-through to the engine for unit `id` and the given strategy code.
            return this.m_Native.GetCreateSource(id, strategy);
        }
        #endregion
        #region Implement for ITradeUnitService

        /// <summary>
        /// 新建策略单元
        /// </summary>
        /// <param name="group"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public PatternUnitModel CreateTradeUnit(string group, string name)
        {
            // Creates an empty unit: the engine id comes first, because the model, the name
            // registration and the mapping key all need it; then system-wide default settings are
            // copied in and pushed to the engine.
            NativeGroupKey nativeGroupKey = new NativeGroupKey
            {
                workspace_name = this.WorkSpaceName,
                group_name = group,
                unit_name = name
            };
            int id = this.m_Native.AddTradeUnit(nativeGroupKey, NativeTradeSolutionType.TS_TYPE_TRADEUNIT);
            PatternUnitModel dataObject = new PatternUnitModel(id)
            {
                GroupName = group,
                UnitName = name
            };
            // May change the requested name to keep it unique in the name manager, and pushes the
            // final name to the engine under the new id.
            this.CheckResetTradeUnitName(dataObject);
            PatternUnitMapping patternUnitMapping = new PatternUnitMapping(dataObject)
            {
                Main =
                {
                    Seq = ++this.m_nSeq
                }
            };
            // The node and the mapping are registered before any settings are pushed, so later
            // lookups by id succeed.
            this.TradeUnits.Add(patternUnitMapping.Main);
            this.m_htTradeUnit[id] = patternUnitMapping;
            // Program trade options start from the global system defaults; they are then sent to
            // the engine as ignore and order-confirm settings.
            dataObject.ProgramTradeSetting.CopyFrom(BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.GetProgramTradeSetting());
            this.SetProgramTradeOptions(new List<PatternUnitModel>
            {
                dataObject
            }, dataObject.ProgramTradeSetting);
            dataObject.StrategyTradeSetting.BaseAccountSetting = new CTradeUnitBaseAccountSetting(BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.BaseAccountSetting);
            dataObject.StrategyTradeSetting.TradeSetting.CopyFrom(BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting, null);
            dataObject.StrategyTradeSetting.AccountBindingList.Clear();
            // One binding is made per account in the system's default account list. The rate comes
            // from the first rate setting, or 1.0 when the account has none; an account with rates
            // [0.5, 2] binds at 0.5.
            foreach (CAccountTradeUnitSetting current in BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.AccountTradeUnitRateSettings)
            {
                CRateTradeUnitSetting cRateTradeUnitSetting = current.RateSettings.FirstOrDefault<CRateTradeUnitSetting>();
                CTradeUnitAccountBinding item = new CTradeUnitAccountBinding(current.AccountID)
                {
                    Selected = current.Selected,
                    Rate = ((null == cRateTradeUnitSetting) ? 1.0 : cRateTradeUnitSetting.Rate)
                };
                dataObject.StrategyTradeSetting.AccountBindingList.Add(item);
            }
            List<CTradeUnitStrategyTradeSetting> tradeUnitStrategyTradeSettings = new List<CTradeUnitStrategyTradeSetting>
            {
                dataObject.StrategyTradeSetting
            };
            // Strategy settings are sent before account settings; both lists hold only this unit's
            // setting.
            this.SetStrategySetting(tradeUnitStrategyTradeSettings);
            this.SetAccountSetting(tradeUnitStrategyTradeSettings);
            // The instance service may hand back a different reference id, which is stored on the
            // model.
            dataObject.RefUnitID = this.instanceService.RegisterInstance(dataObject.RefUnitID, dataObject);
            CNativeTradeRuleProperty tradeRuleProerty = TacticService.Instance.GetTradeRuleProerty(dataObject.PatternCode, true, dataObject.PatternAuthor);
            // The module mode comes from the trade rule property of the unit's pattern code; when
            // no property is found, null is passed as its extension.
            this.m_Native.SetModuleMode(id, CPatternItem.GetSuperModuleMode(tradeRuleProerty == null ? null : tradeRuleProerty.ExtProperty));
            return dataObject;
        }

        public PatternUnitModel CreateTradeUnitWithCopy(string group, string name, int copyTradeUnitID)
        {
            NativeGroupKey nativeGroupKey = new NativeGroupKey
            {
                workspace_name = this.WorkSpaceName,
                group_name = group,
                unit_name = name
            };
            // Same steps as `CreateTradeUnit`, except that goods, formulas and settings come from
            // an existing unit instead of the system defaults.
            int id = this.m_Native.AddTradeUnit(nativeGroupKey, NativeTradeSolutionType.TS_TYPE_TRADEUNIT);
            PatternUnitModel dataObject = new PatternUnitModel(id)
            {
                GroupName = group,
                UnitName = name
            };
            this.CheckResetTradeUnitName(dataObject);
            PatternUnitMapping patternUnitMapping = new PatternUnitMapping(dataObject)
            {
                Main =
                {
                    Seq = ++this.m_nSeq
                }
            };
            this.TradeUnits.Add(patternUnitMapping.Main);
            this.m_htTradeUnit[id] = patternUnitMapping;
            // `copyTradeUnitID` must already be a key in `m_htTradeUnit`; there is no check here.
            PatternUnitMapping copyFromMapping = this.m_htTradeUnit[copyTradeUnitID];
            dataObject.ProgramTradeSetting.CopyFrom(copyFromMapping.DataObject.ProgramTradeSetting);
            this.SetProgramTradeOptions(new List<PatternUnitModel>
            {
                dataObject
            }, dataObject.ProgramTradeSetting);
            // Goods are copied as their settings; `AppendTradeGoodsItems` skips formula-sourced
            // goods and builds its own copies, and it needs the mapping registered above.
            List<GoodsSettingModel> lsGoods = copyFromMapping.DataObject.Goods.Select((TradeGoodsModel c) => c.GoodsSetting).ToList<GoodsSettingModel>();
            this.AppendTradeGoodsItems(dataObject, lsGoods);
            // Formulas are copied as tactic settings; `AppendTradeFormulaItems` skips codes the
            // new unit already has.
            List<CTacticSetting> lsSettings = copyFromMapping.DataObject.Formulars.Select((TradeFormularModel c) => c.TacticSetting).ToList<CTacticSetting>();
            this.AppendTradeFormulaItems(dataObject, lsSettings);
            dataObject.StrategyTradeSetting.BaseAccountSetting = new CTradeUnitBaseAccountSetting(copyFromMapping.DataObject.StrategyTradeSetting.BaseAccountSetting);
            dataObject.StrategyTradeSetting.TradeSetting.CopyFrom(copyFromMapping.DataObject.StrategyTradeSetting.TradeSetting, null);
            dataObject.StrategyTradeSetting.AccountBindingList.Clear();
            // Each binding is rebuilt with the `CTradeUnitAccountBinding` constructor that takes
            // the source binding.
            foreach (CTradeUnitAccountBinding accountBinding in copyFromMapping.DataObject.StrategyTradeSetting.AccountBindingList)
            {
                dataObject.StrategyTradeSetting.AccountBindingList.Add(new CTradeUnitAccountBinding(accountBinding));
            }
            List<CTradeUnitStrategyTradeSetting> tradeUnitStrategyTradeSettings = new List<CTradeUnitStrategyTradeSetting>
            {
                dataObject.StrategyTradeSetting
            };
            this.SetStrategySetting(tradeUnitStrategyTradeSettings);
            this.SetAccountSetting(tradeUnitStrategyTradeSettings);
            dataObject.RefUnitID = this.instanceService.RegisterInstance(dataObject.RefUnitID, dataObject);
            CNativeTradeRuleProperty tradeRuleProerty = TacticService.Instance.GetTradeRuleProerty(dataObject.PatternCode, true, dataObject.PatternAuthor);
            this.m_Native.SetModuleMode(id, CPatternItem.GetSuperModuleMode(tradeRuleProerty == null ? null : tradeRuleProerty.ExtProperty));
            return dataObject;
        }
        public int GetExecuteMaxBarsBack(int tradeunitid)
        {
            // Pass-through to the engine's bars-back value in use for the unit.
            return m_Native.getExecuteMaxBarsBack(tradeunitid);
        }
        public int GetSetedMaxBarsBack(int tradeunitid)
        {
            // Pass-through to the engine's configured bars-back value for the unit.
            return m_Native.getSetedMaxBarsBack(tradeunitid);
        }
        public void RemoveTradeUnit(PatternUnitModel tradeunit)
        {
            // The flag is set first so that a `loadUnit` still running for this unit stops;
            // unregistering happens even when the id is not live.
            tradeunit.Removed = true;
            this.instanceService.UnRegisterInstance(tradeunit.RefUnitID);
            this.unitNameManager.RemoveUnitNameItem(tradeunit);
            if (this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                PatternUnitMapping patternUnitMapping = this.m_htTradeUnit[tradeunit.ID];
                // The node, the mapping, the engine unit and the callback object's data for the id
                // are all dropped.
                this.TradeUnits.Remove(patternUnitMapping.Main);
                if (this.m_htTradeUnit.ContainsKey(tradeunit.ID))
                {
                    this.m_htTradeUnit.Remove(tradeunit.ID);
                }
                this.m_Native.DeleteTradeUnit(tradeunit.ID);
                this.m_Spi.RemoveTradeUnit(tradeunit.ID);
                // Queued summary entries for the unit are dropped so they are never added to the
                // totals.
                this.listNeedSummaryTradeUnitData.RemoveAll(c => c.ID == tradeunit.ID);
                // The unit's last summed figures are taken back out of the totals. If it last
                // added a `totalProfitRate` of 0.05, `TotalProfit` goes down by 0.05, and the
                // absolute long and short position values of each source row are subtracted too.
                if (this.dicSummaryTradeUnit.TryGetValue(tradeunit.ID, out NativeTradeUnitData lastTradeUnitData))
                {
                    this.dicSummaryTradeUnit.Remove(tradeunit.ID);
                    this.summaryData.TodayProfit -= lastTradeUnitData.todayProfitRate;
                    this.summaryData.PositionProfit -= lastTradeUnitData.positionProfitRate;
                    this.summaryData.TotalProfit -= lastTradeUnitData.totalProfitRate;
                    foreach(NativeTradeUnitSourceData nativeTradeUnitSourceData in lastTradeUnitData.sourceData)
                    {
                        this.summaryData.DBaseAccountTotalLong -= Math.Abs(nativeTradeUnitSourceData.longPosValue);
                        this.summaryData.DBaseAccountTotalShort -= Math.Abs(nativeTradeUnitSourceData.shortPosValue);
                    }
                    this.summaryData.IsChanged = true;
                }
            }
        }

        /// <summary>
        /// 开启算法交易
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="bManual"></param>
        /// <returns></returns>
        public string StartTradeUnit(PatternUnitModel unit,bool bManual)
        {
            // An empty string means nothing was started: the status does not allow a start, or a
            // promotion check on goods keys or tactics failed.
            if (!unit.RunStatuCanStart)
            {
                return string.Empty;
            }
            if (!KChartGraphUserControlModel.CheckShowPromotion(unit.Goods.Select(c => c.GoodsSetting.GoodsKey).ToList())) return string.Empty;
            if (!KChartGraphUserControlModel.CheckShowPromotion(unit.Formulars.Select(c => c.TacticSetting).ToList())) return string.Empty;
            Logger.Info($"PatternHighFreqService.StartTradeUnit({unit.ID}) {unit.ShowName}");
            // High-frequency info from an earlier run is cleared before the engine starts the
            // unit.
            unit.HighFreqManager.ClearInfos();
            m_Native.SetShowDialogEnable(unit.ID, true);
            // The engine's error is turned into message text; the text is empty or not depending
            // on `ErrorMsg`.
            return ErrorMsg.GetFormatErrorMsg(m_Native.StartTradeUnit(unit.ID));
        }

        public string StopTradeUnit(PatternUnitModel tradeunit, bool bWithComplete = false)
        {
            // Only a running unit is stopped. The status is set before the engine call, to
            // `Complete` when `bWithComplete` is true and to `NotComplete` otherwise, and the unit
            // file is saved afterwards.
            if(tradeunit.RunStatu==EPatternRunStatu.Running)
            {
                tradeunit.RunStatu = bWithComplete ? EPatternRunStatu.Complete : EPatternRunStatu.NotComplete;
                string strResult = ErrorMsg.GetFormatErrorMsg(m_Native.StopTradeUnit(tradeunit.ID));
                this.SaveItem(tradeunit);
                return strResult;
            }
            // A unit that is not running is left alone and yields an empty string.
            return string.Empty;
        }
        /// <summary>
        /// 获取自动交易值
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <returns></returns>
        public bool GetAutoTradeStart(PatternUnitModel tradeunit)
        {
            // Asks the engine whether auto strategy trading is on for the unit.
            return m_Native.GetAutoStrategyTradeStatus(tradeunit.ID);
        }
        public void ResetSeq()
        {
            // Renumbers the nodes in `TradeUnits` order, skipping nodes with id 0. For ids [5, 0,
            // 7] the sequences become 1, unchanged, 2, and `m_nSeq` ends at 2, so the next new
            // unit gets 3.
            this.m_nSeq = 0;
            foreach (PatternTreeUnitModel treeUnit in TradeUnits)
            {
                if(treeUnit.ID!=0)
                {
                    treeUnit.Seq = ++this.m_nSeq;

                }
            }
            // The index is saved on a separate task, so this method returns before the file is
            // written.
            new Task(()=>
            {
                this.SaveAllUnitConfigs();
            }).Start();
        }
        /// <summary>
        /// 更新代理单元名称（商品模型机组）
        /// </summary>
        /// <param name="tradeunit">代理单元模型</param>
        public void UpdateTradeUnitName(PatternUnitModel tradeunit, string group, string name)
        {
            // Unknown units are ignored and nothing is saved.
            if(!this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return;
            }
            PatternUnitMapping patternUnitMapping = this.m_htTradeUnit[tradeunit.ID];
            tradeunit.GroupName = group;
            tradeunit.UnitName = name;
            // The requested name may be changed to keep it unique; the tree node and the engine
            // event target below both receive the final name.
            CheckResetTradeUnitName(tradeunit);
            patternUnitMapping.Main.GroupName = tradeunit.GroupName;
            patternUnitMapping.Main.UnitName = tradeunit.UnitName;
            this.m_Native.SetEventTarget(tradeunit.ID, tradeunit.UnitName);
            SaveItem(tradeunit);
        }

        public void UpdateTradeUnitRemark(PatternUnitModel tradeunit, string remark)
        {
            // Unknown units are ignored; the remark is set on the model and on its node and then
            // saved.
            if(!this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return;
            }
            PatternUnitMapping patternUnitMapping = this.m_htTradeUnit[tradeunit.ID];
            tradeunit.Remark = remark;
            patternUnitMapping.Main.Remark = remark;
            SaveItem(tradeunit);
        }

        /// <summary>
        /// 保存至文件
        /// </summary>
        /// <param name="tradeunit">代理单元</param>
        /// <param name="filename">文件全名</param>
        /// <returns>bool</returns>
        public bool SaveTradeUnit(PatternUnitModel tradeunit, string filename)
        {
            // Writes a copy of the unit (built with the second argument true) to a path the caller
            // chooses. It always returns true, and a serialization failure reaches the caller as
            // an exception.
            PatternUnitModel tradeUnitCopy = new PatternUnitModel(tradeunit, true);
            XmlSerialize.Serializer<PatternUnitModel>(tradeUnitCopy, filename,true);
            return true;
        }
        /// <summary>
        /// 数据周期配置重设
        /// </summary>
        /// <param name="unit">代理单元模型</param>
        /// <param name="setting">周期配置</param>
        /// <returns></returns>
        public void ResetUnitDataRange(
            PatternUnitModel unit,
            DataRangeSetting setting)
        {
            // Only the first goods of the unit is used; a unit without goods is left unchanged.
            TradeGoodsModel tradeGoodsModel = unit.Goods.FirstOrDefault<TradeGoodsModel>();
            if (null == tradeGoodsModel)
            {
                return;
            }
            // The range is stamped with that goods' key and becomes its data range setting.
            setting.DataRange.GoodsKey = tradeGoodsModel.GoodsSetting.GoodsKey;
            tradeGoodsModel.GoodsSetting.DataRangeSetting = setting;
            // The unit's creation time in Unix milliseconds is the reference point for
            // recalculating the range.
            long unitCreateTime=CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(unit.CreateTime);
            PatternTradeService.ResetDataRange(tradeGoodsModel.GoodsSetting.DataRangeSetting, unitCreateTime);
            // All goods are cleared in the engine and in the mapping, and only the first goods is
            // added back with its new range, so afterwards the unit holds just that one goods.
            ClearTradeGoods(unit);
            AppendTradeGoodsItems(unit, new List<GoodsSettingModel>
            {
                tradeGoodsModel.GoodsSetting
            });
        }
        /// <summary>
        /// 系统中的价格参数取默认值
        /// </summary>
        /// <param name="nCodeID"></param>
        /// <param name="lsTactics"></param>
        public void ResetPriceParamValue(long nCodeID, List<CTacticSetting> lsTactics)
        {
            // Needs a tick depth snapshot for the code; without one, or without a tick in it, no
            // parameter changes.
            TickDeepLevelEntity tickDeepLevelEntity = nCodeID.GetTickDeepLevelEntity();
            if(null==tickDeepLevelEntity)
            {
                return;
            }
            NativeTickDeepLevel nativeTickDeepLevel = tickDeepLevelEntity.GetTick();
            if(null==nativeTickDeepLevel)
            {
                return;
            }
            // The first bid/ask level may be missing; the ask and bid parameters are then left as
            // they are, while the other price kinds are still filled.
            NativeBidAsk nativeBidAsk = nativeTickDeepLevel.bidAsks?.FirstOrDefault();
            Array arrayPriceParam = Enum.GetValues(typeof(EPatternPriceParam));
            foreach (CTacticSetting setting in lsTactics)
            {
                foreach(CTacticsParameter param in setting.Parameters)
                {
                    foreach(EPatternPriceParam e in arrayPriceParam)
                    {
                        // Each price kind is tested in enum order; the first kind
                        // `IsDefaultPriceParam` accepts for a parameter decides its value.
                        if(!CPatternItem.IsDefaultPriceParam(param.DataType, param.Name, e))
                        {
                            continue;
                        }
                        switch (e)
                        {
                            case EPatternPriceParam.pAskPrice:
                                if (null != nativeBidAsk)
                                {
                                    param.Value = nativeBidAsk.ask.ToString();
                                }
                                break;

                            case EPatternPriceParam.pBidPrice:
                                if (null != nativeBidAsk)
                                {
                                    param.Value = nativeBidAsk.bid.ToString();
                                }
                                break;

                            case EPatternPriceParam.pHighPrice:
                                param.Value = nativeTickDeepLevel.high.ToString();
                                break;

                            case EPatternPriceParam.pLastPrice:
                                param.Value = nativeTickDeepLevel.last.ToString();
                                break;

                            case EPatternPriceParam.pLowPrice:
                                param.Value = nativeTickDeepLevel.low.ToString();
                                break;

                            case EPatternPriceParam.pOpenPrice:
                                param.Value = nativeTickDeepLevel.open.ToString();
                                break;

                            case EPatternPriceParam.pPreClosePrice:
                                param.Value = nativeTickDeepLevel.preClosePrice.ToString();
                                break;
                        }
                        // This `break` leaves the price-kind loop after the first match, so each
                        // parameter receives at most one value.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 创建代理单元（根据系统创建面板信息）
        /// </summary>
        /// <param name="createParams"></param>
        /// <param name="nUnitIndex"></param>
        /// <returns></returns>
        public string CreatePatternUnit(CreateUnitParams createParams, ref int nUnitIndex)
        {
            // The model is built here but not yet in the engine; `LoadTradeUnit` below creates the
            // engine unit and returns a separate model.
            PatternUnitModel unitModel = new PatternUnitModel();
            // The group name and the pattern code are both the strategy's name.
            unitModel.GroupName = unitModel.PatternCode = createParams.PatternItem.StrategyName;
            unitModel.PatternAuthor = createParams.PatternItem.Author;
            unitModel.PatternDataType = NativeRuleDataType.ERuleDT_SINGLE;
            if(null!=createParams.DataRange)
            {
                unitModel.PatternSample = createParams.DataRange.SampleValue;
            }
            unitModel.EnableTradeRule = createParams.EnableTradeRule;
            unitModel.EnablePatternPosMonitor = createParams.PatternItem.PositionMonitor;
            unitModel.CreateTime = DateTime.Now;
            unitModel.PlaceOrderRuleType = createParams.PlaceOrderRuleType;
            unitModel.PlaceOrderRuleValue = createParams.PlaceOrderRuleValue;
            // The creation time in Unix milliseconds becomes `SignalBeginMillSecTime`, so signals
            // are counted from when the unit was created.
            long createTimeLong = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(unitModel.CreateTime);
            StrategyKeyCollection keyCollection = new StrategyKeyCollection();
            // The tactics are replaced with new copies under fresh keys, and their creation-time
            // parameters are then set to this unit's creation time.
            createParams.Tactics = BriviVik.Modules.KChart.Services.CKChartCopyHelper.Instance.GetNewTacticSettings(createParams.Tactics, keyCollection, true);
            CheckResetCreateTimeParams(createParams.Tactics, unitModel.CreateTime);
            foreach (CTacticSetting tactic in createParams.Tactics)
            {
                unitModel.Formulars.Add(new TradeFormularModel(tactic));
            }
            unitModel.StrategyTradeSetting.TradeSetting.CopyFrom(BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.TacticTradeSetting.TradeSetting,null);
            unitModel.StrategyTradeSetting.TradeSetting.IgnoreHistorySignal = createParams.IgnoreHistory;
            unitModel.StrategyTradeSetting.TradeSetting.SignalBeginMillSecTime = createTimeLong;
            unitModel.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            // The begin bar and the trade count limit from the create panel are switched on
            // explicitly.
            unitModel.StrategyTradeSetting.TradeSetting.SignalBeginBar = createParams.PatternSet.BeginBar;
            unitModel.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            unitModel.StrategyTradeSetting.TradeSetting.MaxTradeCount = createParams.PatternSet.MaxTradeCount;
            // The unit starts without account bindings.
            unitModel.StrategyTradeSetting.AccountBindingList.Clear();
            // The caller's index moves on by one on every call.
            nUnitIndex++;
            // `NewEventName` picks the group name or, if taken, the first free `group_N`; with
            // units "X" and "X_1" present, group "X" yields "X_2", which is then run through the
            // group-aware file-name generator.
            unitModel.UnitName = this.NewTradeUnitNameWithGroup(unitModel.GroupName, this.NewEventName(unitModel.GroupName));
            unitModel.Volume = 1;
            PatternUnitModel localUnitModel = LoadTradeUnit(unitModel, null, true);
            // Auto trading is enabled for the newly loaded unit as a manual action, then the unit
            // is started; the start result text is not returned.
            StartAutoTrade(new List<PatternUnitModel>
            {
                localUnitModel
            },true);
            StartTradeUnit(localUnitModel, createParams.MobileOrderData==null);
            // The unit is saved right away so it survives a restart, and it is handed back through
            // `createParams`.
            SaveItem(localUnitModel);
            createParams.PatternUnit = localUnitModel;
            return string.Empty;
        }
        /// <summary>
        /// 时间参数调整为当前时间
        /// </summary>
        /// <param name="lsTacticSettings"></param>
        /// <param name="time"></param>
        public void CheckResetCreateTimeParams(List<CTacticSetting> lsTacticSettings, DateTime time)
        {
            // Collects, across all tactics, the parameters that `IsDefaultCreateDateTimeParam`
            // recognizes as creation date-time parameters.
            List<CTacticsParameter> lsTimeParams = lsTacticSettings.SelectMany(c => c.Parameters.Where(d => CPatternItem.IsDefaultCreateDateTimeParam(d.DataType, d.Name))).ToList();
            if(lsTimeParams.Count==0)
            {
                return;
            }
            // The time is turned into a timestamp string once, and every matching parameter
            // receives that same string.
            string strValue = COptimizeParameter.GetNumricString(CyvaNix.Common.NormalCommon.DateTimeToDouble(time), NativeTBLDataType.DataType_TimeStamp);
            lsTimeParams.ForEach((CTacticsParameter x) =>
            {
                x.Value = strValue;
            });
        }
        /// <summary>
        /// 策略单元重建
        /// </summary>
        /// <param name="_LocalTradeUnit"></param>
        /// <param name="loadTask"></param>
        /// <param name="bAddInstance"></param>
        /// <returns></returns>
        public PatternUnitModel LoadTradeUnit(PatternUnitModel _LocalTradeUnit, ITradeUnitLoadTask loadTask,bool bAddInstance)
        {
            // A new engine id is assigned on every load, so the `ID` saved in a unit file is not
            // reused.
            int unitId = this.m_Native.AddTradeUnit(_LocalTradeUnit.ConvertToNativeName(WorkSpaceName), NativeTradeSolutionType.TS_TYPE_TRADEUNIT);
            CNativeTradeRuleProperty tradeRuleProerty = TacticService.Instance.GetTradeRuleProerty(_LocalTradeUnit.PatternCode, true, _LocalTradeUnit.PatternAuthor);
            this.m_Native.SetModuleMode(unitId, CPatternItem.GetSuperModuleMode(tradeRuleProerty == null ? null : tradeRuleProerty.ExtProperty));
            // Copies the scalar fields into a fresh model under the new id; goods, formulas and
            // trade settings follow in `loadUnit`, after the mapping exists.
            PatternUnitModel _TradeUnit = new PatternUnitModel(unitId)
            {
                GroupName = _LocalTradeUnit.GroupName,
                UnitName = _LocalTradeUnit.UnitName,
                Remark = _LocalTradeUnit.Remark,
                RunStatu = _LocalTradeUnit.RunStatu,
                PatternCode = _LocalTradeUnit.PatternCode,
                PatternAuthor = _LocalTradeUnit.PatternAuthor,
                IsTempPattern = _LocalTradeUnit.IsTempPattern,
                PatternDataType = _LocalTradeUnit.PatternDataType,
                PatternSample = _LocalTradeUnit.PatternSample,
                EnableTradeRule = _LocalTradeUnit.EnableTradeRule,
                Volume = _LocalTradeUnit.Volume,
                PlaceOrderRuleType = _LocalTradeUnit.PlaceOrderRuleType,
                PlaceOrderRuleValue = _LocalTradeUnit.PlaceOrderRuleValue,
                EnablePatternReport = _LocalTradeUnit.EnablePatternReport,
                PatternReportSharedPath = _LocalTradeUnit.PatternReportSharedPath,
                EnablePatternDataSource = _LocalTradeUnit.EnablePatternDataSource,
                CreateTime = _LocalTradeUnit.CreateTime,
                StartTime = _LocalTradeUnit.StartTime,
                TradeLock = _LocalTradeUnit.TradeLock,
                RunLock = _LocalTradeUnit.RunLock,
                Expand = false,
                RefUnitID = _LocalTradeUnit.RefUnitID
            };
            _TradeUnit.OrderManager.CopyFrom(_LocalTradeUnit.OrderManager);
            // Keeps the name unique and tells the engine about it; this must run after the model
            // has its engine id.
            CheckResetTradeUnitName(_TradeUnit);
            PatternUnitMapping patternUnitMapping = new PatternUnitMapping(_TradeUnit)
            {
                Main =
                {
                    Seq = ++this.m_nSeq
                }
            };
            // The node and the mapping are registered before `loadUnit`, whose goods and formula
            // helpers look the unit up by id.
            this.TradeUnits.Add(patternUnitMapping.Main);
            this.m_htTradeUnit[unitId] = patternUnitMapping;
            _TradeUnit.RefUnitID = instanceService.RegisterInstance(_TradeUnit.RefUnitID, _TradeUnit);
            // Unlike `DoLoad`, an exception here reaches the caller; `Init` has no catch around
            // this call.
            loadUnit(_TradeUnit, _LocalTradeUnit);
            // The account description is refreshed once the bindings have been pushed by
            // `loadUnit`.
            patternUnitMapping.Main.RefreshAccountDesc();
            return _TradeUnit;
        }
        void CheckResetTradeUnitName(PatternUnitModel tradeunit)
        {
            // The name manager may return a different name than the one asked for; the model takes
            // it and the engine is updated with it.
            UnitNameItem nameItem = unitNameManager.AddOrReplaceUnitNameItme(this.WorkSpaceName, tradeunit, tradeunit);
            tradeunit.CopyNameFrom(nameItem);
            this.m_Native.UpdateTradeUnitName(tradeunit.ID, tradeunit.ConvertToNativeName(this.WorkSpaceName));
        }
        public void DoLoad(PatternUnitModel unit, PatternUnitModel localUnit)
        {
            try
            {
                // Runs the same replay as `LoadTradeUnit` but swallows every exception.
                this.loadUnit(unit,localUnit);
            }
            catch
            {
            }
        }

        void loadUnit(PatternUnitModel _TradeUnit, PatternUnitModel _LocalTradeUnit)
        {
            // `Removed` is checked between stages because `RemoveTradeUnit` or `OnClose` may run
            // while units load on `Init`'s task; whatever stage comes after the flag is set is
            // skipped.
            if (_TradeUnit.Removed)
            {
                return;
            }
            this.m_Native.SetEventTarget(_TradeUnit.ID, _TradeUnit.UnitName);
            // The order type is the trade-rule type only when the unit has trade rules enabled;
            // otherwise it is none.
            NativeOrderType orderType = !_TradeUnit.EnableTradeRule ? NativeOrderType.ORDER_TYPE_NONE : NativeOrderType.ORDER_TYPE_TRADE_RULE;
            // Orders are tagged with both the model source flag and the algo source flag.
            NativeOrderSourceType nativeOrderSourceType = NativeOrderSourceType.Source_Model;
            nativeOrderSourceType |= NativeOrderSourceType.Source_Algo;
            this.m_Native.SetTradeType(_TradeUnit.ID, new NativeTradeTypeSetting
            {
                setOrderType = true,
                orderType = (int)orderType,
                setCreateSrcId = true,
                createSrcId = (int)nativeOrderSourceType
            });

            if (_TradeUnit.Removed)
            {
                return;
            }

            // Goods come from the loaded file model; formula-sourced goods are filtered out inside
            // `AppendTradeGoodsItems`.
            List<TradeGoodsModel> tradeGoodsModels = _LocalTradeUnit.Goods;
            List<GoodsSettingModel> lsGoods = tradeGoodsModels.Select(c => c.GoodsSetting).ToList();
            AppendTradeGoodsItems(_TradeUnit, lsGoods);
            if (_TradeUnit.Removed)
            {
                return;
            }

            //配置程序交易配置项
            _TradeUnit.ProgramTradeSetting.CopyFrom(_LocalTradeUnit.ProgramTradeSetting);
            // Sends the program options just copied from the file model, namely the ignore setting
            // and order confirmation.
            this.SetProgramTradeOptions(new List<PatternUnitModel>
            {
                _TradeUnit
            }, _TradeUnit.ProgramTradeSetting);

            if (_TradeUnit.Removed)
            {
                return;
            }

            //从导入代理单元中取公式
            List<CTacticSetting> lsSettings = _LocalTradeUnit.Formulars.Select((TradeFormularModel c) => c.TacticSetting).ToList<CTacticSetting>();
            if (_TradeUnit.Removed)
            {
                return;
            }
            // Formulas whose code the mapping already has are skipped.
            this.AppendTradeFormulaItems(_TradeUnit, lsSettings);

            //策略交易设置（交易账户+公式参数+策略工作面）
            _TradeUnit.StrategyTradeSetting.CopyData(_LocalTradeUnit.StrategyTradeSetting);
            // When the trade count limit is switched off, -1 is stored as the count before the
            // setting is pushed.
            if (!_TradeUnit.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount)
            {
                _TradeUnit.StrategyTradeSetting.TradeSetting.MaxTradeCount = -1;
            }
            if (_TradeUnit.Removed)
            {
                return;
            }
            List<CTradeUnitStrategyTradeSetting> tradeUnitStrategyTradeSettings = new List<CTradeUnitStrategyTradeSetting>
            {
                _TradeUnit.StrategyTradeSetting
            };
            // Strategy settings are sent first, account settings last, matching the order used by
            // `CreateTradeUnit`.
            this.SetStrategySetting(tradeUnitStrategyTradeSettings);

            if (_TradeUnit.Removed)
            {
                return;
            }
            this.SetAccountSetting(tradeUnitStrategyTradeSettings);
        }


        /// <summary>
        /// 检查可交易的单元是否存在无算法交易权限，如果有，这些账户绑定的交易单元中包含的商品全部算法交易设置为False
        /// </summary>
        /// <param name="_TradeUnit"></param>
        /// <returns></returns>
        public bool CheckResetAlgoEnable(PatternUnitModel _TradeUnit)
        {
           // Returns true only when the unit has algo-enabled goods and every selected bound
           // account has the algo trade privilege; it returns false when there are no such goods
           // or when some account lacks the privilege.
           List<TradeGoodsModel> lsGoods= _TradeUnit.Goods.Where((TradeGoodsModel c) => c.GoodsSetting.AlgoTradeSetting.EnableAlgo).ToList();
            if (lsGoods.Count>0)
            {
                List<string> lsAccounts = new List<string>();
                foreach(CTradeUnitAccountBinding binding in _TradeUnit.StrategyTradeSetting.AccountBindingList)
                {
                    // Unselected bindings and bindings without an account are not checked.
                    if(!binding.Selected || null==binding.AccountID)
                    {
                        continue;
                    }
                    ZenleTec.Services.Model.Authen.PrivilegeQryResult authenPrivilege = AuthenService.Instance.QryTradeAccountPrivilege(binding.AccountID.Code, (int)binding.AccountID.BrokeID.ID, NativePrivilegeType.PTA_ALGOTRADE, false);
                    if(!authenPrivilege.Enable)
                    {
                        string strTrueAccountName = binding.AccountID.Desc;
                        // Account descriptions are compared ordinally, so an account bound twice
                        // is named only once in the message.
                        if (!lsAccounts.Exists((string c) => { return 0 == string.Compare(c, strTrueAccountName); }))
                        {
                            lsAccounts.Add(strTrueAccountName);
                        }
                    }
                }
                if(lsAccounts.Count<1)
                {
                    return true;
                }
                // Algo trading is switched off on every algo-enabled goods of the unit, the
                // mapping's descriptions are updated, and the user is told which accounts lack the
                // privilege.
                foreach(TradeGoodsModel goods in lsGoods)
                {
                    goods.GoodsSetting.AlgoTradeSetting.EnableAlgo = false;
                }
                if(this.m_htTradeUnit.ContainsKey(_TradeUnit.ID))
                {
                    this.m_htTradeUnit[_TradeUnit.ID].SetAllGoodsAlgoDescFalse();
                }
                ClientMessage.ShowMessage("无算法交易权限", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, $"代理单元{_TradeUnit.ShowName}绑定的交易账户:{string.Join(",",lsAccounts)} 没有算法交易权限，加载的所有商品算法交易关闭!");
            }
            return false;
        }
        #region 商品配置

        /// <summary>
        /// 读取交易账户的所有可用账户信息
        /// </summary>
        /// <returns>账户id列表</returns>
        public Dictionary<string, InvestorAccountID> ReadLoginedInvestorAccountList()
        {
            // The dictionary is keyed by `InvestorAccountID.Key`; `SetAccountSetting` matches
            // bindings against it.
            return TradeService.Instance.ReadDTLoginedInvestorAccounts();
        }
        /// <summary>
        /// 添加商品
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="goodskey"></param>
        /// <returns></returns>
        public NativeError AppendTradeGoods(PatternUnitModel tradeunit, GoodsKey goodskey)
        {
            // An unknown unit yields a plain `NativeError` and nothing is added.
            if(!this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError();
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            // The new goods starts from the default goods settings for that key.
            GoodsSettingModel newGoodsSetting = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(goodskey,false);
            ZenleTec.Services.Model.GoodsProperty.DataRange deepDataRange = newGoodsSetting.DataRangeSetting.DataRange;

            //合约数据范围属性
            List<int> instrumentIDs = new List<int>(1);


            // The engine writes the sequence number it assigned into `instrumentIDs`; that number
            // becomes the goods id.
            NativeError result = m_Native.AssignmentCodeSeq(tradeunit.ID, 1, instrumentIDs);
            if (0 == result.no && instrumentIDs.Count > 0)
            {
                int ID = instrumentIDs[0];
                // The mapping gets the goods before the engine insert and loses it again if the
                // insert fails, so both sides end up matching.
                mapping.AppendTradeGoods(ID, newGoodsSetting);
                newGoodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.NoQuote;//此处只有手动交易时需要，手动交易时都用自己的报价数据
                // When no sequence number was assigned, the error from `AssignmentCodeSeq` is
                // returned unchanged.
                result = m_Native.InsertInstrument(tradeunit.ID, deepDataRange.ConverToNative(newGoodsSetting.KChartGoodsDataSetting,false,true), newGoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting(), ID);
                if (NativeErrCode.EN_OK != result.no)
                {
                    mapping.RemoveTradeGoods(ID);
                }
            }


            return result;
        }

        /// <summary>
        /// 添加商品批量
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="lsGoods"></param>
        /// <returns></returns>
        public NativeError AppendTradeGoodsItems(PatternUnitModel tradeunit, List<GoodsSettingModel> lsGoods)
        {
            // An unknown unit yields a plain `NativeError` and nothing is added.
            if (!this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError();
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            List<NativeTradeUnitBreedSetting> lsNativeSettings = new List<NativeTradeUnitBreedSetting>();
            List<GoodsSettingModel> lsNewGoodsSettings = new List<GoodsSettingModel>();
            // Only goods not sourced from formulas are kept; each gets a null slot in
            // `lsNativeSettings` so the parallel loop can fill it by index.
            lsGoods.ForEach(goodsSetting =>
            {
                if (goodsSetting.Source != eTradeGoodsSource.Formular)
                {
                    lsNewGoodsSettings.Add(goodsSetting);
                    lsNativeSettings.Add(null);
                }
            });
            // Each iteration writes only its own index in both lists, so the lists need no
            // locking. Every setting flag is turned on so the engine takes the whole goods
            // setting.
            Parallel.For(0, lsNewGoodsSettings.Count, (int index) =>
             {
                 // A copy is built and stored back in `lsNewGoodsSettings[index]`, so the quote
                 // type change below does not touch the caller's settings.
                 GoodsSettingModel tempGoodSettingModel = new GoodsSettingModel(lsNewGoodsSettings[index]);
                 NativeTradeUnitBreedSetting setting = new NativeTradeUnitBreedSetting();
                 setting.isSettingPeriod = true;
                 setting.isSettingRange = true;
                 setting.isSettingDayOrNight = true;
                 setting.isSettingRollover = true;
                 setting.isDeviation_mapping = true;
                 setting.isEntrustment_deviation = true;
                 setting.isTradeRate = true;
                 setting.isTradeCommission = true;
                 setting.isTradeSlipPoint = true;
                 tempGoodSettingModel.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.NoQuote;//此处只有手动交易时需要，手动交易时都用自己的报价数据
                 setting.dataRange = tempGoodSettingModel.DataRangeSetting.DataRange.ConverToNative(tempGoodSettingModel.KChartGoodsDataSetting,false,true);
                 setting.tradeSetting = tempGoodSettingModel.TradeSetting.ConvertToNativeInstrumentTradeSetting();
                 setting.deviationMapping = tempGoodSettingModel.MappingSetting.ConvertToNative();
                 setting.entrustmentDeviation = tempGoodSettingModel.DelegateSetting.ConvertToNative();
                 lsNativeSettings[index] = setting;
                 lsNewGoodsSettings[index] = tempGoodSettingModel;
             });
            NativeError nativeError = new NativeError();
            // With no goods left after filtering, the plain error created above is returned and
            // the engine is not called.
            int count = lsNewGoodsSettings.Count;
            if (count > 0)
            {
                List<int> goodsids = new List<int>(count);
                nativeError = this.m_Native.AssignmentCodeSeq(tradeunit.ID, count, goodsids);
                // Goods are attached only when the engine assigned at least one sequence number
                // per goods item. Sequence number goodsids[k] becomes the ID of the k-th goods.
                if (NativeErrCode.EN_OK == nativeError.no && goodsids.Count >= count)
                {
                    int pos = 0;
                    foreach (GoodsSettingModel setting in lsNewGoodsSettings)
                    {
                        mapping.AppendTradeGoods(goodsids[pos], setting);
                        this.AddTradeUnitAlgoTemplateInfo(tradeunit, setting);
                        pos++;
                    }
                    // All goods go to the engine in one insert. If it fails, every goods appended
                    // in this call is removed again: for ids [11, 12, 13], all three are removed.
                    nativeError = this.m_Native.InsertInstrument(tradeunit.ID, lsNativeSettings, goodsids);
                    if (NativeErrCode.EN_OK != nativeError.no)
                    {
                        pos = 0;
                        foreach (GoodsSettingModel setting in lsNewGoodsSettings)
                        {
                            mapping.RemoveTradeGoods(goodsids[pos]);
                            pos++;
                        }
                    }
                }
            }
            return nativeError;
        }
        void AddTradeUnitAlgoTemplateInfo(PatternUnitModel tradeUnit, GoodsSettingModel goodsSettingModel)
        {
        }
        void ClearTradeUnitAlgoTemplate(PatternUnitModel tradeUnit)
        {
        }
        /// <summary>
        /// 移除商品
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="goodeid"></param>
        /// <returns></returns>
        public NativeError RemoveTradeGoods(PatternUnitModel tradeunit, int goodeid)
        {
            if(!this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError();
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            // The mapping drops the goods and its algo template info whatever the engine returns;
            // the engine's result is passed back.
            NativeError result = this.m_Native.DeleteInstrument(tradeunit.ID, goodeid);
            int goodsIndex=tradeunit.Goods.FindIndex((TradeGoodsModel c) => c.ID == goodeid);
            GoodsKey goodsKey=null;
            // When the id is not among the unit's goods, a null key is passed to
            // `DeleteTradeUnitAlgoTemplateInfo`.
            if (-1 != goodsIndex)
            {
                goodsKey=tradeunit.Goods[goodsIndex].GoodsSetting.GoodsKey;
            }
            mapping.RemoveTradeGoods(goodeid);
            mapping.DeleteTradeUnitAlgoTemplateInfo(mapping.DataObject, goodsKey);
            return result;
        }

        /// <summary>
        /// 清除所有商品
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <returns></returns>
        public NativeError ClearTradeGoods(PatternUnitModel tradeunit)
        {
            if(!this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                // An unknown unit counts as success here, unlike `AppendTradeGoods`, which returns
                // a plain error.
                return new NativeError(NativeErrCode.EN_OK,string.Empty);
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            // Goods are deleted in the engine first and then cleared from the mapping, whatever
            // the engine returns.
            NativeError result = this.m_Native.DeleteAllInstrument(tradeunit.ID);
            mapping.ClearUserGoods();
            ClearTradeUnitAlgoTemplate(tradeunit);
            return result;
        }

        public void AdjustTradeGoods(PatternUnitModel tradeunit)
        {
            if(!this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return;
            }
            // Unknown units are ignored; the mapping does the adjustment.
            this.m_htTradeUnit[tradeunit.ID].AdjustTradeGoods();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="goodeid"></param>
        /// <returns></returns>
        public NativeError RefreshTradeGoods(PatternUnitModel tradeunit, int goodeid)
        {
            if(!this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError();
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            // Asks the engine to reload one goods' data using the system-wide refresh range.
            return this.m_Native.RefreshData(tradeunit.ID, goodeid, Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ISysSettingService>().SystemSetting.DataRefreshRange.ConvertToNativeRefreshRange());
        }

        #endregion
        #region 策略编辑

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="funcmodel"></param>
        /// <returns></returns>
        public NativeError AppendTradeFormular(PatternUnitModel tradeunit, CFuncModel funcmodel)
        {
            // The function model is wrapped in a new `CTacticSetting` built with the flag `true`,
            // and then added like any tactic.
            return this.AppendTradeFormular(tradeunit, new CTacticSetting(funcmodel, true));
        }

        /// <summary>
        /// 覆盖
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="lsTactics"></param>
        /// <returns></returns>
        public NativeError CoverTradeFormular(PatternUnitModel tradeunit, List<CTacticSetting> lsTactics)
        {
            if (!this.m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError(NativeErrCode.EN_OK,string.Empty);
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            // If clearing fails, the user is told but the replacement continues; the mapping is
            // cleared and the new list is added either way.
            NativeError err = this.m_Native.DeleteAllStrategy(tradeunit.ID);
            if (NativeErrCode.EN_OK != err.no)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, string.Format("代理单元:{0}, 覆盖公式的删除所有公式出错, 请核查!",tradeunit.ShowName));
            }
            else
            {
                Logger.Info(string.Format("代理单元:{0}, 公式重新加载完成!",tradeunit.ShowName));
            }
            mapping.ClearTradeFormular();
            return this.AppendTradeFormulaItems(tradeunit, lsTactics);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="tacticsetting"></param>
        /// <returns></returns>
        public NativeError AppendTradeFormular(PatternUnitModel tradeunit, CTacticSetting tacticsetting)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            // A code the unit already has counts as success and changes nothing.
            if (mapping.ExistTradeFormular(tacticsetting.Master.Code))
            {
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            }
            List<NativeStrategyParam> lsParams = new List<NativeStrategyParam>();
            foreach (CTacticsParameter current in tacticsetting.Parameters)
            {
                lsParams.Add(current.ConvertToDPR());
            }
            // The engine loads the formula from the DLL path that the tactic manager resolves for
            // the tactic.
            string formulaDllPath = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITacticManagerService>().GetFormulaDllPath(tacticsetting.Master);
            NativeStrategyInfo nativeStrategyInfo = new NativeStrategyInfo();
            nativeStrategyInfo.dllPath = formulaDllPath;
            nativeStrategyInfo.name = tacticsetting.Master.Code;
            nativeStrategyInfo.author = tacticsetting.Master.Author;
            nativeStrategyInfo.@params = lsParams;
            nativeStrategyInfo.nMaxBarBack = tacticsetting.Master.MaxBarBack;
            NativeError result = m_Native.InsertStrategy(tradeunit.ID, nativeStrategyInfo);
            // The mapping records the formula whatever the engine returns; the engine result goes
            // back to the caller.
            mapping.AppendTradeFormular(tacticsetting);
            return result;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="lsSettings"></param>
        /// <returns></returns>
        public NativeError AppendTradeFormulaItems(PatternUnitModel tradeunit, List<CTacticSetting> lsSettings)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError(NativeErrCode.EN_OK,string.Empty);
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            List<CTacticSetting> lsNotExistPrograms = new List<CTacticSetting>();
            List<NativeStrategyInfo> lsNewNativeStrategies = new List<NativeStrategyInfo>();
            foreach (CTacticSetting setting in lsSettings)
            {
                // Only codes the mapping does not yet have are sent; the mapping stores a copy of
                // each setting.
                if (!mapping.ExistTradeFormular(setting.Master.Code))
                {
                    lsNotExistPrograms.Add(new CTacticSetting(setting));
                    List<NativeStrategyParam> lsParams = new List<NativeStrategyParam>();
                    foreach (CTacticsParameter param in setting.Parameters)
                    {
                        lsParams.Add(param.ConvertToDPR());
                    }
                    lsNewNativeStrategies.Add(new NativeStrategyInfo
                    {
                        name = setting.Master.Code,
                        author = setting.Master.Author,
                        dllPath = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ITacticManagerService>().GetFormulaDllPath(setting.Master),
                        @params = lsParams,
                        nMaxBarBack = setting.Master.MaxBarBack
                    });
                }
            }
            // One engine call inserts all new strategies; the mapping is then updated whatever the
            // result.
            NativeError nativeError = this.m_Native.InsertStrategy(tradeunit.ID, lsNewNativeStrategies);
            foreach (CTacticSetting added in lsNotExistPrograms)
            {
                mapping.AppendTradeFormular(added);
            }
            return nativeError;
        }

        /// <summary>
        /// 参数设置保存
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="tacticsetting"></param>
        /// <returns></returns>
        public NativeError SetFormularParameterSetting(PatternUnitModel tradeunit, CTacticSetting tacticsetting)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            List<NativeStrategyParam> lsParams = new List<NativeStrategyParam>();
            foreach (CTacticsParameter current in tacticsetting.Parameters)
            {
                lsParams.Add(current.ConvertToDPR());
            }
            // Parameters are sent to the engine by strategy code, and the mapping takes the new
            // values whatever the result.
            NativeError result = m_Native.SetStrategyParam(tradeunit.ID, tacticsetting.Master.Code, lsParams);
            mapping.SetFormularParameterSetting(tacticsetting);
            return result;
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <param name="tacticcode"></param>
        /// <returns></returns>
        public NativeError RemoveTradeFormular(PatternUnitModel tradeunit, string tacticcode)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError(NativeErrCode.EN_OK,string.Empty);
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            // Removing a code the unit does not have counts as success and skips the engine.
            if(!mapping.ExistTradeFormular(tacticcode))
            {
                return new NativeError(NativeErrCode.EN_OK,string.Empty);
            }
            NativeError result = m_Native.DeleteStrategy(tradeunit.ID, tacticcode);
            mapping.RemoveTradeFormular(tacticcode);
            return result;
        }

        /// <summary>
        /// 清除
        /// </summary>
        /// <param name="tradeunit"></param>
        /// <returns></returns>
        public NativeError ClearTradeFormular(PatternUnitModel tradeunit)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
            {
                return new NativeError(NativeErrCode.EN_OK,string.Empty);
            }
            PatternUnitMapping mapping = this.m_htTradeUnit[tradeunit.ID];
            // Strategies are cleared in the engine and then in the mapping, whatever the engine
            // returns.
            NativeError result = m_Native.DeleteAllStrategy(tradeunit.ID);
            mapping.ClearTradeFormular();
            return result;
        }

        #endregion
        /// <summary>
        /// 读取交易解决方案
        /// </summary>
        /// <param name="tradeunit">代理单元模型</param>
        /// <returns>CNativeTradeSolution</returns>
        public CNativeTradeSolution ReadTradeSolution(PatternUnitModel tradeunit)
        {
            // Returns the engine's solution object for the unit.
            return m_Native.GetTradeSolution(tradeunit.ID);
        }

        /// <summary>
        /// 根据ID取策略组单元模型
        /// </summary>
        /// <param name="unitID">代理单元id</param>
        /// <returns>代理单元：标识树形商品组组成的代理单元，商品可合约可模型</returns>
        public PatternTreeUnitModel ReadPatternTreeUnit(int unitID)
        {
            // Returns null for an unknown id.
            if(!this.m_htTradeUnit.ContainsKey(unitID))
            {
                return null;
            }
            return this.m_htTradeUnit[unitID].Main;
        }

        /// <summary>
        /// 读取商品：商品可合约可模型
        /// </summary>
        /// <param name="unitID"></param>
        /// <param name="goodsID"></param>
        /// <returns></returns>
        public PatternBaseModel ReadGoodsModel(int unitID, int goodsID)
        {
            if (!this.m_htTradeUnit.ContainsKey(unitID))
            {
                return null;
            }
            PatternUnitMapping _Mapping = this.m_htTradeUnit[unitID];
            PatternBaseModel m_GoodsModel = null;
            // The unit's root node stands for the goods whose id equals its own `GoodsID`; any
            // other id is looked up among the sub goods.
            if (goodsID == _Mapping.Main.GoodsID)
            {
                m_GoodsModel = _Mapping.Main;
            }
            else
            {
                m_GoodsModel = _Mapping.Main.ReadSubGoods(goodsID);
            }
            return m_GoodsModel;
        }

        public PatternUnitMapping ReadPatternUnitMapping(int unitID)
        {
            if(!this.m_htTradeUnit.ContainsKey(unitID))
            {
                return null;
            }
            return this.m_htTradeUnit[unitID];
        }
        /// <summary>
        /// 是否存在某一个代理单元
        /// </summary>
        /// <param name="unitID"></param>
        /// <returns></returns>
        public bool ContainTradeUnit(int unitID)
        {
            // True only for ids currently in `m_htTradeUnit`.
            return this.m_htTradeUnit.ContainsKey(unitID);
        }
        public void Refresh(bool withquote)
        {
            // Status, account and confirmation queues are drained on every call; quote-driven data
            // only when `withquote` is true.
            RefreshTradeUnitSignalBlink();
            RefreshTradeUnitStatus();
            RefreshTradeUnitBindAccounts();
            RefreshTradeUnitOrderConfirm();
            if(!withquote)
            {
                return;
            }
            // Goods rebuilt from engine data are applied before unit data, so data read in the
            // same call lands on the rebuilt goods.
            RefreshTradeUnitRecreateTradeGoods();
            RefreshTradeUnitData();
            RefreshTradeUnitHighFreqInfo();
            RefreshTradeUnitHighFreqEvent();
        }
        public bool HaveRefreshData()
        {
            // True when a refresh list reset is pending or the engine has reported data not yet
            // read.
            return resetRefreshTradeUnitList || this.m_Spi.HavaNewData();
        }
        /// <summary>
        /// 刷新信号闪烁数据
        /// </summary>
        void RefreshTradeUnitSignalBlink()
        {
            // Only applied items count toward the cap; entries for units no longer live are
            // dequeued and dropped without counting, so a call may dequeue more than the cap.
            int i = 0;
            while (i < C_MAXCOUNTPERTIMES)
            {
                TradeUnitSignalBlink signalBlink;
                if (!this.m_Spi.StrategyBlinkQueue.TryDequeue(out signalBlink))
                {
                    break;
                }
                if (this.m_htTradeUnit.ContainsKey(signalBlink.TradeUnitID))
                {
                    this.m_htTradeUnit[signalBlink.TradeUnitID].UpdateSignalBlink(signalBlink);
                    ++i;
                }
            }
        }

        public string TryGetRefID(int id)
        {
            // Returns an empty string when the id is not live or its mapping is null.
            if(this.m_htTradeUnit.TryGet(id,out PatternUnitMapping mapping) && null!=mapping)
            {
                return mapping.DataObject.RefUnitID;
            }
            return string.Empty;
        }

        public NativeGroupKey TryGetGroupKey(int id)
        {
            // Null when there is no engine or no solution for the id.
            return this.m_Native?.GetTradeSolution(id)?.GetName();
        }
        /// <summary>
        /// 刷新状态数据
        /// </summary>
        void RefreshTradeUnitStatus()
        {
            int i = 0;
            while (i < C_MAXCOUNTPERTIMES)
            {
                PatternHighFreqSpi.PatternTradeStatusInfo patternTradeStatusInfo;
                if (!this.m_Spi.StatusQueue.TryDequeue(out patternTradeStatusInfo))
                {
                    break;
                }
                // Cancelled entries and entries for units no longer live are dropped without
                // counting toward the cap.
                if (!patternTradeStatusInfo.Cancel && this.m_htTradeUnit.ContainsKey(patternTradeStatusInfo.ID))
                {
                    PatternUnitMapping patternUnitMapping = this.m_htTradeUnit[patternTradeStatusInfo.ID];
                    if(null==patternUnitMapping?.DataObject)
                    {
                        continue;
                    }
                    patternUnitMapping.UpdateTradeStatus(patternTradeStatusInfo.Info);
                    // When the engine reports that loading has finished, the unit is saved on a
                    // background task; `SaveItem` locks the unit for that write.
                    if(patternTradeStatusInfo.Info.loadStatus== NativeLoadStatus.LS_FLAG_FINISH)
                    {
                        Task.Run(() =>
                        {
                            this.SaveItem(patternUnitMapping.DataObject);
                        });
                    }
                    i++;
                }
            }
        }
        /// <summary>
        /// 刷新绑定账户数据
        /// </summary>
        void RefreshTradeUnitBindAccounts()
        {
            int i = 0;
            while (i < C_MAXCOUNTPERTIMES)
            {
                PatternHighFreqSpi.ProgramTradeBindAccountInfo programTradeBindAccountInfo;
                if (!this.m_Spi.BindAccountQueue.TryDequeue(out programTradeBindAccountInfo))
                {
                    break;
                }
                // Cancelled entries and entries for units no longer live are dropped without
                // counting toward the cap.
                if (!programTradeBindAccountInfo.Cancel && this.m_htTradeUnit.ContainsKey(programTradeBindAccountInfo.ID))
                {
                    this.m_htTradeUnit[programTradeBindAccountInfo.ID].UpdateBindAccounts(programTradeBindAccountInfo.Infos);
                    i++;
                }
            }
        }
        void RefreshTradeUnitOrderConfirm()
        {
            int i = 0;
            while (i < C_MAXCOUNTPERTIMES)
            {
                TradeUnitOrderInfo orderInfo;
                if (!this.m_Spi.OrderConfirmQueue.TryDequeue(out orderInfo))
                {
                    break;
                }
                if (this.m_htTradeUnit.ContainsKey(orderInfo.ID))
                {
                    // Each confirmation for a live unit is added to the view model and raises
                    // `OrderConfirm` once.
                    this.ProgramOrderConfirmViewModel.AppendOrderConfirm(new TradeUnitOrderConfirmModel(orderInfo));
                    this.OrderConfirm?.Invoke(this, null);
                    i++;
                }
            }
        }
        void RefreshTradeUnitHighFreqInfo()
        {
            // Unlike the queue loops, all infos the callback object returns are applied in one
            // pass, with no cap.
            PatternHighFreqInfo[] highFreqInfos=this.m_Spi.GetHighFreqInfos();
            if(null==highFreqInfos || highFreqInfos.Length==0)
            {
                return;
            }
            foreach (PatternHighFreqInfo highFreqInfo in highFreqInfos)
            {
                if (this.m_htTradeUnit.ContainsKey(highFreqInfo.ID))
                {
                    this.m_htTradeUnit[highFreqInfo.ID].DataObject.HighFreqManager.AddOrUpdate(highFreqInfo);
                }
            }
        }

        void RefreshTradeUnitHighFreqEvent()
        {
            int i = 0;
            while (i < C_MAXCOUNTPERTIMES)
            {
                PatternHighFreqEvent highFreqEvent;
                if (!this.m_Spi.HighFreqEventQueue.TryDequeue(out highFreqEvent))
                {
                    break;
                }
                // Events for units no longer live are dropped; the others are merged into the
                // unit's high-frequency manager.
                if (this.m_htTradeUnit.ContainsKey(highFreqEvent.ID))
                {
                    this.m_htTradeUnit[highFreqEvent.ID].DataObject.HighFreqManager.AddOrUpdate(highFreqEvent);
                    i++;
                }
            }
        }

        void RefreshTradeUnitRecreateTradeGoods()
        {
            // The callback's dictionary is copied and emptied under its own lock, and the copy is
            // processed after the lock is released, which keeps the lock held only briefly.
            tradeUnitRecreateTradeGoodsInfoDic.Clear();
            lock (m_Spi.TradeUnitLayerSettingDic)
            {
                foreach (var item in m_Spi.TradeUnitLayerSettingDic)
                {
                    // The update function returns the same value, so a key seen twice keeps the
                    // later value.
                    tradeUnitRecreateTradeGoodsInfoDic.AddOrUpdate(item.Key, item.Value,(key, value) => item.Value);
                }
                m_Spi.TradeUnitLayerSettingDic.Clear();
            }
            foreach (var kvp in tradeUnitRecreateTradeGoodsInfoDic)
            {
                if (!m_htTradeUnit.ContainsKey(kvp.Key))
                {
                    continue;
                }
                var mapping = m_htTradeUnit[kvp.Key];
                // Both the strategy trade setting and the unit setting take the new native setting
                // before the goods are touched.
                mapping.DataObject.StrategyTradeSetting.TradeSetting.Update(kvp.Value.NativeStrategyTradeSetting);
                mapping.DataObject.ProgramTradeSetting.UnitSetting.Update(kvp.Value.NativeStrategyTradeSetting);
                // The `Update` flag chooses between updating the existing goods and rebuilding the
                // goods list.
                if (kvp.Value.Update)
                    mapping.UpdateTradeGoods(kvp.Value.ReadInfo());
                else
                    mapping.RecreateTradeGoods(kvp.Value.ReadInfo());
                isRecreateTradeGoods = true;
                // A unit whose new goods fail the promotion check is stopped; `StopTradeUnit` does
                // nothing unless the unit is running.
                if (!KChartGraphUserControlModel.CheckShowPromotion(mapping.DataObject.Goods.Select(c => c.GoodsSetting.GoodsKey).ToList()))
                {
                    StopTradeUnit(mapping.DataObject);
                }
            }
        }
        public NativeTradeUnitData ReadTradeUnitLastData(int tradeUnitID)
        {
            // Returns the callback object's last stored data for the unit.
            return m_Spi.ReadTradeUnitLastData(tradeUnitID);
        }
        void RefreshTradeUnitData()
        {
            // While a sort refresh task is unfinished it is advanced; otherwise, with a sort
            // column set, sort data is rebuilt on every ninth call (`MAX_LOOP_COUNT` 8), at most
            // twice after each new data arrival.
            CheckSortColumn();
            if (!PatternSortColumnRefreshTask.IsComplete)
            {
                PatternSortColumnRefreshTask.Refresh();
            }
            else if (SortColumn != ETradeUnitSortColumn.None)
            {
                if (++currentCount > MAX_LOOP_COUNT)
                {
                    currentCount = 0;
                    if (++relateSortedTimes < 3)
                    {
                        RefreshSortColumnData();
                    }
                }
            }
            // Summary totals are updated on every call, before the early return below.
            RefreshSummaryColumnData();
            // Without a pending list reset or new engine data there is nothing more to read.
            if(!this.resetRefreshTradeUnitList && !this.m_Spi.HavaNewData())
            {
                return;
            }
            resetRefreshTradeUnitList = false;
            // New engine data reopens the two rebuild slots that `relateSortedTimes` limits.
            if (this.m_Spi.HavaNewData())
            {
                relateSortedTimes = 0;
            }
            // Only units listed by `SetRefreshTradeUnitList` are read.
            var dataInfos = m_Spi.ReadTradeUnitDataList(refreshTradeUnitList);
            foreach (var dataInfo in dataInfos)
            {
                // Data is applied only to units that are both in the refresh list and live,
                // together with the inner id set recorded for that unit.
                if (refreshTradeUnitDic.ContainsKey(dataInfo.ID) && this.m_htTradeUnit.ContainsKey(dataInfo.ID))
                {
                    var isExist = refreshTradeUnitDic[dataInfo.ID];
                    this.m_htTradeUnit[dataInfo.ID].UpdateTradeUnitData(dataInfo.TradeUnitData, isExist);
                }
            }
        }
        void RefreshPatternUnitMappingList()
        {
            // The snapshot is replaced when the key manager reports a change, or when it is empty,
            // so the first scan after startup still has units to walk.
            if(this.m_htTradeUnit.IsChange)
            {
                this.m_htTradeUnit.IsChange = false;
                this.listPatternUnitMapping = this.m_htTradeUnit.Values;
            }
            else
            {
                if (listPatternUnitMapping.Count == 0)
                {
                    this.listPatternUnitMapping = this.m_htTradeUnit.Values;
                }
            }
        }
        void CheckSortColumn()
        {
            // Runs only while a sort column is set and `SortFirst` is true; the background loop is
            // started only if none is running.
            if (SortColumn != ETradeUnitSortColumn.None && SortFirst)
            {
                if (!hHaveSortTask)
                {
                    hHaveSortTask = true;
                    Task.Run(() =>
                    {
                        // Every 200 ms the loop reads sort data for the listed units and counts
                        // the rows that changed.
                        while (SortFirst)
                        {
                            //提取所有策略持仓已实现盈亏数据
                            List<PatternHighFreqSpi.TradeUnitDataInfo> listDataInfo = this.m_Spi.ReadTradeUnitDataListForSort(this.refreshTradeUnitList);
                            int totalRowCount = 0;
                            int lineChangedRows = 0;
                            foreach (PatternHighFreqSpi.TradeUnitDataInfo dataInfo in listDataInfo)
                            {
                                // A unit removed since the list was shown still has sort data; it is skipped.
                                if (!this.m_htTradeUnit.TryGet(dataInfo.ID, out PatternUnitMapping _Mapping)) continue;
                                totalRowCount += dataInfo.TradeUnitData.sourceData.Count;
                                lineChangedRows += _Mapping.UpdateTradeUnitDataOnlyTime(dataInfo.TradeUnitData, 0, dataInfo.TradeUnitData.sourceData.Count);
                            }
                            // The loop ends when there are no rows or fewer than 10% of rows
                            // changed: with 50 rows and 4 changed, 0.08 is below 0.1, so
                            // `SortFirst` is cleared and the loop exits after its sleep.
                            if (totalRowCount == 0 || lineChangedRows * 1.0 / totalRowCount < 0.1)
                            {
                                SortFirst = false;
                            }
                            Thread.Sleep(200);
                        }
                        hHaveSortTask = false;
                    });
                }
                // Pending sort refresh work is cleared on each call while sorting is active,
                // whether or not a loop was started just now.
                this.PatternSortColumnRefreshTask.Clear();
            }
        }

        void RefreshSummaryColumnData()
        {
            // Queued entries are folded into the totals, at most `MAX_LOOP_ROWCOUNT` per call; the
            // queue is refilled only on a call that finds it empty, so refilling and folding
            // happen on different calls.
            if(this.listNeedSummaryTradeUnitData.Count>0)
            {
                int lineChangedRows = 0;
                int i = 0;
                for (; i < MAX_LOOP_ROWCOUNT; i++)
                {
                    //提取所有策略已实现盈亏数据
                    if(i>=this.listNeedSummaryTradeUnitData.Count || lineChangedRows>=MAX_LOOP_ROWCOUNT)
                    {
                        break;
                    }
                    PatternHighFreqSpi.TradeUnitDataInfo dataInfo = this.listNeedSummaryTradeUnitData[i];
                    NativeTradeUnitData currentTradeUnitData = dataInfo.TradeUnitData;
                    double frontAccountTotalLong = 0.0;
                    double frontAccountTotalShort = 0.0;
                    // For a unit already summed, only the change is added: if its last
                    // `totalProfitRate` was 0.02 and the new one is 0.05, `TotalProfit` goes up by
                    // 0.03. Long and short totals use absolute position values, new minus old.
                    if (this.dicSummaryTradeUnit.ContainsKey(dataInfo.ID))
                    {
                        NativeTradeUnitData lastTradeUnitData = this.dicSummaryTradeUnit[dataInfo.ID];
                        foreach (NativeTradeUnitSourceData currentSourceData in currentTradeUnitData.sourceData)
                        {
                            frontAccountTotalLong += Math.Abs(currentSourceData.longPosValue);
                            frontAccountTotalShort += Math.Abs(currentSourceData.shortPosValue);
                        }
                        foreach (NativeTradeUnitSourceData lastSourceData in lastTradeUnitData.sourceData)
                        {
                            frontAccountTotalLong -= Math.Abs(lastSourceData.longPosValue);
                            frontAccountTotalShort -= Math.Abs(lastSourceData.shortPosValue);
                        }
                        this.summaryData.DBaseAccountTotalLong += frontAccountTotalLong;
                        this.summaryData.DBaseAccountTotalShort += frontAccountTotalShort;
                        this.summaryData.TodayProfit += currentTradeUnitData.todayProfitRate - lastTradeUnitData.todayProfitRate;
                        this.summaryData.PositionProfit += currentTradeUnitData.positionProfitRate - lastTradeUnitData.positionProfitRate;
                        this.summaryData.TotalProfit += currentTradeUnitData.totalProfitRate - lastTradeUnitData.totalProfitRate;
                        // The new data is stored as the unit's last summed figures, so the next
                        // change and `RemoveTradeUnit` subtract the right amounts.
                        this.dicSummaryTradeUnit[dataInfo.ID] = currentTradeUnitData;
                    }
                    else
                    {
                        // For a unit not yet summed, its whole figures are added and recorded.
                        foreach (NativeTradeUnitSourceData nativeTradeUnitSourceData in currentTradeUnitData.sourceData)
                        {
                            frontAccountTotalLong += Math.Abs(nativeTradeUnitSourceData.longPosValue);
                            frontAccountTotalShort += Math.Abs(nativeTradeUnitSourceData.shortPosValue);
                        }
                        this.summaryData.DBaseAccountTotalLong += frontAccountTotalLong;
                        this.summaryData.DBaseAccountTotalShort += frontAccountTotalShort;
                        this.summaryData.TodayProfit += currentTradeUnitData.todayProfitRate;
                        this.summaryData.PositionProfit += currentTradeUnitData.positionProfitRate;
                        this.summaryData.TotalProfit += currentTradeUnitData.totalProfitRate;
                        this.dicSummaryTradeUnit.Add(dataInfo.ID, currentTradeUnitData);
                    }
                }
                // Removes exactly the entries folded in this call; the rest wait for later calls.
                this.listNeedSummaryTradeUnitData.RemoveRange(0,i);
                this.summaryData.IsChanged = true;
            }
            else
            {
                ReadSummaryColumnData();
            }
        }
        /// <summary>
        /// 读取需要汇总的TradeUnit
        /// </summary>
        void ReadSummaryColumnData()
        {
            RefreshPatternUnitMappingList();
            // Nothing is queued while the callback's summary dictionary is empty.
            if (this.m_Spi.SummaryTradeUnitDataDic.IsEmpty)
            {
                return;
            }
            foreach (PatternUnitMapping _mapping in this.listPatternUnitMapping)
            {
                NativeTradeUnitData currentTradeUnitData;
                // `TryRemove` takes each unit's pending data out, so every reported value is
                // summed once; data for units missing from the snapshot stays in the dictionary.
                if (this.m_Spi.SummaryTradeUnitDataDic.TryRemove(_mapping.DataObject.ID, out currentTradeUnitData))
                {
                    listNeedSummaryTradeUnitData.Add(new PatternHighFreqSpi.TradeUnitDataInfo { ID = _mapping.DataObject.ID, TradeUnitData = currentTradeUnitData });
                }
            }
        }
        void RefreshSortColumnData()
        {
            // Unlike the summary scan, this only reads the engine data for each unit and leaves it
            // in place.
            RefreshPatternUnitMappingList();
            foreach (PatternUnitMapping _mapping in this.listPatternUnitMapping)
            {
                NativeTradeUnitData nativeTradeUnitData;
                if (this.m_Spi.NativeTradeUnitDataDic.TryGetValue(_mapping.DataObject.ID, out nativeTradeUnitData))
                {
                    this.PatternSortColumnRefreshTask.listNeedRefreshTradeUnitData.Add(new KeyValuePair<PatternUnitMapping, NativeTradeUnitData>(_mapping, nativeTradeUnitData));
                }
            }
        }

        #region 信号触发

        /// <summary>
        /// 批量开始
        /// </summary>
        /// <param name="tradeunitlist"></param>
        /// <param name="bManual"></param>
        /// <returns></returns>
        public NativeError StartAutoTrade(List<PatternUnitModel> tradeunitlist,bool bManual)
        {
            // Units with no formula marked as available for trading are left out; the others are
            // switched on unless `TradeLock` is set.
            List<NativeAutoTradeStatusSetting> nativeAutoTradeStatusSettings = new List<NativeAutoTradeStatusSetting>();
            foreach(PatternUnitModel patternUnitModel in tradeunitlist)
            {
                if(!patternUnitModel.Formulars.Exists((TradeFormularModel c) => { return c.TacticSetting.AvailabTrading; }))
                {
                    continue;
                }
                nativeAutoTradeStatusSettings.Add(new NativeAutoTradeStatusSetting
                {
                    id = patternUnitModel.ID,
                    status = !patternUnitModel.TradeLock,
                    manual = bManual,
                });
            }

            // All units go to the engine in one call, even when the list is empty.
            return m_Native.SetAutoStrategyTradeStatus(nativeAutoTradeStatusSettings);
        }
        /// <summary>
        /// 设置“交易禁止”状态
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="lockTrade"></param>
        /// <returns></returns>
        public NativeError SetLockTrade(PatternUnitModel unit, bool lockTrade)
        {
            // Passes the lock flag to the engine; the model is not changed here.
            return this.m_Native.SetLockTrade(unit.ID, lockTrade);
        }

        public NativeError SetLockRun(PatternUnitModel unit, bool lockRun)
        {
            // Passes the run-lock flag to the engine; the model is not changed here.
            return this.m_Native.SetLockRun(unit.ID, lockRun);
        }

        /// <summary>
        /// 批量停止
        /// </summary>
        /// <param name="tradeunitlist"></param>
        /// <param name="bManual"></param>
        /// <returns></returns>
        public NativeError StopAutoTrade(List<PatternUnitModel> tradeunitlist,bool bManual)
        {
            // Every listed unit is switched off, whatever formulas it has.
            List<NativeAutoTradeStatusSetting> nativeAutoTradeStatusSettings = new List<NativeAutoTradeStatusSetting>();
            foreach (PatternUnitModel patternUnitModel in tradeunitlist)
            {
                nativeAutoTradeStatusSettings.Add(new NativeAutoTradeStatusSetting
                {
                    id = patternUnitModel.ID,
                    status = false,
                    manual = bManual,
                });
            }

            return m_Native.SetAutoStrategyTradeStatus(nativeAutoTradeStatusSettings);
        }

        /// <summary>
        /// 为某账户停止所有自动交易
        /// </summary>
        /// <param name="account"></param>
        public void StopAccountAutoTrade(InvestorAccountID account, bool byNoAlgoPri, bool bManual)
        {
            // Every unit with a selected binding to this account has that binding deselected and
            // its account settings pushed again. With `byNoAlgoPri` set, only units with
            // algo-enabled goods are considered.
            string accountKey = account.Key;
            List<PatternUnitMapping> lsMappings = m_htTradeUnit.Values;
            List<PatternUnitModel> lsNeedUpdateUnits = new List<PatternUnitModel>();
            List<PatternUnitModel> lsOpenUnits = new List<PatternUnitModel>();
            List<PatternUnitModel> lsCloseUnits = new List<PatternUnitModel>();
            //处理各策略单元商品
            foreach (var mapping in lsMappings)
            {
                if(byNoAlgoPri)
                {
                    if(!mapping.DataObject.Goods.Exists((TradeGoodsModel c) => { return c.GoodsSetting.AlgoTradeSetting.EnableAlgo; }))
                    {
                        continue;
                    }
                }
                // Only the first selected binding that matches the account key is deselected.
                CTradeUnitAccountBinding binding = mapping.DataObject.StrategyTradeSetting.AccountBindingList.FirstOrDefault((CTradeUnitAccountBinding c) => { return c.Selected && null != c.AccountID && 0 == string.Compare(accountKey, c.AccountID.Key); });
                if (null != binding)
                {
                    binding.Selected = false;
                    lsNeedUpdateUnits.Add(mapping.DataObject);
                    if (mapping.DataObject.IsStatuAuto)
                    {
                        lsOpenUnits.Add(mapping.DataObject);
                    }
                }
            }
            // When no unit was bound to the account, nothing is sent and no message is shown.
            if (lsNeedUpdateUnits.Count < 1)
            {
                return;
            }
            this.SetAccountSetting(lsNeedUpdateUnits.Select(c => c.StrategyTradeSetting).ToList());
            List<NativeAutoTradeStatusSetting> nativeAutoTradeAccountSettings = new List<NativeAutoTradeStatusSetting>();
            // Units that were in auto mode are sent status `true` again after losing the binding.
            foreach (PatternUnitModel model in lsOpenUnits)
            {
                nativeAutoTradeAccountSettings.Add(new NativeAutoTradeStatusSetting
                {
                    id = model.ID,
                    status=true,
                    manual=bManual,
                });
            }
            foreach (PatternUnitModel model in lsCloseUnits)
            {
                nativeAutoTradeAccountSettings.Add(new NativeAutoTradeStatusSetting
                {
                    id = model.ID,
                    status = false,
                    manual = bManual,
                });
            }
            this.m_Native.SetAutoStrategyTradeStatus(nativeAutoTradeAccountSettings);
            ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, $"交易账户: {account.Desc} 权限到期，在各代理单元中的头寸已自动解绑!");
        }
        #endregion

        #region 算法指令
        /// <summary>
        /// 开始算法指令
        /// </summary>
        /// <param name="tradeunitlist"></param>
        public NativeError StartAlgoOrder(List<PatternUnitModel> tradeunitlist)
        {
            // Builds algo settings for every goods of every listed unit, taking each goods' own
            // enable flag.
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(tradeunitlist));
        }

        /// <summary>
        /// 停止算法指令
        /// </summary>
        /// <param name="tradeunitlist"></param>
        public NativeError StopAlgoOrder(List<PatternUnitModel> tradeunitlist)
        {
            // Builds the same full-goods algo settings as `StartAlgoOrder`; each goods'
            // `EnableAlgo` flag decides the start flag sent.
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(tradeunitlist));
        }

        /// <summary>
        /// 算法批量设置
        /// </summary>
        /// <param name="tradeUnitlist"></param>
        /// <returns></returns>
        public NativeError SetAlgoSetting(List<PatternUnitModel> tradeUnitlist)
        {
            // Sends algo settings for all goods of the listed units.
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(tradeUnitlist));
        }

        /// <summary>
        /// 算法批量设置
        /// </summary>
        /// <param name="oplist"></param>
        /// <returns></returns>
        public NativeError SetAlgoSetting(List<CTradeUnitSelectedGoods> oplist)
        {
            // Sends algo settings only for the selected goods in each entry.
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(oplist));
        }
        /// <summary>
        /// 获取包含所有代理单元的模块
        /// </summary>
        /// <param name="tradeUnits"></param>
        /// <returns></returns>
        public List<CTradeUnitSelectedGoods> GetTradeUnitSelectedAllGoods(List<PatternUnitModel> tradeUnits)
        {
            // Selects every goods of each unit, one entry per unit.
            List<CTradeUnitSelectedGoods> cTradeUnitSelectedGoodsList = new List<CTradeUnitSelectedGoods>();
            foreach (PatternUnitModel patternUnitModel in tradeUnits)
            {
                CTradeUnitSelectedGoods cTradeUnitSelectedGoods = new CTradeUnitSelectedGoods(patternUnitModel);
                foreach (ZenleTec.Modules.Entities.TradeUnit.TradeGoodsModel tradeGoodsModel in patternUnitModel.Goods)
                {
                    cTradeUnitSelectedGoods.SelectedGoodsIDListCheckAdd(tradeGoodsModel.ID);
                }
                cTradeUnitSelectedGoodsList.Add(cTradeUnitSelectedGoods);
            }
            return cTradeUnitSelectedGoodsList;
        }
        List<NativeTradeUnitAlgoSetting> ConvertTradeUnitAlgoSetting(List<PatternUnitModel> tradeUnits)
        {
            return ConvertTradeUnitAlgoSetting(GetTradeUnitSelectedAllGoods(tradeUnits));
        }

        List<NativeTradeUnitAlgoSetting> ConvertTradeUnitAlgoSetting(List<CTradeUnitSelectedGoods> oplist)
        {
            // Each unit yields one engine entry, with an empty settings list when none of its
            // goods are selected.
            List<NativeTradeUnitAlgoSetting> nativeTradeUnitAlgoSettingList = new List<NativeTradeUnitAlgoSetting>();
            foreach (CTradeUnitSelectedGoods cTradeUnitSelectedGoods in oplist)
            {
                List<NativeAutoTradeAlgoSettingInfo> nativeAutoTradeAlgoSettingInfoList = new List<NativeAutoTradeAlgoSettingInfo>();
                foreach (TradeGoodsModel tradeGoodsModel in cTradeUnitSelectedGoods.PatternUnit.Goods)
                {
                    if(cTradeUnitSelectedGoods.SelectedGoodsIDList.Contains<int>(tradeGoodsModel.ID))
                    {
                        NativeAutoTradeAlgoSettingInfo autoTradeAlgoSettingInfo = new NativeAutoTradeAlgoSettingInfo();
                        autoTradeAlgoSettingInfo.codeSeq = tradeGoodsModel.ID;
                        autoTradeAlgoSettingInfo.startFlag = tradeGoodsModel.GoodsSetting.AlgoTradeSetting.EnableAlgo;
                        // A goods whose algo template was never set up is sent with type 0 and no
                        // parameters; otherwise with type 1 and the template converted to its API
                        // form and serialized to a JSON string.
                        if (!tradeGoodsModel.GoodsSetting.AlgoTradeSetting.HaveInited)
                        {
                            autoTradeAlgoSettingInfo.algoType = 0;
                            autoTradeAlgoSettingInfo.algoParams = null;
                        }
                        else
                        {
                            autoTradeAlgoSettingInfo.algoType = 1;
                            autoTradeAlgoSettingInfo.algoParams = ObjectToJsonStringHelper.ObjectToString(tradeGoodsModel.GoodsSetting.AlgoTradeSetting.Template.ConvertToApi());
                        }
                        nativeAutoTradeAlgoSettingInfoList.Add(autoTradeAlgoSettingInfo);
                    }
                }
                nativeTradeUnitAlgoSettingList.Add(new NativeTradeUnitAlgoSetting()
                {
                    tradeUnitId = cTradeUnitSelectedGoods.PatternUnit.ID,
                    settings = nativeAutoTradeAlgoSettingInfoList
                });
            }
            return nativeTradeUnitAlgoSettingList;
        }
        private void GetAlgoTradeSettingOfSingleTU(PatternUnitModel tradeUnit)
        {
        }

        void AddAlgorithmSettingsToTU(List<CAlgorithmTradeTemplateInfo> allTemplates, PatternUnitModel tradeUnit, GoodsKey goodsKey)
        {
        }
        #endregion 算法指令
        #region 商品配置

        /// <summary>
        /// 设置商品选择状态
        /// </summary>
        /// <param name="oplist"></param>
        public void SetTradeGoodsSelected(List<CTradeUnitSelectedGoods> oplist)
        {
            foreach (CTradeUnitSelectedGoods ops in oplist)
            {
                // Every goods is deselected first, even for units that are not live; only live
                // units then have their selected goods marked.
                foreach (TradeGoodsModel item in ops.PatternUnit.Goods)
                {
                    item.Selected = false;
                }
                if (this.m_htTradeUnit.ContainsKey(ops.PatternUnit.ID))
                {
                    foreach (var goods in ops.PatternUnit.ReadSelectedGoodsList(ops.SelectedGoodsIDList))
                    {
                        goods.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// 获取算法日志详情
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<string> GetOrderHistory(int id)
        {
            List<string> strResult = null;
            string[] strSources = null;
            // The engine fills an array of source strings for the id; null is returned when it
            // gives none.
            m_Native.getCreateSource(id, ref strSources);
            if (null == strSources)
            {
                return strResult;
            }
            return strSources.ToList();
        }
        #endregion
        /// <summary>
        /// 策略交易设置
        /// </summary>
        /// <param name="tradeunitstrategytradesettinglist"></param>
        public NativeError SetStrategySetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist)
        {
            // The same native setting object is reused and sent once per unit. The result of the
            // last call is returned, and null when the list is empty.
            NativeError result=null;
            NativeStrategySetting nativeStrategySetting = new NativeStrategySetting();
            foreach (CTradeUnitStrategyTradeSetting current in tradeunitstrategytradesettinglist)
            {
                // The unit is pointed at this setting object before it is converted and sent.
                current.PatternUnit.StrategyTradeSetting = current;
                nativeStrategySetting.tradeUnitIds = new int[]
				{
					current.PatternUnit.ID
				};
                nativeStrategySetting.strategyTradeSetting = current.TradeSetting.ConvertToNativeStrategyTradeSetting(null);
                result= this.m_Native.SetTradeSetting(nativeStrategySetting);
            }
            return result;
        }
        public NativeError SetPatternSetting(PatternUnitModel unit, CPatternSet set)
        {
            // Only the begin bar and the signal limit are marked for change; the model's trade
            // setting is updated to match before the engine call.
            NativeStrategySetting nativeStrategySetting = new NativeStrategySetting();
            nativeStrategySetting.tradeUnitIds = new int[]
            {
                unit.ID
            };
            nativeStrategySetting.strategyTradeSetting = new NativeStrategyTradeSetting
            {
                isSettingSignalBeginBar=true,
                nSignalBeginBar=set.BeginBar,
                isSettingMaxSignalNum=true,
                nMaxSignalNum=set.MaxTradeCount,
            };
            unit.StrategyTradeSetting.TradeSetting.EnableSignalBeginBar = true;
            unit.StrategyTradeSetting.TradeSetting.SignalBeginBar = set.BeginBar;
            unit.StrategyTradeSetting.TradeSetting.EnableMaxTradeCount = true;
            unit.StrategyTradeSetting.TradeSetting.MaxTradeCount = set.MaxTradeCount;
            return this.m_Native.SetTradeSetting(nativeStrategySetting);
        }
        /// <summary>
        /// 批量设置交易参数
        /// </summary>
        /// <param name="lsUnits"></param>
        /// <param name="enableModel"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public NativeError SetStrategySetting(List<PatternUnitModel> lsUnits, EnableBatchSettingModel enableModel, CTacticTradeSetting setting)
        {
            // Each model copies the shared setting through the enable mask, then one engine call
            // applies the same mask to all listed ids.
            foreach(PatternUnitModel unit in lsUnits)
            {
                unit.StrategyTradeSetting.TradeSetting.CopyFrom(setting, enableModel);
            }
            NativeStrategySetting nativeStrategySetting = new NativeStrategySetting
            {
                tradeUnitIds= (from c in lsUnits
                               select c.ID).ToArray<int>(),
                strategyTradeSetting = setting.ConvertToNativeStrategyTradeSetting(enableModel)
            };
            return this.m_Native.SetTradeSetting(nativeStrategySetting);
        }
        /// <summary>
        /// 获取NativeStrategyTradeSetting
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public NativeStrategyTradeSetting GetStrategyTradeSetting(int id)
        {
            // Null when the engine does not fill the setting for the id.
            NativeStrategyTradeSetting _Result = null;
            this.m_Native.GetTradeSetting(id, ref _Result);
            return _Result;
        }
        /// <summary>
        /// 账户设置（账户绑定，比例数据）
        /// </summary>
        /// <param name="tradeunitstrategytradesettinglist">策略的交易模型</param>
        public NativeError SetAccountSetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist)
        {
            // The logged-in accounts are read once per call.
            Dictionary<string, InvestorAccountID> htLoginedInvestorAccount = ReadLoginedInvestorAccountList();
            List<NativeStrategyAccountSetting> lstNativeStrategyAccountSetting = new List<NativeStrategyAccountSetting>();
            foreach(CTradeUnitStrategyTradeSetting setting in tradeunitstrategytradesettinglist)
            {
                setting.PatternUnit.StrategyTradeSetting = setting;
                NativeStrategyAccountSetting nativeStrategyAccountSetting = new NativeStrategyAccountSetting();
                lstNativeStrategyAccountSetting.Add(nativeStrategyAccountSetting);
                nativeStrategyAccountSetting.id = setting.PatternUnit.ID;
                NativeAccountSetting nativeAccountSetting = new NativeAccountSetting();
                nativeStrategyAccountSetting.accountSetting = nativeAccountSetting;
                // The base account rate and equity are sent for every unit, whatever its bindings.
                nativeAccountSetting.benchAccRate = new NativeBenchMarkAccRate
                {
                    rate = setting.BaseAccountSetting.Rate,
                    equity = setting.BaseAccountSetting.Equity
                };
                nativeAccountSetting.tradeAccBindingInfos = new List<NativeTradeAccountBindingInfo>();
                // Bindings whose account is logged in take that account's current `Index` and
                // `AccountIndex` before conversion.
                foreach(CTradeUnitAccountBinding currentBinding in setting.AccountBindingList)
                {
                    if(htLoginedInvestorAccount.ContainsKey(currentBinding.AccountID.Key))
                    {
                        InvestorAccountID realAccountID = htLoginedInvestorAccount[currentBinding.AccountID.Key];
                        currentBinding.AccountID.Index = realAccountID.Index;
                        currentBinding.AccountID.AccountIndex = realAccountID.AccountIndex;
                    }
                }
                // Only selected bindings are sent, each with its own rate.
                foreach (CTradeUnitAccountBinding current in setting.AccountBindingList)
                {
                    if (current.Selected)
                    {
                        NativeTradeAccountBindingInfo cnativeTradeAccountBindingData = new NativeTradeAccountBindingInfo
                        {
                            id = current.AccountID.ConverToNativeInvestorAccountID(),
                            rate = current.Rate
                        };
                        nativeAccountSetting.tradeAccBindingInfos.Add(cnativeTradeAccountBindingData);
                    }
                }
            }
            // All units' account settings go to the engine in one call.
            return m_Native.SetAccountSetting(lstNativeStrategyAccountSetting);
        }
        /// <summary>
        /// 批量设置算法模板
        /// </summary>
        /// <param name="oplist"></param>
        /// <param name="setting"></param>
        public NativeError SetAlgoTemplateSetting(List<CTradeUnitSelectedGoods> oplist, CAlgorithmTradeTemplate setting)
        {
            // Live units get the template on their selected goods; the algo settings are then sent
            // for every entry in the list.
            foreach (CTradeUnitSelectedGoods tu in oplist)
            {
                if (!m_htTradeUnit.ContainsKey(tu.PatternUnit.ID))
                {
                    continue;
                }
                m_htTradeUnit[tu.PatternUnit.ID].UpdateAlgoTemplateSetting(tu.SelectedGoodsIDList,setting);
            }
            return SetAlgoSetting(oplist);
        }
        /// <summary>
        /// 批量设置
        /// </summary>
        /// <param name="oplist"></param>
        /// <param name="enablesetting"></param>
        /// <param name="goodssetting"></param>
        /// <param name="setting"></param>
        public NativeError BatchSetting(List<CTradeUnitSelectedGoods> oplist, EnableBatchSettingModel enablesetting, GoodsSettingModel goodssetting, CProgramTradeSetting setting)
        {
            // One id entry per unit, carrying the sequence numbers of its selected goods.
            NativeTradeUnitBreedSetting nativeTradeUnitBreedSetting = new NativeTradeUnitBreedSetting
            {
                ids = new NativeTradeUnitID[oplist.Count<CTradeUnitSelectedGoods>()]
            };
            for (int i = 0; i < oplist.Count<CTradeUnitSelectedGoods>(); i++)
            {
                CTradeUnitSelectedGoods ops = oplist[i];
                nativeTradeUnitBreedSetting.ids[i] = new NativeTradeUnitID
                {
                    id = ops.PatternUnit.ID,
                    codeSeqs = ops.SelectedGoodsIDList.ToArray()
                };
            }
            // The mappings are updated before any engine call, and the algo settings are pushed
            // right after.
            foreach (CTradeUnitSelectedGoods ops in oplist)
            {
                if (this.m_htTradeUnit.ContainsKey(ops.PatternUnit.ID))
                {
                    this.m_htTradeUnit[ops.PatternUnit.ID].UpdateBatchSetting(ops.SelectedGoodsIDList, enablesetting, goodssetting, setting);
                }
            }
            this.SetAlgoSetting(oplist);
            // Signal-ignore, order confirmation and initial capital are each applied only when
            // their enable flag is set.
            if (enablesetting.EnableIgnore)
            {
                this.SetIgnoreSingle((from c in oplist
                                      select c.PatternUnit).ToList<PatternUnitModel>(), setting.IgnoreSetting);
            }
            if (enablesetting.EnableConfirm)
            {
                foreach (CTradeUnitSelectedGoods ops in oplist)
                {
                    this.m_Native.setOrderConfirm(ops.PatternUnit.ID, setting.ExSetting.OrderUserConfirm);
                }
            }
            if (enablesetting.EnableInitCapital)
            {
                // Initial capital goes through the strategy trade setting, using a fresh setting
                // that carries only `IniMargin` together with the same enable mask.
                CTacticTradeSetting tradeSetting = new CTacticTradeSetting();
                tradeSetting.IniMargin = setting.UnitSetting.IniMargin;
                this.SetStrategySetting((from c in oplist
                                         select c.PatternUnit).ToList<PatternUnitModel>(), enablesetting, tradeSetting);
            }
            // With `OnlyTrade` set, the per-field `is*` flags are left as constructed; the data
            // and trade settings below are still filled in.
            if (!enablesetting.OnlyTrade)
            {
                nativeTradeUnitBreedSetting.isSettingPeriod = enablesetting.EnableTerm;
                nativeTradeUnitBreedSetting.isSettingRange = enablesetting.EnableRange;
                nativeTradeUnitBreedSetting.isSettingDayOrNight = enablesetting.EnableKChartData;
                nativeTradeUnitBreedSetting.isSettingCCData = enablesetting.EnableCCSetting;
                nativeTradeUnitBreedSetting.isSettingKCut = enablesetting.EnableKCutSetting;
                nativeTradeUnitBreedSetting.isSettingRollover = enablesetting.EnableFormerRights;
                nativeTradeUnitBreedSetting.isDeviation_mapping = enablesetting.EnableMapping;
                nativeTradeUnitBreedSetting.isEntrustment_deviation = enablesetting.EnableDelegate;
                nativeTradeUnitBreedSetting.isTradeRate = enablesetting.EnablePercent;
                nativeTradeUnitBreedSetting.isTradeCommission = enablesetting.EnableService;
                nativeTradeUnitBreedSetting.isTradeSlipPoint = enablesetting.EnableSlipPoint;
            }
            goodssetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.NoQuote;//此处只有手动交易时需要，手动交易时都用自己的报价数据
            // Unlike `AppendTradeGoodsItems`, this works on the caller's `goodssetting`, whose
            // quote type was changed on the line above.
            nativeTradeUnitBreedSetting.dataRange = goodssetting.DataRangeSetting.DataRange.ConverToNative(goodssetting.KChartGoodsDataSetting,false,true);
            nativeTradeUnitBreedSetting.tradeSetting = goodssetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();
            nativeTradeUnitBreedSetting.deviationMapping = goodssetting.MappingSetting.ConvertToNative();
            nativeTradeUnitBreedSetting.entrustmentDeviation = goodssetting.DelegateSetting.ConvertToNative();
            return this.m_Native.SetBreedSetting(nativeTradeUnitBreedSetting);
        }
        /// <summary>
        /// 同步主图周期
        /// </summary>
        /// <param name="oplist"></param>
        public void SyncByMainRange(List<CTradeUnitSelectedGoods> oplist)
        {
            // For each selected goods of a live unit, the mapping returns a (goods id, range)
            // pair, which is pushed to the engine one goods at a time.
            foreach (CTradeUnitSelectedGoods ops in oplist)
            {
                if (this.m_htTradeUnit.ContainsKey(ops.PatternUnit.ID))
                {
                    foreach (var current in this.m_htTradeUnit[ops.PatternUnit.ID].SyncByMainRange(ops.SelectedGoodsIDList))
                    {
                        this.m_Native.SetInstrumentRange(ops.PatternUnit.ID, current.Key, current.Value);
                    }
                }
            }
        }

        /// <summary>
        /// 获取代理组中勾选的商品存储的分层详细数据
        /// </summary>
        /// <param name="oplist"></param>
        public List<LayerDataTreeUnitModel> GetLayerDetailDatas(List<CTradeUnitSelectedGoods> oplist)
        {
            List<LayerDataTreeUnitModel> result=new List<LayerDataTreeUnitModel>();
            return result;
        }
        /// <summary>
        /// 公式计算的策略数据汇总
        /// </summary>
        /// <param name="treeUnit"></param>
        /// <param name="htLoginedInvestorAccount"></param>
        /// <returns></returns>
        public List<CTacticMonitorSummaryItem> GetUnitLayerDetailDatas(PatternTreeUnitModel treeUnit, Dictionary<string, InvestorAccountID> htLoginedInvestorAccount)
        {
            List<CTacticMonitorSummaryItem> detailDatas = new List<CTacticMonitorSummaryItem>();

            return detailDatas;
        }

        /// <summary>
        /// 绩效分析
        /// </summary>
        /// <param name="treeUnit"></param>
        /// <returns></returns>
        public List<TacticSummaryItemModel> GetUnitSummaryItems(PatternTreeUnitModel treeUnit, long lBeginMillTime, long lEndMillTime)
        {
            // Returns no rows when the unit has no goods or when neither the base account nor any
            // selected binding has a rate away from zero.
            List<TacticSummaryItemModel> lsResult = new List<TacticSummaryItemModel>();
            PatternUnitModel tuModel = treeUnit.DataObject;
            if (tuModel.Goods.Count < 1)
            {
                return lsResult;
            }
            // The root node is listed first, followed by its sub goods.
            List<PatternBaseModel> lsGoods = new List<PatternBaseModel> { treeUnit };
            treeUnit.CopyGoods(lsGoods);
            List<CTradeUnitAccountBinding> lsTradeAccounts = tuModel.StrategyTradeSetting.AccountBindingList.Where(c => c.Selected).ToList();
            Dictionary<CTradeUnitAccountBinding, double> htTradeAccountBinding = new Dictionary<CTradeUnitAccountBinding, double>();
            //设置账共账户权益、比例
            double precision = 0.01;
            // Bindings whose rate is zero within 0.01 are left out. With a base rate of 1 and
            // bindings at 0.5 and 0.005, each goods gives one base account row and one row for the
            // 0.5 binding.
            foreach (var binding in lsTradeAccounts)
            {
                double rate = binding.Rate;
                if (NormalCommon.IsZero(rate, precision))
                {
                    continue;
                }
                htTradeAccountBinding.Add(binding, rate);
            }
            double baseAccountRate = tuModel.StrategyTradeSetting.BaseAccountSetting.Rate;
            bool hBaseAccount = false == NormalCommon.IsZero(baseAccountRate, precision);
            if (!hBaseAccount && htTradeAccountBinding.Count < 1)
            {
                return lsResult;
            }
            double baseAccountEquity = tuModel.StrategyTradeSetting.BaseAccountSetting.Equity;
            string workspaceName = WorkSpaceName;
            string unitName = tuModel.ShowName;
            string formulaStr = string.Join(", ", tuModel.Formulars.Select(c => c.Code));
            NativeProfitData profitData = null;
            foreach (var goods in lsGoods)
            {
                // `profitData` is reset for each goods so that a goods the engine gives no data
                // for is skipped instead of reusing the previous figures.
                profitData = null;
                this.m_Native.getProfitData(tuModel.ID, goods.GoodsID, lBeginMillTime, lEndMillTime, ref profitData);
                // Goods with no data, or with NaN in any of the four profit figures, are skipped;
                // so are goods whose four figures are all zero within 0.01.
                if (null == profitData || double.IsNaN(profitData.dTotalProfit) || double.IsNaN(profitData.dMonthProfit) || double.IsNaN(profitData.dWeekProfit) || double.IsNaN(profitData.dTodayProfit))
                {
                    continue;
                }
                if (!NormalCommon.IsZero(profitData.dTotalProfit, precision) || !NormalCommon.IsZero(profitData.dMonthProfit, precision) || !NormalCommon.IsZero(profitData.dWeekProfit, precision) || !NormalCommon.IsZero(profitData.dTodayProfit, precision))
                {
                    if (hBaseAccount)
                    {
                        // The base account row uses a fixed label and the base rate; every row
                        // uses the base account's equity.
                        lsResult.Add(new TacticSummaryItemModel(workspaceName, unitName, goods.GoodsCode, formulaStr, "虚拟账户", profitData, baseAccountRate, baseAccountEquity));
                    }
                    foreach (var pair in htTradeAccountBinding)
                    {
                        lsResult.Add(new TacticSummaryItemModel(workspaceName, unitName, goods.GoodsCode, formulaStr, pair.Key.AccountID.Desc, profitData, pair.Value, baseAccountEquity));
                    }
                }
            }


            return lsResult;
        }

        /// <summary>
        /// 切换商品
        /// </summary>
        /// <param name="oplist"></param>
        /// <param name="goodskey"></param>
        /// <returns></returns>
        public NativeError SwitchGoods(List<CTradeUnitSelectedGoods> oplist, GoodsKey goodskey)
        {
            // For live units, the selected goods that are not formula-sourced and are not already
            // on the target key are collected.
            List<KeyValuePair<PatternUnitMapping, List<TradeGoodsModel>>> list = new List<KeyValuePair<PatternUnitMapping, List<TradeGoodsModel>>>();
            foreach (CTradeUnitSelectedGoods ops in oplist)
            {
                if (this.m_htTradeUnit.ContainsKey(ops.PatternUnit.ID))
                {
                    List<TradeGoodsModel> tradegoodslist = new List<TradeGoodsModel>();
                    PatternUnitMapping _Mapping = this.m_htTradeUnit[ops.PatternUnit.ID];
                    foreach (TradeGoodsModel _SubGoods in ops.PatternUnit.ReadSelectedGoodsList(ops.SelectedGoodsIDList))
                    {
                        if (_SubGoods.Source == eTradeGoodsSource.Formular || _SubGoods.GoodsSetting.GoodsKey.Equals(goodskey))
                        {
                            continue;
                        }
                        tradegoodslist.Add(_SubGoods);
                    }
                    if (tradegoodslist.Count > 0)
                    {
                        list.Add(new KeyValuePair<PatternUnitMapping, List<TradeGoodsModel>>(_Mapping, tradegoodslist));
                    }
                }
            }
            // When nothing needs switching, success is returned without any engine call.
            if (list.Count < 1)
            {
                return new NativeError
                {
                    no = NativeErrCode.EN_OK
                };
            }
            // The target's category settings are looked up once and used as the default trade and
            // delegate settings for every switched goods.
            NativeCategoryID cateCodes = new NativeCategoryID();
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goodskey, ref cateCodes, false);
            CategoryTradeSetting categoryTradeSetting = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(cateCodes);
            NativeInstrumentTradeSetting nativeInstrumentTradeSetting = categoryTradeSetting.DefaultTradeSetting.ConvertToNativeInstrumentTradeSetting();
            NativeEntrustmentDeviation delegateDeviation = categoryTradeSetting.DefaultDelegateSetting.ConvertToNative();
            NativeCodeID codeID = goodskey.ConvertToCodeID();
            foreach (KeyValuePair<PatternUnitMapping, List<TradeGoodsModel>> varKeyPair in list)
            {
                foreach (TradeGoodsModel _SubGoods in varKeyPair.Value)
                {
                    _SubGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.NoQuote;//此处只有手动交易时需要，手动交易时都用自己的报价数据
                    NativeDataRange nativeDataRange = _SubGoods.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(_SubGoods.GoodsSetting.KChartGoodsDataSetting,false,true);
                    // Each goods keeps its own range settings, but with the code id replaced by
                    // the target's.
                    nativeDataRange.CodeID = codeID;
                    NativeError currentSwitchResult = this.m_Native.SwitchInstrument(varKeyPair.Key.DataObject.ID, _SubGoods.ID, nativeDataRange, nativeInstrumentTradeSetting, delegateDeviation);
                    // A failed switch is reported to the user and leaves that goods' model
                    // unchanged; successful switches update the model. The method returns success
                    // either way.
                    if (NativeErrCode.EN_OK != currentSwitchResult.no)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Warning, string.Format("代理单元{0}中合约[{1}]切换到[{2}]失败，原因:{3}", new object[]
                        {
                            varKeyPair.Key.DataObject.ShowName,
                            _SubGoods.GoodsSetting.GoodsKey.Goods,
                            goodskey.Goods,
                            currentSwitchResult.note
                        }));
                    }
                    else
                    {
                        varKeyPair.Key.UpdateGoodsModeCode(_SubGoods, goodskey, categoryTradeSetting);
                    }
                }
            }
            return new NativeError
            {
                no = NativeErrCode.EN_OK
            };
        }

        /// <summary>
        /// 设置信号忽略机制
        /// </summary>
        /// <param name="tradeunitlist"></param>
        /// <param name="setting"></param>
        /// <returns></returns>
        public NativeError SetIgnoreSingle(List<PatternUnitModel> tradeunitlist, CProgramTradeIgnoreSetting setting)
        {
            // All listed units get the same ignore setting in one engine call; the models are not
            // updated here.
            NativeTradeUnitIgnoreAutoTrade nativeTradeUnitIgnoreAutoTrade = new NativeTradeUnitIgnoreAutoTrade
            {
                ignore = setting.ConvertToNative(),
                tradeUnitIds = new int[tradeunitlist.Count<PatternUnitModel>()]
            };
            for (int i = 0; i < tradeunitlist.Count<PatternUnitModel>(); i++)
            {
                nativeTradeUnitIgnoreAutoTrade.tradeUnitIds[i] = tradeunitlist[i].ID;
            }
            return this.m_Native.SetIgnoreSingle(nativeTradeUnitIgnoreAutoTrade);
        }

        /// <summary>
        /// 设置所有tradeunit的发生了信号忽略机制
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public NativeError SetAllIgnoreSingle(CProgramTradeIgnoreSetting setting)
        {
            // Ids and mappings are read as separate lists; the engine gets every id and every
            // model copies the setting.
            List<int> lsIds = this.m_htTradeUnit.Keys;
            List<PatternUnitMapping> lsMappings = this.m_htTradeUnit.Values;
            NativeTradeUnitIgnoreAutoTrade nativeTradeUnitIgnoreAutoTrade = new NativeTradeUnitIgnoreAutoTrade
            {
                ignore = setting.ConvertToNative(),
                tradeUnitIds = new int[lsIds.Count<int>()]
            };
            for (int i = 0; i < lsIds.Count<int>(); i++)
            {
                nativeTradeUnitIgnoreAutoTrade.tradeUnitIds[i] = lsIds[i];
            }
            foreach (PatternUnitMapping mapping in lsMappings)
            {
                mapping.DataObject.ProgramTradeSetting.IgnoreSetting.CopyFrom(setting);
            }
            return this.m_Native.SetIgnoreSingle(nativeTradeUnitIgnoreAutoTrade);
        }

        public NativeError SetAllSendMsgToApp(bool bSend)
        {
            // Only the models change; nothing is sent to the engine, and the result is success.
            foreach (PatternUnitMapping mapping in this.m_htTradeUnit.Values)
            {
                mapping.DataObject.ProgramTradeSetting.ExSetting.SendMsgToApp = bSend;
            }
            return new NativeError
            {
                no = NativeErrCode.EN_OK
            };
        }

        public NativeError SetProgramTradeOptions(List<PatternUnitModel> tradeunitlist, CProgramTradeSetting setting)
        {
            // Sends the ignore setting, then order confirmation for each unit; only the ignore
            // call's result is returned.
            NativeError result = SetIgnoreSingle(tradeunitlist, setting.IgnoreSetting);
            foreach (PatternUnitModel data in tradeunitlist)
            {
                this.m_Native.setOrderConfirm(data.ID, setting.ExSetting.OrderUserConfirm);
            }
            return result;
        }

        public NativeError SetShowDialogData(int id, NativeShowDialogResult data)
        {
            // Null when no engine is present.
            return this.m_Native?.SetShowDialogData(id, data);
        }

        public void SetRefreshTradeUnitList(Dictionary<int, List<int>> tradeUnitDic)
        {
            // Rebuilds the list under a lock on the dictionary and raises the reset flag so the
            // next data refresh reads even without new engine data.
            lock (refreshTradeUnitDic)
            {
                refreshTradeUnitDic.Clear();
                refreshTradeUnitList.Clear();
                resetRefreshTradeUnitList = true;
                foreach (var kv in tradeUnitDic)
                {
                    var dicInfo = new Dictionary<int, bool>();
                    // Repeated inner ids are stored once.
                    foreach (var id in kv.Value)
                    {
                        if (!dicInfo.ContainsKey(id))
                            dicInfo.Add(id, true);
                    }
                    refreshTradeUnitDic.Add(kv.Key, dicInfo);
                    refreshTradeUnitList.Add(kv.Key);
                }
            }
        }

        void RspStatusDelegate(TradingAccountID accountID, NativeAccountStatusInfo status)
        {
            // Reports without an account are ignored, as are statuses that are neither login nor
            // logout.
            if (null == accountID)
            {//不处理全账户的回报
                return;
            }
            //登录过的账户有状态变化，重新判断交易账户中是否包含非登录账户
            if (!TradeService.Instance.IsLoginOrLogoutStatus(status.acc_status))
            {//非登录/注销
                return;
            }

            // Every unit's root node re-checks its auto-trade status against the accounts.
            foreach (var mapping in this.m_htTradeUnit.Values)
            {
                mapping.Main.RefreshAutoTradeStatusWithAccounts(null);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The teardown runs once: the handler is removed first, then the engine is disposed,
            // then the callback object is closed.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    AppContext.Instance.SpiDelegateObject.OnRspStatus -= this.RspStatusDelegate;
                    Logger.Info("PatternHighFreqService.Dispose Start....");
                    m_Native.Dispose();
                    this.m_Spi.Close();
                    Logger.Info("PatternHighFreqService.Dispose End");
                }
                this.disposedValue = true;
            }
        }

        /// <summary>
        /// 不要修改释放方法中的任何代码。请将代码放在上面的 Dispose(boolean disposing) 中。
        /// </summary>
        public void Dispose()
        {
            // Public entry point; it always passes `disposing` as true.
            this.Dispose(true);
        }
        #endregion

        #region Name value
        public string NewTradeUnitName()
        {
            // The name is generated against the file names of the live units and may advance
            // `m_Seq`.
            return UnitNameBaseModel.NewUnitName(this.GetAllTradeUnitFileNames(), ref this.m_Seq);
        }
        public string NewTradeUnitName(string unitname)
        {
            // Makes `unitname` unique against the live units' file names.
            return UnitNameBaseModel.NewUnitName(this.GetAllTradeUnitFileNames(), unitname);
        }
        public string NewTradeUnitNameWithGroup(string strGroup)
        {
            // Makes a group-qualified name unique, advancing `m_Seq` as needed.
            return UnitNameBaseModel.NewUnitNameWithGroup(this.GetAllTradeUnitFileNames(), strGroup, ref this.m_Seq);
        }
        public string NewTradeUnitNameWithGroup(string strGroup, string unitname)
        {
            // Makes the given group-qualified name unique, passing `false` as the last flag.
            return UnitNameBaseModel.NewUnitNameWithGroup(this.GetAllTradeUnitFileNames(), strGroup, unitname, false);
        }
        public bool CheckSameFileName(string name)
        {
            // Asks the key manager whether any live unit already uses this file name.
            return m_htTradeUnit.ContainFileName(name);
        }
        public List<string> GetAllTradeUnitFileNames()
        {
            // File names of all live units, taken from each mapping's root node.
            return this.m_htTradeUnit.Values.Select(c => c.Main.DataObject.FileName).ToList();
        }
        public string NewEventName(string eventname)
        {
            // Returns `eventname` when no live unit has that unit name; otherwise appends `_1`,
            // `_2` and so on until a free name is found. With "A" and "A_1" taken, the result is
            // "A_2".
            string result = eventname;
            if (!this.m_htTradeUnit.Values.Exists((PatternUnitMapping c) => { return c.DataObject.UnitName.Equals(result); }))
            {
                return result;
            }
            int i = 0;
            do
            {
                result = string.Format("{0}_{1}", eventname, ++i);
            }
            while (this.m_htTradeUnit.Values.Exists((PatternUnitMapping c) => { return c.DataObject.UnitName.Equals(result); }));
            return result;
        }
        public bool IsRecreateTradeGoods()
        {
            // Reading the flag clears it, so each rebuild is reported to one caller only.
            if (isRecreateTradeGoods)
            {
                isRecreateTradeGoods = false;
                return true;
            }
            return false;
        }
        public string ReadEventLogFileName(int id)
        {
            // The log file name the callback object holds for the id is expanded to a full path
            // when it is not empty.
            string logFileName=this.m_Spi.ReadLogFileName(id);
            if(!string.IsNullOrEmpty(logFileName))
            {
                logFileName = Path.GetFullPath(logFileName);
            }
            return logFileName;
        }
        #endregion
    }
}
