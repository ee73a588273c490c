using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Modules.KChart.Views;
using BriviVik.Modules.TradeUnit.Views;
using CyvaNix.Common;
using CyvaNix.Log;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Trade;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Sys;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Modules.Trade.Services;
using ZenleTec.Services;
using ZenleTec.Services.Authen;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Model.TradeAccount;
using ZenleTec.Services.Tactic;
using ZenleTec.Services.Trade;
using torsafen;
using AppContext = ZenleTec.Modules.Services.AppContext;
using GoodsKey = ZenleTec.Services.Model.GoodsProperty.GoodsKey;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 策略单元（程序化交易）服务：交易单元在引擎中的增删、商品与公式、自动交易与算法交易、批量设置及汇总数据
    /// </summary>
    [Export(typeof(IProgramTradeService))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ProgramTradeService : IProgramTradeService, ITradeUnitLoadAction, IDisposable
    {
        public static int MAX_LOOP_COUNT = 8;
        public static int MAX_LOOP_ROWCOUNT = 180;

        #region Private member variable
        private ProgramTradeSpi m_Spi = null;
        private CNativeTradeUnitSet m_Native = new CNativeTradeUnitSet();
        private TradeUnitKeyManager m_htTradeUnit = new TradeUnitKeyManager();
        private IInstanceService instanceService = null;
        private IUnitNameManager unitNameManager = null;
        private int m_nSeq = 0;
        private int m_Seq = 1;
        private TradeUnitSummaryModel summaryData = new TradeUnitSummaryModel() { SelectedCount = 1 };
        private const int C_MAXCOUNTPERTIMES = 100;
        private int currentCount = 0;
        private int relateSortedTimes = 0;
        private bool hHaveSortTask = false;
        private bool resetRefreshTradeUnitList = false;
        private NativeImportSetting moduleImportSetting;
        private HashSet<int> visibleTradeUnitIDSet = new HashSet<int>();

        private ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo> tradeUnitRecreateTradeGoodsInfoDic = new ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo>();

        private List<TradeUnitMapping> listTradeUnitMapping = new List<TradeUnitMapping>();
        private SortColumnRefreshTask SortColumnRefreshTask = new SortColumnRefreshTask();
        /// <summary>需要汇总的tradeUnit</summary>
        private List<ProgramTradeSpi.TradeUnitDataInfo> listNeedSummaryTradeUnitData = new List<ProgramTradeSpi.TradeUnitDataInfo>();
        /// <summary>已经汇总过的tradeUnitData</summary>
        private Dictionary<int, ProgramUnitSummaryData> dicSummaryTradeUnit = new Dictionary<int, ProgramUnitSummaryData>();

        private Dictionary<int, Dictionary<int, bool>> refreshTradeUnitDic = new Dictionary<int, Dictionary<int, bool>>();
        private List<int> refreshTradeUnitList = new List<int>();

        private bool disposedValue = false;
        private bool isRecreateTradeGoods = false;
        #endregion

        public ProgramTradeService()
        {
            this.m_Spi = new ProgramTradeSpi(this);
            this.m_Native.RegisterSpi(this.m_Spi);
            this.TradeUnits = new ObservableCollection<TradeTreeUnitModel>();
            AppContext.Instance.SpiDelegateObject.OnRspStatus += this.RspStatusDelegate;
            ProgramOrderConfirmViewModel = new AutoTradeOrderConfirmViewModel();
            this.instanceService = ServiceLocator.Current.GetInstance<IInstanceService>();
            this.unitNameManager = ServiceLocator.Current.GetInstance<IUnitNameManager>();
        }

        #region 属性
        /// <summary>手动下单确认界面的数据模型</summary>
        public AutoTradeOrderConfirmViewModel ProgramOrderConfirmViewModel { get; private set; }

        public event EventHandler<EventArgs> OrderConfirm;

        public ObservableCollection<TradeTreeUnitModel> TradeUnits { get; set; }

        public TradeUnitSummaryModel SummaryData
        {
            get { return summaryData; }
            set { summaryData = value; }
        }

        public ETradeUnitSortColumn SortColumn { get; set; } = ETradeUnitSortColumn.None;

        public bool SortFirst { get; set; } = false;

        public string WorkSpaceName { get; set; } = string.Empty;

        /// <summary>
        /// 编码服务导入模式（用于导入加密等级控制），设置到每个已加载的交易单元
        /// </summary>
        public NativeImportSetting ModuleImportSetting
        {
            get => moduleImportSetting;
            set
            {
                moduleImportSetting = value;
                foreach (int id in m_htTradeUnit.Keys)
                {
                    m_Native.SetModuleMode(id, Model.ModuleItem.GetSuperModuleMode(value));
                }
            }
        }

        /// <summary>按交易日汇总收益的设置，ProgramTradeSpi 收到数据时登记交易日</summary>
        public TradingDaySummarySetting TradingSummarySetting { get; } = new TradingDaySummarySetting();

        public bool UsedOnTacticRunManager { get; set; }
        #endregion

        public void OnClose()
        {
            foreach (TradeUnitMapping mapping in this.m_htTradeUnit.Values)
            {
                mapping.DataObject.Removed = true;
                instanceService.UnRegisterInstance(mapping.DataObject.RefUnitID);
                this.unitNameManager.RemoveUnitNameItem(mapping.DataObject);
            }
            this.m_Native.DeleteAllTradeUnit();
        }

        public string GetCreateSource(int id, string strategyName)
        {
            return this.m_Native.GetCreateSource(id, strategyName);
        }

        public List<string> GetCreateSources(int id)
        {
            string[] sourceArray = null;
            m_Native.getCreateSource(id, ref sourceArray);
            // Returns null if the native call leaves the array unset.
            return sourceArray?.ToList();
        }

        public Dictionary<string, Dictionary<string, List<string>>> GetEventSub(int id)
        {
            return m_Native.GetTradeSolution(id)?.GetEventSub();
        }

        #region 单元
        public TradeUnitModel CreateTradeUnit(string group, string name)
        {
            return CreateTradeUnit(group, name, null);
        }

        public TradeUnitModel CreateTradeUnitWithCopy(string group, string name, int copyTradeUnitID)
        {
            return CreateTradeUnit(group, name, this.m_htTradeUnit[copyTradeUnitID].DataObject);
        }

        /// <summary>
        /// 新建交易单元；copyFrom 不为空时复制其程序化设置、商品、公式及账户绑定，否则取系统设置
        /// </summary>
        private TradeUnitModel CreateTradeUnit(string group, string name, TradeUnitModel copyFrom)
        {
            NativeGroupKey nativeGroupKey = new NativeGroupKey
            {
                workspace_name = this.WorkSpaceName,
                group_name = group,
                unit_name = name
            };
            int id = this.m_Native.AddTradeUnit(nativeGroupKey, NativeTradeSolutionType.TS_TYPE_TRADEUNIT);
            SetNativeModuleMode(id);
            TradeUnitModel dataObject = new TradeUnitModel(id)
            {
                GroupName = group,
                UnitName = name
            };
            this.CheckResetTradeUnitName(dataObject);
            TradeUnitMapping mapping = new TradeUnitMapping(dataObject);
            mapping.Main.Seq = ++this.m_nSeq;
            this.TradeUnits.Add(mapping.Main);
            this.m_htTradeUnit[id] = mapping;

            var sysSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting;
            dataObject.ProgramTradeSetting.CopyFrom(copyFrom == null ? sysSetting.GetProgramTradeSetting() : copyFrom.ProgramTradeSetting);
            this.SetProgramTradeOptions(new List<TradeUnitModel> { dataObject }, dataObject.ProgramTradeSetting);
            dataObject.StrategyTradeSetting.AccountBindingList.Clear();
            if (copyFrom == null)
            {
                dataObject.StrategyTradeSetting.BaseAccountSetting = new CTradeUnitBaseAccountSetting(sysSetting.TacticTradeSetting.BaseAccountSetting);
                dataObject.StrategyTradeSetting.TradeSetting.CopyFrom(sysSetting.TacticTradeSetting.TradeSetting, null);
                foreach (CAccountTradeUnitSetting current in sysSetting.TacticTradeSetting.AccountTradeUnitRateSettings)
                {
                    CRateTradeUnitSetting rateSetting = current.RateSettings.FirstOrDefault();
                    dataObject.StrategyTradeSetting.AccountBindingList.Add(new CTradeUnitAccountBinding(current.AccountID)
                    {
                        Selected = current.Selected,
                        Rate = (null == rateSetting) ? 1.0 : rateSetting.Rate
                    });
                }
            }
            else
            {
                this.AppendTradeGoodsItems(dataObject, copyFrom.Goods.Select(c => c.GoodsSetting).ToList());
                this.AppendTradeFormulaItems(dataObject, copyFrom.Formulars.Select(c => c.TacticSetting).ToList());
                dataObject.StrategyTradeSetting.BaseAccountSetting = new CTradeUnitBaseAccountSetting(copyFrom.StrategyTradeSetting.BaseAccountSetting);
                dataObject.StrategyTradeSetting.TradeSetting.CopyFrom(copyFrom.StrategyTradeSetting.TradeSetting, null);
                foreach (CTradeUnitAccountBinding current in copyFrom.StrategyTradeSetting.AccountBindingList)
                {
                    dataObject.StrategyTradeSetting.AccountBindingList.Add(new CTradeUnitAccountBinding(current));
                }
            }
            List<CTradeUnitStrategyTradeSetting> settings = new List<CTradeUnitStrategyTradeSetting> { dataObject.StrategyTradeSetting };
            this.SetStrategySetting(settings);
            this.SetAccountSetting(settings);
            dataObject.RefUnitID = this.instanceService.RegisterInstance(dataObject.RefUnitID, dataObject);
            return dataObject;
        }

        /// <summary>模块模式取自工作区的导入设置</summary>
        private void SetNativeModuleMode(int id)
        {
            if (moduleImportSetting != null)
            {
                this.m_Native.SetModuleMode(id, Model.ModuleItem.GetSuperModuleMode(moduleImportSetting));
            }
        }

        public int GetExecuteMaxBarsBack(int tradeunitid)
        {
            return m_Native.getExecuteMaxBarsBack(tradeunitid);
        }

        public int GetSetedMaxBarsBack(int tradeunitid)
        {
            return m_Native.getSetedMaxBarsBack(tradeunitid);
        }

        public void RemoveTradeUnit(TradeUnitModel tradeunit)
        {
            tradeunit.Removed = true;
            this.instanceService.UnRegisterInstance(tradeunit.RefUnitID);
            this.unitNameManager.RemoveUnitNameItem(tradeunit);
            if (!this.m_htTradeUnit.TryGet(tradeunit.ID, out TradeUnitMapping mapping))
            {
                return;
            }
            this.TradeUnits.Remove(mapping.Main);
            this.m_htTradeUnit.Remove(tradeunit.ID);
            this.m_Native.DeleteTradeUnit(tradeunit.ID);
            this.m_Spi.RemoveTradeUnit(tradeunit.ID);
            this.m_Spi.ReleaseTradeUnit(tradeunit.ID);
            this.TradingSummarySetting.DeleteUnitID(tradeunit.ID);
            // 已汇总的单元从汇总值中减去
            if (this.dicSummaryTradeUnit.TryGetValue(tradeunit.ID, out ProgramUnitSummaryData lastData))
            {
                this.dicSummaryTradeUnit.Remove(tradeunit.ID);
                AddSummary(lastData, -1);
                this.summaryData.IsChanged = true;
            }
        }

        public string StartTradeUnit(TradeUnitModel unit)
        {
            Logger.Info($"ProgramTradeService.StartTradeUnit({unit.ID}) {unit.ShowName}");
            return ErrorMsg.GetFormatErrorMsg(m_Native.StartTradeUnit(unit.ID));
        }

        public string StopTradeUnit(TradeUnitModel tradeunit)
        {
            return ErrorMsg.GetFormatErrorMsg(m_Native.StopTradeUnit(tradeunit.ID));
        }

        public bool GetAutoTradeStart(TradeUnitModel tradeunit)
        {
            return m_Native.GetAutoStrategyTradeStatus(tradeunit.ID);
        }

        public void ResetSeq()
        {
            this.m_nSeq = 0;
            foreach (TradeTreeUnitModel treeUnit in TradeUnits)
            {
                if (treeUnit.ID != 0)
                {
                    treeUnit.Seq = ++this.m_nSeq;
                }
            }
        }

        public void UpdateTradeUnitName(TradeUnitModel tradeunit, string group, string name)
        {
            if (!this.m_htTradeUnit.TryGet(tradeunit.ID, out TradeUnitMapping mapping))
            {
                return;
            }
            tradeunit.GroupName = group;
            tradeunit.UnitName = name;
            CheckResetTradeUnitName(tradeunit);
            mapping.Main.GroupName = tradeunit.GroupName;
            mapping.Main.UnitName = tradeunit.UnitName;
            this.m_Native.SetEventTarget(tradeunit.ID, tradeunit.UnitName);
        }

        public void UpdateTradeUnitRemark(TradeUnitModel tradeunit, string remark)
        {
            if (!this.m_htTradeUnit.TryGet(tradeunit.ID, out TradeUnitMapping mapping))
            {
                return;
            }
            tradeunit.Remark = remark;
            mapping.Main.Remark = remark;
        }

        /// <summary>保存单元副本至文件</summary>
        public bool SaveTradeUnit(TradeUnitModel tradeunit, string filename)
        {
            XmlSerialize.Serializer<TradeUnitModel>(new TradeUnitModel(tradeunit, true), filename, true);
            return true;
        }

        private GoodsSettingModel getGoodsSettingModelFromDefault(GoodsKey goodskey)
        {
            return Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(goodskey, false);
        }
        #endregion

        #region 加载交易单元
        /// <summary>
        /// The unit is created in the engine, added to the id map and registered as an instance;
        /// its goods, formulas and settings are loaded at once, or queued on loadTask when one is
        /// given (loadTask.Run then loads them).
        /// </summary>
        public TradeUnitModel LoadTradeUnit(TradeUnitModel _LocalTradeUnit, ITradeUnitLoadTask loadTask = null, bool bAddInstance = true)
        {
            //交易单元绑定数据
            int id = m_Native.AddTradeUnit(_LocalTradeUnit.ConvertToNativeName(WorkSpaceName), NativeTradeSolutionType.TS_TYPE_TRADEUNIT);
            SetNativeModuleMode(id);

            TradeUnitModel cloneModel = new TradeUnitModel(id)
            {
                GroupName = _LocalTradeUnit.GroupName,
                UnitName = _LocalTradeUnit.UnitName,
                Remark = _LocalTradeUnit.Remark,
                UnitVersion = _LocalTradeUnit.UnitVersion,
                TradeLock = _LocalTradeUnit.TradeLock,
                RunLock = _LocalTradeUnit.RunLock,
                Expand = false,
                RefUnitID = _LocalTradeUnit.RefUnitID
            };

            CheckResetTradeUnitName(cloneModel);

            TradeUnitMapping mapping = new TradeUnitMapping(cloneModel);
            // Seq increases with every unit loaded, so it reflects load order.
            mapping.Main.Seq = ++m_nSeq;
            TradeUnits.Add(mapping.Main);
            m_htTradeUnit[id] = mapping;

            //注册实例
            if (bAddInstance)
            {
                cloneModel.RefUnitID = instanceService.RegisterInstance(cloneModel.RefUnitID, cloneModel);
            }
            if (loadTask != null)
            {
                loadTask.EnqueueTradeUnitLoad(new TradeUnitLoadEventArgs(cloneModel, _LocalTradeUnit, this));
            }
            else
            {
                loadUnit(cloneModel, _LocalTradeUnit);
            }
            return cloneModel;
        }

        private void CheckResetTradeUnitName(TradeUnitModel tradeunit)
        {
            //处理名称
            var nameModel = unitNameManager.AddOrReplaceUnitNameItme(WorkSpaceName, tradeunit, tradeunit);
            // The name manager may change the name, for example to avoid a duplicate. The result
            // is copied back onto the unit and sent to the engine so both names match.
            tradeunit.CopyNameFrom(nameModel);
            m_Native.UpdateTradeUnitName(tradeunit.ID, tradeunit.ConvertToNativeName(WorkSpaceName));
        }

        //加载参数
        public void DoLoad(TradeUnitModel unit, TradeUnitModel localUnit)
        {
            // Every exception from loading is swallowed, so the caller gets no signal that a
            // partial load happened.
            try { loadUnit(unit, localUnit); }
            catch { }
        }

        private void loadUnit(TradeUnitModel _TradeUnit, TradeUnitModel _LocalTradeUnit)
        {
            // The unit can be removed while loading is still under way. Removed is rechecked
            // between the native calls so a removed unit stops receiving settings.
            if (_TradeUnit.Removed) return;
            AppendTradeGoodsItems(_TradeUnit, _LocalTradeUnit.Goods.Select(c => c.GoodsSetting).ToList());

            if (_TradeUnit.Removed) return;
            _TradeUnit.ProgramTradeSetting.CopyFrom(_LocalTradeUnit.ProgramTradeSetting);
            SetProgramTradeOptions(new List<TradeUnitModel>() { _TradeUnit }, _TradeUnit.ProgramTradeSetting);

            if (_TradeUnit.Removed) return;
            AppendTradeFormulaItems(_TradeUnit, _LocalTradeUnit.Formulars.Select(c => c.TacticSetting).ToList());

            // 加载止盈止损参数设置
            _TradeUnit.StrategyTradeSetting.CopyData(_LocalTradeUnit.StrategyTradeSetting);

            if (_TradeUnit.Removed) return;
            List<CTradeUnitStrategyTradeSetting> strategysettings = new List<CTradeUnitStrategyTradeSetting> { _TradeUnit.StrategyTradeSetting };
            SetStrategySetting(strategysettings);

            if (_TradeUnit.Removed) return;
            SetAccountSetting(strategysettings);
        }
        #endregion

        #region 算法交易
        public bool CheckResetAlgoEnable(TradeUnitModel _TradeUnit)
        {
            var enableAlgoGoods = _TradeUnit.Goods.Where(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo).ToList();
            // 开启算法交易商品数量大于0 检查绑定的交易账户的权限 ：管理、算法交易权限  否则直接返回
            if (enableAlgoGoods.Count > 0)
            {
                // 无算法交易权限的交易账户名称
                List<string> desclist = new List<string>();
                foreach (var item in _TradeUnit.StrategyTradeSetting.AccountBindingList)
                {
                    if (item.Selected && item.AccountID != null)
                    {                        
                        // 检查投资者账户的权限 ：管理、算法交易权限
                        var privilege = AuthenService.Instance.QryTradeAccountPrivilege(item.AccountID.Code, (int)item.AccountID.BrokeID.ID, NativePrivilegeType.PTA_ALGOTRADE, false);
                        if (!privilege.Enable)
                        {
                            var accname = item.AccountID.Desc;
                            if (!desclist.Exists(c => string.Compare(c, accname) == 0))
                            {
                                desclist.Add(accname);
                            }
                        }
                    }
                }
                if (desclist.Count < 1) return true;
                               
                // 清空所有商品的算法交易开关 并将算法交易相关的作废
                foreach (var g in enableAlgoGoods)
                {
                    g.GoodsSetting.AlgoTradeSetting.EnableAlgo = false;
                }
                if (m_htTradeUnit.ContainsKey(_TradeUnit.ID))
                {
                    m_htTradeUnit[_TradeUnit.ID].SetAllGoodsAlgoDescFalse();
                }
                // 弹出提示
                ClientMessage.ShowMessage("无算法交易权限", ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Warning,
                    string.Format("策略单元{0}绑定的交易账户:{1} 没有算法交易权限，加载的所有商品算法交易关闭!",
                    _TradeUnit.ShowName, string.Join(",", desclist)));
            }
            return false;
        }
        #endregion

        #region 持仓
        public Dictionary<string, InvestorAccountID> ReadLoginedInvestorAccountList()
        {
            return TradeService.Instance.ReadDTLoginedInvestorAccounts();
        }
        #endregion

        #region 商品管理
        //增加交易商品
        public NativeError AppendTradeGoods(TradeUnitModel tradeunit, GoodsKey goodskey)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];

            GoodsSettingModel goodsSetting = getGoodsSettingModelFromDefault(goodskey);

            var dataRange = goodsSetting.DataRangeSetting.DataRange;

            List<int> goodsids = new List<int>(1);
            var err = m_Native.AssignmentCodeSeq(tradeunit.ID, 1, goodsids);
            if (err.no == NativeErrCode.EN_OK && goodsids.Count > 0)
            {
                int goodsid = goodsids[0];
                mapping.AppendTradeGoods(goodsid, goodsSetting);
                goodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;

                err = m_Native.InsertInstrument(tradeunit.ID, dataRange.ConverToNative(goodsSetting.KChartGoodsDataSetting, false, true),
                                                 goodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting(),
                                                 goodsid);
                if (err.no != NativeErrCode.EN_OK) 
                {
                    mapping.RemoveTradeGoods(goodsid);                  
                }             
            }
            return err;
        }

        //增加交易商品 多个
        public NativeError AppendTradeGoodsItems(TradeUnitModel tradeunit, List<GoodsSettingModel> lsGoods, bool isNotUpdate = false)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];

            List<NativeTradeUnitBreedSetting> lsNativeSettings = new List<NativeTradeUnitBreedSetting>();
            List<GoodsSettingModel> lsNewGoodsSettings = new List<GoodsSettingModel>();
            lsGoods.ForEach(goodsSetting =>
            {
                if (goodsSetting.Source != eTradeGoodsSource.Plate)
                {
                    lsNewGoodsSettings.Add(goodsSetting);
                    lsNativeSettings.Add(null);
                }
            });

            Parallel.For(0, lsNewGoodsSettings.Count, index =>
            {
                GoodsSettingModel goodsSetting = new GoodsSettingModel(lsNewGoodsSettings[index]);
                NativeTradeUnitBreedSetting nativeSetting = new NativeTradeUnitBreedSetting();
                nativeSetting.isSettingPeriod = true;
                nativeSetting.isSettingRange = true;
                nativeSetting.isSettingDayOrNight = true;
                nativeSetting.isSettingRollover = true;
                nativeSetting.isDeviation_mapping = true;
                nativeSetting.isEntrustment_deviation = true;
                nativeSetting.isTradeRate = true;
                nativeSetting.isTradeCommission = true;
                nativeSetting.isTradeSlipPoint = true;

                goodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;
                nativeSetting.dataRange = goodsSetting.DataRangeSetting.DataRange.ConverToNative(goodsSetting.KChartGoodsDataSetting, false, true);
                nativeSetting.tradeSetting = goodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();
                nativeSetting.deviationMapping = goodsSetting.MappingSetting.ConvertToNative();
                nativeSetting.entrustmentDeviation = goodsSetting.DelegateSetting.ConvertToNative();

                lsNativeSettings[index] = nativeSetting;
                lsNewGoodsSettings[index] = goodsSetting;
            });

            NativeError err = new NativeError();
            var settingCount = lsNewGoodsSettings.Count;
            if (settingCount > 0)
            {
                List<int> goodsids = new List<int>(settingCount);
                err = m_Native.AssignmentCodeSeq(tradeunit.ID, settingCount, goodsids);
                if (err.no == NativeErrCode.EN_OK && goodsids.Count >= settingCount)
                {
                    int pos = 0;
                    foreach (var setting in lsNewGoodsSettings)
                    {
                        mapping.AppendTradeGoods(goodsids[pos], setting);                    
                        pos++;
                    }
                    err = m_Native.InsertInstrument(tradeunit.ID, lsNativeSettings, goodsids);
                    if (err.no != NativeErrCode.EN_OK)
                    {
                       pos = 0;
                        foreach (var setting in lsNewGoodsSettings)
                        {
                            mapping.RemoveTradeGoods(goodsids[pos]);
                            pos++;
                        }
                    }
                }
            }
            return err;
        }

        //删除交易商品
        public NativeError RemoveTradeGoods(TradeUnitModel tradeunit, int goodeid)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];

            NativeError err = m_Native.DeleteInstrument(tradeunit.ID, goodeid);

            var mainSetting = tradeunit.Goods.FindIndex(c => c.ID == goodeid);
            GoodsKey goodsKey = null;
            if (mainSetting != -1)
                goodsKey = tradeunit.Goods[mainSetting].GoodsSetting.GoodsKey;

            mapping.RemoveTradeGoods(goodeid);          
            mapping.DeleteTradeUnitAlgoTemplateInfo(mapping.DataObject, goodsKey);
            return err;
        }

        //清除交易商品
        public NativeError ClearTradeGoods(TradeUnitModel tradeunit)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            NativeError err = m_Native.DeleteAllInstrument(tradeunit.ID);
            mapping.ClearUserGoods();
            return err;
        }
        #endregion

        #region 调整
        public void AdjustTradeGoods(TradeUnitModel tradeunit)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return;
            m_htTradeUnit[tradeunit.ID].AdjustTradeGoods();
        }

        public NativeError RefreshTradeGoods(TradeUnitModel tradeunit,int goodeid)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError();
            var mapping = m_htTradeUnit[tradeunit.ID];
            var sysService = ServiceLocator.Current.GetInstance<ISysSettingService>();
            return m_Native.RefreshData(tradeunit.ID, goodeid, sysService.SystemSetting.DataRefreshRange.ConvertToNativeRefreshRange());
        }
        #endregion

        //增加公式
        public NativeError AppendTradeFormular(TradeUnitModel tradeunit, CFuncModel funcmodel)
        {
            return AppendTradeFormular(tradeunit, new CTacticSetting(funcmodel, true));
        }

        //覆盖公式
        public NativeError CoverTradeFormular(TradeUnitModel tradeunit, List<CTacticSetting> lsTactics)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID)) return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            NativeError err = m_Native.DeleteAllStrategy(tradeunit.ID);
            if (err.no != NativeErrCode.EN_OK)
            {
                ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_NONE, ENotifyMsgLevel.Error, string.Format("策略单元:{0}, 覆盖公式的删除所有公式出错, 请核查!", tradeunit.ShowName));
            }
            else
            {
                Logger.Info(string.Format("策略单元:{0}, 公式重新加载完成!", tradeunit.ShowName));

            }

            mapping.ClearTradeFormular();
            return AppendTradeFormulaItems(tradeunit, lsTactics);
        }

        //增加公式
        public NativeError AppendTradeFormular(TradeUnitModel tradeunit, CTacticSetting tacticsetting)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            if (mapping.ExistTradeFormular(tacticsetting.Master.Code))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);

            List<NativeStrategyParam> lsParam = new List<NativeStrategyParam>();
            foreach (var param in tacticsetting.Parameters)
            {
                lsParam.Add(param.ConvertToDPR());
            }
           
            var dllPath = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetFormulaDllPath(tacticsetting.Master);

            NativeStrategyInfo strategyinfo = new NativeStrategyInfo();
            strategyinfo.dllPath = dllPath ;
            strategyinfo.name = tacticsetting.Master.Code;
            strategyinfo.author = tacticsetting.Master.Author;
            strategyinfo.@params = lsParam;
            strategyinfo.nMaxBarBack = tacticsetting.Master.MaxBarBack;
            var err = m_Native.InsertStrategy(tradeunit.ID, strategyinfo);
           
            mapping.AppendTradeFormular(tacticsetting);
            
            return err;
        }

        //增加公式
        public NativeError AppendTradeFormulaItems(TradeUnitModel tradeunit, List<CTacticSetting> lsSettings)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            List<CTacticSetting> lsAdded = new List<CTacticSetting>();
            List<NativeStrategyInfo> lsStrategysInfos = new List<NativeStrategyInfo>();
            foreach (var setting in lsSettings)
            {
                if (!mapping.ExistTradeFormular(setting.Master.Code))
                {
                    lsAdded.Add(new CTacticSetting(setting));

                    List<NativeStrategyParam> lsParam = new List<NativeStrategyParam>();
                    foreach (var param in setting.Parameters)
                    {
                        lsParam.Add(param.ConvertToDPR());
                    }
                    var dllPath = ServiceLocator.Current.GetInstance<ITacticManagerService>().GetFormulaDllPath(setting.Master);
                    lsStrategysInfos.Add(new NativeStrategyInfo
                    {
                        name = setting.Master.Code,
                        author = setting.Master.Author,
                        dllPath = dllPath,
                        @params = lsParam,
                        nMaxBarBack = setting.Master.MaxBarBack
                    });
                }
            }
            var err = m_Native.InsertStrategy(tradeunit.ID, lsStrategysInfos);
            foreach (var added in lsAdded)
            {
                mapping.AppendTradeFormular(added);
            }
            return err;
        }

        //修改公式参数
        public NativeError SetFormularParameterSetting(TradeUnitModel tradeunit, CTacticSetting tacticsetting)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];
            List<NativeStrategyParam> lsParam = new List<NativeStrategyParam>();
            foreach (var param in tacticsetting.Parameters)
            {
                lsParam.Add(param.ConvertToDPR());
            }
            var err = m_Native.SetStrategyParam(tradeunit.ID, tacticsetting.Master.Code, lsParam);
            mapping.SetFormularParameterSetting(tacticsetting);
            return err;
        }

        //移除公式
        public NativeError RemoveTradeFormular(TradeUnitModel tradeunit, string tacticcode)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            if (!mapping.ExistTradeFormular(tacticcode))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);

            var err = m_Native.DeleteStrategy(tradeunit.ID, tacticcode);
            mapping.RemoveTradeFormular(tacticcode);
            return err;
        }

        //清空公式
        public NativeError ClearTradeFormular(TradeUnitModel tradeunit)
        {
            if (!m_htTradeUnit.ContainsKey(tradeunit.ID))
                return new NativeError(NativeErrCode.EN_OK, string.Empty);
            var mapping = m_htTradeUnit[tradeunit.ID];

            var err = m_Native.DeleteAllStrategy(tradeunit.ID);
            mapping.ClearTradeFormular();
            return err;
        }

        #region 通讯操作
        public CNativeTradeSolution ReadTradeSolution(TradeUnitModel tradeunit)
        {
            return m_Native.GetTradeSolution(tradeunit.ID);
        }
        #endregion

        #region 读取对象
        public TradeBaseModel ReadGoodsModel(int unitID, int goodsID)
        {
            if (!m_htTradeUnit.ContainsKey(unitID)) return null;
            var mapping = m_htTradeUnit[unitID];
            TradeBaseModel model = null;
            if (goodsID == mapping.Main.GoodsID)
            {
                model = mapping.Main;
            }
            else
            {
                model = mapping.Main.ReadSubGoods(goodsID);
            }
            return model;
        }

        public bool TryGetTradeUnit(int unitID, out TradeUnitModel tradeUnitModel)
        {
            tradeUnitModel = m_htTradeUnit.TryGet(unitID, out TradeUnitMapping mapping) ? mapping.DataObject : null;
            return tradeUnitModel != null;
        }

        public List<NativeMarkSymbolInfo> GetMarkSymbols(TradeUnitModel tradeunit)
        {
            return m_Native.GetMarkSymbols(tradeunit.ID);
        }

        /// <summary>含交易信号（标记符号）的图层</summary>
        public List<int> GetTradeLayers(TradeUnitModel tradeunit)
        {
            return GetMarkSymbols(tradeunit)?.Select(c => c.layerId).Distinct().ToList();
        }
        #endregion

        #region 刷新所有交易单元数据
        public void Refresh(bool withquote)
        {
            RefreshTradeUnitSignalBlink();
            RefreshTradeUnitStatus();
            RefreshTradeUnitBindAccounts();
            RefreshTradeUnitOrderConfirm();

            // Signal, status, account and order-confirm refreshes always run. Goods recreation
            // and data run only when a quote refresh is requested.
            if (!withquote) return;
            RefreshTradeUnitRecreateTradeGoods();
            RefreshTradeUnitData();
        }

        public bool HaveRefreshData()
        {
            return resetRefreshTradeUnitList || m_Spi.HavaNewData();
        }

        private void RefreshTradeUnitSignalBlink()
        {
            int nCount = 0;
            while (nCount < C_MAXCOUNTPERTIMES)
            {
                TradeUnitSignalBlink info;
                if (!m_Spi.StrategyBlinkQueue.TryDequeue(out info)) break;

                if (m_htTradeUnit.ContainsKey(info.TradeUnitID))
                {
                    m_htTradeUnit[info.TradeUnitID].UpdateSignalBlink(info);
                    nCount++;
                }
            }
        }
        #endregion

        #region 提供数据操作
        public string TryGetRefID(int id)
        {
            TradeUnitMapping map;
            if (m_htTradeUnit.TryGet(id, out map) && map != null)
            {
                return map.DataObject.RefUnitID;
            }
            return string.Empty;
        }

        public NativeGroupKey TryGetGroupKey(int id)
        {
            return m_Native?.GetTradeSolution(id)?.GetName();
        }
        #endregion

        private void RefreshTradeUnitStatus()
        {
            ProgramTradeSpi.ProgramTradeStatusInfo programTradeStatusInfo;
            // Only entries applied to a known, non-cancelled unit count toward C_MAXCOUNTPERTIMES.
            for (int i = 0; i < C_MAXCOUNTPERTIMES;)
            {
                if (m_Spi.StatusQueue.TryDequeue(out programTradeStatusInfo))
                {
                    if (!programTradeStatusInfo.Cancel && m_htTradeUnit.ContainsKey(programTradeStatusInfo.ID))
                    {
                        m_htTradeUnit[programTradeStatusInfo.ID].UpdateTradeStatus(programTradeStatusInfo.Info);
                        i++;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        private void RefreshTradeUnitBindAccounts()
        {
            ProgramTradeSpi.ProgramTradeBindAccountInfo programTradeBindAccountInfo;
            for (int i = 0; i < C_MAXCOUNTPERTIMES;)
            {
                if (m_Spi.BindAccountQueue.TryDequeue(out programTradeBindAccountInfo))
                {
                    if (!programTradeBindAccountInfo.Cancel && m_htTradeUnit.ContainsKey(programTradeBindAccountInfo.ID))
                    {
                        m_htTradeUnit[programTradeBindAccountInfo.ID].UpdateBindAccounts(programTradeBindAccountInfo.Infos);
                        i++;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        private void RefreshTradeUnitOrderConfirm()
        {
            TradeUnitOrderInfo tradeUnitOrderInfo;
            for (int i = 0; i < C_MAXCOUNTPERTIMES;)
            {
                if (m_Spi.OrderConfirmQueue.TryDequeue(out tradeUnitOrderInfo))
                {
                    if (m_htTradeUnit.ContainsKey(tradeUnitOrderInfo.ID))
                    {
                        ProgramOrderConfirmViewModel.AppendOrderConfirm(new TradeUnitOrderConfirmModel(tradeUnitOrderInfo));
                        OrderConfirm?.Invoke(this, null);
                        i++;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        private void RefreshTradeUnitRecreateTradeGoods()
        {
            tradeUnitRecreateTradeGoodsInfoDic.Clear();
            lock (m_Spi.TradeUnitLayerSettingDic)
            {
                foreach (var item in m_Spi.TradeUnitLayerSettingDic)
                {
                    tradeUnitRecreateTradeGoodsInfoDic.AddOrUpdate(item.Key, item.Value,
                        (key, value) => { return item.Value; });
                }

                m_Spi.TradeUnitLayerSettingDic.Clear();
            }

            foreach (var item in tradeUnitRecreateTradeGoodsInfoDic)
            {
                if (m_htTradeUnit.ContainsKey(item.Key))
                {
                    var mapping = m_htTradeUnit[item.Key];
                    mapping.DataObject.StrategyTradeSetting.TradeSetting.Update(item.Value.NativeStrategyTradeSetting);
                    mapping.DataObject.ProgramTradeSetting.UnitSetting.Update(item.Value.NativeStrategyTradeSetting);

                    if (item.Value.Update)
                    {
                        mapping.UpdateTradeGoods(item.Value.ReadInfo());
                    }
                    else
                    {
                        mapping.RecreateTradeGoods(item.Value.ReadInfo());
                    }
                    isRecreateTradeGoods = true;

                    if (!KChartGraphUserControlModel.CheckShowPromotion(mapping.DataObject.Goods
                        .Select(c => c.GoodsSetting.GoodsKey).ToList()))
                    {
                        StopTradeUnit(mapping.DataObject);
                    }
                }
            }
        }

        public ProgramUnitData ReadTradeUnitLastData(int tradeUnitID)
        {
            return m_Spi.ReadTradeUnitLastData(tradeUnitID);
        }

        private void RefreshTradeUnitData()
        {
            CheckSortColumn();

            if (!SortColumnRefreshTask.IsComplete)
            {
                SortColumnRefreshTask.Refresh();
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

            RefreshSummaryColumnData();

            if (!resetRefreshTradeUnitList && !m_Spi.HavaNewData())
            {
                return;
            }

            resetRefreshTradeUnitList = false;
            if (m_Spi.HavaNewData())
            {
                relateSortedTimes = 0;
            }

            foreach (ProgramTradeSpi.TradeUnitDataInfo tuDts in m_Spi.ReadTradeUnitDataList(refreshTradeUnitList))
            {
                if (refreshTradeUnitDic.ContainsKey(tuDts.ID) && m_htTradeUnit.ContainsKey(tuDts.ID))
                {
                    Dictionary<int, bool> tuDic = refreshTradeUnitDic[tuDts.ID];
                    m_htTradeUnit[tuDts.ID].UpdateTradeUnitData(tuDts.TradeUnitData, tuDic);
                }
            }
        }

        private void RefreshTradeUnitMappingList()
        {
            if (m_htTradeUnit.IsChange)
            {
                m_htTradeUnit.IsChange = false;
                listTradeUnitMapping = m_htTradeUnit.Values;
            }
            else if (listTradeUnitMapping.Count == 0)
            {
                listTradeUnitMapping = m_htTradeUnit.Values;
            }
        }

        private void CheckSortColumn()
        {
            if (SortColumn == ETradeUnitSortColumn.None || !SortFirst)
            {
                return;
            }

            if (!hHaveSortTask)
            {
                hHaveSortTask = true;
                Task.Run(() =>
                {
                    while (SortFirst)
                    {
                        var dtsList = m_Spi.ReadTradeUnitDataListForSort(refreshTradeUnitList);
                        int total = 0, count = 0;
                        foreach (var dts in dtsList)
                        {
                            var mapping = m_htTradeUnit[dts.ID];
                            total += dts.TradeUnitData.sourceData.Count;
                            count += mapping.UpdateTradeUnitDataOnlyTime(dts.TradeUnitData, 0, dts.TradeUnitData.sourceData.Count);
                        }

                        if (count * 1.0 / total < 0.1)
                        {
                            SortFirst = false;
                        }

                        Thread.Sleep(200);
                    }
                    hHaveSortTask = false;
                });
            }

            SortColumnRefreshTask.Clear();
        }

        private void RefreshSummaryColumnData()
        {
            if (listNeedSummaryTradeUnitData.Count > 0)
            {
                // 只汇总所选交易日的单元
                HashSet<int> tradingDays = TradingSummarySetting.ReadTradingDaySet();
                int i = 0;
                for (; i < MAX_LOOP_ROWCOUNT && i < listNeedSummaryTradeUnitData.Count; i++)
                {
                    var tuDts = listNeedSummaryTradeUnitData[i];
                    var tuData = tuDts.TradeUnitData;
                    // ProgramUnitData is updated in place by the Spi, so the counted values are
                    // kept as a copy and the unit's old copy is taken out before the new one goes in.
                    var newData = new ProgramUnitSummaryData()
                    {
                        TradingDay = tuData.TradingDay,
                        TodayProfitRate = tuData.TodayProfitRate,
                        PositionProfitRate = tuData.PositionProfitRate,
                        TotalProfitRate = tuData.TotalProfitRate,
                        MaxDrawDownRate = tuData.MaxDrawDownRate
                    };
                    foreach (var sourceData in tuData.sourceData)
                    {
                        newData.DBaseAccountTotalLong += Math.Abs(sourceData.longPosValue);
                        newData.DBaseAccountTotalShort += Math.Abs(sourceData.shortPosValue);
                    }

                    if (dicSummaryTradeUnit.TryGetValue(tuDts.ID, out ProgramUnitSummaryData oldData))
                    {
                        AddSummary(oldData, -1);
                        dicSummaryTradeUnit.Remove(tuDts.ID);
                    }
                    if (tradingDays.Contains(newData.TradingDay))
                    {
                        AddSummary(newData, 1);
                        dicSummaryTradeUnit.Add(tuDts.ID, newData);
                    }
                }

                listNeedSummaryTradeUnitData.RemoveRange(0, i);
                summaryData.IsChanged = true;
            }
            else
            {
                // New summary data is pulled only after the queue has been fully drained.
                ReadSummaryColumnData();
            }
        }

        private void AddSummary(ProgramUnitSummaryData data, int sign)
        {
            summaryData.DBaseAccountTotalLong += sign * data.DBaseAccountTotalLong;
            summaryData.DBaseAccountTotalShort += sign * data.DBaseAccountTotalShort;
            summaryData.TodayProfit += sign * data.TodayProfitRate;
            summaryData.PositionProfit += sign * data.PositionProfitRate;
            summaryData.TotalProfit += sign * data.TotalProfitRate;
        }

        private void ReadSummaryColumnData()
        {
            RefreshTradeUnitMappingList();

            if (m_Spi.SummaryTradeUnitDataDic.IsEmpty)
            {
                return;
            }

            foreach (var mapping in listTradeUnitMapping)
            {
                ProgramUnitData tuData;
                if (m_Spi.SummaryTradeUnitDataDic.TryRemove(mapping.DataObject.ID, out tuData))
                {
                    listNeedSummaryTradeUnitData.Add(new ProgramTradeSpi.TradeUnitDataInfo()
                    {
                        ID = mapping.DataObject.ID,
                        TradeUnitData = tuData
                    });
                }
            }
        }

        private void RefreshSortColumnData()
        {
            //按次序遍历列表
            RefreshTradeUnitMappingList();

            foreach (var mapping in listTradeUnitMapping)
            {
                ProgramUnitData data;
                if (m_Spi.NativeTradeUnitDataDic.TryGetValue(mapping.DataObject.ID, out data))
                {
                    SortColumnRefreshTask.listNeedRefreshTradeUnitData.Add(new KeyValuePair<TradeUnitMapping, ProgramUnitData>(mapping, data));
                }
            }
        }

        public NativeError StartAutoTrade(List<TradeUnitModel> tradeunitlist, bool bManual = true)
        {
            List<NativeAutoTradeStatusSetting> settings = new List<NativeAutoTradeStatusSetting>();
            foreach (var tradeunit in tradeunitlist)
            {
                if (tradeunit.Formulars.Exists(c => c.TacticSetting.AvailabTrading))
                {
                    settings.Add(new NativeAutoTradeStatusSetting()
                    {
                        id = tradeunit.ID,
                        status = !tradeunit.TradeLock,//将停止交易的合约进行恢复
                        manual = bManual
                    });
                }
            }

            return m_Native.SetAutoStrategyTradeStatus(settings);
        }

        public NativeError SetLockTrade(TradeUnitModel unit, bool lockTrade)
        {
            return m_Native.SetLockTrade(unit.ID, lockTrade);
        }

        public NativeError SetLockRun(TradeUnitModel unit, bool lockRun)
        {
            return m_Native.SetLockRun(unit.ID, lockRun);
        }

        public NativeError StopAutoTrade(List<TradeUnitModel> tradeunitlist, bool bManual)
        {
            List<NativeAutoTradeStatusSetting> settings = new List<NativeAutoTradeStatusSetting>();
            foreach (var tradeunit in tradeunitlist)
            {
                settings.Add(new NativeAutoTradeStatusSetting()
                {
                    id = tradeunit.ID,
                    status = false,
                    manual = bManual
                });
            }

            return m_Native.SetAutoStrategyTradeStatus(settings);
        }

        public void StopAccountAutoTrade(InvestorAccountID account, bool byNoAlgoPri, bool bManual)
        {
            var key = account.Key;
            var utList = m_htTradeUnit.Values;
            List<TradeUnitModel> processList = new List<TradeUnitModel>();
            List<TradeUnitModel> startList = new List<TradeUnitModel>();
            List<TradeUnitModel> stopList = new List<TradeUnitModel>();
            foreach (var ut in utList)
            {
                if (byNoAlgoPri)
                {
                    if (!ut.DataObject.Goods.Exists(c => c.GoodsSetting.AlgoTradeSetting.EnableAlgo))
                    {
                        continue;
                    }
                }
                var binding = ut.DataObject.StrategyTradeSetting.AccountBindingList.FirstOrDefault(c => c.Selected && c.AccountID != null && string.Compare(key, c.AccountID.Key) == 0);
                if (binding!=null)
                {
                    //将绑定账户里的权限解绑
                    binding.Selected = false;
                    processList.Add(ut.DataObject);
                    if (ut.DataObject.IsStatuAuto)
                    {
                        startList.Add(ut.DataObject);
                    }
                }
            }
            if (processList.Count<1)
            {
                return;
            }
            //更新账户交易策略设置
            SetAccountSetting(processList.Select(c => c.StrategyTradeSetting).ToList());
            //关闭账户下的自动交易
            var settings = new List<NativeAutoTradeStatusSetting>();
            foreach (var unit in startList)
            {
                settings.Add(new NativeAutoTradeStatusSetting()
                {
                    id = unit.ID,
                    status = true,
                    manual = bManual
                });
            }
            foreach (var unit in stopList)
            {
                settings.Add(new NativeAutoTradeStatusSetting()
                {
                    id = unit.ID,
                    status = false,
                    manual = bManual
                });
            }
            m_Native.SetAutoStrategyTradeStatus(settings);
            //提示用户
            ClientMessage.ShowMessage(string.Empty, ENotifyMsgType.G_MSG_PROGRAM_TRADE, ENotifyMsgLevel.Error, string.Format("交易账户: {0} 权限到期，在各策略单元中的头寸已自动解绑!", account.Desc));
        }

        public NativeError StartAlgoOrder(List<TradeUnitModel> tradeunitlist)
        {
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(tradeunitlist));
        }

        public NativeError StopAlgoOrder(List<TradeUnitModel> tradeunitlist)
        {
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(tradeunitlist));
        }

        public NativeError SetAlgoSetting(List<TradeUnitModel> tradeUnitlist)
        {
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(tradeUnitlist));
        }

        public NativeError SetAlgoSetting(List<CTradeUnitSelectedGoods> oplist)
        {
            return m_Native.SetAlgoSetting(ConvertTradeUnitAlgoSetting(oplist));
        }

        public List<CTradeUnitSelectedGoods> GetTradeUnitSelectedAllGoods(List<TradeUnitModel> tradeUnits)
        {
            List<CTradeUnitSelectedGoods> oplist = new List<CTradeUnitSelectedGoods>();
            foreach (var tu in tradeUnits)
            {
                var op = new CTradeUnitSelectedGoods(tu);
                foreach (var goods in tu.Goods)//遍历所有商品
                {
                    op.SelectedGoodsIDListCheckAdd(goods.ID);
                }
                oplist.Add(op);
            }
            return oplist;
        }

        private List<NativeTradeUnitAlgoSetting> ConvertTradeUnitAlgoSetting(List<TradeUnitModel> tradeUnits)
        {
            return this.ConvertTradeUnitAlgoSetting(GetTradeUnitSelectedAllGoods(tradeUnits));
        }

        private List<NativeTradeUnitAlgoSetting> ConvertTradeUnitAlgoSetting(List<CTradeUnitSelectedGoods> oplist)
        {
            List<NativeTradeUnitAlgoSetting> algoSettings = new List<NativeTradeUnitAlgoSetting>();
            foreach (var op in oplist)
            {
                List<NativeAutoTradeAlgoSettingInfo> settingInfos = new List<NativeAutoTradeAlgoSettingInfo>();
                foreach (var goods in op.TradeUnit.Goods)
                {
                    if (op.SelectedGoodsIDList.Contains(goods.ID))
                    {
                        var settingInfo = new NativeAutoTradeAlgoSettingInfo();
                        settingInfo.codeSeq = goods.ID;
                        settingInfo.startFlag = goods.GoodsSetting.AlgoTradeSetting.EnableAlgo;
                        if (!goods.GoodsSetting.AlgoTradeSetting.HaveInited)
                        {
                            //如果此模式中，该合约未启用过算法交易，则设置为算法交易无效
                            settingInfo.algoType = 0;
                            settingInfo.algoParams = null;
                        }
                        else
                        {
                            settingInfo.algoType = 1;
                            settingInfo.algoParams = ObjectToJsonStringHelper.ObjectToString(goods.GoodsSetting.AlgoTradeSetting.Template.ConvertToApi());
                        }
                        settingInfos.Add(settingInfo);
                    }
                }
                var algoSetting = new NativeTradeUnitAlgoSetting();
                algoSetting.tradeUnitId = op.TradeUnit.ID;
                algoSetting.settings = settingInfos;
                algoSettings.Add(algoSetting);
            }
            return algoSettings;
        }

        /// <summary>
        /// 设置交易单元下的合约勾选状态
        /// </summary>
        /// <param name="oplist"></param>
        public void SetTradeGoodsSelected(List<CTradeUnitSelectedGoods> oplist)
        {
            //清空标志
            foreach (var op in oplist)
            {
                foreach (var goods in op.TradeUnit.Goods) //批量把所有的合约选中标志清空
                {
                    goods.Selected = false;
                }
                if (m_htTradeUnit.ContainsKey(op.TradeUnit.ID))
                {
                    var mapping = m_htTradeUnit[op.TradeUnit.ID];
                    foreach (var goods in op.TradeUnit.ReadSelectedGoodsList(op.SelectedGoodsIDList))
                    {
                        goods.Selected = true;
                    }
                }
            }
        }

        public NativeError SetStrategySetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist)
        {
            NativeError nativeError = null;
            var settings = new NativeStrategySetting();
            foreach (var setting in tradeunitstrategytradesettinglist)
            {
                setting.TradeUnit.StrategyTradeSetting = setting;
                settings.tradeUnitIds = new int[] { setting.TradeUnit.ID };
                settings.strategyTradeSetting = setting.TradeSetting.ConvertToNativeStrategyTradeSetting(null);
                nativeError = m_Native.SetTradeSetting(settings);
            }
            return nativeError;
        }

        public NativeError SetStrategySetting(List<TradeUnitModel> lsUnits, EnableBatchSettingModel enableModel, CTacticTradeSetting setting)
        {
            //设置本地对象的参数值
            foreach (TradeUnitModel unit in lsUnits)
            {
                unit.StrategyTradeSetting.TradeSetting.CopyFrom(setting, enableModel);
            }

            //App设置接口参数
            var settings = new NativeStrategySetting();
            settings.tradeUnitIds = lsUnits.Select(c => c.ID).ToArray();
            settings.strategyTradeSetting = setting.ConvertToNativeStrategyTradeSetting(enableModel);

            return m_Native.SetTradeSetting(settings);
        }

        public NativeStrategyTradeSetting GetStrategyTradeSetting(int id)
        {
            NativeStrategyTradeSetting barSetting = null;

            m_Native.GetTradeSetting(id, ref barSetting);

            return barSetting;
        }

        public void SetAccountSetting(List<CTradeUnitStrategyTradeSetting> tradeunitstrategytradesettinglist)
        {
            Dictionary<string, InvestorAccountID> dicLoginedInvestorAccountList = ReadLoginedInvestorAccountList();

            List<NativeStrategyAccountSetting> nativeSettingList = new List<NativeStrategyAccountSetting>();

            foreach (var tradeunitstrategytradesetting in tradeunitstrategytradesettinglist)
            {
                tradeunitstrategytradesetting.TradeUnit.StrategyTradeSetting = tradeunitstrategytradesetting;

                NativeStrategyAccountSetting nativeStrategyAccountSetting = new NativeStrategyAccountSetting();
                nativeSettingList.Add(nativeStrategyAccountSetting);

                nativeStrategyAccountSetting.id = tradeunitstrategytradesetting.TradeUnit.ID;

                NativeAccountSetting nativeAccountSetting = new NativeAccountSetting();
                nativeStrategyAccountSetting.accountSetting = nativeAccountSetting;

                nativeAccountSetting.benchAccRate = new NativeBenchMarkAccRate() { rate = tradeunitstrategytradesetting.BaseAccountSetting.Rate, equity = tradeunitstrategytradesetting.BaseAccountSetting.Equity };

                nativeAccountSetting.tradeAccBindingInfos = new List<NativeTradeAccountBindingInfo>();

                //绑定账户和登录账户匹配
                foreach (var bindaccount in tradeunitstrategytradesetting.AccountBindingList)
                {
                    if (dicLoginedInvestorAccountList.ContainsKey(bindaccount.AccountID.Key))
                    {
                        var invacc = dicLoginedInvestorAccountList[bindaccount.AccountID.Key];

                        bindaccount.AccountID.Index = invacc.Index;
                        bindaccount.AccountID.AccountIndex = invacc.AccountIndex;
                    }
                }

                foreach (var bindaccount in tradeunitstrategytradesetting.AccountBindingList)
                {
                    if (bindaccount.Selected)
                    {
                        NativeTradeAccountBindingInfo tradeaccount = new NativeTradeAccountBindingInfo()
                        {
                            id = bindaccount.AccountID.ConverToNativeInvestorAccountID()
                            ,
                            rate = bindaccount.Rate
                        };

                        nativeAccountSetting.tradeAccBindingInfos.Add(tradeaccount);
                    }
                }
            }

            m_Native.SetAccountSetting(nativeSettingList);
        }

        public NativeError SetAlgoTemplateSetting(List<CTradeUnitSelectedGoods> oplist, CAlgorithmTradeTemplate setting)
        {
            foreach (CTradeUnitSelectedGoods item in oplist)
            {
                if (m_htTradeUnit.ContainsKey(item.TradeUnit.ID))
                {
                    m_htTradeUnit[item.TradeUnit.ID].UpdateAlgoTemplateSetting(item.SelectedGoodsIDList, setting);
                }
            }

            return SetAlgoSetting(oplist);
        }

        // 设置参数
        public NativeError BatchSetting(List<CTradeUnitSelectedGoods> oplist, EnableBatchSettingModel enablesetting
            , GoodsSettingModel goodssetting, CProgramTradeSetting setting)
        {
            NativeTradeUnitBreedSetting nativesetting = new NativeTradeUnitBreedSetting();

            nativesetting.ids = new NativeTradeUnitID[oplist.Count];

            for (int i = 0; i < oplist.Count; i++)
            {
                CTradeUnitSelectedGoods item = oplist[i];

                NativeTradeUnitID id = new NativeTradeUnitID() { id = item.TradeUnit.ID, codeSeqs = item.SelectedGoodsIDList.ToArray() };

                nativesetting.ids[i] = id;
            }

            //每个模式设置自己的
            foreach (CTradeUnitSelectedGoods item in oplist)
            {
                if (m_htTradeUnit.ContainsKey(item.TradeUnit.ID))
                {
                    m_htTradeUnit[item.TradeUnit.ID].UpdateBatchSetting(item.SelectedGoodsIDList, enablesetting, goodssetting, setting);
                }
            }

            // 算法下单设置
            SetAlgoSetting(oplist);

            //全自动设置
            if (enablesetting.EnableIgnore)
            {
                SetIgnoreSingle(oplist.Select((c) => { return c.TradeUnit; }).ToList(), setting.IgnoreSetting);
            }

            //下单确认
            if (enablesetting.EnableConfirm)
            {
                foreach (CTradeUnitSelectedGoods item in oplist)
                {
                    m_Native.setOrderConfirm(item.TradeUnit.ID, setting.ExSetting.OrderUserConfirm);
                }
            }

            //程序初始资金跟全自动资金一样
            if (enablesetting.EnableInitCapital)
            {
                CTacticTradeSetting tacticsetting = new CTacticTradeSetting() { IniMargin = setting.UnitSetting.IniMargin };

                SetStrategySetting(oplist.Select((c) => { return c.TradeUnit; }).ToList(), enablesetting, tacticsetting);
            }

            if (!enablesetting.OnlyTrade)
            {
                //周期数据
                nativesetting.isSettingPeriod = enablesetting.EnableTerm;

                nativesetting.isSettingRange = enablesetting.EnableRange;

                //日夜盘数据,不管是什么模式，都在交易模式中切换还原数据
                nativesetting.isSettingDayOrNight = enablesetting.EnableKChartData;

                //CC数据
                nativesetting.isSettingCCData = enablesetting.EnableCCSetting;

                //K线剪切
                nativesetting.isSettingKCut = enablesetting.EnableKCutSetting;

                //复权
                nativesetting.isSettingRollover = enablesetting.EnableFormerRights;

                //成交设置
                nativesetting.isDeviation_mapping = enablesetting.EnableMapping;

                //委托设置
                nativesetting.isEntrustment_deviation = enablesetting.EnableDelegate;

                //手续费
                nativesetting.isTradeRate = enablesetting.EnablePercent;

                //佣金
                nativesetting.isTradeCommission = enablesetting.EnableService;

                //比例滑点
                nativesetting.isTradeSlipPoint = enablesetting.EnableSlipPoint;
            }

            goodssetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;

            nativesetting.dataRange = goodssetting.DataRangeSetting.DataRange.ConverToNative(goodssetting.KChartGoodsDataSetting, false, true);

            nativesetting.tradeSetting = goodssetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();

            nativesetting.deviationMapping = goodssetting.MappingSetting.ConvertToNative();

            nativesetting.entrustmentDeviation = goodssetting.DelegateSetting.ConvertToNative();

            return m_Native.SetBreedSetting(nativesetting);
        }

        /// <summary>
        /// 恢复选中商品的品种默认交易设置，并下发到引擎
        /// </summary>
        public void RestoreCategorySettings(List<CTradeUnitSelectedGoods> oplist)
        {
            foreach (CTradeUnitSelectedGoods item in oplist)
            {
                if (!m_htTradeUnit.TryGet(item.TradeUnit.ID, out TradeUnitMapping mapping))
                {
                    continue;
                }
                foreach (TradeGoodsModel goods in mapping.RestoreCategorySettings(item.SelectedGoodsIDList))
                {
                    NativeTradeUnitBreedSetting nativesetting = new NativeTradeUnitBreedSetting();
                    nativesetting.ids = new NativeTradeUnitID[] { new NativeTradeUnitID() { id = item.TradeUnit.ID, codeSeqs = new int[] { goods.ID } } };
                    nativesetting.isTradeRate = true;
                    nativesetting.isTradeCommission = true;
                    nativesetting.isTradeSlipPoint = true;
                    goods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;
                    nativesetting.dataRange = goods.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(goods.GoodsSetting.KChartGoodsDataSetting, false, true);
                    nativesetting.tradeSetting = goods.GoodsSetting.TradeSetting.ConvertToNativeInstrumentTradeSetting();
                    nativesetting.deviationMapping = goods.GoodsSetting.MappingSetting.ConvertToNative();
                    nativesetting.entrustmentDeviation = goods.GoodsSetting.DelegateSetting.ConvertToNative();
                    m_Native.SetBreedSetting(nativesetting);
                }
            }
        }

        public void SyncByMainRange(List<CTradeUnitSelectedGoods> oplist)
        {
            foreach (CTradeUnitSelectedGoods item in oplist)
            {
                if (m_htTradeUnit.ContainsKey(item.TradeUnit.ID))
                {
                    var maptable = m_htTradeUnit[item.TradeUnit.ID].SyncByMainRange(item.SelectedGoodsIDList);

                    foreach (var ld in maptable)
                    {
                        m_Native.SetInstrumentRange(item.TradeUnit.ID, ld.Key, ld.Value);
                    }
                }
            }
        }

        public List<LayerDataTreeUnitModel> GetLayerDetailDatas(List<CTradeUnitSelectedGoods> oplist)
        {
            List<LayerDataTreeUnitModel> listLayerdata = new List<LayerDataTreeUnitModel>();

            return listLayerdata;
        }

        public List<CTacticMonitorSummaryItem> GetUnitLayerDetailDatas(TradeTreeUnitModel treeUnit, Dictionary<string, InvestorAccountID> htLoginedInvestorAccount)
        {
            List<CTacticMonitorSummaryItem> result = new List<CTacticMonitorSummaryItem>();

            // 引擎最近一次推送的单元数据：每层的持仓、市值和单元的收益率、交易日
            TradeUnitModel unit = treeUnit.DataObject;
            ProgramUnitData unitData = m_Spi.ReadTradeUnitLastData(unit.ID);
            if (unitData == null)
            {
                return result;
            }

            double dBaseRate = unit.StrategyTradeSetting.BaseAccountSetting.Rate;
            double dEquity = unit.StrategyTradeSetting.BaseAccountSetting.Equity;
            bool bVirtualAccount = !NormalCommon.IsZero(dBaseRate, 0.01);
            // htLoginedInvestorAccount 为空时取全部账户，否则只取登录账户
            List<CTradeUnitAccountBinding> listAccount = unit.StrategyTradeSetting.AccountBindingList.Where(c => c.Selected && c.AccountID != null && !NormalCommon.IsZero(c.Rate, 0.01)
                && (htLoginedInvestorAccount == null || htLoginedInvestorAccount.ContainsKey(c.AccountID.Key))).ToList();

            foreach (NativeTradeUnitSourceData layer in unitData.sourceData)
            {
                TradeGoodsModel goods = unit.Goods.FirstOrDefault(c => c.ID == layer.codeSeq);
                if (goods == null)
                {
                    continue;
                }
                NativeTradeUnitStrategy strategy = new NativeTradeUnitStrategy
                {
                    positionInfos = new NativePositionInfo[] { new NativePositionInfo { codeSeqId = layer.codeSeq, longPos = layer.longPos, shortPos = layer.shortPos, longPosValue = layer.longPosValue, shortPosValue = layer.shortPosValue, dRatios = layer.ratios, dLastEntryPrice = layer.lastEntryPrice, tradeStatusType = layer.tradeStatusType } },
                    tradingDay = unitData.TradingDay,
                    dTodayProfitRate = unitData.TodayProfitRate,
                    dPositionProfitRate = unitData.PositionProfitRate,
                    dTotalProfitRate = unitData.TotalProfitRate,
                    dMaxDrawDownRate = unitData.MaxDrawDownRate,
                };
                GoodsKey goodsKey = goods.GoodsSetting.GoodsKey;

                if (bVirtualAccount)
                {
                    result.Add(new CTacticMonitorSummaryItem(unit.ID, treeUnit.GroupName, goods.CodeType, goodsKey, goods.Abbr, CTacticMonitorSummaryItem.BaseAccountCode, CTacticMonitorSummaryItem.BaseAccountCode, true, strategy, dBaseRate, dBaseRate, dEquity, true, null));
                }
                foreach (CTradeUnitAccountBinding binding in listAccount)
                {
                    result.Add(new CTacticMonitorSummaryItem(unit.ID, treeUnit.GroupName, goods.CodeType, goodsKey, goods.Abbr, binding.AccountID.Key, binding.AccountID.Desc, false, strategy, binding.Rate, dBaseRate, dEquity, bVirtualAccount, null));
                }
            }

            return result;
        }

        public List<TacticSummaryItemModel> GetUnitSummaryItems(TradeTreeUnitModel treeUnit, long lBeginMillTime, long lEndMillTime)
        {
            List<TacticSummaryItemModel> result = new List<TacticSummaryItemModel>();

            TradeUnitModel unit = ((TradeBaseModel)treeUnit).DataObject;

            if (unit.Goods.Count < 1)
            {
                return result;
            }

            List<TradeBaseModel> oplist = new List<TradeBaseModel>() { treeUnit };

            treeUnit.CopyGoods(oplist);

            // 虚拟账户比例
            List<CTradeUnitAccountBinding> listAccount = unit.StrategyTradeSetting.AccountBindingList.Where(c => c.Selected).ToList();
            Dictionary<CTradeUnitAccountBinding, double> accbindingdic = new Dictionary<CTradeUnitAccountBinding, double>();
            double dSmall = 0.01;
            foreach (CTradeUnitAccountBinding item in listAccount)
            {
                double rate = item.Rate;
                if (!NormalCommon.IsZero(rate, dSmall))
                {
                    accbindingdic.Add(item, rate);
                }
            }

            //虚拟账户
            double dBenchMarkRate = unit.StrategyTradeSetting.BaseAccountSetting.Rate;
            bool bVirtualAccount = !NormalCommon.IsZero(dBenchMarkRate, dSmall);
            if (!bVirtualAccount && accbindingdic.Count < 1)
            {
                return result;
            }

            double dEquity = unit.StrategyTradeSetting.BaseAccountSetting.Equity;

            string workspacename = this.WorkSpaceName;
            string tacticname = unit.ShowName;
            string strategyname = string.Join(", ", unit.Formulars.Select(c => { return c.Code; }).ToArray());

            NativeProfitData profitdata = null;

            foreach (TradeBaseModel item in oplist)
            {
                profitdata = null;

                m_Native.getProfitData(unit.ID, item.GoodsID, lBeginMillTime, lEndMillTime, ref profitdata);

                if (profitdata != null && !double.IsNaN(profitdata.dTotalProfit) && !double.IsNaN(profitdata.dMonthProfit) && !double.IsNaN(profitdata.dWeekProfit) && !double.IsNaN(profitdata.dTodayProfit))
                {
                    if (!NormalCommon.IsZero(profitdata.dTotalProfit, dSmall) || !NormalCommon.IsZero(profitdata.dMonthProfit, dSmall) || !NormalCommon.IsZero(profitdata.dWeekProfit, dSmall) || !NormalCommon.IsZero(profitdata.dTodayProfit, dSmall))
                    {
                        if (bVirtualAccount)
                        {
                            result.Add(new TacticSummaryItemModel(workspacename, tacticname, item.GoodsCode, strategyname, "虚拟账户", profitdata, dBenchMarkRate, dEquity));
                        }

                        foreach (var accbinding in accbindingdic)
                        {
                            result.Add(new TacticSummaryItemModel(workspacename, tacticname, item.GoodsCode, strategyname, accbinding.Key.AccountID.Desc, profitdata, accbinding.Value, dEquity));
                        }
                    }
                }
            }

            return result;
        }

        public NativeError SwitchGoods(List<CTradeUnitSelectedGoods> oplist, GoodsKey goodskey)
        {
            #region 单例处理
            List<KeyValuePair<TradeUnitMapping, List<TradeGoodsModel>>> helperlist = new List<KeyValuePair<TradeUnitMapping, List<TradeGoodsModel>>>();

            foreach (var unitgoods in oplist)
            {
                //判断是否包含对应的交易模式
                if (m_htTradeUnit.ContainsKey(unitgoods.TradeUnit.ID))
                {
                    //得到交易合约列表，排除跟替换合约相同的，排除组合合约的
                    List<TradeGoodsModel> tradegoodslist = new List<TradeGoodsModel>();

                    //获取模式对应的合约
                    TradeUnitMapping unititem = m_htTradeUnit[unitgoods.TradeUnit.ID];

                    //获取选中的合约
                    foreach (var item in unitgoods.TradeUnit.ReadSelectedGoodsList(unitgoods.SelectedGoodsIDList))
                    {
                        //过滤掉跟替换合约相同的，排除组合合约的
                        if (item.Source != eTradeGoodsSource.Plate && !item.GoodsSetting.GoodsKey.Equals(goodskey))
                        {
                            tradegoodslist.Add(item);
                        }
                    }

                    //不为空就加进去，方便后面安全添加底层
                    if (tradegoodslist.Count > 0)
                    {
                        helperlist.Add(new KeyValuePair<TradeUnitMapping, List<TradeGoodsModel>>(unititem, tradegoodslist));
                    }
                }
            }

            //不为空就可以进入处理，否则什么事情都不做。
            if (helperlist.Count < 1)
            {
                return new NativeError() { no = NativeErrCode.EN_OK };
            }
            #endregion

            //得到替换合约的品种信息
            NativeCategoryID categoryid = new NativeCategoryID();
            GoodsPropertyService.Instance.GetAllCategoryIdByCodeId(goodskey, ref categoryid, false);

            //得到品种设置。
            CategoryTradeSetting categorysetting = BriviVik.Common.SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting.CategorySysSetting.GetCategoryTradeSetting(categoryid);

            //设置成交设置
            NativeInstrumentTradeSetting tradeSettting = categorysetting.DefaultTradeSetting.ConvertToNativeInstrumentTradeSetting();

            //设置委托成交
            NativeEntrustmentDeviation entrustdeviation = categorysetting.DefaultDelegateSetting.ConvertToNative();

            //新的合约ID
            NativeCodeID newcodeid = goodskey.ConvertToCodeID();

            foreach (var unitGoods in helperlist)
            {
                foreach (var tradeGoods in unitGoods.Value)
                {
                    tradeGoods.GoodsSetting.KChartGoodsDataSetting.TradeQuoteType = eTradeQuoteType.ByGoodsSetting;
                    NativeDataRange datarange = tradeGoods.GoodsSetting.DataRangeSetting.DataRange.ConverToNative(tradeGoods.GoodsSetting.KChartGoodsDataSetting, false, true);
                    datarange.CodeID = newcodeid;

                    NativeError result = m_Native.SwitchInstrument(unitGoods.Key.DataObject.ID, tradeGoods.ID, datarange, tradeSettting, entrustdeviation);

                    if (result.no != NativeErrCode.EN_OK)
                    {
                        ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning,
                            $"策略单元{unitGoods.Key.DataObject.ShowName}中合约[{tradeGoods.GoodsSetting.GoodsKey.Goods}]切换到[{goodskey.Goods}]失败，原因:{result.note}");
                    }
                    else
                    {
                        //成功之后修改界面的数据。
                        unitGoods.Key.UpdateGoodsModeCode(tradeGoods, goodskey, categorysetting);
                    }
                }
            }

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        #region 层相关
        public NativeError SetIgnoreSingle(List<TradeUnitModel> tradeunitlist, CProgramTradeIgnoreSetting setting)
        {
            NativeTradeUnitIgnoreAutoTrade igntoreautotrade = new NativeTradeUnitIgnoreAutoTrade()
            {
                ignore = setting.ConvertToNative()
                ,
                tradeUnitIds = new int[tradeunitlist.Count]
            };

            for (int i = 0; i < tradeunitlist.Count; i++)
            {
                igntoreautotrade.tradeUnitIds[i] = tradeunitlist[i].ID;
            }

            return m_Native.SetIgnoreSingle(igntoreautotrade);
        }

        public NativeError SetAllIgnoreSingle(CProgramTradeIgnoreSetting setting)
        {
            List<int> idlist = m_htTradeUnit.Keys;
            List<TradeUnitMapping> templist = m_htTradeUnit.Values;

            NativeTradeUnitIgnoreAutoTrade igntoreautotrade = new NativeTradeUnitIgnoreAutoTrade()
            {
                ignore = setting.ConvertToNative()
                ,
                tradeUnitIds = new int[idlist.Count]
            };

            for (int i = 0; i < idlist.Count; i++)
            {
                igntoreautotrade.tradeUnitIds[i] = idlist[i];
            }

            foreach (var item in templist)
            {
                item.DataObject.ProgramTradeSetting.IgnoreSetting.CopyFrom(setting);
            }

            return m_Native.SetIgnoreSingle(igntoreautotrade);
        }

        public NativeError SetAllSendMsgToApp(bool bSend)
        {
            foreach (var tt in m_htTradeUnit.Values)
            {
                tt.DataObject.ProgramTradeSetting.ExSetting.SendMsgToApp = bSend;
            }

            return new NativeError() { no = NativeErrCode.EN_OK };
        }

        public NativeError SetProgramTradeOptions(List<TradeUnitModel> tradeunitlist, CProgramTradeSetting setting)
        {
            NativeError result = SetIgnoreSingle(tradeunitlist, setting.IgnoreSetting);

            foreach (var item in tradeunitlist)
            {
                m_Native.setOrderConfirm(item.ID, setting.ExSetting.OrderUserConfirm);
            }

            return result;
        }

        public NativeError SetShowDialogData(int id, NativeShowDialogResult data)
        {
            return m_Native?.SetShowDialogData(id, data);
        }
        #endregion

        // 设置刷新list
        public void SetRefreshTradeUnitList(Dictionary<int, List<int>> tradeUnitDic)
        {
            lock (refreshTradeUnitDic)
            {
                refreshTradeUnitDic.Clear();
                refreshTradeUnitList.Clear();
                this.resetRefreshTradeUnitList = true;
                foreach (KeyValuePair<int, List<int>> item in tradeUnitDic)
                {
                    // 检查Unit中品种的重复的加载
                    Dictionary<int, bool> addReadyDic = new Dictionary<int, bool>();
                    foreach (var id in item.Value)
                    {
                        if (!addReadyDic.ContainsKey(id))
                        {
                            addReadyDic.Add(id, true);
                        }
                    }
                    refreshTradeUnitDic.Add(item.Key, addReadyDic);
                    refreshTradeUnitList.Add(item.Key);
                }
            }
        }

        #region 交易日汇总
        /// <summary>
        /// 交易日统计选项改变后，汇总值清零并按新选项重新汇总所有单元的最新数据
        /// </summary>
        public void SetTradingDayOption(EDaySummaryType summaryType, int pointedValue)
        {
            TradingSummarySetting.SummaryType = summaryType;
            TradingSummarySetting.PointedValue = pointedValue;
            foreach (var data in dicSummaryTradeUnit.Values)
            {
                AddSummary(data, -1);
            }
            dicSummaryTradeUnit.Clear();
            listNeedSummaryTradeUnitData.Clear();
            summaryData.IsChanged = true;
            m_Spi.RestoreSummaryTradeUnit();
        }

        public TradingDayOption GetTradingDayOption()
        {
            return TradingSummarySetting.Option;
        }

        public HashSet<int> ReadTradingDaySet()
        {
            return TradingSummarySetting.ReadTradingDaySet();
        }
        #endregion

        #region 提供给C++使用的数据
        public void SetVisibleTradeUnitIDSet(HashSet<int> tradeUnitIDSet)
        {
            visibleTradeUnitIDSet = tradeUnitIDSet;
        }
        #endregion

        #region 资金
        public void getUnitCapitals(int[] ids, ref NativeUnitCapital[] nativeUnitCapitals)
        {
            m_Native.getUnitCapitals(ids, ref nativeUnitCapitals);
        }

        public void getUnitCapitals(int[] ids, ref NativeUnitHisCapital[] nativeUnitCapitals)
        {
            m_Native.getUnitCapitals(ids, ref nativeUnitCapitals);
        }
        #endregion

        private void RspStatusDelegate(TradingAccountID accountID, NativeAccountStatusInfo status)
        {
            if (accountID == null)
            {
                return;
            }

            if (TradeService.Instance.IsLoginOrLogoutStatus(status.acc_status))
            {
                foreach (var mapping in m_htTradeUnit.Values)
                {
                    mapping.Main.RefreshAutoTradeStatusWithAccounts(null);
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    var spi = AppContext.Instance.SpiDelegateObject;
                    spi.OnRspStatus -= RspStatusDelegate;

                    Logger.Info("ProgramTradeService.Dispose Start....");

                    m_Native.Dispose();

                    m_Spi.Close();

                    Logger.Info("ProgramTradeService.Dispose End");
                }

                disposedValue = true;
            }
        }

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region 交易单元名字相关处理
        public string NewTradeUnitName()
        {
            return TradeUnitModel.NewUnitName(GetAllTradeUnitFileNames(), ref m_Seq);
        }

        public string NewTradeUnitName(string unitname)
        {
            return TradeUnitModel.NewUnitName(GetAllTradeUnitFileNames(), unitname);
        }

        public string NewTradeUnitNameWithGroup(string strGroup)
        {
            return TradeUnitModel.NewUnitNameWithGroup(GetAllTradeUnitFileNames(), strGroup, ref m_Seq);
        }

        public string NewTradeUnitNameWithGroup(string strGroup, string unitname)
        {
            return TradeUnitModel.NewUnitNameWithGroup(GetAllTradeUnitFileNames(), strGroup, unitname, false);
        }

        public bool CheckSameFileName(string name)
        {
            return m_htTradeUnit.ContainFileName(name);
        }

        public List<string> GetAllTradeUnitFileNames()
        {
            return m_htTradeUnit.Values.Select((c) =>
            {
                return ((TradeBaseModel)c.Main).DataObject.FileName;
            }).ToList();
        }

        public bool IsRecreateTradeGoods()
        {
            if (isRecreateTradeGoods)
            {
                isRecreateTradeGoods = false;

                return true;
            }

            return false;
        }
        #endregion
    }
}
