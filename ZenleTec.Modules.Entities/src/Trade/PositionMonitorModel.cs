/*
 * Holds the settings and display rows for a position monitor that tracks position counts from
 * account, strategy, algorithm and manual sources, along with match flags. PositionMonitorModel
 * keeps the user's monitor options and clamps several numeric options in their setters. It copies
 * a subset of them to and from a mobile settings item, and it is saved to and loaded from XML
 * under the root trademonitor. PositionMonitorData flattens one native monitor position into
 * bindable long, short and net columns. PositionMonitorCheckPointSetttingInfo lets a user edit a
 * checkpoint's manual long and short counts and write them back, scaled, into the native record,
 * while the remaining classes are small holders for account, unit, tactic and selection state.
 */
using DevExpress.Mvvm;
using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Collections.Generic;
using ZenleTec.Services.Model.TradeAccount;
using CyvaNix.Common;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;
using BriviVik.Common;

namespace ZenleTec.Modules.Entities.Trade
{
    /// <summary>
    /// Persisted monitor options. Only members marked XmlAttribute, XmlElement or XmlArray reach
    /// the file. The double-underscore backing fields and the notifying accountId and goods pair
    /// are XmlIgnore, so a loaded model keeps whatever the constructor gave them.
    /// </summary>
    [XmlRoot("trademonitor")]
    public class PositionMonitorModel : ViewModelBase
    {
        public delegate bool CheckPointConfirmDelegate(List<NativeCheckPointSettingInfo> srcInfos, List<string> errorMsg, List<NativeCheckPointSettingInfo> destInfos);
        public delegate bool SyncConfirmDelegate(List<NativeMonitorOrder> srcOrders, List<NativeMonitorOrder> destOrders, bool hasRuleInvalid, List<string> lsErrorInfos);

        #region 绑定器属性
        // 是否显示所有账户和商品
        [XmlAttribute("allaccount")]
        public bool allAccountOrNot { get; set; }
        /// <summary>
        /// Backing field for accountId. Assigning it directly skips the change notification that
        /// the property setter raises.
        /// </summary>
        [XmlIgnore]
        private InvestorAccountID _accountId;
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is the same, so bound
        /// views refresh. It is not written to XML.
        /// </summary>
        [XmlIgnore]
        public InvestorAccountID accountId
        {
            get
            {
                return _accountId;
            }
            set
            {
                _accountId = value;
                RaisePropertyChanged("accountId");
            }
        }

        [XmlIgnore]
        private GoodsKey _goods;
        /// <summary>
        /// Same pattern as accountId. It notifies on each set and is excluded from XML.
        /// </summary>
        [XmlIgnore]
        public GoodsKey goods 
        {
            get
            {
                return _goods;
            }
            set
            {
                _goods = value;
                RaisePropertyChanged("goods");
            }
        }
       
        /// <summary>
        /// Stored as a child element. The constructor creates an instance, so it is non-null unless
        /// a caller or the loaded file replaces it.
        /// </summary>
        [XmlElement]
        /// <summary>
        /// 算法下单设置
        /// </summary>
        public GoodsAlgorithmTradeSetting AlgoSetting { get; set; }

        [XmlAttribute("useAdvancedSetting")]
        public bool useAdvancedSettingOrNot { get; set; }
        [XmlAttribute("allgoods")]
        public bool allGoodsOrNot { get; set; }

        /// <summary>
        /// 只显示账户不匹配持仓
        /// </summary>
        ///
        [XmlAttribute("onlynomatch")]
        public bool onlyShowMismatchingOrNot { get; set; }

        /// <summary>
        /// 只显示人工单
        /// </summary>
        ///
        [XmlAttribute("onlymanual")]
        public bool onlyShowManualOrNot { get; set; }
        /// <summary>
        /// 同步比例
        /// </summary>
        /// 
        [XmlAttribute("synratio")]
        public SynchronousRatio syschronousRatio { get; set; }
        /// <summary>
        /// 只显示轧差
        /// </summary>
        /// 
        [XmlAttribute("onlynetpos")]
        public bool onlyNetPositionOrNot { get; set; }
        /// <summary>
        /// 委托价格
        /// </summary>
        /// 
        [XmlIgnore]
        public double __entrustmentPrice = 0;
        /// <summary>
        /// Negative input is stored as 0; for example, setting -5 leaves 0 and setting 12.5 keeps
        /// 12.5. Writing the public __entrustmentPrice field directly bypasses this floor.
        /// </summary>
        [XmlAttribute("goodsprice")]
        public double entrustmentPrice
        {
            get
            {
                return __entrustmentPrice;
            }
            set
            {
                if (value < 0)
                    __entrustmentPrice = 0;
                else
                    __entrustmentPrice = value;
            }
        }
        /// <summary>
        /// 是否使用报价偏移
        /// </summary>
        [XmlAttribute("usepriceoffset")]
        public bool usePriceOffsetOrderOrNot { get; set; }
        /// <summary>
        /// 报价偏移
        /// </summary>
        [XmlIgnore]
        public int __priceOffsetOrderNum = 0;
        /// <summary>
        /// Unlike the neighbouring numeric options, this setter passes any value through unchanged,
        /// including negatives.
        /// </summary>
        [XmlAttribute("priceoffset")]
        public int priceOffsetOrderNum
        {
            get
            {
                return __priceOffsetOrderNum;
            }
            set
            {
                __priceOffsetOrderNum = value;
            }
        }
        /// <summary>
        /// 下单方式
        /// </summary>

        [XmlIgnore]
        public NativeSyncModeType __syncModelType;
        /// <summary>
        /// Not assigned in the constructor, so a new model holds the enum's default value until it
        /// is set or loaded.
        /// </summary>
        [XmlAttribute("syncmodeltype")]
        public NativeSyncModeType SyncModelType
        {
            get
            {
                return __syncModelType;
            }
            set
            {
                __syncModelType = value;
            }
        }
        /// <summary>
        /// 只补差不同步
        /// </summary>
        [XmlAttribute]
        public bool onlySyncSelect { get; set; }
        /// <summary>
        /// 是否开启一键定时刷新
        /// </summary>
        
        [XmlAttribute("timingrefresh")]
        public bool refreshOrderOrNot { get; set; }
        
        /// <summary>
        /// 定时刷新间隔
        /// </summary>
        [XmlIgnore]
        public int __refreshOrderSec;
        /// <summary>
        /// Values below 1 become 1 here. ResetNewSettings and CopySettingFromMobile apply a
        /// stricter floor of 3, so the effective minimum depends on which path set the value last.
        /// </summary>
        [XmlAttribute("refreshsec")]
        public int refreshOrderSec
        {
            get
            {
                return __refreshOrderSec;
            }
            set
            {
                if (value < 1)
                    __refreshOrderSec = 1;
                else __refreshOrderSec = value;
            }
        }
        /// <summary>
        /// 是否连续补单监控
        /// </summary>
        [XmlAttribute("continuousOrder")]
        public bool continuousOrder
        {
            // Kept in the ViewModelBase property store rather than a field, so changes notify
            // bound views, unlike the plain auto-properties around it.
            get { return GetProperty(() => continuousOrder); }
            set { SetProperty(() => continuousOrder, value); }
        }
        /// <summary>
        /// 连续补单间隔
        /// </summary>

        [XmlIgnore]
        public int __continuousOrderNum;
        /// <summary>
        /// Values below 2 are stored as 2; for example, 0 or 1 become 2, and 5 stays 5.
        /// </summary>
        [XmlAttribute("continuenomatchnum")]
        public int continuousOrderNum
        {
            get
            {
                return __continuousOrderNum;
            }
            set
            {
                if (value < 2)
                    __continuousOrderNum = 2;
                else
                    __continuousOrderNum = value;
            }
        }
        /// <summary>
        /// 用于启动监控界面新加账户的项目
        /// </summary>
        [XmlArray("AccountInfos"), XmlArrayItem("AccountInfo")]
        public List<CPositionMonitorAccountInfo> forStartAccountInfo { get; set; }
        /// <summary>
        /// 对于账户显示的处理
        /// </summary>
        /// 
        [XmlAttribute("watchgoodsincludeornot")]
        public bool watchGoodsIncludeOrNot { get; set; }
        [XmlAttribute("filterbyGoodsCategory")]
        public bool filterbyGoodsCategory { get; set; }

        /// <summary>
        /// Serialized as a watchgoods element with one watchgood child per entry. The constructor
        /// starts it empty.
        /// </summary>
        [XmlArray("watchgoods"), XmlArrayItem("watchgood")]
        public List<GoodsKey> watchGoodsList { get; set; }
        #endregion


        /// <summary>
        /// Sets defaults and then calls ResetNewSettings, which overrides some of them.
        /// allAccountOrNot therefore ends up true even though it is assigned false here.
        /// refreshOrderSec stays at 25 because it is already at least 3.
        /// </summary>
        public PositionMonitorModel()
        {
            AlgoSetting = new GoodsAlgorithmTradeSetting();
            allAccountOrNot  = false;
            accountId = new InvestorAccountID();
            goods = new GoodsKey();
            onlyShowMismatchingOrNot  = false;
            onlyShowManualOrNot = false;
            syschronousRatio = SynchronousRatio.all;
            onlyNetPositionOrNot = false;
            entrustmentPrice = 0;
            usePriceOffsetOrderOrNot = true;
            priceOffsetOrderNum = 0;
            refreshOrderOrNot = false;
            refreshOrderSec = 25;
            continuousOrder  = false;
            continuousOrderNum = 3;
            watchGoodsList = new List<GoodsKey>();
            forStartAccountInfo = new List<CPositionMonitorAccountInfo>();
            ResetNewSettings();
        }
        /// <summary>
        /// 重新设置新增的设置项
        /// </summary>
        public void ResetNewSettings()
        {
            // Raises a saved refresh interval below 3 to 3, for example 1 becomes 3. It then
            // forces the advanced-setting, all-account and all-goods flags to true whatever they
            // held before.
            if (refreshOrderSec < 3)
            {//补单监控刷新密度默认3秒(修复v2.4.0.24 及之前的保存信息不合理的问题)
                refreshOrderSec = 3;
            }
            useAdvancedSettingOrNot = true;
            allAccountOrNot = true;
            allGoodsOrNot = true;
        }
        #region 同手机端持仓监控交互
        /// <summary>
        /// Copies the timed-refresh switch, interval, continuous-sync switch and mismatch count to
        /// the mobile item as they are, without clamping.
        /// </summary>
        public void CopySettingToMobile(BriviVik.Modules.Entities.MonitorSettingDataItem dest)
        {
            dest.EnableTimedRefresh = refreshOrderOrNot;
            dest.RefreshSeconds = refreshOrderSec;
            dest.EnableAutoSync = continuousOrder;
            dest.UnmatchTimes = continuousOrderNum;
        }
        /// <summary>
        /// Reverse of CopySettingToMobile. Incoming numbers are bounded before they are stored, so
        /// values from the mobile side cannot go below the desktop floors or above 99999.
        /// </summary>
        public void CopySettingFromMobile(BriviVik.Modules.Entities.MonitorSettingDataItem src)
        {
            refreshOrderOrNot = src.EnableTimedRefresh;
            // The interval is bounded to 3..99999; for example, 2 becomes 3, 60 stays 60 and
            // 150000 becomes 99999.
            if (src.RefreshSeconds < 3)
                refreshOrderSec = 3;
            else
                refreshOrderSec = src.RefreshSeconds > 99999 ? 99999 : src.RefreshSeconds;
            continuousOrder = src.EnableAutoSync;
            // The mismatch count is bounded to 2..99999. The lower bound matches the
            // continuousOrderNum setter's own floor.
            if (src.UnmatchTimes < 2)
                continuousOrderNum = 2;
            else
                continuousOrderNum = src.UnmatchTimes > 99999 ? 99999 : src.UnmatchTimes;
        }
        #endregion
        /// <summary>
        /// Writes the whole model to the given file through XmlSerialize.
        /// </summary>
        static public void Serializer(PositionMonitorModel _tpMonitor, string filename)
        {
            XmlSerialize.Serializer(_tpMonitor, filename, true);
        }
        /// <summary>
        /// Reads a model back from the file. The root name passed here must match the XmlRoot name
        /// on the class.
        /// </summary>
        static public PositionMonitorModel Deserializer(string filename)
        {
            return XmlSerialize.Deserialize<PositionMonitorModel>(filename, "trademonitor", true);
        }

    }

    /// <summary>
    /// 用于启动监控界面新加账户的处理
    /// </summary>
    /// 
    public class CPositionMonitorAccountInfo : BindableBase
    {
        /// <summary>
        /// Defaults to a fresh account id with the entry selected.
        /// </summary>
        public CPositionMonitorAccountInfo()
        {
            AccountID = new InvestorAccountID();
            Selected = true;
        }
        /// <summary>
        /// Keeps the given account id reference rather than cloning it, so later changes to that
        /// object show here.
        /// </summary>
        public CPositionMonitorAccountInfo(InvestorAccountID accountID)
        {
            AccountID = accountID;
            Selected = true;
        }
        /// <summary>
        /// Copy constructor. It clones the account id and copies the selection state, so the new
        /// entry does not share the AccountID object with src.
        /// </summary>
        public CPositionMonitorAccountInfo(CPositionMonitorAccountInfo src)
        {
            AccountID = new InvestorAccountID(src.AccountID);
            Selected = src.Selected;
        }
        [XmlElement]
        public InvestorAccountID AccountID { get; set; }
        /// <summary>
        /// Stored in the BindableBase property store, so toggling it notifies bound views.
        /// </summary>
        [XmlAttribute]
        public bool Selected
        {
            get { return GetProperty(() => Selected); }
            set { SetProperty(() => Selected, value); }
        }
    }
    public class PmVolumnData
    {
        public NativeTradeAccountID AccountId { get; set;}
        public NativeCodeID Goods { get; set; }
        public long Volume { get;set; }
    }

    /// <summary>
    /// One monitor grid row built from a native position. The net columns are always filled, while
    /// the long and short columns are filled only for the sides requested.
    /// </summary>
    public class PositionMonitorData
    {
        public InvestorAccountID accountId { get; set; }
        public GoodsKey goods { get; set; }
        //账户Tag
        public string AccountDesc { get { return accountId?.Desc; } }

        //展示品种
        public string GoodsCode { get { return goods?.Goods; } }

        public string GoodsName { get;set; }

        public string GoodsCodeType { get; set; }

        public long accountWarehouse { get; set; }
        public long systemWarehouse { get; set; }
        public long activeWarehouse { get; set; }
        public long unsendWarehouse { get; set; }
        public long theoryWarehouseGap { get; set; }
        public long nLongPosDiff { get; set; }
        public long nShortPosDiff { get; set; }
        /// <summary>
        /// Text form of eMatchType, produced by CNativeEnumConvert each time it is read.
        /// </summary>
        public string strMatchTypeDesc { get { return CNativeEnumConvert.ConvertToDescription(eMatchType); } }
        public double NetRatio { get; set; }
        public NativeSyncRuleType eMatchType { get; set; }
        public long manualWarehouse { get; set; }
        /// <summary>
        /// 是否匹配： false:黄色不轧差 true:轧差匹配
        /// </summary>
        public bool matching { get; set; }
        public string MatchDesc { get { return NormalCommon.GetBoolFlagString(matching); } }

        /// <summary>
        /// 多空证券单匹配 : true绿色已轧差，false红色未轧差
        /// </summary>
        public bool bMatchLongShort { get; set; }
        public string MatchLongShortDesc { get { return NormalCommon.GetBoolFlagString(bMatchLongShort); } }
        /// <summary>
        /// 轧差一致： true绿色已一致 false红色未一致
        /// </summary>
        public bool bMatchNetTrade { get; set; }
        public string MatchNetTradeDesc { get { return NormalCommon.GetBoolFlagString(bMatchNetTrade); } }
        /// <summary>
        /// 持仓差一致： true绿色已一致 false红色未一致
        /// </summary>
        public bool bMatchPosDiff { get; set; }
        public string MatchPosDiffDesc { get { return NormalCommon.GetBoolFlagString(bMatchPosDiff); } }


        // 多头子面板
        public long accountMulti { get; set; }
        public long algoMulti { get; set; }

        public long systemMulti { get; set; }
        public long activeMulti { get; set; }
        public long unsendMulti { get; set; }

        //主体系统
        public long systemActMulti { get; set; }        
        public long systemUnFinishMulti { get; set; }
        public long manualMulti { get; set; }

        // 空头子面板
        public long accountEmpty { get; set; }
        public long algoEmpty { get; set; }
        public long systemEmpty { get; set; }
        public long activeEmpty { get; set; }
        public long unsendEmpty { get; set; }
        //主体系统
        public long systemActEmpty { get; set; }
        public long systemUnFinishEmpty { get; set; }
        public long manualEmpty { get; set; }

        /// <summary>
        /// 账户单元持仓信息
        /// </summary>
        /// 
        public List<NativeMonitorTradeUnitPosInfo> UnitSysPos;

        /// <summary>
        /// Gives accountId, goods and UnitSysPos non-null starting values, so a default row can be
        /// bound before data arrives.
        /// </summary>
        public PositionMonitorData()
        {
            accountId = new InvestorAccountID();
            goods = new GoodsKey();
            eMatchType = default(NativeSyncRuleType);
            UnitSysPos = new List<NativeMonitorTradeUnitPosInfo>();
        }

        /// <summary>
        /// Clones the account and goods keys from the native position and copies the net counts and
        /// match flags unconditionally. Long fields are set only when bLong is true and short
        /// fields only when bShort is true; the skipped side keeps zero. For example, with bLong
        /// true and bShort false, accountEmpty and nShortPosDiff stay 0.
        /// </summary>
        public PositionMonitorData(NativeMonitorPosition position, bool bLong, bool bShort)
        {
            accountId = new InvestorAccountID(position.tid);
            goods = new GoodsKey(position.codeId);

            NetRatio = position.accountPosInfo.netLever;
            
            accountWarehouse = position.accountPosInfo.netPos;
            systemWarehouse = position.strategyPosInfo.singalSumPos.netPos;
            activeWarehouse = position.strategyPosInfo.activeSumPos.netPos;
            unsendWarehouse = position.strategyPosInfo.unsendSumPos.netPos;
            theoryWarehouseGap = position.theoryPosDif;
            manualWarehouse = position.manualPosInfo.netPos;
            matching = position.isMatchTheory;
            bMatchLongShort = position.isMatchLongShort;
            bMatchNetTrade = position.isMatchNetPos;
            bMatchPosDiff = position.isMatchPosDif;
            // activeMulti and systemActMulti both read the same activeSumPos long count.
            // systemMulti reads the signal sum instead.
            if (bLong)
            {
                accountMulti = position.accountPosInfo.longPos;
                algoMulti = position.algoPosInfo.longPos;
                systemMulti = position.strategyPosInfo.singalSumPos.longPos;
                activeMulti = position.strategyPosInfo.activeSumPos.longPos;
                unsendMulti = position.strategyPosInfo.unsendSumPos.longPos;

                // 主体系统
                systemActMulti = position.strategyPosInfo.activeSumPos.longPos;
                systemUnFinishMulti = position.strategyPosInfo.unfinishSumPos.longPos;
                manualMulti = position.manualPosInfo.longPos;
                nLongPosDiff = position.longPosDif;
            }
                
            // Mirrors the long block for the short side. activeEmpty and systemActEmpty share the
            // activeSumPos short count.
            if (bShort)
            {
                accountEmpty = position.accountPosInfo.shortPos;
                algoEmpty = position.algoPosInfo.shortPos;
                systemEmpty = position.strategyPosInfo.singalSumPos.shortPos;
                activeEmpty = position.strategyPosInfo.activeSumPos.shortPos;
                unsendEmpty = position.strategyPosInfo.unsendSumPos.shortPos;
                //主体系统
                systemActEmpty = position.strategyPosInfo.activeSumPos.shortPos;
                systemUnFinishEmpty = position.strategyPosInfo.unfinishSumPos.shortPos;
                manualEmpty = position.manualPosInfo.shortPos;
                nShortPosDiff = position.shortPosDif;
            }
            eMatchType = position.syncRule;

            UnitSysPos = new List<NativeMonitorTradeUnitPosInfo>();
            // Unit positions are copied into a new list, so the row holds an empty list rather
            // than null when the native side has none.
            if(position.strategyPosInfo.tradeUnitPos != null)
                UnitSysPos.AddRange(position.strategyPosInfo.tradeUnitPos);
        }

        /// <summary>
        /// Compares only the match type and the account, algo, system and manual counts. Two rows
        /// that differ only in active, unsent or unfinished counts, match flags, NetRatio or unit
        /// positions count as equal. rhs must not be null.
        /// </summary>
        public bool EqualDatas(PositionMonitorData rhs)
        {
            return eMatchType == rhs.eMatchType &&
            accountWarehouse == rhs.accountWarehouse &&
            systemWarehouse  == rhs.systemWarehouse &&
            manualWarehouse  == rhs.manualWarehouse &&
            accountMulti == rhs.accountMulti &&
            algoMulti    == rhs.algoMulti &&
            systemMulti  == rhs.systemMulti &&
            manualMulti  == rhs.manualMulti &&
            accountEmpty == rhs.accountEmpty &&
            algoEmpty    == rhs.algoEmpty &&
            systemEmpty  == rhs.systemEmpty &&
            manualEmpty  == rhs.manualEmpty;
        }
    }

    /// <summary>
    /// Pairs one account with a list of goods keys. The default constructor leaves the account null
    /// but always creates the list.
    /// </summary>
    public class CAccountDis
    {
        public CAccountDis()
        {
            account = null;
            goodsItem = new List<GoodsKey>();
        }
        public CAccountDis(InvestorAccountID account)
        {
            this.account = account;
            goodsItem = new List<GoodsKey>();
        }

        public InvestorAccountID account { get; set; }
        public List<GoodsKey> goodsItem { get; set; }
    }
    /// <summary>
    /// 检查点设置
    /// </summary>
    public class PositionMonitorCheckPointSetttingInfo : BindableBase
    {
        /// <summary>
        /// Initialises the editable counts from the native record. The order matters: the LongNum
        /// setter computes LongDiff from LongOld while LongOld is still 0, and the next lines then
        /// overwrite LongDiff with the native diff. For example, longPos 10 and longDiff 4 give
        /// LongOld 6 and LongDiff 4.
        /// </summary>
        public PositionMonitorCheckPointSetttingInfo(NativeCheckPointSettingInfo info)
        {
            NativeInfo = info;
            AccountID = new InvestorAccountID(info.manualPosition.tid);
            GoodsKey = new GoodsKey(info.manualPosition.codeId);
            LongNum = info.manualPosition.posInfo.longPos;
            ShortNum = info.manualPosition.posInfo.shortPos;
            LongDiff = info.longDiff;
            ShortDiff = info.shortDiff;
            // The old counts are derived as current minus diff, so later edits to LongNum or
            // ShortNum recompute the diff against this fixed baseline.
            LongOld = LongNum - LongDiff;
            ShortOld = ShortNum - ShortDiff;
            // Computed once here and not refreshed when the long or short counts are edited later.
            PositionDiff = LongDiff - ShortDiff;
        }

        public NativeCheckPointSettingInfo NativeInfo { get; private set; }
        public InvestorAccountID AccountID { get; set; }
        public GoodsKey GoodsKey { get; set; }
        public string AccountDesc { get { return AccountID?.Desc; } }
        public string GoodsCode { get { return GoodsKey?.Goods; } }
        public long PositionDiff { get; set; }
        public long LongOld { get; set; }
        public long LongNum
        {
            get { return GetProperty(() => LongNum); }
            set
            {
                // Negative input is ignored silently: the old value stays and LongDiff is not
                // recomputed.
                if (value < 0)
                    return;
                SetProperty(() => LongNum, value);
                // Keeps LongDiff tied to the edit. With LongOld 6, setting LongNum to 12 gives
                // LongDiff 6.
                LongDiff = LongNum - LongOld;
            }
        }
        public long LongDiff
        {
            get { return GetProperty(() => LongDiff); }
            set { SetProperty(() => LongDiff, value); }
        }
        public long ShortOld { get; set; }
        public long ShortNum
        {
            get { return GetProperty(() => ShortNum); }
            set
            {
                // Same rule as LongNum: negative input leaves ShortNum and ShortDiff unchanged.
                if (value < 0)
                    return;

                SetProperty(() => ShortNum, value);
                // With ShortOld 3, setting ShortNum to 1 gives ShortDiff -2.
                ShortDiff = ShortNum - ShortOld;
            }
        }
        public long ShortDiff
        {
            get { return GetProperty(() => ShortDiff); }
            set { SetProperty(() => ShortDiff, value); }
        }

        /// <summary>
        /// Scales the edited counts by mul through GetNum and stores them in NativeInfo, the object
        /// given to the constructor. It then recomputes the native diffs from the scaled counts
        /// minus the unscaled old counts. For example, LongNum 4, mul 2 and LongOld 6 store longPos
        /// 8 and longDiff 2. The bound LongNum and LongDiff properties are not changed.
        /// </summary>
        public void SetToNativeInfo(double mul, bool lessOne)
        {
            NativeInfo.manualPosition.posInfo.longPos = GetNum(LongNum, mul, lessOne);
            NativeInfo.manualPosition.posInfo.shortPos = GetNum(ShortNum, mul, lessOne); ;
            NativeInfo.longDiff = NativeInfo.manualPosition.posInfo.longPos - LongOld;
            NativeInfo.shortDiff = NativeInfo.manualPosition.posInfo.shortPos - ShortOld;
        }

        /// <summary>
        /// Converts a count to a scaled whole count. Zero or negative input returns 0.
        /// </summary>
        private long GetNum(long num, double mul, bool lessOne)
        {
            if (num <= 0)
                return 0;
            // With lessOne true, any positive count maps to at least 1; with lessOne false, the
            // floor is 0.
            long n = lessOne == true ? 1 : 0;
            double d = num * mul;
            // A product below the floor, or within the 0.01 tolerance of it as judged by
            // NormalCommon.IsZero, returns the floor. For example, num 3, mul 0.2 and lessOne true
            // give d = 0.6 and return 1.
            if(d < n || NormalCommon.IsZero(d - n, 0.01))
                return n;
            // Otherwise it rounds halves away from zero through decimal; for example, 5 × 0.5 =
            // 2.5 returns 3, and 3 × 0.2 with lessOne false returns 1.
            return (long)Math.Round((decimal)d, MidpointRounding.AwayFromZero);
        }
    }

    //账户单元持仓(1.8.0.0添加)
    public class CUnitSysPositionData
    {
        public CUnitSysPositionData() { }
        /// <summary>
        /// Copies signal, active, unsent, prior-day signal and unfinished counts for both sides.
        /// nActiveLongPosition and nActLongPosition receive the same active long value, and the
        /// short pair does the same.
        /// </summary>
        public CUnitSysPositionData(NativeMonitorTradeUnitPosInfo info)
        {
            strUnit = info.tradeUnitName;
            nLongPosition = info.singalPosInfo.longPos;
            nActiveLongPosition = info.activePosInfo.longPos;
            nUnsendLongPosition = info.unsendPosInfo.longPos;
            
            nYesLongPosition = info.yesSingalPosInfo.longPos;
            nActLongPosition = info.activePosInfo.longPos;
            nUnFinishLongPosition = info.unfinishPosInfo.longPos;


            nShortPosition = info.singalPosInfo.shortPos;
            nActiveShortPosition = info.activePosInfo.shortPos;
            nUnsendShortPosition = info.unsendPosInfo.shortPos;
            
            nYesShortPosition = info.yesSingalPosInfo.shortPos;
            nActShortPosition = info.activePosInfo.shortPos;
            nUnFinishShortPosition = info.unfinishPosInfo.shortPos;
        }
        /// <summary>
        /// Fills only the unit name and the long and short totals from the source record. All other
        /// counts stay 0.
        /// </summary>
        public CUnitSysPositionData(torsafen.FutureBiz.NativeSourcePosition info)
        {
            strUnit = info.createSource;
            nLongPosition = info.record.Long.total;
            nShortPosition = info.record.Short.total;
        }
        //账户单元
        public string strUnit { get; set; }

        //做多数量
        public long nLongPosition { get; set; }
        public long nActiveLongPosition { get; set; }
        public long nUnsendLongPosition { get; set; }
        //昨日信号多头
        public long nYesLongPosition { get; set; }
        //活动多头
        public long nActLongPosition { get; set; }
        //非活动多头
        public long nUnFinishLongPosition { get; set; }
        
        //做空数量
        public long nShortPosition { get; set; }
        public long nActiveShortPosition { get; set; }
        public long nUnsendShortPosition { get; set; }
        //昨日信号空头
        public long nYesShortPosition { get; set; }
        //活动空头
        public long nActShortPosition { get; set; }
        //非活动空头
        public long nUnFinishShortPosition { get; set; }
        
    }

    //策略组合数据 +1.8.0.0
    public class CSysTacticPositionCore
    {
        /// <summary>
        /// Starts with an empty detail list, so callers can add to it without a null check.
        /// </summary>
        public CSysTacticPositionCore()
        {
            DetailPositions = new List<CSysTacticDetailPositionCore>();
        }
        //策略组合编码
        public string tacticCode { get; set; }
        //策略组合做多数量
        public int nLongPosition { get; set; }
        //策略组合做空数量
        public int nShortPorition { get; set; }

        //策略组合持仓明细
        public List<CSysTacticDetailPositionCore> DetailPositions { get; set; }
    }
    //策略组合持仓详细信息 +1.8.0.0
    public class CSysTacticDetailPositionCore
    {
        public CSysTacticDetailPositionCore() { }

        public IntPtr ptrData { get; set; }
        //策略组合描述
        public string ChartDesc { get; set; }
        //策略组合编码
        public string tacticCode { get; set; }
        //策略组合名称id
        public string tacticNameID { get; set; }
        //策略组合做多数量
        public int nLongPosition { get; set; }
        //策略组合做空数量
        public int nShortPorition { get; set; }
        //策略组合乘数
        public double dMultiplier { get; set; }
    }

    /// <summary>
    /// Check-box state for one account in a selection tree. UID identifies the entry and ParentID
    /// links it to another entry's UID.
    /// </summary>
    public class AccountState
    {
        Guid parentID;

        /// <summary>
        /// Each new entry gets its own CheckState and a new random UID.
        /// </summary>
        public AccountState()
        {
            CheckState = new CheckState();
            UID = Guid.NewGuid();
        }

        /// <summary>
        /// Chains to the default constructor for the CheckState and UID, then stores a clone of the
        /// given account id.
        /// </summary>
        public AccountState(InvestorAccountID accountID)
            : this()
        {
            AccountID = new InvestorAccountID(accountID);
        }

        /// <summary>
        /// Copy constructor. It shares the AccountID reference, creates a separate CheckState that
        /// copies only the Checked value, and keeps the same UID and ParentID, so the copy
        /// identifies as the same node.
        /// </summary>
        public AccountState(AccountState src)
        {
            AccountID = src.AccountID;
            CheckState = new CheckState();
            CheckState.Checked = src.CheckState.Checked;
            UID = src.UID;
            ParentID = src.ParentID;
        }

        //
        // 摘要:
        //     账户
        public InvestorAccountID AccountID { get; set; }
        /// <summary>
        /// A null AccountID stands for the all-accounts row and shows a fixed label instead of an
        /// account description.
        /// </summary>
        public string Account { get {  if (AccountID != null) return AccountID.Desc; return "所有账户"; }}

        public CheckState CheckState { get; set; }

        /// <summary>
        /// Forwards to CheckState, so it needs CheckState to be non-null; each constructor sets it,
        /// but the public setter can replace it.
        /// </summary>
        public bool Checked
        {
            get { return CheckState.Checked; }
            set { CheckState.Checked = value; }
        }

        public Guid UID { get; set; }
        public Guid ParentID { get { return parentID; } set { parentID = value; } }
    }
}
