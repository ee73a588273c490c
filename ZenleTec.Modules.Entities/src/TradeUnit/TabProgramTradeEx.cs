/*
 * Keeps trade-unit settings and view models. One part is a map from trading day to unit ids,
 * guarded by a lock, that decides which days a yield summary covers. Others are an
 * order-confirmation row built from a native order request, a container of system-wide settings
 * with copy constructors, and a timed-optimization schedule. Units add, move and drop their day
 * through AddTradingDay and DeleteUnitID, and ReadTradingDaySet reads the map under the same lock.
 * For timed optimization, TradeUnitTimeModel.CheckDoTime advances the schedule, and each
 * TradeUnitTimeData row pulls results from a shared TradeUnitTimeOptimizeInfo through
 * CheckUpdateInfos.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// Pairs the summary Option with a map from trading day to the set of unit ids on that day.
    /// Every read and write of the map happens inside a lock on objLock, so the three methods can
    /// be called from different threads.
    /// </summary>
    public class TradingDaySummarySetting
    {
        /// <summary>
        /// Stores nothing of its own and forwards to Option, so a value set through the older XML
        /// layout lands in the same object that the newer Option element fills. Option must not be
        /// null here; the constructor sets it, but a later assignment of null would make this
        /// throw.
        /// </summary>
        public EDaySummaryType SummaryType //为了4.1.1 XML文件兼容所以保留方法
        {
            get
            {
                return Option.SummaryType;
            }
            set
            {
                Option.SummaryType = value;
            }
        }
        /// <summary>
        /// Forwards to Option like SummaryType. In Pointed mode, ReadTradingDaySet uses it as the
        /// number of latest days to return.
        /// </summary>
        public int PointedValue
        {
            get
            {
                return Option.PointedValue;
            }
            set
            {
                Option.PointedValue = value;
            }
        }

        //根据交易日添加收益出处策略单元，用于发起收益率异步汇总请求
        public void AddTradingDay(int unitid, int oldTradingday, int newTradingday)
        {
            // The same lock guards ReadTradingDaySet and DeleteUnitID, so a reader never sees a
            // unit halfway through a move between days.
            lock (objLock)
            {
                // Move path: the unit leaves its old day and joins the new one. Example: {5:{7}}
                // with AddTradingDay(7, 5, 6) becomes {6:{7}}, because day 5 is left empty and
                // dropped.
                if (tradingDayDic.ContainsKey(oldTradingday) == true)
                {
                    var list = tradingDayDic[oldTradingday];
                    list.Remove(unitid);
                    if (tradingDayDic.ContainsKey(newTradingday) == false)
                    {
                        var newlist = new HashSet<int>() { unitid };
                        tradingDayDic.Add(newTradingday, newlist);
                    }
                    else
                    {
                        tradingDayDic[newTradingday].Add(unitid);
                    }
                    // This runs after the add, so when the old and new day are equal the unit is
                    // removed and then re-added to the same set. The set is then not empty and the
                    // key stays. An empty day is dropped so it no longer counts toward
                    // ReadTradingDaySet.
                    if (list.IsEmpty() == true)
                    {
                        tradingDayDic.Remove(oldTradingday);
                    }
                }
                else
                {
                    // The old day is not in the map, for example on a unit's first call, so the
                    // unit is only added to the new day.
                    if (tradingDayDic.ContainsKey(newTradingday) == false)
                    {
                        var newlist = new HashSet<int>() { unitid };
                        tradingDayDic.Add(newTradingday, newlist);
                    }
                    else
                    {
                        tradingDayDic[newTradingday].Add(unitid);
                    }
                }
            }
        }

        //获取交易日集合，用于发起收益率异步汇总请求
        public HashSet<int> ReadTradingDaySet()
        {
            // A new set is always built inside the lock, so the caller can iterate it after the
            // lock is released without racing later adds.
            HashSet<int> result;
            lock (objLock)
            {
                // ALL mode returns every day that still has at least one unit.
                if (this.SummaryType == EDaySummaryType.ALL)
                {
                    result = new HashSet<int>(this.tradingDayDic.Keys);
                }
                else
                {
                    //下面保证一定生成一个新的对象
                    result = new HashSet<int>();
                    // Pointed mode sorts the days descending and keeps the first PointedValue of
                    // them. Example: days {3,5,8} with PointedValue 2 give {8,5}. A PointedValue
                    // of 0 or below gives an empty set.
                    var keys = tradingDayDic.Keys.ToList();
                    keys.Sort();
                    keys.Reverse();
                    for (int i = 0; i < PointedValue && i < keys.Count; i++)
                    {
                        result.Add(keys[i]);
                    }
                }
            }
            return result;
        }
        //根据unitid，查找并删除策略单元添加进来的那个交易日里的unitid
        public void DeleteUnitID(int unitid)
        {
            lock (objLock)
            {
                // Zero marks "nothing to remove", so a day numbered 0 whose set becomes empty
                // stays in the map.
                int key = 0;
                // The day key is removed after the loop, not inside it, because changing a
                // Dictionary during foreach throws. The loop stops at the first set that held the
                // unit.
                foreach (var item in tradingDayDic)
                {
                    var list = tradingDayDic[item.Key];
                    if (list.Remove(unitid) == true)
                    {
                        // Other units still use this day, so the loop leaves with key 0 and the
                        // day is kept.
                        if (list.IsEmpty() == false)
                        {
                            break;
                        }
                        key = item.Key;
                        break;
                    }
                }
                if (key != 0)
                {
                    tradingDayDic.Remove(key);
                }
            }
        }

        public TradingDaySummarySetting()
        {
            // The default covers only the single most recent trading day.
            this.Option = new TradingDayOption() { SummaryType = EDaySummaryType.Pointed, PointedValue = 1 };
        }
        public TradingDayOption Option { set; get; }

        private object objLock = new object();
        /// <summary>
        /// Maps a trading day to the ids of the units currently on that day. A day key exists only
        /// while its set is non-empty, apart from day 0 in DeleteUnitID.
        /// </summary>
        private Dictionary<int, HashSet<int>> tradingDayDic = new Dictionary<int, HashSet<int>>();
    }
    /// <summary>
    /// Both values are written as XML attributes. When read on its own, SummaryType falls back to
    /// the enum's default value; TradingDaySummarySetting sets Pointed itself.
    /// </summary>
    public class TradingDayOption
    {
        [XmlAttribute]
        public EDaySummaryType SummaryType { set; get; }
        [XmlAttribute]
        public int PointedValue { set; get; } = 1;
    }

    public class ProgramUnitSummaryData
    {
        public int TradingDay { set; get; }
        public double TodayProfitRate { set; get; }
        public double PositionProfitRate { set; get; }
        public double TotalProfitRate { set; get; }
        public double MaxDrawDownRate { set; get; }
        public double DBaseAccountTotalLong { set; get; }
        public double DBaseAccountTotalShort { set; get; }
    }

    /// <summary>
    /// The setters are private, so the id, order request and algorithm setting are fixed at
    /// construction.
    /// </summary>
    public class TradeUnitOrderInfo
    {
        public TradeUnitOrderInfo(int id, NativeOrderReq orderInfo, NativeAutoTradeAlgoSettingInfo algoSetting)
        {
            this.ID = id;
            this.OrderInfo = orderInfo;
            this.AlgoSetting = algoSetting;
        }

        public int ID
        {
            get;
            private set;
        }
        //委托单信息
        public NativeOrderReq OrderInfo
        {
            get;
            private set;
        }

        //委托算法信息
        public NativeAutoTradeAlgoSettingInfo AlgoSetting
        {
            get;
            private set;
        }
    }
    /// <summary>
    /// A row for the order-confirmation list. The values are copied from the order once, in the
    /// constructor, and exposed through BindableBase properties that raise change notifications on
    /// SetProperty.
    /// </summary>
    public class TradeUnitOrderConfirmModel : BindableBase
    {
        public TradeUnitOrderConfirmModel(TradeUnitOrderInfo tradeUnitOrderInfo)
        {
            Orignal = tradeUnitOrderInfo;
            // These are snapshots; later changes to the order request are not reflected in the
            // row.
            AccountDesc = tradeUnitOrderInfo.OrderInfo.InvestorAccountID.UserCode;
            Code = tradeUnitOrderInfo.OrderInfo.CodeID.code;
            string splitcode = string.Empty;
            // The lookup returns a display name and may fill splitcode. When splitcode comes back
            // non-empty, the contract code is shown instead of the looked-up name.
            string name = GoodsPropertyService.Instance.GetCodeNameByCodeID(new GoodsKey(tradeUnitOrderInfo.OrderInfo.CodeID), ref splitcode);
            if (string.IsNullOrEmpty(splitcode) == false)
                name = this.Code;
            Name = name;
            Price = tradeUnitOrderInfo.OrderInfo.price;
            Vol = tradeUnitOrderInfo.OrderInfo.volume;
            Side = tradeUnitOrderInfo.OrderInfo.side;
            CloseFlag = tradeUnitOrderInfo.OrderInfo.closeFlag;
            SideDesc = Format(Side);
            CloseFlagDesc = Format(CloseFlag);
            SourceDesc = tradeUnitOrderInfo.OrderInfo.SrourceID.name;
            // Records the local time at which the row was built, not the order's own time.
            CreateDateTime = DateTime.Now;
        }
        /// <summary>
        /// Turns each known close flag into a display label; any value not listed gives an empty
        /// string.
        /// </summary>
        private string Format(NativeCloseFlag closeFlag)
        {
            string result = string.Empty;
            switch (closeFlag)
            {
                case NativeCloseFlag.COMBOFFSET_UNKNOWN:
                    result = "未知";
                    break;
                case NativeCloseFlag.COMBOFFSET_OPEN:
                    result = "开仓";
                    break;
                case NativeCloseFlag.COMBOFFSET_OPEN_AUTO:
                    result = "开仓自动";
                    break;
                case NativeCloseFlag.COMBOFFSET_AUTO_OPEN_CLOSE:
                    result = "自动开平";
                    break;
                case NativeCloseFlag.COMBOFFSET_CLOSE:
                    result = "平仓";
                    break;
                case NativeCloseFlag.COMBOFFSET_CLOSE_TODAY:
                    result = "平今仓";
                    break;
                case NativeCloseFlag.COMBOFFSET_CLOSE_YESTERDAY:
                    result = "平昨仓";
                    break;
                case NativeCloseFlag.COMBOFFSET_CLOSE_AUTO:
                    result = "平仓自动";
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// Same mapping for the order side; unlisted values give an empty string.
        /// </summary>
        private string Format(NativeSide side)
        {
            string result = string.Empty;
            switch (side)
            {
                case NativeSide.S_UNKNOWN:
                    result = "未知";
                    break;
                case NativeSide.S_BUY:
                    result = "买";
                    break;
                case NativeSide.S_SELL:
                    result = "卖";
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Keeps the source object so a confirmation can still reach the full OrderInfo and
        /// AlgoSetting, which the display fields do not carry.
        /// </summary>
        public TradeUnitOrderInfo Orignal { get; private set; }
        public string AccountDesc { get { return GetProperty(() => AccountDesc); } set { SetProperty(() => AccountDesc, value); } }
        public string Code { get { return GetProperty(() => Code); } set { SetProperty(() => Code, value); } }
        public string Name { get { return GetProperty(() => Name); } set { SetProperty(() => Name, value); } }
        public double Price { get { return GetProperty(() => Price); } set { SetProperty(() => Price, value); } }
        public long Vol { get { return GetProperty(() => Vol); } set { SetProperty(() => Vol, value); } }
        public string SideDesc { get { return GetProperty(() => SideDesc); } set { SetProperty(() => SideDesc, value); } }
        public string CloseFlagDesc { get { return GetProperty(() => CloseFlagDesc); } set { SetProperty(() => CloseFlagDesc, value); } }
        public string SourceDesc { get { return GetProperty(() => SourceDesc); } set { SetProperty(() => SourceDesc, value); } }
        public DateTime CreateDateTime { get { return GetProperty(() => CreateDateTime); } set { SetProperty(() => CreateDateTime, value); } }
        public NativeSide Side { get => GetProperty(() => Side); set => SetProperty(() => Side, value); }
        public NativeCloseFlag CloseFlag { get => GetProperty(() => CloseFlag); set => SetProperty(() => CloseFlag, value); }
        /// <summary>
        /// Not set by the constructor, so a row starts unchecked until the view changes it.
        /// </summary>
        public bool IsChecked { get => GetProperty(() => IsChecked); set => SetProperty(() => IsChecked, value); }

    }

    //策略单元交易系统容器
    public class ProgramTradeSysSetting
    {
        /// <summary>
        /// Each sub-setting gets its own new instance. The two bool flags keep their false
        /// initializers.
        /// </summary>
        public ProgramTradeSysSetting()
        {
            MappingSetting = new GoodsMappingSetting();
            AimSetting = new GoodsTradeAimSetting();
            GoodsLineSetting = new GoodsLineSetting();
            CategorySysSetting = new CategoryTradeSysSetting();
            IgnoreSetting = new CProgramTradeIgnoreSetting();
            TacticTradeSetting = new DefaultArgSysSetting();
            KChartGoodsDataSetting = new KChartGoodsDataSetting();
            ProgramTradeExSetting = new CProgramTradeExSetting();
            UnitTradeSetting = new CTradeUnitTradeSetting();
            DefaultOptimizeSetting = new Rpt.CDefaultOptimizeSetting();
            OptimizeThreadSetting = new Rpt.COptimizeThreadSetting();
            ReportCalcSetting = new Rpt.ReportCalcSetting();
            OrderTradeSetting = new StrategyCreator.CDefaultOrderTradeSetting();
        }

        /// <summary>
        /// Each sub-setting is rebuilt through its own copy constructor instead of sharing the
        /// source's reference, so replacing a sub-object on the copy leaves src untouched. The two
        /// bools are copied by value.
        /// </summary>
        public ProgramTradeSysSetting(ProgramTradeSysSetting src)
        {
            MappingSetting = new GoodsMappingSetting(src.MappingSetting);
            AimSetting = new GoodsTradeAimSetting(src.AimSetting);
            GoodsLineSetting = new GoodsLineSetting(src.GoodsLineSetting);
            IgnoreSetting = new CProgramTradeIgnoreSetting(src.IgnoreSetting);
            TacticTradeSetting = new DefaultArgSysSetting(src.TacticTradeSetting);
            CategorySysSetting = new CategoryTradeSysSetting(src.CategorySysSetting);
            KChartGoodsDataSetting = new KChartGoodsDataSetting(src.KChartGoodsDataSetting);
            ProgramTradeExSetting = new CProgramTradeExSetting(src.ProgramTradeExSetting);
            UnitTradeSetting = new CTradeUnitTradeSetting(src.UnitTradeSetting);
            EnableOrderToConfirm = src.EnableOrderToConfirm;
            EnableOptimizeRestoreAuto = src.EnableOptimizeRestoreAuto;
            DefaultOptimizeSetting = new Rpt.CDefaultOptimizeSetting(src.DefaultOptimizeSetting);
            OptimizeThreadSetting = new Rpt.COptimizeThreadSetting(src.OptimizeThreadSetting);
            ReportCalcSetting = new Rpt.ReportCalcSetting(src.ReportCalcSetting);
            OrderTradeSetting = new StrategyCreator.CDefaultOrderTradeSetting(src.OrderTradeSetting);
        }
        public GoodsMappingSetting MappingSetting { get; set; }
        public GoodsTradeAimSetting AimSetting { get; set; }
        public GoodsLineSetting GoodsLineSetting { get; set; }
        public DefaultArgSysSetting TacticTradeSetting { get; set; }//信号量交易系统
        public CategoryTradeSysSetting CategorySysSetting { get; set; }//分类交易系统
        public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }//显示数据设置，目前只有作图使用

        //订单交易系统
        public StrategyCreator.CDefaultOrderTradeSetting OrderTradeSetting { get; set; }
        //自动确认算法单方式
        public bool EnableOrderToConfirm { get; set; } = false;
        //优化恢复自动交易
        public bool EnableOptimizeRestoreAuto { get; set; } = false;


        //忽略交易设置
        public CProgramTradeIgnoreSetting IgnoreSetting { get; set; }
        //拓展交易设置
        public CProgramTradeExSetting ProgramTradeExSetting { get; set; }
        //策略单元统一设置
        public CTradeUnitTradeSetting UnitTradeSetting { get; set; }

        //获取策略单元系统设置
        public CProgramTradeSetting GetProgramTradeSetting()
        {
            // Builds new objects from three of this container's settings, so the caller does not
            // hold references to the container's own objects.
            var result = new CProgramTradeSetting()
            {
                IgnoreSetting = new CProgramTradeIgnoreSetting(this.IgnoreSetting),
                ExSetting = new CProgramTradeExSetting(this.ProgramTradeExSetting),
                UnitSetting = new CTradeUnitTradeSetting(this.UnitTradeSetting)
            };
            return result;
        }

        //默认优化配置
        public Rpt.CDefaultOptimizeSetting DefaultOptimizeSetting { get; set; }
        //优化模块c++线程池配置
        public Rpt.COptimizeThreadSetting OptimizeThreadSetting { get; set; }

        //统计报表配置
        public Rpt.ReportCalcSetting ReportCalcSetting { get; set; }
    }
    /// <summary>
    /// Copying builds a new list and passes each item through its copy constructor, so the two
    /// lists share neither the list nor its items. A null list on src would throw in the loop.
    /// </summary>
    public class DefaultArgSysSetting
    {
        public DefaultArgSysSetting()
        {
            BaseAccountSetting = new CTradeUnitBaseAccountSetting();
            TradeSetting = new CTacticTradeSetting();
            AccountTradeUnitRateSettings = new List<CAccountTradeUnitSetting>();
        }
        public DefaultArgSysSetting(DefaultArgSysSetting src)
        {
            BaseAccountSetting = new CTradeUnitBaseAccountSetting(src.BaseAccountSetting);
            TradeSetting = new CTacticTradeSetting(src.TradeSetting);
            AccountTradeUnitRateSettings = new List<CAccountTradeUnitSetting>();
            foreach (var item in src.AccountTradeUnitRateSettings)
            {
                AccountTradeUnitRateSettings.Add(new CAccountTradeUnitSetting(item));
            }
        }
        public CTradeUnitBaseAccountSetting BaseAccountSetting { get; set; }
        public CTacticTradeSetting TradeSetting { get; set; }
        public List<CAccountTradeUnitSetting> AccountTradeUnitRateSettings { get; set; }
    }

    public static class NativeCategoryIDEx
    {
        /// <summary>
        /// Builds a key from the category. If the big category has sub-categories, the key is
        /// "exchange_code", with the big category appended as a third part for CategoryReserve9.
        /// Otherwise the key is just the big category's name.
        /// </summary>
        public static string GetKeyString(this NativeCategoryID categoryID)
        {
            if (GoodsPropertyService.Instance.IsBigCategoryHaveCategory(categoryID.BigCategory) == true)
            {
                if (categoryID.BigCategory == NativeCategory.CategoryReserve9)//指数直接IF和SE
                    return string.Format("{0}_{1}_{2}", categoryID.ExchangeID, categoryID.CategoryCode, categoryID.BigCategory);
                return string.Format("{0}_{1}", categoryID.ExchangeID, categoryID.CategoryCode);
            }
            else
            {
                return categoryID.BigCategory.ToString();
            }
        }
    }

    /// <summary>
    /// Only bSelected raises change notifications; the id, name, info and object are plain
    /// properties that bindings will not see change.
    /// </summary>
    public class TradeUnitIDNamePair : BindableBase
    {
        public TradeUnitIDNamePair() { }
        /// <summary>
        /// objUnit is copied as a reference, so the copy and the source share the same unit object.
        /// </summary>
        public TradeUnitIDNamePair(TradeUnitIDNamePair src)
        {
            nID = src.nID;
            strName = src.strName;
            strInfo = src.strInfo;
            bSelected = src.bSelected;
            objUnit = src.objUnit;
        }
        public TradeUnitIDNamePair(int id, string name, string info, bool selected = false, object obj = null)
        {
            nID = id;
            strName = name;
            strInfo = info;
            bSelected = selected;
            objUnit = obj;
        }
        /// <summary>
        /// After SetProperty, a second RaisePropertyChanged fires every time, so bindings are
        /// notified even when the value did not change.
        /// </summary>
        public bool bSelected { get => GetProperty(() => bSelected); set { SetProperty(() => bSelected, value); RaisePropertyChanged(() => bSelected); } }
        public int nID { get; set; }
        public string strName { get; set; }
        public string strInfo { get; set; }
        public object objUnit { get; set; }
    }

    /// <summary>
    /// The schedule for timed optimization. StartTime and TermMin set the rhythm, CheckDoTime moves
    /// NextDoTime forward, and the rows in TradeUnitTimeDatas are the units the schedule applies
    /// to.
    /// </summary>
    public class TradeUnitTimeModel : BindableBase
    {
        public TradeUnitTimeModel()
        {
            // Both start at the current time, so the first CheckDoTime call at or after
            // construction returns true.
            NextDoTime = StartTime = DateTime.Now;
            TermMin = 5;
            TradeUnitTimeDatas = new List<TradeUnitTimeData>();
            OnlyZeroApply = true;
            StrLastDoTime = string.Empty;
            ApplyRange = ETradeUnitTimeApplyRange.All;
        }
        /// <summary>
        /// The list is new, but its TradeUnitTimeData items are the same objects as in src.
        /// </summary>
        public TradeUnitTimeModel(TradeUnitTimeModel src)
        {
            EnableTime = src.EnableTime;
            OnlyZeroApply = src.OnlyZeroApply;
            AutoSyncPosition = src.AutoSyncPosition;
            ApplyRange = src.ApplyRange;
            StartTime = src.StartTime;
            TermMin = src.TermMin;
            NextDoTime = src.NextDoTime;
            StrLastDoTime = src.StrLastDoTime;
            TradeUnitTimeDatas = new List<TradeUnitTimeData>(src.TradeUnitTimeDatas);
        }
        /// <summary>
        /// Passing false keeps this instance's own NextDoTime while every other field, including
        /// StrLastDoTime, is taken from src. As in the copy constructor, the row items are shared.
        /// </summary>
        public void CopyFrom(TradeUnitTimeModel src, bool bCopyNextTime = true)
        {
            EnableTime = src.EnableTime;
            OnlyZeroApply = src.OnlyZeroApply;
            AutoSyncPosition = src.AutoSyncPosition;
            ApplyRange = src.ApplyRange;
            StartTime = src.StartTime;
            TermMin = src.TermMin;
            if (bCopyNextTime == true) NextDoTime = src.NextDoTime;
            StrLastDoTime = src.StrLastDoTime;
            TradeUnitTimeDatas = new List<TradeUnitTimeData>(src.TradeUnitTimeDatas);
        }

        //启动定时优化配置
        [XmlAttribute]
        public bool EnableTime { get => GetProperty(() => EnableTime); set => SetProperty(() => EnableTime, value); }
        //只0点优化的配置
        [XmlAttribute]
        public bool OnlyZeroApply { get => GetProperty(() => OnlyZeroApply); set => SetProperty(() => OnlyZeroApply, value); }
        //同步优化执行器持仓
        [XmlAttribute]
        public bool AutoSyncPosition { get => GetProperty(() => AutoSyncPosition); set => SetProperty(() => AutoSyncPosition, value); }
        //优化适用范围设置
        [XmlAttribute]
        public ETradeUnitTimeApplyRange ApplyRange { get => GetProperty(() => ApplyRange); set => SetProperty(() => ApplyRange, value); }
        //优化开始时间
        [XmlElement]
        public DateTime StartTime { get => GetProperty(() => StartTime); set => SetProperty(() => StartTime, value); }
        //优化间隔分钟数
        [XmlAttribute]
        public int TermMin
        {
            // Values outside 1 to 9999 are ignored and the previous value stays; setting 0, for
            // example, leaves 5. A minimum of 1 means each pass of the loop in CheckDoTime moves
            // NextDoTime forward.
            get => GetProperty(() => TermMin);
            set
            {
                if (value < 1 || value > 9999) return;
                SetProperty(() => TermMin, value);
            }
        }


        //下次优化时间
        [XmlAttribute]
        public DateTime NextDoTime { get; set; }
        [XmlAttribute]
        public string StrLastDoTime { get; set; }
        //检测下次优化时间
        public bool CheckDoTime(DateTime nowTime)
        {
            // Missed slots collapse into a single true. Example: NextDoTime 10:00, TermMin 5, now
            // 10:12 gives true, and the loop steps through 10:05 and 10:10 to 10:15. Before 10:00
            // it returns false and leaves NextDoTime as it is.
            if (nowTime < NextDoTime) return false;
            bool result = true;
            do { NextDoTime = NextDoTime.AddMinutes(TermMin); } while (nowTime >= NextDoTime);
            return result;
        }

        [XmlArray("TradeUnitTimeDatas")]
        [XmlArrayItem("DataItem")]
        public List<TradeUnitTimeData> TradeUnitTimeDatas { get; set; }

        /// <summary>
        /// Compares only EnableTime, StartTime and TermMin; changes to OnlyZeroApply,
        /// AutoSyncPosition, ApplyRange or the rows do not count.
        /// </summary>
        public bool IsTimeRangeChanged(TradeUnitTimeModel rht)
        {
            return this.EnableTime != rht.EnableTime || StartTime != rht.StartTime ||
                TermMin != rht.TermMin;
        }
    }
    /// <summary>
    /// One unit's row in the timed-optimization list. Only RefUnitID, OptimizeSetting and
    /// ReportCalcSetting are serialized. The other fields are for display and are refilled by
    /// CopyData and CheckUpdateInfos.
    /// </summary>
    public class TradeUnitTimeData : BindableBase
    {
        public TradeUnitTimeData()
        {
            OptimizeSetting = new Rpt.COptimizeSetting();
            ReportCalcSetting = new Rpt.ReportCalcSetting();
        }
        public TradeUnitTimeData(string unitID) : this()
        {
            RefUnitID = unitID;
        }
        public void CopyData(TradeUnitModel model)
        {
            GroupName = model.GroupName;
            UnitName = model.UnitName;
            // The codes of the unit's formulas are joined with commas; an empty list gives an
            // empty string.
            Formular = string.Join(",", model.ReadTradeFormularList().Select(c => c.Code));
            // Only the unit's first goods is shown. A unit with no goods clears the three goods
            // fields instead of keeping old values.
            if (model.Goods.Count > 0)
            {
                var goods = model.Goods[0];
                GoodsCode = goods.Code;
                GoodsAbbr = goods.Abbr;
                TermDesc = goods.TermDesc;
            }
            else
            {
                GoodsCode = string.Empty;
                GoodsAbbr = string.Empty;
                TermDesc = string.Empty;
            }
            // Brings the serialized report settings in line with the unit's current trade setting.
            ReportCalcSetting.Update(model.StrategyTradeSetting.TradeSetting);
        }


        //内部决定
        [XmlAttribute]
        public string RefUnitID { get; set; }
        [XmlElement]
        public Rpt.COptimizeSetting OptimizeSetting { get; set; }
        [XmlElement]
        public Rpt.ReportCalcSetting ReportCalcSetting { get; set; }



        //策略单元基本信息,下面几个统一描述
        [XmlIgnore]
        public string GroupName { get; set; }//分组
        [XmlIgnore]
        public string UnitName { get; set; }//策略单元名称
        //状态信息
        [XmlIgnore]
        public string StatuDesc { get => GetProperty(() => StatuDesc); set { SetProperty(() => StatuDesc, value); } }
        [XmlIgnore]
        public string LastStatuDesc { get; set; }//临时，
        [XmlIgnore]
        public string Formular { get; set; }//信号量公式，合集，英文逗号分割
        [XmlIgnore]
        public string GoodsCode { get; set; }//合约代码
        [XmlIgnore]
        public string GoodsAbbr { get; set; }//合约简称
        [XmlIgnore]
        public string TermDesc { get; set; }//周期，存储为文本格式

        //优化时间
        //相当于优化结果数
        [XmlIgnore]
        public uint Times
        {
            get => GetProperty(() => Times);
            set { SetProperty(() => Times, value); }
        }
        [XmlIgnore]
        public string LastTime
        {
            get => GetProperty(() => LastTime);
            set { SetProperty(() => LastTime, value); }
        }
        [XmlIgnore]
        public string LastResult
        {
            get => GetProperty(() => LastResult);
            set { SetProperty(() => LastResult, value); }
        }

        //优化下单时间
        [XmlIgnore]
        public string ApplyTime//下单时间
        {
            get => GetProperty(() => ApplyTime);
            set { SetProperty(() => ApplyTime, value); }
        }
        [XmlIgnore]
        public uint ApplyTimes//次数
        {
            get => GetProperty(() => ApplyTimes);
            set { SetProperty(() => ApplyTimes, value); }
        }
        [XmlIgnore]
        public long PrePosition//下单前持仓
        {
            get => GetProperty(() => PrePosition);
            set { SetProperty(() => PrePosition, value); }
        }

        //信息交换体
        //用于保存上次优化的结果，不用界面绑定
        [XmlIgnore]
        public TradeUnitTimeOptimizeInfo Info { get; set; }

        //比较信息
        public bool CheckUpdateInfos()
        {
            bool result = false;
            // string.Compare treats two nulls as equal, so a missing status on both sides counts
            // as no change.
            if (string.Compare(StatuDesc, LastStatuDesc) != 0)
            {
                StatuDesc = LastStatuDesc;
                result = true;
            }
            // Reads Info once into a local, so the null check and the reads that follow use the
            // same object even if Info is replaced in between.
            var info = Info;//使用缓存，因为info有可能会被修改
            if (info == null) return result;
            // Times works as a change counter. When it equals the row's value there is no new
            // result, and the return value only tells whether the status text changed.
            if (info.Times == Times) return result;
            Times = info.Times;
            LastTime = NormalCommon.DateTimeToTimeFormatString(info.LastTime);
            LastResult = info.LastResult;
            var history = info.LastApplyHistory;
            // Returns true even when there is no new apply record, because the optimization fields
            // above were already updated. Example: row Times 3, info Times 4, history Times equal
            // to ApplyTimes gives true with the apply fields untouched.
            if (history == null || history.Times == ApplyTimes) return true;
            ApplyTimes = history.Times;
            ApplyTime = NormalCommon.DateTimeToTimeFormatString(history.LastTime);
            PrePosition = history.PrePosition;
            return true;
        }
    }

    //CTradeUnitEngine持有
    public class TradeUnitTimeOptimizeInfo
    {
        /// <summary>
        /// Starts with no runs and a fixed epoch date as the last run time.
        /// </summary>
        public TradeUnitTimeOptimizeInfo()
        {
            Times = 0;
            LastTime = new DateTime(1970, 1, 1);
            LastResult = string.Empty;
        }

        public long UnitLastUpdateTime { get; set; }
        //优化次数
        public uint Times { get; set; }
        //上次优化时间
        public DateTime LastTime { get; set; }
        //优化结果
        public string LastResult { get; set; }
        /// <summary>
        /// CheckUpdateInfos treats any change in Times as a new result, so calling this again with
        /// the same count leaves the rows showing the old time and result.
        /// </summary>
        public void Update(uint times, DateTime time, string result)
        {
            LastTime = time;
            LastResult = result;
            Times = times;
        }

        /// <summary>
        /// Guarded by locking on the list itself in both methods that touch it.
        /// </summary>
        List<TradeUnitTimeOptimizeApplyHistory> m_lsApplyHistory = new List<TradeUnitTimeOptimizeApplyHistory>();
        public TradeUnitTimeOptimizeApplyHistory LastApplyHistory { get; set; }
        //优化下单记录
        public void AddApplyHistory(TradeUnitTimeOptimizeApplyHistory history)
        {
            // LastApplyHistory is set outside the lock and is read without it; rows compare its
            // Times against their ApplyTimes.
            lock (m_lsApplyHistory)
            {
                m_lsApplyHistory.Add(history);
            }
            LastApplyHistory = history;
        }
        /// <summary>
        /// Returns a copy made under the lock, so callers can iterate it while new records are
        /// being added.
        /// </summary>
        public List<TradeUnitTimeOptimizeApplyHistory> GetApplyHistorys()
        {
            lock (m_lsApplyHistory)
            {
                return m_lsApplyHistory.ToList();
            }
        }
    }
}
