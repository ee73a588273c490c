using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using BriviVik.Common;
using BriviVik.Modules.Services;
using BriviVik.Modules.TradeUnit.Views;
using CyvaNix.Common;
using CyvaNix.Log;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Tactic;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.TradeUnit.Services
{
    [Export(typeof(IPatternTradeService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PatternTradeService : IPatternTradeService, IDisposable
    {
        #region Private member variable
        private PatternTradeSpi m_Spi = null;
        private CNativeTradeUnitSet m_Native = new CNativeTradeUnitSet();
        private PatternUnitKeyManager m_htTradeUnit = new PatternUnitKeyManager();
        private string m_DirPath = string.Empty;
        private string m_PatternItemsPath = string.Empty;
        private IInstanceService instanceService = null;
        private IUnitNameManager unitNameManager = null;
        private int m_nSeq = 0;
        private int m_Seq = 1;
        private PatternUnitSummaryModel summaryData = new PatternUnitSummaryModel() { SelectedCount = 1 };
        private const int C_MAXCOUNTPERTIMES = 100;
        /// <summary>报告模式单元保留的最多个数，超出的旧单元由 CheckRemoveOldReportUnits 删除</summary>
        private const int MaxReportUnitCount = 20;
        private int currentCount = 0;
        private int relateSortedTimes = 0;
        private bool hHaveSortTask = false;
        private bool resetRefreshTradeUnitList = false;
        private string workSpaceName = "模式运行";

        private ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo> tradeUnitRecreateTradeGoodsInfoDic = new ConcurrentDictionary<int, TradeUnitRecreateTradeGoodsInfo>();

        private List<PatternUnitMapping> listPatternUnitMapping = new List<PatternUnitMapping>();
        private PatternSortColumnRefreshTask PatternSortColumnRefreshTask = new PatternSortColumnRefreshTask();
        /// <summary>需要汇总的tradeUnit</summary>
        private List<PatternTradeSpi.TradeUnitDataInfo> listNeedSummaryTradeUnitData = new List<PatternTradeSpi.TradeUnitDataInfo>();
        /// <summary>已经汇总过的tradeUnitData</summary>
        private Dictionary<int, NativeTradeUnitData> dicSummaryTradeUnit = new Dictionary<int, NativeTradeUnitData>();

        private Dictionary<int, Dictionary<int, bool>> refreshTradeUnitDic = new Dictionary<int, Dictionary<int, bool>>();
        private List<int> refreshTradeUnitList = new List<int>();

        private bool disposedValue = false;
        private bool isRecreateTradeGoods = false;
        #endregion

        [ImportingConstructor]
        public PatternTradeService()
        {
            this.m_Spi = new PatternTradeSpi(this);
            this.m_Native.RegisterSpi(this.m_Spi);
            this.TradeUnits = new ObservableCollection<PatternTreeUnitModel>();
            ZenleTec.Modules.Services.AppContext.Instance.SpiDelegateObject.OnRspStatus += this.RspStatusDelegate;
            ProgramOrderConfirmViewModel = new AutoTradeOrderConfirmViewModel();
            this.instanceService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IInstanceService>();
            this.unitNameManager = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IUnitNameManager>();
        }

        #region 单元文件
        public void Init()
        {
            if (!string.IsNullOrEmpty(m_DirPath))
            {
                return;
            }
            m_DirPath = Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "patternunits");
            FileCommon.EnsurePath(m_DirPath);
            m_PatternItemsPath = Path.Combine(m_DirPath, "config.ptus");
            List<UnitNameBaseModel> lsNames = null;
            try
            {
                lsNames = Serializer.XmlDeserializerFromFile<List<UnitNameBaseModel>>(m_PatternItemsPath);
            }
            catch (Exception ex)
            {
                Logger.Error("PatternTradeService.Init", ex);
            }
            if (lsNames == null)
            {
                return;
            }
            foreach (UnitNameBaseModel name in lsNames)
            {
                PatternUnitModel localUnit = GetItem(name);
                if (null == localUnit)
                {
                    continue;
                }
                //程序重新启动以后，运行中的状态变为待运行状态
                if (localUnit.RunStatu == EPatternRunStatu.Running)
                {
                    localUnit.RunStatu = EPatternRunStatu.NotComplete;
                }
                localUnit.StrategyTradeSetting.PatternUnit = localUnit;
                LoadTradeUnit(localUnit, null, true);
            }
        }

        PatternUnitModel GetItem(UnitNameBaseModel item)
        {
            string filePath = GetItemPath(item);
            return File.Exists(filePath) ? XmlSerialize.Deserialize<PatternUnitModel>(filePath, "PatternUnit", true) : null;
        }

        public void RemoveItem(UnitNameBaseModel item)
        {
            string filepath = GetItemPath(item);
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
        }

        string GetItemPath(UnitNameBaseModel model)
        {
            return Path.Combine(this.m_DirPath, model.FileName + ".ptu");
        }

        /// <summary>保存模式单元到磁盘</summary>
        public void SaveItem(PatternUnitModel item)
        {
            try
            {
                lock (item)
                {
                    XmlSerialize.Serializer<PatternUnitModel>(item, GetItemPath(item), true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("PatternTradeService.SaveItem", ex);
            }
        }

        /// <summary>将所有模式单元名称保存至磁盘</summary>
        public void SaveAllUnitConfigs()
        {
            List<UnitNameBaseModel> lsUnitNames = this.m_htTradeUnit.Values.Select(c => new UnitNameBaseModel(c.DataObject)).ToList();
            lsUnitNames.Sort((a, b) => a.UnitName.CompareTo(b.UnitName));
            lock (this.m_PatternItemsPath)
            {
                try
                {
                    Serializer.XmlSerializerToFile(lsUnitNames, this.m_PatternItemsPath, Encoding.Unicode);
                }
                catch (Exception ex)
                {
                    Logger.Error("PatternTradeService.SaveAllUnitConfigs", ex);
                }
            }
        }
        #endregion

        #region 属性
        /// <summary>手动下单确认界面的数据模型</summary>
        public AutoTradeOrderConfirmViewModel ProgramOrderConfirmViewModel { get; private set; }

        public event EventHandler<EventArgs> OrderConfirm;

        public event EventHandler<EventArgs> IsChangedEvent;

        public ObservableCollection<PatternTreeUnitModel> TradeUnits { get; set; }

        public PatternUnitSummaryModel SummaryData
        {
            get { return summaryData; }
            set { summaryData = value; }
        }

        public ETradeUnitSortColumn SortColumn { get; set; } = ETradeUnitSortColumn.None;

        public bool SortFirst { get; set; } = false;

        public string WorkSpaceName => this.workSpaceName;
        #endregion

        /// <summary>
        /// 绑定了未完成（运行中）模式单元的账户
        /// </summary>
        public List<string> IsExistUnfinishModelUnit()
        {
            return this.m_htTradeUnit.Values.Select(c => c.DataObject)
                .Where(c => c.RunStatu == EPatternRunStatu.Running)
                .SelectMany(c => c.StrategyTradeSetting.AccountBindingList.Select(d => d.AccountID.Code))
                .Distinct().ToList();
        }

        public void OnClose()
        {
            SaveAllUnitConfigs();
            foreach (PatternUnitMapping mapping in this.m_htTradeUnit.Values)
            {
                SaveItem(mapping.DataObject);
                mapping.DataObject.Removed = true;
                instanceService.UnRegisterInstance(mapping.DataObject.RefUnitID);
                this.unitNameManager.RemoveUnitNameItem(mapping.DataObject);
            }
            this.m_Native.DeleteAllTradeUnit();
        }

        public string GetCreateSource(int id, string strategy)
        {
            return this.m_Native.GetCreateSource(id, strategy);
        }

        #region 单元
        public PatternUnitModel CreateTradeUnit(string group, string name)
        {
            return CreateTradeUnit(group, name, null);
        }

        public PatternUnitModel CreateTradeUnitWithCopy(string group, string name, int copyTradeUnitID)
        {
            return CreateTradeUnit(group, name, this.m_htTradeUnit[copyTradeUnitID].DataObject);
        }

        /// <summary>
        /// 新建模式单元；copyFrom 不为空时复制其程序化设置、商品、公式及账户绑定，否则取系统设置
        /// </summary>
        private PatternUnitModel CreateTradeUnit(string group, string name, PatternUnitModel copyFrom)
        {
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
            this.CheckResetTradeUnitName(dataObject);
            PatternUnitMapping mapping = new PatternUnitMapping(dataObject);
            mapping.Main.Seq = ++this.m_nSeq;
            this.TradeUnits.Add(mapping.Main);
            this.m_htTradeUnit[id] = mapping;

            var sysSetting = SysGlobals.GlSysSettings.SysTradeSettings.ProgramTradeSysSetting;
            dataObject.ProgramTradeSetting.CopyFrom(copyFrom == null ? sysSetting.GetProgramTradeSetting() : copyFrom.ProgramTradeSetting);
            this.SetProgramTradeOptions(new List<PatternUnitModel> { dataObject }, dataObject.ProgramTradeSetting);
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
            SetNativeModuleMode(id, TacticService.Instance.GetTradeRuleProerty(dataObject.PatternCode, true, dataObject.PatternAuthor));
            return dataObject;
        }

        /// <summary>模块模式取自模式的交易规则扩展属性</summary>
        private void SetNativeModuleMode(int id, CNativeTradeRuleProperty ruleProperty)
        {
            this.m_Native.SetModuleMode(id, CPatternItem.GetSuperModuleMode(ruleProperty == null ? null : ruleProperty.ExtProperty));
        }

        public int GetExecuteMaxBarsBack(int tradeunitid)
        {
            return m_Native.getExecuteMaxBarsBack(tradeunitid);
        }

        public int GetSetedMaxBarsBack(int tradeunitid)
        {
            return m_Native.getSetedMaxBarsBack(tradeunitid);
        }

        public void RemoveTradeUnit(PatternUnitModel tradeunit)
        {
            tradeunit.Removed = true;
            this.instanceService.UnRegisterInstance(tradeunit.RefUnitID);
            this.unitNameManager.RemoveUnitNameItem(tradeunit);
            if (!this.m_htTradeUnit.TryGet(tradeunit.ID, out PatternUnitMapping mapping))
            {
                return;
            }
            this.TradeUnits.Remove(mapping.Main);
            this.m_htTradeUnit.Remove(tradeunit.ID);
            this.m_Native.DeleteTradeUnit(tradeunit.ID);
            this.m_Spi.RemoveTradeUnit(tradeunit.ID);
            // 已汇总的单元从汇总值中减去
            if (this.dicSummaryTradeUnit.TryGetValue(tradeunit.ID, out NativeTradeUnitData lastData))
            {
                this.dicSummaryTradeUnit.Remove(tradeunit.ID);
                this.summaryData.TodayProfit -= lastData.todayProfitRate;
                this.summaryData.PositionProfit -= lastData.positionProfitRate;
                this.summaryData.TotalProfit -= lastData.totalProfitRate;
                foreach (NativeTradeUnitSourceData sourceData in lastData.sourceData)
                {
                    this.summaryData.DBaseAccountTotalLong -= Math.Abs(sourceData.longPosValue);
                    this.summaryData.DBaseAccountTotalShort -= Math.Abs(sourceData.shortPosValue);
                }
                this.summaryData.IsChanged = true;
            }
        }

        public string StartTradeUnit(PatternUnitModel unit, bool bManual)
        {
            if (!unit.RunStatuCanStart)
            {
                return string.Empty;
            }
            Logger.Info($"PatternTradeService.StartTradeUnit({unit.ID}) {unit.ShowName}");
            m_Native.SetShowDialogEnable(unit.ID, bManual);
            return ErrorMsg.GetFormatErrorMsg(m_Native.StartTradeUnit(unit.ID));
        }

        public string StopTradeUnit(PatternUnitModel tradeunit, bool bWithComplete = false)
        {
            if (tradeunit.RunStatu != EPatternRunStatu.Running)
            {
                return string.Empty;
            }
            tradeunit.RunStatu = bWithComplete ? EPatternRunStatu.Complete : EPatternRunStatu.NotComplete;
            string strResult = ErrorMsg.GetFormatErrorMsg(m_Native.StopTradeUnit(tradeunit.ID));
            this.SaveItem(tradeunit);
            return strResult;
        }

        public bool GetAutoTradeStart(PatternUnitModel tradeunit)
        {
            return m_Native.GetAutoStrategyTradeStatus(tradeunit.ID);
        }

        public void ResetSeq()
        {
            this.m_nSeq = 0;
            foreach (PatternTreeUnitModel treeUnit in TradeUnits)
            {
                if (treeUnit.ID != 0)
                {
                    treeUnit.Seq = ++this.m_nSeq;
                }
            }
            Task.Run(() => this.SaveAllUnitConfigs());
        }

        public void UpdateTradeUnitName(PatternUnitModel tradeunit, string group, string name)
        {
            if (!this.m_htTradeUnit.TryGet(tradeunit.ID, out PatternUnitMapping mapping))
            {
                return;
            }
            tradeunit.GroupName = group;
            tradeunit.UnitName = name;
            CheckResetTradeUnitName(tradeunit);
            mapping.Main.GroupName = tradeunit.GroupName;
            mapping.Main.UnitName = tradeunit.UnitName;
            this.m_Native.SetEventTarget(tradeunit.ID, tradeunit.UnitName);
            SaveItem(tradeunit);
        }

        public void UpdateTradeUnitRemark(PatternUnitModel tradeunit, string remark)
        {
            if (!this.m_htTradeUnit.TryGet(tradeunit.ID, out PatternUnitMapping mapping))
            {
                return;
            }
            tradeunit.Remark = remark;
            mapping.Main.Remark = remark;
            SaveItem(tradeunit);
        }

        /// <summary>保存单元副本至文件</summary>
        public bool SaveTradeUnit(PatternUnitModel tradeunit, string filename)
        {
            XmlSerialize.Serializer<PatternUnitModel>(new PatternUnitModel(tradeunit, true), filename, true);
            return true;
        }

        /// <summary>数据周期配置重设：只保留第一个商品，并按新周期重新加入</summary>
        public void ResetUnitDataRange(PatternUnitModel unit, DataRangeSetting setting)
        {
            TradeGoodsModel goods = unit.Goods.FirstOrDefault();
            if (null == goods)
            {
                return;
            }
            setting.DataRange.GoodsKey = goods.GoodsSetting.GoodsKey;
            goods.GoodsSetting.DataRangeSetting = setting;
            ResetDataRange(goods.GoodsSetting.DataRangeSetting, NormalCommon.DateTimeToUnixMillTime(unit.CreateTime));
            ClearTradeGoods(unit);
            AppendTradeGoodsItems(unit, new List<GoodsSettingModel> { goods.GoodsSetting });
        }

        /// <summary>系统中的价格参数取当前行情</summary>
        public void ResetPriceParamValue(long nCodeID, List<CTacticSetting> lsTactics)
        {
            NativeTickDeepLevel tick = nCodeID.GetTickDeepLevelEntity()?.GetTick();
            if (null == tick)
            {
                return;
            }
            NativeBidAsk bidAsk = tick.bidAsks?.FirstOrDefault();
            foreach (CTacticsParameter param in lsTactics.SelectMany(c => c.Parameters))
            {
                foreach (EPatternPriceParam e in Enum.GetValues(typeof(EPatternPriceParam)))
                {
                    if (!CPatternItem.IsDefaultPriceParam(param.DataType, param.Name, e))
                    {
                        continue;
                    }
                    switch (e)
                    {
                        case EPatternPriceParam.pAskPrice:
                            if (null != bidAsk) param.Value = bidAsk.ask.ToString();
                            break;
                        case EPatternPriceParam.pBidPrice:
                            if (null != bidAsk) param.Value = bidAsk.bid.ToString();
                            break;
                        case EPatternPriceParam.pHighPrice:
                            param.Value = tick.high.ToString();
                            break;
                        case EPatternPriceParam.pLastPrice:
                            param.Value = tick.last.ToString();
                            break;
                        case EPatternPriceParam.pLowPrice:
                            param.Value = tick.low.ToString();
                            break;
                        case EPatternPriceParam.pOpenPrice:
                            param.Value = tick.open.ToString();
                            break;
                        case EPatternPriceParam.pPreClosePrice:
                            param.Value = tick.preClosePrice.ToString();
                            break;
                    }
                    break;
                }
            }
        }

        /// <summary>时间参数调整为创建时间</summary>
        public void CheckResetCreateTimeParams(List<CTacticSetting> lsTacticSettings, DateTime time)
        {
            List<CTacticsParameter> lsTimeParams = lsTacticSettings.SelectMany(c => c.Parameters.Where(d => CPatternItem.IsDefaultCreateDateTimeParam(d.DataType, d.Name))).ToList();
            if (lsTimeParams.Count == 0)
            {
                return;
            }
            string strValue = COptimizeParameter.GetNumricString(NormalCommon.DateTimeToDouble(time), NativeTBLDataType.DataType_TimeStamp);
            lsTimeParams.ForEach(x => x.Value = strValue);
        }

        /// <summary>根据数据周期设置场景K线的回测时间：指定时长的周期改为从创建时间前推该时长开始、不设结束日期</summary>
        public static void ResetDataRange(DataRangeSetting setting, long millTimeBegin)
        {
            if (setting.RangeType != NativeDataRangeType.SPECIALCYCLE)
            {
                return;
            }
            DateTime begin = NormalCommon.UnixMillTimeToDateTime(millTimeBegin);
            long value = setting.DataRange.RangeValue;
            switch ((ERangeUnit)setting.DataRange.RangeUnit)
            {
                case ERangeUnit.Week:
                    begin = begin.AddDays(-7 * value);
                    break;
                case ERangeUnit.Month:
                    begin = begin.AddMonths((int)-value);
                    break;
                case ERangeUnit.Year:
                    begin = begin.AddYears((int)-value);
                    break;
                default:
                    begin = begin.AddDays(-value);
                    break;
            }
            setting.RangeType = NativeDataRangeType.BEGINEND;
            setting.SampleStartDate = begin;
            setting.EnableSampleEndDate = false;
            setting.SampleSettingToDataRange(false);
        }

        /// <summary>移仓模式：把下单的账户、合约、数量（及方向、市值、价格）写入公式的默认移仓数组参数</summary>
        public bool CheckResetMovePositionParams(PatternUnitModel unit, List<PlaceOrder> orders)
        {
            List<CTacticsParameter> lsParams = CPatternItem.GetDefaultMovePositionParams(unit.Formulars.Select(c => c.TacticSetting).ToList());
            if (lsParams.Count < 3)
            {
                return false;
            }
            List<TradeAdjustPositionParam> lsAdjusts = orders.Select(c => new TradeAdjustPositionParam(c.tradeAcc, c.detail.codeId, c.detail.price)
            {
                Volume = c.detail.direct.IsBuy() ? c.quantity : -c.quantity,
                NetMarketValue = c.quantity * c.detail.price
            }).ToList();
            foreach (CTacticsParameter param in lsParams)
            {
                if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.AccountID, param.Name))
                    param.Value = ToArrayValue(lsAdjusts.Select(c => c.AccountID.tradeId));
                else if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.Symbol, param.Name))
                    param.Value = ToArrayValue(lsAdjusts.Select(c => c.CodeID.code));
                else if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.TradeVolume, param.Name))
                    param.Value = ToArrayValue(lsAdjusts.Select(c => c.Quantity));
                else if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.TradeSide, param.Name))
                    param.Value = ToArrayValue(lsAdjusts.Select(c => c.Side));
                else if (CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.NetMarketValue, param.Name))
                    param.Value = lsAdjusts.Sum(c => c.NetMarketValue).ToString();
                else
                    param.Value = lsAdjusts.Select(c => c.Price).FirstOrDefault().ToString();
            }
            return true;
        }

        /// <summary>多账户模式：公式含账户数组参数时，一个单元绑定所有账户，账户及各自数量写入数组参数</summary>
        public bool CheckResetMulAccountParams(PatternUnitModel unit, List<PlaceOrder> orders, Dictionary<CTradeUnitAccountBinding, long> dicAccounts)
        {
            List<CTacticsParameter> lsParams = unit.Formulars.SelectMany(c => c.TacticSetting.Parameters).ToList();
            CTacticsParameter accountParam = lsParams.FirstOrDefault(c => c.DataType == NativeTBLDataType.DataType_StringArray && CPatternItem.IsDefaultPatternParamName(EPatternDefaultParamEndName.AccountID, c.Name));
            if (null == accountParam)
            {
                return false;
            }
            accountParam.Value = ToArrayValue(dicAccounts.Keys.Select(c => c.AccountID.Code));
            lsParams.Where(c => CPatternItem.IsDefaultTradeVolumeParam(c.DataType, c.Name, true)).ToList()
                .ForEach(c => c.Value = ToArrayValue(dicAccounts.Values));
            return true;
        }

        /// <summary>数组参数值，如 [a,b,c]</summary>
        private static string ToArrayValue<T>(IEnumerable<T> values)
        {
            return "[" + string.Join(",", values) + "]";
        }

        private GoodsSettingModel getGoodsSettingModelFromDefault(GoodsKey goodskey)
        {
            return Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IGoodsSettingService>().GetGoodsSettingModelFromDefault(goodskey, false);
        }
        #endregion
    }

    class PatternUnitKeyManager
    {
        private ConcurrentDictionary<int, PatternUnitMapping> idDic = new ConcurrentDictionary<int, PatternUnitMapping>();
        private Dictionary<string, PatternUnitMapping> fileNameDic = new Dictionary<string, PatternUnitMapping>();

        public PatternUnitMapping this[int id]
        {
            // Throws KeyNotFoundException when the id is absent; TryGet is the lookup that
            // tolerates a miss.
            get { return this.idDic[id]; }
            set
            {
                lock (this.idDic)
                {
                    idDic[id] = value;
                    this.IsChange = true;
                }

                // The file-name index keeps the last mapping assigned for a name, so two ids
                // sharing one file name leave only the later one reachable by name.
                fileNameDic[value.Main.FileName] = value;
            }
        }

        public bool TryGet(int id, out PatternUnitMapping mapping) => idDic.TryGetValue(id, out mapping);

        public bool ContainsKey(int id)
        {
            return idDic.ContainsKey(id);
        }

        public bool ContainFileName(string filename)
        {
            return fileNameDic.ContainsKey(filename);
        }

        public bool Remove(int id)
        {
            lock (idDic)
            {
                // The flag is set even when the id is absent and nothing is removed.
                IsChange = true;

                return idDic.TryRemove(id, out PatternUnitMapping result);
            }
        }

        /// <summary>
        /// Returns a copy taken under the lock, so later changes to the registry do not alter the
        /// list.
        /// </summary>
        public List<int> Keys { get { lock (idDic) { return idDic.Keys.ToList(); } } }

        public List<PatternUnitMapping> Values { get { lock (idDic) { return idDic.Values.ToList(); } } }

        public int Count { get { return idDic.Count; } }

        /// <summary>
        /// Set by every assignment and removal; nothing in this class clears it.
        /// </summary>
        public bool IsChange { get; set; }
    }
}
