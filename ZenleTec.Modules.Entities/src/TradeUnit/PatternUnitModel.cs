/*
 * Describes one pattern auto-trade unit as an object that can be written to and read from XML. It
 * holds the unit's settings, its run and load state, the goods it trades and the formulas it uses,
 * along with an order manager and a high-frequency event manager. Properties marked XmlIgnore,
 * such as the load status, the callback, the report info and the high-frequency manager, exist
 * only at run time. Four constructors exist: two build defaults, one makes an independent copy,
 * and one makes a copy that shares most parts with the source. Computed properties turn
 * NativeLoadStatus and RunStatu into flags used at run time. Helper methods look up goods and
 * build unit or group names from the first goods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities;
using ZenleTec.Services.Model.GoodsProperty;
using torsafen;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /// <summary>
    /// 模式自动交易单元
    /// </summary>
    [XmlRoot("PatternUnit")]
    public class PatternUnitModel : UnitNameBaseModel
    {
        /// <summary>
        /// Defaults for a new unit: the batch data type, a PatternSample of 10, the trade,
        /// data-source and position-monitor switches on, and a load status of LS_FLAG_TO_RUN.
        /// </summary>
        public PatternUnitModel()
        {
            Goods = new List<TradeGoodsModel>();
            Formulars = new List<TradeFormularModel>();
            Expand = false;
            RefUnitID = "";
            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(this);
            ProgramTradeSetting = new CProgramTradeSetting();
            NativeLoadStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
            OrderManager = new CPatternOrderManager();
            HighFreqManager = new CPatternHighFreqManager();
            PatternDataType = NativeRuleDataType.ERuleDT_BATCH;
            PatternSample = 10;
            EnablePatternTrade = true;
            EnablePatternDataSource = true;
            EnablePatternPosMonitor = true;
        }
        /// <summary>
        /// Same defaults as the constructor with no arguments, plus the given ID.
        /// </summary>
        public PatternUnitModel(int id)
        {
            Goods = new List<TradeGoodsModel>();
            Formulars = new List<TradeFormularModel>();
            ID = id;
            Expand = false;
            RefUnitID = "";
            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(this);
            ProgramTradeSetting = new CProgramTradeSetting();
            NativeLoadStatus = NativeLoadStatus.LS_FLAG_TO_RUN;
            OrderManager = new CPatternOrderManager();
            HighFreqManager = new CPatternHighFreqManager();
            PatternDataType = NativeRuleDataType.ERuleDT_BATCH;
            PatternSample = 10;
            EnablePatternTrade = true;
            EnablePatternDataSource = true;
            EnablePatternPosMonitor = true;
        }
        /// <summary>
        /// Copies settings, goods, formulas, both managers and both trade settings into new
        /// objects. ID, Version, Removed, IsNeedSysncPosition, EnableMobileGetReport, ReportInfo,
        /// UpdateStatusAction and IsSampleRangeSetting are not copied and keep their defaults.
        /// </summary>
        public PatternUnitModel(PatternUnitModel src, bool onlyCopyUser = false)
        {
            // Assigning the load status goes through its setter, which clears IsSampleRangeSetting
            // whenever the copied status is not LS_FLAG_TO_RUN.
            NativeLoadStatus = src.NativeLoadStatus;
            GroupName = src.GroupName;
            UnitName = src.UnitName;
            Remark = src.Remark;
            Goods = new List<TradeGoodsModel>();
            RunStatu = src.RunStatu;
            AutoTradeStatusNote = src.AutoTradeStatusNote;
            PatternCode = src.PatternCode;
            PatternAuthor = src.PatternAuthor;
            IsTempPattern = src.IsTempPattern;
            EnableTradeRule = src.EnableTradeRule;
            Volume = src.Volume;
            PatternDataType = src.PatternDataType;
            PatternSample = src.PatternSample;
            PlaceOrderRuleType = src.PlaceOrderRuleType;
            PlaceOrderRuleValue = src.PlaceOrderRuleValue;
            EnablePatternTrade = src.EnablePatternTrade;
            EnablePatternPosMonitor = src.EnablePatternPosMonitor;
            EnablePatternReport = src.EnablePatternReport;
            PatternReportSharedPath = src.PatternReportSharedPath;
            EnablePatternDataSource = src.EnablePatternDataSource;
            CreateTime = src.CreateTime;
            StartTime = src.StartTime;
            // Each manager is copied through its own copy constructor: the order list is copied
            // under a lock, and every high-frequency info row is marked as new in the copy.
            OrderManager = new CPatternOrderManager(src.OrderManager);
            HighFreqManager = new CPatternHighFreqManager(src.HighFreqManager);
            // With onlyCopyUser set, goods whose Source is not User are left out of the copy.
            if (onlyCopyUser)
            {
                foreach (var tradeGoods in src.Goods)
                {
                    if(tradeGoods.Source == eTradeGoodsSource.User)
                        Goods.Add(new TradeGoodsModel(tradeGoods));
                }

            }
            else
            {
                foreach (var tradeGoods in src.Goods)
                {
                    Goods.Add(new TradeGoodsModel(tradeGoods));
                }
            }
            Formulars = new List<TradeFormularModel>();
            foreach (var tradeFormulars in src.Formulars)
            {
                Formulars.Add(new TradeFormularModel(tradeFormulars));
            }
            Expand = src.Expand;
            // The copy does not keep the source's unit reference; RefUnitID starts empty.
            RefUnitID = "";
            // The strategy setting is copied and then pointed back at this new unit instead of the
            // source.
            StrategyTradeSetting = new CTradeUnitStrategyTradeSetting(src.StrategyTradeSetting) { PatternUnit = this };
            ProgramTradeSetting = new CProgramTradeSetting(src.ProgramTradeSetting);
            TradeLock = src.TradeLock;
            RunLock = src.RunLock;

        }
        /// <summary>
        /// Unlike the other copy constructor, this one keeps the same goods objects (User goods
        /// only), the same formula objects and the same two trade-setting objects as the source. It
        /// also keeps RefUnitID. Only the order and high-frequency managers are copied. A change
        /// made through a shared object shows in both units.
        /// </summary>
        public PatternUnitModel(PatternUnitModel src, int type)
        {
            NativeLoadStatus = src.NativeLoadStatus;
            GroupName = src.GroupName;
            UnitName = src.UnitName;
            Remark = src.Remark;
            RunStatu = src.RunStatu;
            AutoTradeStatusNote = src.AutoTradeStatusNote;
            PatternCode = src.PatternCode;
            PatternAuthor = src.PatternAuthor;
            IsTempPattern = src.IsTempPattern;
            EnableTradeRule = src.EnableTradeRule;
            Volume = src.Volume;
            PatternDataType = src.PatternDataType;
            PatternSample = src.PatternSample;
            PlaceOrderRuleType = src.PlaceOrderRuleType;
            PlaceOrderRuleValue = src.PlaceOrderRuleValue;
            EnablePatternTrade = src.EnablePatternTrade;
            EnablePatternPosMonitor = src.EnablePatternPosMonitor;
            EnablePatternReport = src.EnablePatternReport;
            PatternReportSharedPath = src.PatternReportSharedPath;
            EnablePatternDataSource = src.EnablePatternDataSource;
            CreateTime = src.CreateTime;
            StartTime = src.StartTime;
            OrderManager = new CPatternOrderManager(src.OrderManager);
            HighFreqManager = new CPatternHighFreqManager(src.HighFreqManager);
            Goods = new List<TradeGoodsModel>();
            foreach (var tradeGoods in src.Goods)
            {
                if (tradeGoods.Source == eTradeGoodsSource.User)
                    Goods.Add(tradeGoods);
            }
            Formulars = new List<TradeFormularModel>();
            foreach (var tradeFormulars in src.Formulars)
            {
                Formulars.Add(tradeFormulars);
            }
            Expand = src.Expand;
            RefUnitID = src.RefUnitID;
            // The shared strategy setting's PatternUnit is not changed here.
            StrategyTradeSetting = src.StrategyTradeSetting;
            ProgramTradeSetting = src.ProgramTradeSetting;
            TradeLock = src.TradeLock;
            RunLock = src.RunLock;

        }

        /// <summary>
        /// 版本
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// 主键标识
        /// </summary>
        [XmlIgnore]
        public int ID { get; set; }

        [XmlAttribute]
        public string Remark { get; set; }

        /// <summary>
        /// 程序加载成功
        /// </summary>
        [XmlIgnore]
        public bool Loaded { get { return true; } }

        /// <summary>
        /// 是否需要同步持仓
        /// </summary>
        [XmlIgnore]
        public bool IsNeedSysncPosition { get; set; }

        /// <summary>
        /// 更新状态回调
        /// </summary>
        [XmlIgnore]
        public Action<NativeLoadStatus, string> UpdateStatusAction { get; set; }

        /// <summary>
        /// 策略运行状态
        /// </summary>
        [XmlAttribute]
        public EPatternRunStatu RunStatu { get; set; }

        /// <summary>
        /// 当前状态备注
        /// </summary>
        [XmlAttribute]
        public string AutoTradeStatusNote { get; set; }

        /// <summary>
        /// 是否能开始运行
        /// </summary>
        [XmlIgnore]
        public bool RunStatuCanStart { get { return RunStatu != EPatternRunStatu.Running && RunStatu != EPatternRunStatu.Complete; } }

        /// <summary>
        /// 正在运行中
        /// </summary>
        [XmlIgnore]
        public bool RunStatuRunning { get { return RunStatu == EPatternRunStatu.Running; } }

        /// <summary>
        /// 运行结束
        /// </summary>
        [XmlIgnore]
        public bool RunStatuComplete { get { return RunStatu == EPatternRunStatu.Complete; } }

        /// <summary>
        /// TBNative加载状态
        /// </summary>
        [XmlIgnore]
        public NativeLoadStatus NativeLoadStatus
        {
            get { return nativeLoadStatus; }
            set
            {
                nativeLoadStatus = value;
                // Any status other than LS_FLAG_TO_RUN clears IsSampleRangeSetting; setting
                // LS_FLAG_TO_RUN leaves it as it was.
                if (value != NativeLoadStatus.LS_FLAG_TO_RUN)
                {
                    IsSampleRangeSetting = false;
                }
            }
        }
        /// <summary>
        /// Backing field for NativeLoadStatus; writing it directly skips the IsSampleRangeSetting
        /// reset.
        /// </summary>
        private NativeLoadStatus nativeLoadStatus;

        /// <summary>
        /// 是否准备好状态
        /// </summary>
        [XmlIgnore]
        public bool IsStatuLoaded
        {
            // True for statuses strictly between LS_FLAG_BASIC_DATA_LOADING and LS_FLAG_FINISH.
            // This test and the three status tests below compare enum members, so they depend on
            // the numeric order in which NativeLoadStatus declares them.
            get { return NativeLoadStatus > NativeLoadStatus.LS_FLAG_BASIC_DATA_LOADING && NativeLoadStatus < NativeLoadStatus.LS_FLAG_FINISH; }
        }

        /// <summary>
        /// 是否处于等待加载
        /// </summary>
        [XmlIgnore]
        public bool IsStatuWait
        {
            // True below LS_FLAG_FORMULAR_LOADING, or at LS_FLAG_FINISH and above.
            get { return NativeLoadStatus < NativeLoadStatus.LS_FLAG_FORMULAR_LOADING || NativeLoadStatus >= NativeLoadStatus.LS_FLAG_FINISH; }
        }

        /// <summary>
        /// 是否处于加载中
        /// </summary>
        [XmlIgnore]
        public bool IsStatuLoading
        {
            // An inclusive range from LS_FLAG_GOODS_LOADING to LS_FLAG_BASIC_DATA_LOADING.
            get { return NativeLoadStatus >= NativeLoadStatus.LS_FLAG_GOODS_LOADING && NativeLoadStatus <= NativeLoadStatus.LS_FLAG_BASIC_DATA_LOADING; }
        }

        /// <summary>
        /// 是否为自动模式
        /// </summary>
        [XmlIgnore]
        public bool IsStatuAuto
        {
            // Matches only the two statuses named here, not a range.
            get { return (NativeLoadStatus == NativeLoadStatus.LS_FLAG_AUTO_TRADE || NativeLoadStatus == NativeLoadStatus.LS_FLAG_LOCK_TRADE); }
        }

        /// <summary>
        /// Cleared by the NativeLoadStatus setter; set from outside this class.
        /// </summary>
        [XmlIgnore]
        public bool IsSampleRangeSetting { get; set; }

        /// <summary>
        /// 移除标记
        /// </summary>
        [XmlIgnore]
        public bool Removed { get; set; }

        /// <summary>
        /// 交易锁定
        /// </summary>
        [XmlAttribute]
        public bool TradeLock { get; set; }

        /// <summary>
        /// 程序运行锁定（禁止修改策略参数）
        /// </summary>
        [XmlAttribute]
        public bool RunLock { get; set; }

        /// <summary>
        /// 展开显示
        /// </summary>
        [XmlAttribute]
        public bool Expand { get; set; }

        /// <summary>
        /// 模式代码
        /// </summary>
        [XmlAttribute]
        public string PatternCode { get; set; }

        /// <summary>
        /// 模式作者
        /// </summary>
        [XmlAttribute]
        public string PatternAuthor { get; set; }

        /// <summary>
        /// 是否为临时模式
        /// </summary>
        [XmlAttribute]
        public bool IsTempPattern { get; set; }

        /// <summary>
        /// 模式数据类型
        /// </summary>
        [XmlAttribute]
        public NativeRuleDataType PatternDataType { get; set; }
        /// <summary>
        /// 模式数据类型描述
        /// </summary>
        [XmlIgnore]
        public string PatternDataTypeDesc
        {
            // Text is taken from the enum's description through CNativeEnumConvert, so it follows
            // PatternDataType as it changes.
            get { return CNativeEnumConvert.ConvertToDescription(PatternDataType); }
        }


        /// <summary>
        /// 样本间隔
        /// </summary>
        [XmlAttribute]
        public long PatternSample { get; set; }

        /// <summary>
        /// 启用盈亏规则
        /// </summary>
        [XmlAttribute]
        public bool EnableTradeRule { get; set; }

        /// <summary>
        /// 模式交易
        /// </summary>
        [XmlAttribute]
        public bool EnablePatternTrade { get; set; }

        /// <summary>
        /// 模式持仓监控
        /// </summary>
        [XmlAttribute]
        public bool EnablePatternPosMonitor { get; set; }

        /// <summary>
        /// 模式历史数据源
        /// </summary>
        [XmlAttribute]
        public bool EnablePatternDataSource { get; set; }

        /// <summary>
        /// 配置获取报告
        /// </summary>
        [XmlAttribute]
        public bool EnablePatternReport { get; set; }

        /// <summary>
        /// 共享文件目录
        /// </summary>
        [XmlIgnore]
        public string PatternReportSharedPath { get; set; }

        /// <summary>
        /// 手机TD端报告获取客户端
        /// </summary>
        [XmlIgnore]
        public bool EnableMobileGetReport { get; set; }
        /// <summary>
        /// 报告信息
        /// </summary>
        [XmlIgnore]
        public PatternReportInfo ReportInfo { get; set; }

        /// <summary>
        /// 交易手数
        /// </summary>
        [XmlAttribute]
        public long Volume { get; set; }
        /// <summary>
        /// 交易手数描述（界面绑定）
        /// </summary>
        [XmlIgnore]
        public string VolumeDesc
        {
            // Plain number with no formatting, for example 3 becomes "3".
            get { return Volume.ToString(); }
        }

        /// <summary>
        /// 下单触发规则
        /// </summary>
        [XmlAttribute]
        public ETraderVolumeRule PlaceOrderRuleType { get; set; }

        /// <summary>
        /// 下单触发失败时等待间隔，单位毫秒
        /// </summary>
        [XmlAttribute]
        public double PlaceOrderRuleValue { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [XmlAttribute]
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [XmlAttribute]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 模式交易记录
        /// </summary>
        [XmlElement]
        public CPatternOrderManager OrderManager { get; set; }

        /// <summary>
        /// 高频事件接收
        /// </summary>
        [XmlIgnore]
        public CPatternHighFreqManager HighFreqManager { get; set; }

        /// <summary>
        /// 单元引用ID
        /// </summary>
        [XmlAttribute]
        public string RefUnitID { get; set; }

        /// <summary>
        /// 交易品种
        /// </summary>
        [XmlArray("Goods")]
        [XmlArrayItem("G")]
        public List<TradeGoodsModel> Goods { get; set; }

        /// <summary>
        /// 交易公式
        /// </summary>
        [XmlArray("Formular")]
        [XmlArrayItem("F")]
        public List<TradeFormularModel> Formulars { get; set; }

        /// <summary>
        /// 策略交易设置
        /// </summary>
        [XmlElement]
        public CTradeUnitStrategyTradeSetting StrategyTradeSetting { get; set; }

        /// <summary>
        /// 程序交易设置
        /// </summary>
        [XmlElement]
        public CProgramTradeSetting ProgramTradeSetting { get; set; }

        [XmlIgnore]
        static public System.Version UsedVersion { get; private set; } = new Version(1, 0, 0,0);

        /// <summary>
        /// 复制交易决策的交易设置
        /// </summary>
        /// <param name="tacticTradeSetting"></param>
        public void CopyTacticTradeSetting(CTacticTradeSetting tacticTradeSetting)
        {
            //策略交易
            StrategyTradeSetting.TradeSetting.CopyFrom(tacticTradeSetting, null);
            //程序交易
            ProgramTradeSetting.UnitSetting.Update(tacticTradeSetting);
        }

        /// <summary>
        /// 更新交易配置
        /// </summary>
        /// <param name="tradeSetting"></param>
        public void UpdateTradeSetting(NativeStrategyTradeSetting tradeSetting)
        {
            //策略交易
            StrategyTradeSetting.TradeSetting.Update(tradeSetting);
            //程序交易
            ProgramTradeSetting.UnitSetting.Update(tradeSetting);
        }

        #region Tag

        /// <summary>
        /// 查找交易品种
        /// </summary>
        /// <param name="goodskey"></param>
        /// <returns></returns>
        public List<TradeGoodsModel> FindGoods(GoodsKey goodskey)
        {
            // Matches each goods by comparing the GoodsKey of its data range, where CompareTo
            // returning 0 means equal. Returns every match, or an empty list when none match.
            return Goods.FindAll(c => c.GoodsSetting.DataRangeSetting.DataRange.GoodsKey.CompareTo(goodskey)==0);
        }

        /// <summary>
        /// 查找交易品种
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public List<TradeGoodsModel> FindGoods(GoodsSettingModel setting)
        {
            // Returns every goods whose setting matches the given one by EqualsGoodsAndTerm, which
            // checks goods and term.
            return Goods.FindAll(c => c.GoodsSetting.EqualsGoodsAndTerm(setting));
        }

        /// <summary>
        /// 获取交易决策列表
        /// </summary>
        /// <returns></returns>
        public List<TradeFormularModel> ReadTradeFormularList()
        {
            // Keeps only formulas whose tactic setting has AvailabOptimizing set, in list order.
            return Formulars.Where(c => c.TacticSetting.AvailabOptimizing).ToList();
        }

        /// <summary>
        /// 获取品种及周期列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetGoodsAndTerms()
        {
            // One entry per goods, in list order, shaped as "(code,term)". For example, code "ab"
            // with term text "1m" gives "(ab,1m)".
            List<string> goodstermList = new List<string>();

            foreach (var goods in Goods)
            {
                goodstermList.Add(string.Format("({0},{1})", goods.Code, goods.GoodsSetting.DataRangeSetting.DataRange.TermDescEx));
            }
            return goodstermList;
        }

        /// <summary>
        /// 创建品种字典
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, TradeGoodsModel> CreateGoodsDic()
        {
            Dictionary<int, TradeGoodsModel> dicGoods = new Dictionary<int, TradeGoodsModel>();
            foreach (var goods in Goods)
            {
                // Dictionary.Add throws ArgumentException if two goods share an ID.
                dicGoods.Add(goods.ID, goods);
            }
            return dicGoods;
        }

        /// <summary>
        /// 获取选择的品种
        /// </summary>
        /// <returns></returns>
        public List<TradeGoodsModel> ReadSelectedGoodsList(List<int> opgoodsidlist)
        {
            //创建字典
            Dictionary<int, TradeGoodsModel> dicGoods = CreateGoodsDic();
            //获取选择的品种
            List<TradeGoodsModel> goodsList = new List<TradeGoodsModel>();

            // Output follows the order of the given IDs. IDs with no goods are skipped, and a
            // repeated ID adds the same goods again.
            foreach (var goodsid in opgoodsidlist)
            {
                if (dicGoods.ContainsKey(goodsid))
                {
                    goodsList.Add(dicGoods[goodsid]);
                }
            }
            return goodsList;
        }

        /// <summary>
        /// 获取运行单元名称(品种+交易周期)
        /// </summary>
        /// <returns></returns>
        public string GetNewUnitNameByGoodsAndTerm()
        {
            // Each name helper below uses only the first goods in the list and returns an empty
            // string when the list is empty.
            TradeGoodsModel goodsInfo = Goods.FirstOrDefault();
            if (goodsInfo == null)
                return string.Empty;
            // Builds "code_term", so code "ab" with term text "1m" gives "ab_1m".
            return string.Format("{0}_{1}",
                goodsInfo.Code,
                goodsInfo.GoodsSetting.DataRangeSetting.DataRange.TermDescEx);
        }

        /// <summary>
        /// 获取运行单元名称(品种名称+交易周期)
        /// </summary>
        /// <returns></returns>
        public string GetNewUnitNameByGoodsNameAndTerm()
        {
            TradeGoodsModel goodsInfo = Goods.FirstOrDefault();
            if (goodsInfo == null)
                return string.Empty;
            return string.Format("{0}_{1}",
                goodsInfo.Abbr,
                goodsInfo.GoodsSetting.DataRangeSetting.DataRange.TermDescEx);
        }

        /// <summary>
        /// 获取运行单元名称(品种类型)
        /// </summary>
        /// <returns></returns>
        public string GetNewUnitNameByCategory()
        {
            TradeGoodsModel goodsInfo = Goods.FirstOrDefault();
            if (goodsInfo == null)
                return string.Empty;
            // Returns the first goods' CodeType, the same value as GetNewGroupNameByCategory.
            return goodsInfo.CodeType;
        }

        /// <summary>
        /// 获取运行单元名称(交易决策)
        /// </summary>
        /// <returns></returns>
        public string GetNewUnitNameByTactics()
        {
            // Passes the codes of all formulas, in list order, to
            // TradeUnitModel.GetUnitNameByTactics with false as the second argument.
            return TradeUnitModel.GetUnitNameByTactics(Formulars.Select(c => c.Code).ToList(), false);
        }

        /// <summary>
        /// 获取分组名称(品种代码)
        /// </summary>
        /// <returns></returns>
        public string GetNewGroupNameByGoodsCode()
        {
            TradeGoodsModel goodsInfo = Goods.FirstOrDefault();
            if (goodsInfo == null)
                return string.Empty;
            // Same source as the unit-name helpers: the first goods' Code, or empty when there are
            // no goods.
            return goodsInfo.Code;
        }

        /// <summary>
        /// 获取分组名称(品种名称)
        /// </summary>
        /// <returns></returns>
        public string GetNewGroupNameByGoodsName()
        {
            TradeGoodsModel goodsInfo = Goods.FirstOrDefault();
            if (goodsInfo == null)
                return string.Empty;
            // The first goods' Abbr, which GetNewUnitNameByGoodsNameAndTerm also uses.
            return goodsInfo.Abbr;
        }

        /// <summary>
        /// 获取分组名称(品种类型)
        /// </summary>
        /// <returns></returns>
        public string GetNewGroupNameByCategory()
        {
            TradeGoodsModel goodsInfo = Goods.FirstOrDefault();
            if (goodsInfo == null)
                return string.Empty;
            // Same value as GetNewUnitNameByCategory.
            return goodsInfo.CodeType;
        }
        #endregion
    }
}
