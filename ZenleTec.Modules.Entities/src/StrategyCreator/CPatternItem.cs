/*
 * Wraps a CNativeTradeRuleProperty and its extension object as a bindable item for the pattern
 * list; nearly every property reads and writes straight through to those native objects, so they
 * are the only state. Items come from a native object, from defaults, or from a CPatternSet
 * through the constructor, Update and then UpdateSetting. ExtProperty creates the extension the
 * first time it is read, so every property built on it works without a separate setup call. Static
 * helpers decide trade-account rights from flag bits, an account list and AuthenService privilege
 * queries, recognise default strategy parameters by type and naming pattern, and map buy/sell and
 * open/close text to order sides.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Modules.Entities;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    /// <summary>
    /// 模式列表数据
    /// </summary>
    public class CPatternItem : BindableBase, IBindModel
    {
        // 用于报表
        public const int PatternReportCacheID = -6;

        /// <summary>
        /// 不可用
        /// </summary>
        private const string UnEnableStr = "-";

        /// <summary>
        /// 特殊处理 高频低频确认的类型 
        /// </summary>
        public const NativeRuleStyleType RuleStyleTypeNoneHighFreq = NativeRuleStyleType.ERuleStyle_Trade | NativeRuleStyleType.ERuleStyle_Stock | NativeRuleStyleType.ERuleStyle_Report | NativeRuleStyleType.ERuleStyle_EntryOnly | NativeRuleStyleType.ERuleStyle_ExitOnly;

        /// <summary>
        /// 程序化类型策略
        /// </summary>
        public const string DefaultProxyStrategy = "PatternProxy";

        public const EConditionFunctionType DefaultResourceLineType = EConditionFunctionType.NoLineStrategy;

        /// <summary>
        /// The default item is a user-model, single-data-type rule with VisualType 1 and
        /// SampleValue 1; no extension is attached here, and one is created on the first
        /// ExtProperty read.
        /// </summary>
        public CPatternItem()
        {
            NativeProperty = new CNativeTradeRuleProperty()
            {
                RuleType = NativeTradeRuleType.ERule_UserModel,
                DataType = NativeRuleDataType.ERuleDT_SINGLE,
                VisualType = 1,
                TermDesc = "10秒",
                SampleValue = 1
            };
        }

        /// <summary>
        /// Keeps the given object as NativeProperty without copying it, so changes made through
        /// this item show up on src and changes to src show up here.
        /// </summary>
        public CPatternItem(CNativeTradeRuleProperty src) { NativeProperty = src; }

        /// <summary>
        /// Chaining to the default constructor first ensures NativeProperty exists before the
        /// setters below write into it.
        /// </summary>
        public CPatternItem(CPatternSet set)
            : this()
        {
            StrategyName = set.StrategyName;
            // Only set at creation: Update does not touch ShowFlag, so a later Update keeps
            // whatever display mode the item has.
            ShowFlag = NativeRuleVisualType.ERuleVisual_List;
            Update(set);
        }

        /// <summary>
        /// Refreshes an existing item from a set without changing StrategyName, so Key stays the
        /// same; AuthType is forced to 3, which turns on both the bits that IsAuthCondition and
        /// IsAuthAuto test.
        /// </summary>
        public void Update(CPatternSet set)
        {
            StrategyDesc = set.StrategyDesc;
            DataType = set.DataType;
            // If no extension exists yet, this first ExtProperty read creates one, which calls
            // TacticService for the default group name.
            ExtProperty.AuthType = 3;
            RuleType = NativeTradeRuleType.ERule_UserModel;
            UpdateSetting(set);
        }

        /// <summary>
        /// Copies the time, data range, sample value, begin bar, style and the three rule flags
        /// from the set, and resets IsValid to false on every call.
        /// </summary>
        public void UpdateSetting(CPatternSet set)
        {
            // Stored as Unix milliseconds, the form that ModifyTimeDesc formats back into text.
            NativeProperty.ModifyTime = CyvaNix.Common.NormalCommon.DateTimeToUnixMillTime(set.ModifyTime);
            NativeProperty.TermDesc = set.DataRangeSetting.DataRange.TermDesc;
            SampleValue = set.DataRangeSetting.SampleValue;
            ExtProperty.IsValid = false;
            ExtProperty.SignalBeginBar = set.BeginBar;
            ExtProperty.Term = set.DataRangeSetting.DataRange.RangeTerm;
            // NormalTerm is the inverse of EnableNValue: a range that uses an N value is not a
            // normal term.
            ExtProperty.NormalTerm = !set.DataRangeSetting.DataRange.EnableNValue;
            ExtProperty.EnableDataSource = set.EnableDataSource;
            ExtProperty.styleType = set.RuleStyleType;
            // Each of these three setters sets or clears only its own bit in ruleFlag, so their
            // order does not matter.
            ReportShared = set.ReportShared;
            PositionMonitor = set.PositionMonitor;
            MulTradeAccount = set.MulTradeAccount;
        }

        /// <summary>
        /// Only the display mode is taken from src; every other setting of this item stays as it
        /// is.
        /// </summary>
        public void Update(CPatternItem src)
        {
            ShowFlag = src.ShowFlag;
        }

        public byte[] ImageDelete { get; set; }

        #region Seq
        public int Seq
        {
            get { return GetProperty(() => Seq); }
            set { SetProperty(() => Seq, value); }
        }
        #endregion

        #region ShowFlag 结果显示方式
        /// <summary>
        /// 结果显示方式
        /// NativeRuleVisualType
        /// </summary>
        public NativeRuleVisualType ShowFlag
        {
            // ShowFlag and VisualType share NativeProperty.VisualType; both setters raise a change
            // for VisualTypeDesc so bound descriptions refresh, while neither raises a change for
            // its own name.
            get { return (NativeRuleVisualType)NativeProperty.VisualType; }
            set { NativeProperty.VisualType = (int)value; RaisePropertyChanged("VisualTypeDesc"); }
        }

        public int VisualType
        {
            get
            {
                return NativeProperty.VisualType;
            }
            set
            {
                NativeProperty.VisualType = value;
                RaisePropertyChanged("VisualTypeDesc");
            }
        }

        /// <summary>
        /// 结果查看方式
        /// </summary>
        public static List<NativeRuleVisualType> VisualEnums = new List<NativeRuleVisualType>
        {
            NativeRuleVisualType.ERuleVisual_PosMenu, NativeRuleVisualType.ERuleVisual_List, NativeRuleVisualType.ERuleVisual_MonitorMenu,
            NativeRuleVisualType.ERuleVisual_Trade, NativeRuleVisualType.ERuleVisual_Mobile, NativeRuleVisualType.ERuleVisual_Mobile, NativeRuleVisualType.ERuleVisual_BoardMenu
        };

        /// <summary>
        /// Builds the display text for a visual-type bit mask: None and All get fixed words, and
        /// any other value is matched flag by flag against VisualEnums.
        /// </summary>
        public static string GetVisualTypeDesc(NativeRuleVisualType eValue)
        {
            // 通用的先
            if (eValue == NativeRuleVisualType.ERuleVisual_None)
                return "无";
            if (eValue == NativeRuleVisualType.ERuleVisual_All)
                return "全部";

            List<NativeRuleVisualType> items = new List<NativeRuleVisualType>(VisualEnums.Count);
            foreach (NativeRuleVisualType eType in VisualEnums)
            {
                // A flag counts only when all of its bits are present in eValue.
                if ((eValue & eType) == eType)
                    items.Add(eType);
            }

            // When every entry of VisualEnums matched, the result is "全部"; a value that matches
            // none of them gives an empty string.
            if (items.Count == VisualEnums.Count)
                return "全部";

            // For example, PosMenu | List yields the two descriptions joined by a comma, in
            // VisualEnums order.
            return String.Join(",", items.Select(c => CNativeEnumConvert.ConvertToDescription(c)));
        }

        /// <summary>
        /// 结果查看方式desc
        /// </summary>
        public string VisualTypeDesc
        {
            // Recomputed from ShowFlag on every read; the setter ignores the value it is given.
            get { return GetVisualTypeDesc(ShowFlag); }
            set
            {
            }
        }
        #endregion

        #region Author  和 RuleType
        /// <summary>
        /// 当前规则类型
        /// </summary>
        public NativeTradeRuleType RuleType
        {
            get { return NativeProperty.RuleType; }
            set { NativeProperty.RuleType = value; }
        }
        #endregion

        #region IsSystem是否系统模式
        /// <summary>
        /// 判断是否系统模式
        /// </summary>
        public bool IsSystem
        {
            get { return RuleType == NativeTradeRuleType.ERule_SystemModel; }
        }

        /// <summary>
        /// 用户模式
        /// </summary>
        public bool IsOwerUser
        {
            // User-owned means neither built-in nor verified; Author is empty for such items.
            get { return !IsSystem && !IsVerify; }
        }

        /// <summary>
        /// IsSystem is checked first, so a system item shows "内建" even if it is also verified.
        /// </summary>
        public string OwerDesc
        {
            get
            {
                if (IsSystem)
                    return "内建";
                if (IsVerify)
                    return ExtProperty.Author;

                return "用户";
            }
        }
        #endregion

        #region DataType数据频率
        /// <summary>
        /// 数据频率
        /// </summary>
        public NativeRuleDataType DataType
        {
            get { return NativeProperty.DataType; }
            set { NativeProperty.DataType = value; }
        }

        public string DataTypeDesc
        {
            get
            {
                // DataTypeDesc, TermDesc and SampleValueDesc all show "-" while the data source is
                // disabled, whatever value is stored.
                if (!EnableDataSource)
                    return UnEnableStr;
                return CNativeEnumConvert.ConvertToDescription(DataType);
            }
        }
        #endregion DataType数据频率

        #region 模式名称和描述
        /// <summary>
        /// 模式名称
        /// </summary>
        public string StrategyName
        {
            get { return NativeProperty.StrategyName; }
            set { NativeProperty.StrategyName = value; }
        }

        /// <summary>
        /// 模式描述
        /// </summary>
        public string StrategyDesc
        {
            get { return NativeProperty.StrategyDesc; }
            set { NativeProperty.StrategyDesc = value; }
        }
        #endregion 模式名称和描述

        #region GroupName 分组
        /// <summary>
        /// 分组名称
        /// </summary>
        public string GroupName
        {
            get { return ExtProperty.groupName; }
            set { ExtProperty.groupName = value; RaisePropertyChanged("GroupName"); }
        }
        #endregion GroupName 分组

        #region ModifyTimeDesc 修改时间
        /// <summary>
        /// 修改时间
        /// </summary>
        public string ModifyTimeDesc
        {
            // Formats the stored Unix millisecond time; UpdateSetting is what fills it from the
            // set.
            get { return CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(NativeProperty.ModifyTime, true); }
        }

        /// <summary>
        /// 到期日期
        /// </summary>
        public string ExpireTimeDesc
        {
            get { return CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(ExtProperty.ExpireTime, true); }
        }
        #endregion ModifyTimeDesc 修改时间

        #region TermDesc 数据周期
        /// <summary>
        /// 数据周期
        /// </summary>
        public string TermDesc
        {
            get
            {
                if (!EnableDataSource)
                    return UnEnableStr;
                return NativeProperty.TermDesc;
            }
        }
        #endregion TermDesc 数据周期

        #region ModuleType 模式类型

        /// <summary>
        /// True for the trade, entry-only and exit-only styles; see IsStyleTrade for how the value
        /// is matched.
        /// </summary>
        public bool EnableTrade { get { return IsStyleTrade(RuleStyleType); } }

        /// <summary>
        /// Exact comparison: a style value that combines entry-only with other bits does not count.
        /// </summary>
        public bool IsOnlyEntry()
        {
            return this.RuleStyleType == NativeRuleStyleType.ERuleStyle_EntryOnly;
        }

        public bool IsOnlyExit()
        {
            return this.RuleStyleType == NativeRuleStyleType.ERuleStyle_ExitOnly;
        }

        /// <summary>
        /// The switch matches exact values only, so a combined mask such as TradeStyles() returns
        /// false.
        /// </summary>
        public static bool IsStyleTrade(NativeRuleStyleType styleType)
        {
            switch (styleType)
            {
                case NativeRuleStyleType.ERuleStyle_Trade:
                case NativeRuleStyleType.ERuleStyle_EntryOnly:
                case NativeRuleStyleType.ERuleStyle_ExitOnly:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// OR of the same three styles that IsStyleTrade accepts one at a time, usable as a mask.
        /// </summary>
        public static NativeRuleStyleType TradeStyles()
        {
            return NativeRuleStyleType.ERuleStyle_Trade | NativeRuleStyleType.ERuleStyle_EntryOnly | NativeRuleStyleType.ERuleStyle_ExitOnly;
        }

        /// <summary>
        /// 持仓盈亏监测
        /// </summary>
        public bool PositionMonitor
        {
            get { return CyvaNix.Common.NormalCommon.CheckConstainsFlag(ExtProperty.ruleFlag, (uint)NativeTradeRulerSetFlag.PositionMonitor); }
            set
            {
                // Setting ORs the bit into ruleFlag; clearing passes ruleFlag and the bit to
                // GetDisFlag. No other bit is touched in either case.
                int flag = (int)NativeTradeRulerSetFlag.PositionMonitor;
                if (value)
                    ExtProperty.ruleFlag |= flag;
                else
                    ExtProperty.ruleFlag = CyvaNix.Common.NormalCommon.GetDisFlag(ExtProperty.ruleFlag, flag);
            }
        }

        /// <summary>
        /// 多交易账户执行
        /// </summary>
        public bool MulTradeAccount
        {
            // Same bit pattern as PositionMonitor, on the MulTradeAccount bit of the shared
            // ruleFlag.
            get { return CyvaNix.Common.NormalCommon.CheckConstainsFlag(ExtProperty.ruleFlag, (uint)NativeTradeRulerSetFlag.MulTradeAccount); }
            set
            {
                int flag = (int)NativeTradeRulerSetFlag.MulTradeAccount;
                if (value)
                    ExtProperty.ruleFlag |= flag;
                else
                    ExtProperty.ruleFlag = CyvaNix.Common.NormalCommon.GetDisFlag(ExtProperty.ruleFlag, flag);
            }
        }

        /// <summary>
        /// 是否报表
        /// </summary>
        public bool EnableReport { get { return RuleStyleType == NativeRuleStyleType.ERuleStyle_Report; } }

        /// <summary>
        /// 是否保留报表及标记
        /// </summary>
        public bool ReportShared
        {
            // Same bit pattern as PositionMonitor, on the ReportShared bit.
            get { return CyvaNix.Common.NormalCommon.CheckConstainsFlag(ExtProperty.ruleFlag, (uint)NativeTradeRulerSetFlag.ReportShared); }
            set
            {
                int flag = (int)NativeTradeRulerSetFlag.ReportShared;
                if (value)
                    ExtProperty.ruleFlag |= flag;
                else
                    ExtProperty.ruleFlag = CyvaNix.Common.NormalCommon.GetDisFlag(ExtProperty.ruleFlag, flag);
            }
        }

        /// <summary>
        /// 是否高频
        /// </summary>
        public bool EnableHighFreq { get { return RuleStyleType == NativeRuleStyleType.ERuleStyle_Freq; } }

        /// <summary>
        /// 模式类型
        /// </summary>
        public NativeRuleStyleType RuleStyleType
        {
            // Kept in the extension's styleType; EnableTrade, EnableReport, EnableHighFreq,
            // IsOnlyEntry and IsOnlyExit all read this value.
            get { return ExtProperty.styleType; }
            set { ExtProperty.styleType = value; }
        }

        public string TypeDesc { get { return CNativeEnumConvert.ConvertToDescription(RuleStyleType); } }

        public bool EnableDataSource
        {
            get { return ExtProperty.EnableDataSource; }
            set { ExtProperty.EnableDataSource = value; }
        }

        /// <summary>
        /// 采样数据
        /// </summary>
        public long SampleValue
        {
            get { return NativeProperty.SampleValue; }
            set { NativeProperty.SampleValue = value; }
        }

        public string SampleValueDesc
        {
            get
            {
                if (!EnableDataSource)
                    return UnEnableStr;
                return NativeProperty.SampleValue.ToString();
            }
        }
        #endregion ModuleType 模式类型

        #region 授权
        /// <summary>
        /// Bit 1 of AuthType; the default AuthType of 3 has both this bit and the bit 2 tested by
        /// IsAuthAuto.
        /// </summary>
        public bool IsAuthCondition
        {
            get
            {
                int flag = 1;
                return (ExtProperty.AuthType & flag) == flag;
            }
        }

        public bool IsAuthAuto
        {
            get
            {
                int flag = 2;
                return (ExtProperty.AuthType & flag) == flag;
            }
        }

        public string AuthDesc
        {
            get
            {
                List<string> desc = new List<string>();
                if (IsAuthCondition)
                    desc.Add("模式");
                if (IsAuthAuto)
                    desc.Add("程序化");

                // For example, AuthType 3 gives "模式&程序化", 2 gives "程序化", and 0 gives "无".
                return desc.Count <= 0 ? "无" : String.Join("&", desc);
            }
        }

        #endregion 授权

        /// <summary>
        /// 是否已经过期
        /// </summary>
        public bool IsExpired { get { return NativeProperty.isExpired(); } }

        #region IsVertify
        /// <summary>
        /// 是否已经验证
        /// </summary>
        public bool IsVerify { get { return ExtProperty.Verify; } }
        #endregion

        #region Author  作者
        public string Author
        {
            get
            {
                // Only verified or system items report an author, so Key and EqualName treat user
                // items as having no author.
                if (!IsVerify && !IsSystem)
                    return String.Empty;

                return ExtProperty.Author;
            }
        }
        #endregion Author 作者

        #region Key  全局唯一KEY
        public string Key
        {
            // Name "Abc" with author "X" gives "Abc@X"; a user item gives just "Abc".
            get { return string.IsNullOrEmpty(Author) ? StrategyName : String.Format("{0}@{1}", StrategyName, Author); }
        }
        #endregion Key

        /// <summary>
        /// 本地属性
        /// </summary>
        public CNativeTradeRuleProperty NativeProperty { get; private set; }

        /// <summary>
        /// Creates the extension with defaults (AuthType 3, SignalBeginBar 1, default group from
        /// TacticService) the first time it is read and stores it on NativeProperty, so this getter
        /// always returns an object.
        /// </summary>
        public CNativeExtendRuleProperty ExtProperty
        {
            get
            {
                if (NativeProperty.ExtProperty == null)
                    NativeProperty.ExtProperty = new CNativeExtendRuleProperty()
                    {
                        IsValid = false,
                        AuthType = 3,
                        SignalBeginBar = 1,
                        groupName = ZenleTec.Services.Tactic.TacticService.Instance.GetDefaultPatternGroup()
                    };

                return NativeProperty.ExtProperty;
            }
        }

        /// <summary>
        /// Reads Flag from ExtProperty, which creates the extension first if none exists.
        /// </summary>
        public int ExtFlag { get { return ExtProperty == null ? 0 : ExtProperty.Flag; } }

        #region 权限处理
        public NativeModuleMode GetSuperModuleMode() { return GetSuperModuleMode(ExtProperty); }

        public bool IsSuperAuth() { return IsSuperAuth((ExtProperty)); }

        public static NativeModuleMode GetSuperModuleMode(CNativeExtendRuleProperty extProperty)
        {
            // MM_SYSTEM when bit 2 of the extension's Flag is set, otherwise MM_NORMEL.
            return IsSuperAuth(extProperty) ? NativeModuleMode.MM_SYSTEM : NativeModuleMode.MM_NORMEL;
        }

        public static bool IsSuperAuth(CNativeExtendRuleProperty extProperty)
        {
            return extProperty == null ? false : IsSuperAuth(extProperty.Flag);
        }

        public static bool IsSuperAuth(int flag)
        {
            // Zero or negative flags return false before any bit test, so a negative flag never
            // counts even when bit 2 is set.
            if (flag <= 0)
                return false;

            int setFlag = 2;
            return (flag & setFlag) == setFlag;
        }

        public static bool IsLimitedAccount(int flag)
        {
            if (flag <= 0)
                return false;

            // Bit 8 marks an item limited to the accounts in its AccountList.
            int setFlag = 8;
            return (flag & setFlag) == setFlag;
        }

        /// <summary>
        /// 检查交易账户合法性
        /// </summary>
        /// <param name="tradeUser"></param>
        /// <param name="brokerID"></param>
        /// <returns></returns>
        public bool CheckTradeAccountEnable(string tradeUser, uint brokerID)
        {
            // Uses this item's Flag and AccountList; ExtProperty creates the extension first if it
            // does not exist.
            return CheckTradeAccountEnable(this.ExtFlag, ExtProperty?.AccountList, tradeUser, brokerID);
        }

        /// <summary>
        /// 检查交易账户合法性
        /// </summary>
        /// <param name="tradeUser"></param>
        /// <param name="brokerID"></param>
        /// <returns></returns>
        public static bool CheckTradeAccountEnable(int flag, List<string> limitAccounts, string tradeUser, uint brokerID)
        {
            // Without the limited-account bit, any account passes.
            if (!IsLimitedAccount(flag))
                return true;

            // A limited item with no listed accounts rejects every account.
            if (limitAccounts == null || limitAccounts.Count == 0)
                return false;

            // Entries must read "user@broker", e.g. user "u1" with broker 9 must appear exactly as
            // "u1@9".
            if (limitAccounts.Contains(string.Format("{0}@{1}", tradeUser, brokerID)))
                return true;

            return false;
        }

        /// <summary>
        /// 判断是否全部交易权限
        /// </summary>
        /// <returns></returns>
        public bool IsTradeAccountEnableRights(string tradeUser, uint brokerID)
        {
            // 检查交易账户的合法性。
            if (!CheckTradeAccountEnable(tradeUser, brokerID))
                return false;

            // 超级模式跳出
            if (IsSuperAuth(ExtFlag))
                return true;

            // 检查特征交易权限 TradeSignalCondition
            if (IsAuthCondition && !ZenleTec.Services.Authen.AuthenService.Instance.QryTradeAccountPrivilege(tradeUser, (int)brokerID, NativePrivilegeType.PTA_CONDORDER).Enable)
                return false;

            // 检查程序化交易权限 TradeSignalAuto
            if (IsAuthAuto && !ZenleTec.Services.Authen.AuthenService.Instance.QryTradeAccountPrivilege(tradeUser, (int)brokerID, NativePrivilegeType.PTA_PROCEDURALORDER).Enable)
                return false;

            // Reached when the account passes the limit list and, unless super-authorized, each
            // bit set in AuthType has had its privilege confirmed by AuthenService; because the
            // account check runs first, super authorization never bypasses a limited account list.
            return true;
        }

        /// <summary>
        /// 判断是否自动模式交易的
        /// </summary>
        /// <returns></returns>
        public bool IsTradeAccountEnableAuto(string tradeUser, uint brokerID)
        {
            // Uses this item's flag and list with the default PTA_PROCEDURALORDER privilege.
            return IsTradeAccountEnableAuto(ExtFlag, ExtProperty?.AccountList, tradeUser, brokerID);
        }

        /// <summary>
        /// 判断是否自动模式交易的
        /// </summary>
        /// <returns></returns>
        public static bool IsTradeAccountEnableAuto(int flag, List<string> limitAccounts, string tradeUser, uint brokerID, NativePrivilegeType privilegeType = NativePrivilegeType.PTA_PROCEDURALORDER)
        {
            // 检查交易账户的合法性。
            if (!CheckTradeAccountEnable(flag, limitAccounts, tradeUser, brokerID))
                return false;

            // 超级模式跳出
            if (IsSuperAuth(flag))
                return true;

            // 检查程序化交易权限 TradeSignalAuto
            if (ZenleTec.Services.Authen.AuthenService.Instance.QryTradeAccountPrivilege(tradeUser, (int)brokerID, privilegeType).Enable)
                return true;

            // Reached when the account was allowed but neither super authorization nor the
            // privilegeType query let it through; unlike IsTradeAccountEnableRights, the AuthType
            // bits play no part here.
            return false;
        }
        #endregion

        /// <summary>
        /// 转换到本地对象中
        /// </summary>
        /// <returns></returns>
        public CNativeTradeRuleProperty ConvertToNative()
        {
            // Makes sure the extension exists and is attached, then returns the very instance this
            // item holds, so later edits to the returned object also change this item.
            NativeProperty.ExtProperty = ExtProperty;
            return NativeProperty;
        }

        #region EqualName
		/// <summary>
		/// 比较名字
		/// </summary>
		/// <param name="name"></param>
		/// <param name="author"></param>
		/// <returns></returns>
        public bool EqualName(string name, string author = "")
        {
            // 名字不一样
            if (String.Compare(name, StrategyName) != 0)
                return false;

            // 名字一样，但是作者不同
            return String.Compare(Author, GetCheckAuthor(author)) == 0;
        }

        /// <summary>
        /// Both sides use the Author rule, so two unverified user items with the same name count as
        /// equal.
        /// </summary>
        public bool EqualName(CPatternItem item)
        {
            // 名字不一样
            if (String.Compare(item.StrategyName, StrategyName) != 0)
                return false;

            // 名字一样，但是作者不同
            return String.Compare(Author, item.Author) == 0;
        }

		/// <summary>
		/// 获取作者
		/// </summary>
		/// <param name="author"></param>
		/// <returns></returns>
        public static string GetCheckAuthor(string author)
        {
            // An empty author or the current login name both become empty, so EqualName("A") and
            // EqualName("A", current user) match the current user's own unverified item alike.
            if (String.IsNullOrEmpty(author) || String.Compare(author, ZenleTec.Services.Authen.AuthenService.Instance.UserName) == 0)
                return String.Empty;
            return author;
        }
        #endregion

        /// <summary>
        /// Futures and foreign futures give Future, options give Options, stocks and funds give
        /// Stoke, and any other category gives ScreenGoods.
        /// </summary>
        public static ZenleTec.Modules.Entities.StrategyCreator.EStrategyCreatorMarketType ConvertCategoryToMarketType(torsafen.NativeCategory category)
        {
            switch (category)
            {
                case torsafen.NativeCategory.CategoryFutures:
                case torsafen.NativeCategory.CategoryForeignFutures:
                    return ZenleTec.Modules.Entities.StrategyCreator.EStrategyCreatorMarketType.Future;
                case torsafen.NativeCategory.CategoryOptions:
                    return ZenleTec.Modules.Entities.StrategyCreator.EStrategyCreatorMarketType.Options;
                case torsafen.NativeCategory.CategoryStocks:
                case torsafen.NativeCategory.CategoryFunds:
                    return ZenleTec.Modules.Entities.StrategyCreator.EStrategyCreatorMarketType.Stoke;
                case torsafen.NativeCategory.CategoryReserve9:
                default:
                    return ZenleTec.Modules.Entities.StrategyCreator.EStrategyCreatorMarketType.ScreenGoods;
            }
        }

        #region 默认参数处理

        public static bool IsDefaultPatternParamName(EPatternDefaultParamEndName nameType, string name)
        {
            // The name must start with "p" (case-insensitive); a null name throws here.
            if (!name.StartsWith("p", true, null))
                return false;

            // The suffix is the enum name, optionally with an "s", compared without case: with
            // Symbol, "pSymbol" and "PSYMBOLS" match but "Symbol" does not.
            return name.EndsWith(nameType.ToString(), true, null) || name.EndsWith(string.Format("{0}s", nameType), true, null);
        }

        public static bool IsDefaultHideOrVolumeParam(ZenleTec.Modules.Entities.Tactic.CTacticsParameter tacticsParameter, BriviVik.Modules.Entities.ETraderVolumeRule ruleType = BriviVik.Modules.Entities.ETraderVolumeRule.Unknown)
        {
            // True for a hidden parameter or for one recognised as the volume parameter for
            // ruleType.
            return IsDefaultHideParam(tacticsParameter) || IsDefaultVolumeParam(tacticsParameter.DataType, tacticsParameter.Name, ruleType);
        }

        public static bool IsDefaultVolumeParam(torsafen.NativeTBLDataType type, string name, BriviVik.Modules.Entities.ETraderVolumeRule ruleType = BriviVik.Modules.Entities.ETraderVolumeRule.Unknown)
        {
            // With an Unknown rule the naming pattern decides; otherwise the parameter must be
            // numeric and its name must equal, ignoring case, the default volume name that
            // COrderTradeSetting gives for that rule.
            if (ruleType == BriviVik.Modules.Entities.ETraderVolumeRule.Unknown)
                return IsDefaultTradeVolumeParam(type, name);

            return ZenleTec.Modules.Entities.Tactic.COptimizeParameter.IsNumricType(type) && string.Compare(COrderTradeSetting.GetDefaultVolumeParamName(ruleType), name, true) == 0;
        }

        public static bool IsDefaultHideParam(ZenleTec.Modules.Entities.Tactic.CTacticsParameter tacticsParameter)
        {
            return tacticsParameter.IsHide;
        }

        public static string GetStrDirect(torsafen.FutureBiz.Direct direct)
        {
            return direct.IsBuy() ? "买入" : "卖出";
        }

        public static string GetStrPositionType(torsafen.FutureBiz.PositionType psType)
        {
            return psType.IsOpen() ? "开仓" : "平仓";
        }

        /// <summary>
        /// Buy with open gives "买入开仓", one of the texts that GetDirectPsTypeDescExt and
        /// GetOrderSideFromValue accept.
        /// </summary>
        public static string GetDirectPsTypeDesc(torsafen.FutureBiz.Direct direct, torsafen.FutureBiz.PositionType psType)
        {
            return GetStrDirect(direct) + GetStrPositionType(psType);
        }

        public static string GetDirectPsTypeDescExt(string desc)
        {
            // The four buy/sell and open/close texts become long/short entry/exit texts; any other
            // text is returned unchanged.
            switch (desc)
            {
                case "买入开仓":
                    return "多头进场";
                case "卖出开仓":
                    return "空头进场";
                case "卖出平仓":
                    return "多头出场";
                case "买入平仓":
                    return "空头出场";
                default:
                    break;
            }

            return desc;
        }

        /// <summary>
        /// Picks the default account, symbol and volume parameters, plus side, market value and
        /// price when present, from the first setting that has all three required ones.
        /// </summary>
        public static List<ZenleTec.Modules.Entities.Tactic.CTacticsParameter> GetDefaultMovePositionParams(List<ZenleTec.Modules.Entities.Tactic.CTacticSetting> tacticSettings)
        {
            List<ZenleTec.Modules.Entities.Tactic.CTacticsParameter> items = new List<ZenleTec.Modules.Entities.Tactic.CTacticsParameter>();
            // A null or empty input gives an empty list.
            if (tacticSettings == null || tacticSettings.Count == 0)
                return items;

            foreach (var item in tacticSettings)
            {
                // Account and symbol must be string arrays; volume is tested with checkArray true,
                // so it must be DataType_Array.
                ZenleTec.Modules.Entities.Tactic.CTacticsParameter itemAccount = item.Parameters.FirstOrDefault(c => c.DataType == torsafen.NativeTBLDataType.DataType_StringArray && IsDefaultPatternParamName(EPatternDefaultParamEndName.AccountID, c.Name));
                if (itemAccount == null)
                    continue;

                ZenleTec.Modules.Entities.Tactic.CTacticsParameter itemSymbol = item.Parameters.FirstOrDefault(c => c.DataType == torsafen.NativeTBLDataType.DataType_StringArray && IsDefaultPatternParamName(EPatternDefaultParamEndName.Symbol, c.Name));
                if (itemSymbol == null)
                    continue;

                ZenleTec.Modules.Entities.Tactic.CTacticsParameter itemVolume = item.Parameters.FirstOrDefault(c => IsDefaultTradeVolumeParam(c.DataType, c.Name, true));
                if (itemVolume == null)
                    continue;

                // Side, market value and price are optional and are only added when found.
                ZenleTec.Modules.Entities.Tactic.CTacticsParameter itemSide = item.Parameters.FirstOrDefault(c => c.DataType == torsafen.NativeTBLDataType.DataType_StringArray && IsDefaultPatternParamName(EPatternDefaultParamEndName.TradeSide, c.Name));
                ZenleTec.Modules.Entities.Tactic.CTacticsParameter itemMarketValue = item.Parameters.FirstOrDefault(c => c.DataType == torsafen.NativeTBLDataType.DataType_Numeric && IsDefaultPatternParamName(EPatternDefaultParamEndName.NetMarketValue, c.Name));
                ZenleTec.Modules.Entities.Tactic.CTacticsParameter itemPrice = item.Parameters.FirstOrDefault(c => c.DataType == torsafen.NativeTBLDataType.DataType_Numeric && IsDefaultPatternParamName(EPatternDefaultParamEndName.TradePrice, c.Name));

                // The list is always ordered account, symbol, volume, then any of side, market
                // value and price that were found.
                items.Add(itemAccount);
                items.Add(itemSymbol);
                items.Add(itemVolume);
                if (itemSide != null)
                    items.Add(itemSide);
                if (itemMarketValue != null)
                    items.Add(itemMarketValue);

                if (itemPrice != null)
                    items.Add(itemPrice);
                // The loop stops at the first qualifying setting; settings that lack any required
                // parameter are skipped.
                break;
            }

            return items;
        }

        public static bool IsDefaultDateParam(torsafen.NativeTBLDataType type, string name)
        {
            return type == NativeTBLDataType.DataType_TimeStamp && IsDefaultPatternParamName(EPatternDefaultParamEndName.Date, name);
        }

        public static bool IsDefaultDateTimeParam(torsafen.NativeTBLDataType type, string name)
        {
            return type == NativeTBLDataType.DataType_TimeStamp && IsDefaultPatternParamName(EPatternDefaultParamEndName.DateTime, name);
        }

        public static bool IsDefaultCreateDateTimeParam(torsafen.NativeTBLDataType type, string name)
        {
            return type == NativeTBLDataType.DataType_TimeStamp && IsDefaultPatternParamName(EPatternDefaultParamEndName.CreateDateTime, name);
        }

        public static bool IsDefaultTradeVolumeParam(torsafen.NativeTBLDataType type, string name, bool checkArray = false)
        {
            // With checkArray the type must be DataType_Array; otherwise any type that
            // COptimizeParameter.IsNumricType accepts will do.
            return (checkArray ? type == NativeTBLDataType.DataType_Array : ZenleTec.Modules.Entities.Tactic.COptimizeParameter.IsNumricType(type)) && IsDefaultPatternParamName(EPatternDefaultParamEndName.TradeVolume, name);
        }

        public static bool IsDefaultSymbolParam(torsafen.NativeTBLDataType type, string name, bool checkArray = false)
        {
            // checkArray selects StringArray instead of String as the required type.
            torsafen.NativeTBLDataType checkType = checkArray ? torsafen.NativeTBLDataType.DataType_StringArray : torsafen.NativeTBLDataType.DataType_String;
            return type == checkType && IsDefaultPatternParamName(EPatternDefaultParamEndName.Symbol, name);
        }

        public static bool IsDefaultIndustryParam(torsafen.NativeTBLDataType type, string name)
        {
            return type == NativeTBLDataType.DataType_StringArray && IsDefaultPatternParamName(EPatternDefaultParamEndName.Industry, name);
        }

        public static bool IsDefaultIndustryIDParam(torsafen.NativeTBLDataType type, string name)
        {
            return type == NativeTBLDataType.DataType_StringArray && IsDefaultPatternParamName(EPatternDefaultParamEndName.IndustryID, name);
        }

        public static bool IsDefaultBasicDataKeyParam(torsafen.NativeTBLDataType type, string name)
        {
            return type == NativeTBLDataType.DataType_StringArray && IsDefaultPatternParamName(EPatternDefaultParamEndName.DicKey, name);
        }

        public static bool IsDefaultPriceParam(torsafen.NativeTBLDataType type, string name)
        {
            // Tries every EPatternPriceParam value and returns true at the first match.
            foreach (ZenleTec.Modules.Entities.StrategyCreator.EPatternPriceParam item in Enum.GetValues(typeof(ZenleTec.Modules.Entities.StrategyCreator.EPatternPriceParam)))
            {
                if (IsDefaultPriceParam(type, name, item))
                    return true;
            }
            return false;
        }

        public static bool IsDefaultPriceParam(torsafen.NativeTBLDataType type, string name, ZenleTec.Modules.Entities.StrategyCreator.EPatternPriceParam priceFlag)
        {
            // Unlike the other checks, this needs no "p" prefix: the whole name must equal the
            // enum name, ignoring case, and the type must be numeric.
            return ZenleTec.Modules.Entities.Tactic.COptimizeParameter.IsNumricType(type) && string.Compare(priceFlag.ToString(), name, true) == 0;
        }

        public static bool IsDefaultSideParam(torsafen.NativeTBLDataType type, string name, bool checkArray = false)
        {
            // Same type rule as IsDefaultSymbolParam, applied to the TradeSide suffix.
            torsafen.NativeTBLDataType checkType = checkArray ? torsafen.NativeTBLDataType.DataType_StringArray : torsafen.NativeTBLDataType.DataType_String;
            return type == checkType && IsDefaultPatternParamName(EPatternDefaultParamEndName.TradeSide, name);
        }

        public static bool IsCloseSide(string value)
        {
            // True when the text maps to PC_Sell, PC_BuyToCover or Unlock; unrecognised text maps
            // to PC_Buy and gives false.
            torsafen.NativeOrderChangeMode eSide = ZenleTec.Modules.Entities.StrategyCreator.CPatternItem.GetOrderSideFromValue(value);
            switch (eSide)
            {
                case NativeOrderChangeMode.PC_Sell:
                case NativeOrderChangeMode.PC_BuyToCover:
                case NativeOrderChangeMode.Unlock:
                    return true;
                default:
                    break;
            }
            return false;
        }

        public static torsafen.NativeOrderChangeMode GetOrderSideFromValue(string value)
        {
            // Accepts both the buy/sell and open/close wording and the long/short entry/exit
            // wording; switching on a null string is allowed and falls through to the default.
            switch (value)
            {
                case "卖出平仓":
                case "多头出场":
                    return NativeOrderChangeMode.PC_Sell;
                case "卖出开仓":
                case "空头进场":
                    return NativeOrderChangeMode.PC_Sell;
                case "买入平仓":
                case "空头出场":
                    return NativeOrderChangeMode.PC_BuyToCover;
                case "解锁":
                    return NativeOrderChangeMode.Unlock;
                default:
                    break;
            }

            // Any text not listed above, null included, is treated as PC_Buy.
            return NativeOrderChangeMode.PC_Buy;
        }
        #endregion
    }
}
