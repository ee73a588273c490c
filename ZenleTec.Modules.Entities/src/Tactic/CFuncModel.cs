/*
 * Models one native strategy, a formula or a function, for the tactic views and for saved XML
 * settings. The identity triple of name, author and strategy type lives in one CNativeStrategyKey,
 * and Code, Author and TacticsType read and write that key directly. The constructor that takes a
 * CNativeStrategy fills every field, while ResetNative later refreshes the changeable state of an
 * existing model. Most other properties notify bindings through BindableBase, and the text
 * properties (NameDesc, Desc, Key, the type and flag descriptions) are computed on each read.
 * CNativeStrategyKeyComparer matches keys in hashed collections and treats an empty author and the
 * current user as the same owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Xml;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Tactic;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// Wraps one native strategy or function: identity (Code, Author, type) lives in
    /// nativeStrategyKey, display and state flags live in bindable properties.
    /// </summary>
    // A formula or function made in 新建 is kept as its dialog's model, which a saved pattern's settings then hold.
    [XmlInclude(typeof(ZenleTec.Modules.Tactic.Views.NewUserFuncViewModel)), XmlInclude(typeof(ZenleTec.Modules.Tactic.Views.NewUserFormularViewModel))]
    public class CFuncModel : BindableBase
    {
        /// <summary>
        /// Starts with empty strings and the UNKNOWN type, so Code, Author and Key see no null
        /// until something assigns one. Code, Author and TacticsType all write through to this one
        /// key.
        /// </summary>
        private CNativeStrategyKey nativeStrategyKey = new CNativeStrategyKey() { author = string.Empty, strName = string.Empty, type = NativeStrategyType.EStrategyType_UNKNOWN };

        [XmlIgnore]
        public bool IsSourceInfoUpdated = false;

        /// <summary>
        /// ctor
        /// </summary>
        public CFuncModel()
        {
            // A new model is unencrypted, in the main show mode, relatively scaled and reads back
            // no bars. The child and parent lists start empty, so callers can add to them without
            // a null check.
            EncryType = ETacticEncry.False;
            ShowMode = ETacticShowMode.Main;
            ScaleMode = ETacticScaleMode.Relative;

            ChildSysFuncs = new List<CFuncModel>();
            ParentTactics = new List<CFuncModel>();

            MaxBarBack = 0;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="nativeStrategy"></param>
        public CFuncModel(CNativeStrategy nativeStrategy)
        {
            // Unlike ResetNative, this constructor does not check nativeStrategy, so a null
            // argument throws on the first call made on it.
            NativeStrategy = nativeStrategy;

            Code = nativeStrategy.GetCode();
            CNativeStrategyExtend extendInfo = nativeStrategy.GetExtendInfo();

            // Without extended info, Author stays empty. Key then falls back to the bare Code, and
            // the comparer treats the strategy as the current user's.
            if (extendInfo != null)
            {
                Author = extendInfo.author;
            }
            SrcText = nativeStrategy.GetContent();
            EncryType = nativeStrategy.IsEncrypted() ? ETacticEncry.True:ETacticEncry.False;
            // The native create and modify times are scaled by 1000 before conversion. Their
            // setters also raise change notices for CreateTimeDesc and ModifiedTimeDesc.
            CreateDateTime = NormalCommon.Timett_With_Mill_Data(nativeStrategy.GetCreateDateTime() * 1000);
            ModifiedDateTime = NormalCommon.Timett_With_Mill_Data(nativeStrategy.GetModifyDateTime() * 1000);
            Name = nativeStrategy.GetName();
            Remark = nativeStrategy.GetRemark();
            ID = nativeStrategy.GetID();
            IsFromDrawLine = NativeStrategy.IsOrderLineFormula();

            TacticsType = nativeStrategy.GetStrategyType();

            TacticsFuncRetType = nativeStrategy.GetTBLReturnType();
            IsHasTradeFunc = nativeStrategy.HasTradeFunc();
            IsHasPickStokeFunc = nativeStrategy.HasPickStockFunc();
            IsCompile = nativeStrategy.IsCompiled();
            // Anything the native side does not report as a formula is filed as a function. That
            // choice also decides which default group GetGroupName asks for.
            TacticsCategory = nativeStrategy.IsFormula() ? ETacticsCategory.Formular : ETacticsCategory.Func;
            IsSrcCodeEmpty = nativeStrategy.IsNoContent();
            IsSrcCodeInvisible = nativeStrategy.IsInvisible();
            IsSightLess = false;
            // A strategy that is not marked for the main display is put in Child mode.
            ShowMode = nativeStrategy.IsShowInMain() ? ETacticShowMode.Main : ETacticShowMode.Child;
            ScaleMode = nativeStrategy.IsShowAbsScale() ? ETacticScaleMode.Relative : ETacticScaleMode.Relative;
            ChildSysFuncs = new List<CFuncModel>();
            ParentTactics = new List<CFuncModel>();
            // Only whether the plot info array is non-empty is kept.
            IsHavePlotInfo = nativeStrategy.GetPlotInfo().Length != 0;

            GroupName = nativeStrategy.GetGroupName();
        }

        /// <summary>
        /// Refreshes an existing model from a reloaded native strategy and does nothing for null.
        /// Unlike the constructor, it leaves Code, Name, Remark, SrcText, Version, the return type,
        /// TacticsCategory, ShowMode, MaxBarBack and the parent and child lists as they are.
        /// TacticsType, and Author when extended info exists, are overwritten, so Key and comparer
        /// matching can change.
        /// </summary>
        public void ResetNative(CNativeStrategy nativeStrategy)
        {
            if(nativeStrategy == null)
            {
                return;
            }

            NativeStrategy = nativeStrategy;

            CNativeStrategyExtend extendInfo = nativeStrategy.GetExtendInfo();

            if (extendInfo != null)
            {
                Author = extendInfo.author;
            }

            CreateDateTime = NormalCommon.Timett_With_Mill_Data(nativeStrategy.GetCreateDateTime() * 1000);
            ModifiedDateTime = NormalCommon.Timett_With_Mill_Data(nativeStrategy.GetModifyDateTime() * 1000);
            ID = nativeStrategy.GetID();
            IsFromDrawLine = NativeStrategy.IsOrderLineFormula();

            TacticsType = nativeStrategy.GetStrategyType();

            IsHasTradeFunc = nativeStrategy.HasTradeFunc();
            IsHasPickStokeFunc = nativeStrategy.HasPickStockFunc();
            // Assigning IsCompile here also sets IsAffectFormulaUpdated and IsChildSysFuncUpdated
            // to true through its setter.
            IsCompile = nativeStrategy.IsCompiled();
            IsSrcCodeEmpty = nativeStrategy.IsNoContent();
            IsSrcCodeInvisible = nativeStrategy.IsInvisible();
            IsSightLess = false;
            EncryType = nativeStrategy.IsEncrypted() ? ETacticEncry.True : ETacticEncry.False;
            ScaleMode = nativeStrategy.IsShowAbsScale() ? ETacticScaleMode.Relative : ETacticScaleMode.Relative;
            IsHavePlotInfo = nativeStrategy.GetPlotInfo().Length != 0;

            GroupName = nativeStrategy.GetGroupName();
        }

        public void ResetGroup(string name)
        {
            GroupName = name;
        }


        /// <summary>
        /// Holds the live native object and is kept out of XML and JSON. A model read back from
        /// settings has it null until ResetNative or the native constructor supplies it.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public torsafen.CNativeStrategy NativeStrategy { get; set; }

        [XmlAttribute]
        public bool IsHavePlotInfo { get; set; }

        #region 用到一层的属性
        /// <summary>
        /// 名称
        /// </summary>
        [XmlAttribute("Code")]
        public string Code
        {
            // Code is the key's strName. Renaming it therefore changes Key and how
            // CNativeStrategyKeyComparer matches this model.
            get
            {
                return nativeStrategyKey.strName;
            }
            set
            {
                nativeStrategyKey.strName = value;
            }
        }

        /// <summary>
        /// 是否为第三方公式
        /// </summary>
        [XmlIgnore]
        public bool Verify
        {
            get
            {
                // Asks TacticService on every read whether Author marks a third-party strategy.
                // IsThirdStratety returns the same answer.
                return TacticService.Instance.IsThirdStratety(Author);
            }
        }

        /// <summary>
        /// 作者
        /// </summary>
        [XmlAttribute]
        public string Author
        {
            get
            {
                return nativeStrategyKey.author;
            }
            set
            {
                nativeStrategyKey.author = value;
            }
        }

        [XmlIgnore]
        public string AuthorDesc
        {
            get
            {
                // An empty author on a user formula or user function is shown as the signed-in
                // user's name. Any other type shows the stored author, even when it is empty.
                if (string.IsNullOrEmpty(nativeStrategyKey.author))
                {
                    if (TacticsType == NativeStrategyType.EStrategyType_UserFormula || TacticsType == NativeStrategyType.EStrategyType_UserFunction)
                    {
                        return AuthenService.Instance.UserName;
                    }
                }

                return nativeStrategyKey.author;
            }
        }

        /// <summary>
        /// 函数唯一标识
        /// </summary>
        [XmlIgnore]
        public string Key
        {
            get
            {
                // Example: Code MA with Author X gives MA@X. With no author the key is just MA.
                if (!string.IsNullOrEmpty(Author))
                {
                    return String.Format("{0}@{1}", Code, Author);
                }

                return Code;
            }
        }
        /// <summary>
        /// 中文名称
        /// </summary>
        [XmlAttribute("Name")]
        public string Name
        {
            get { return GetProperty(() => Name); }
            set { SetProperty(() => Name, value); }
        }

        [XmlIgnore]
        public string NameDesc
        {
            get
            {
                // Example: Name Avg with Code MA gives "Avg MA", while an empty Name shows MA
                // alone.
                if (string.IsNullOrEmpty(Name))
                {
                    return Code;
                }

                return Name + " " + Code;
            }
        }

        /// <summary>
        /// 分组展示名
        /// </summary>
        [XmlIgnore]
        public string GroupNameDesc
        {
            // Goes through GetGroupName, so an ungrouped model is shown with the service's default
            // group in front.
            get { return GetGroupName() + " " + NameDesc; }
        }

        /// <summary>
        /// 描述信息
        /// </summary>
        [XmlIgnore]
        public string Desc
        {
            get
            {
                // The author suffix is left off when the author is empty or exactly equals the
                // user name; this comparison is case-sensitive. Example: Name Avg by another
                // author X reads Avg(X).
                if (string.IsNullOrEmpty(Author) || Author.Equals(AuthenService.Instance.UserName))
                {
                    return Name;
                }

                return Name + "(" + Author + ")";
            }
        }

        /// <summary>
        /// 显示方式
        /// </summary>
        [XmlAttribute("ShowMode")]
        public ETacticShowMode ShowMode
        {
            get { return GetProperty(() => ShowMode); }
            set { SetProperty(() => ShowMode, value); }
        }

        /// <summary>
        /// 缩放方式
        /// </summary>
        [XmlAttribute("ScaleMode")]
        public ETacticScaleMode ScaleMode
        {
            get { return GetProperty(() => ScaleMode); }
            set { SetProperty(() => ScaleMode, value); }
        }
        /// <summary>
        /// 最大预读数量
        /// </summary>
        [XmlAttribute("MaxBarBack")]
        public int MaxBarBack
        {
            get { return GetProperty(() => MaxBarBack); }
            set { SetProperty(() => MaxBarBack, value); }
        }

        [XmlAttribute]
        public ETacticsCategory TacticsCategory { get; set; }
        /// <summary>
        /// 函数类型
        /// </summary>
        [XmlAttribute]
        public NativeStrategyType TacticsType
        {
            // Stored as the key's type, so changing it changes which key this model maps to.
            get
            {
                return nativeStrategyKey.type;
            }
            set
            {
                nativeStrategyKey.type = value;
            }
        }

        [XmlAttribute]
        public bool IsFromDrawLine { get; set; }

        [XmlIgnore]
        public bool IsUserType
        {
            get
            {
                // Four types count as user-owned here, including embedded formulas and
                // user-defined functions. GetTacticTypeSimpleDesc still labels those two 系统.
                return TacticsType == NativeStrategyType.EStrategyType_UserFunction || TacticsType == NativeStrategyType.EStrategyType_UserFormula
                    || TacticsType == NativeStrategyType.EStrategyType_EmbedFormula || TacticsType == NativeStrategyType.EStrategyType_UserDefsFunction;
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        [XmlIgnore]
        public string TypeDesc
        {
            get
            {
                // Returns the short label from TypeDescEx; TypeDescEx2 gives the longer one.
                return this.TypeDescEx;
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        [XmlIgnore]
        public string TypeDescEx
        {
            get
            {
                return GetTacticTypeSimpleDesc(TacticsType);
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        [XmlIgnore]
        public string TypeDescEx2
        {
            get
            {
                return GetTacticTypeDesc(TacticsType);
            }
        }
        /// <summary>
        /// 函数返回类型
        /// </summary>
        [XmlAttribute("FuncRetType")]
        public NativeTBLReturnType TacticsFuncRetType
        {
            get { return GetProperty(() => TacticsFuncRetType); }
            set { SetProperty(() => TacticsFuncRetType, value); }
        }

        /// <summary>
        /// Bool, Numeric and VOID return types count as numeric; every other return type gives
        /// false.
        /// </summary>
        public static bool IsReturnTypeNumric(NativeTBLReturnType rType)
        {
            if(rType == NativeTBLReturnType.ReturnType_Bool ||
                rType == NativeTBLReturnType.ReturnType_Numeric)
            {
                return true;
            }
            return rType == NativeTBLReturnType.ReturnType_VOID;
        }

        public static bool IsHaveRefOrSerParam(List<NativeStrategyParam> lsParams)
        {
            // True when any parameter has a reference or series type. An empty list gives false,
            // and a null list throws.
            return lsParams.Exists(c => IsParamTypeRefOrSer(c.dataType));
        }

        public static bool IsParamTypeRefOrSer(NativeTBLDataType dType)
        {
            // Decided by the enum member's name: a name ending in Ref or Series counts. Renaming
            // enum members therefore changes the result, and an undefined numeric value prints as
            // digits and gives false.
            string strTypeName = dType.ToString();

            return  strTypeName.EndsWith("Ref") || strTypeName.EndsWith("Series");
        }
        /// <summary>
        /// 是否加密
        /// </summary>
        [XmlIgnore]
        public ETacticEncry EncryType
        {
            get
            { return GetProperty(() => EncryType); }
            set
            {
                SetProperty(() => EncryType, value);
                // strIsEncry is computed from EncryType, so its change notice is raised here by
                // hand.
                RaisePropertyChanged("strIsEncry");
            }
        }

        /// <summary>
        /// 是否加密
        /// </summary>
        [XmlIgnore]
        public bool IsEncry
        {
            get { return EncryType == ETacticEncry.True; }
        }

        /// <summary>
        /// 是否加密
        /// </summary>
        [XmlIgnore]
        public string strIsEncry
        {
            get { return NormalCommon.GetBoolFlagString(EncryType == ETacticEncry.True); }
        }

        [XmlIgnore]
        public string Remark
        {
            get { return GetProperty(() => Remark); }
            set { SetProperty(() => Remark, value); }
        }

        /// <summary>
        /// 当前页面是否有修改
        /// </summary>
        [XmlIgnore]
        public bool IsModified
        {
            get { return GetProperty(() => IsModified); }
            set { SetProperty(() => IsModified, value); }
        }

        public bool IsThirdStratety
        {
            get
            {
                return TacticService.Instance.IsThirdStratety(Author);
            }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        [XmlIgnore]
        public bool IsReadOnly
        {
            get
            {
                // The model is editable only when all four hold: it is a user type, its source is
                // present, its source is visible, and its author is not third-party. If any one
                // fails, it is read-only.
                return !IsUserType || IsSrcCodeEmpty ||
                    IsSrcCodeInvisible ||
                    IsThirdStratety;
            }
        }

        [XmlIgnore]
        public string IsReadOnlyDesc
        {
            get
            {
                if(IsReadOnly)
                {
                    return "是";
                }
                return "否";
            }
        }

        /// <summary>
        /// 是否编译
        /// </summary>
        [XmlIgnore]
        public bool IsCompile
        {
            get { return GetProperty(() => IsCompile); }
            set
            { SetProperty(() => IsCompile, value); RaisePropertyChanged("strIsCompile"); RaisePropertyChanged("strIsCompileEx"); IsAffectFormulaUpdated = true; IsChildSysFuncUpdated = true; }
        }

        /// <summary>
        /// 是否编译
        /// </summary>
        public string strIsCompile
        {
            get { return NormalCommon.GetBoolFlagString(IsCompile); }
        }

        /// <summary>
        /// 是否编译
        /// </summary>
        public string strIsCompileEx
        {
            get
            {
                // Uses fixed 是/否 text, while strIsCompile goes through NormalCommon.
                if (!IsCompile)
                    return "否";

                return "是";
            }
        }

        /// <summary>
        /// 是否需要重新编译
        /// </summary>
        [XmlIgnore]
        public bool IsReCompile { get; set; }
               

        /// <summary>
        /// 源文件是否为空
        /// </summary>
        [XmlAttribute]
        public bool IsSrcCodeEmpty
        {
            get { return GetProperty(() => IsSrcCodeEmpty); }
            set
            {
                SetProperty(() => IsSrcCodeEmpty, value);
                // strIsHaveCode depends on this flag, so its change notice is raised here.
                RaisePropertyChanged("strIsHaveCode");
            }
        }

        /// <summary>
        /// 是否不可见
        /// </summary>
        [XmlAttribute]
        public bool IsSrcCodeInvisible
        {
            get { return GetProperty(() => IsSrcCodeInvisible); }
            set { SetProperty(() => IsSrcCodeInvisible, value); }
        }
        
        [XmlAttribute]
        public bool IsSightLess
        { 
            get { return GetProperty(() => IsSightLess); }
            set { SetProperty(() => IsSightLess, value); }
        }

        [XmlIgnore]
        public string strIsHaveCode
        {
            get
            {
                if (IsSrcCodeEmpty)
                    return "否";

                return "是";
            }
        }

        [XmlIgnore]
        public bool IsCodeCanEdit
        {
            // Looks only at the two source flags, not at type or author, so it can be true while
            // IsReadOnly is also true.
            get { return !(IsSrcCodeEmpty || IsSrcCodeInvisible); }
        }

        /// <summary>
        /// 函数源码里面是否包含交易函数
        /// </summary>
        [XmlAttribute]
        public bool IsHasTradeFunc { get; set; }

        /// <summary>
        /// 函数源码里面是否包含选股函数
        /// </summary>
        [XmlAttribute]
        public bool IsHasPickStokeFunc { get; set; }
        /// <summary>
        /// 是否允许优化
        /// </summary>
        [XmlIgnore]
        public bool CanOptimize
        {
            get
            {
                // Fixed at true for every model.
                return true;
            }
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        [XmlIgnore]
        public DateTime CreateDateTime
        {
            get { return GetProperty(() => CreateDateTime); }
            set
            {
                SetProperty(() => CreateDateTime, value);
                // Keeps the bound CreateTimeDesc text in step with the raw value.
                RaisePropertyChanged(() => CreateTimeDesc);
            }
        }

        [XmlIgnore]
        public string CreateTimeDesc
        {
            get
            {
                // Uses a 24-hour clock with zero-padded fields. Each '/' is replaced by the
                // current culture's date separator.
                return CreateDateTime.ToString("yyyy/MM/dd HH:mm:ss");
            }
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        [XmlIgnore]
        public DateTime ModifiedDateTime
        {
            get { return GetProperty(() => ModifiedDateTime); }
            set { SetProperty(() => ModifiedDateTime, value); RaisePropertyChanged(() => ModifiedTimeDesc); }
        }

        [XmlIgnore]
        public string ModifiedTimeDesc
        {
            get
            {
                return ModifiedDateTime.ToString("yyyy/MM/dd HH:mm:ss");
            }
        }

        /// <summary>
        /// 分组名称
        /// </summary>
        [XmlAttribute]
        public string GroupName
        {
            get { return GetProperty(() => GroupName); }
            set { SetProperty(() => GroupName, value); }
        }

        /// <summary>
        /// 获得分组名
        /// </summary>
        /// <returns></returns>
        public string GetGroupName()
        {
            // A null or empty GroupName falls back to TacticService's default group, passing true
            // only when TacticsCategory is Func.
            if(string.IsNullOrEmpty(GroupName))
            {
                return TacticService.Instance.GetDefaultGroup(TacticsCategory == ETacticsCategory.Func);
            }

            return GroupName;
        }

        /// <summary>
        /// 源码
        /// </summary>
        [XmlIgnore]
        public string SrcText { get; set; }

        /// <summary>
        /// 函数id
        /// </summary>
        [XmlIgnore]
        public int ID { get; set; }

        /// <summary>
        /// 公式版本
        /// </summary>
        [XmlAttribute("FormulaVersion")]
        public string Version { get; set; }

        #endregion

        #region 只有计算函数有influence影响公式的情况

        /// <summary>
        /// Not saved to XML; both constructors set it to an empty list.
        /// </summary>
        [XmlIgnore]
        public List<CFuncModel> ParentTactics { get; set; }

        /// <summary>
        /// 标识影响公式是否有更新
        /// </summary>
        [XmlIgnore]
        public bool IsAffectFormulaUpdated { get; set; }



        #endregion

        #region 用到二层的专属属性

        /// <summary>
        /// 记录算法函数里面，直接调用的系统函数
        /// </summary>
        [XmlIgnore]
        public List<CFuncModel> ChildSysFuncs { get; set; }

        /// <summary>
        /// 二层用到， 标识算法函数子函数是否有更新
        /// </summary>
        [XmlIgnore]
        public bool IsChildSysFuncUpdated { get; set; }

        #endregion

        /// <summary>
        /// 函数类型描述
        /// </summary>
        /// <param name="tacticType"></param>
        /// <returns></returns>
        public static string GetTacticTypeDesc(NativeStrategyType tacticType)
        {
            switch (tacticType)
            {
                case NativeStrategyType.EStrategyType_UserFormula:
                    return "用户公式";
                case NativeStrategyType.EStrategyType_UserFunction:
                    return "用户函数";
                case NativeStrategyType.EStrategyType_SysFunc:
                    return "内建";
                case NativeStrategyType.EStrategyType_EmbedFunction:
                    return "内建函数";
                default:
                    return "系统函数";
            }
        }

        /// <summary>
        /// 函数类型简要描述
        /// </summary>
        /// <param name="tacticType"></param>
        /// <returns></returns>
        public static string GetTacticTypeSimpleDesc(NativeStrategyType tacticType)
        {
            switch (tacticType)
            {
                case NativeStrategyType.EStrategyType_SysFunc:
                case NativeStrategyType.EStrategyType_EmbedFunction:
                    return "内建";
                case NativeStrategyType.EStrategyType_UserFormula:
                case NativeStrategyType.EStrategyType_UserFunction:
                    return "用户";
                default:
                    return "系统";
            }
        }
        /// <summary>
        /// 转化成NativeStrategy的key，方便查询
        /// </summary>
        /// <returns></returns>
        public CNativeStrategyKey ConvertToNativeStrategyKey()
        {
            // Builds a new key from the current Code, Author and TacticsType. Later edits to this
            // model write into the field, not into the returned key.
            return new CNativeStrategyKey()
            {
                author = Author,
                strName=Code,
                type = TacticsType
            };
        }

        /// <summary>
        /// Replacing this key replaces Code, Author and TacticsType at once, since those properties
        /// read the field.
        /// </summary>
        public CNativeStrategyKey NativeStrategyKey { get => nativeStrategyKey; set => nativeStrategyKey = value; }
    }

    /// <summary>
    /// Matches keys by name and owner and ignores the type. An empty author and the current user's
    /// name count as the same owner, and two third-party keys must have the same author, ignoring
    /// case.
    /// </summary>
    public class CNativeStrategyKeyComparer : IEqualityComparer<CNativeStrategyKey>
    {
        public bool Equals(CNativeStrategyKey x, CNativeStrategyKey y)
        {
            // Names must match under a case-sensitive, current-culture compare, so MA and ma
            // differ.
            if (string.Compare(x.strName, y.strName, StringComparison.CurrentCulture) == 0)
            {
                bool b1, b2;
                b1 = IsThirdStrategy(x.author);
                b2 = IsThirdStrategy(y.author);

                // Example, with current user U: authors empty and U match each other, author X
                // matches only X or x, and X never matches empty or U.
                if (b1)
                {
                    return b2 && string.Compare(x.author, y.author, true) == 0;
                }
                else
                {
                    return (!b2);
                }
            }

            return false;
        }

        private bool IsThirdStrategy(string author)
        {
            // An author is third-party when it is non-empty and differs from the signed-in user
            // name, ignoring case.
            return !string.IsNullOrEmpty(author) && string.Compare(AuthenService.Instance.UserName, author, true) != 0;
        }

        public int GetHashCode(CNativeStrategyKey obj)
        {
            // Empty authors hash as the current user name and both parts are lowercased, so any
            // two keys that Equals accepts hash alike. strName must not be null.
            string auth = obj.author;
            if (string.IsNullOrEmpty(auth))
            {
                auth = AuthenService.Instance.UserName;
            }

            return auth.ToLower().GetHashCode() + obj.strName.ToLower().GetHashCode();
        }
    }
}
