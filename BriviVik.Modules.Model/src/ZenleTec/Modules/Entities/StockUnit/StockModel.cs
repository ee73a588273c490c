/*
 * Defines the XML-serializable model of a stock unit: its goods list, formula settings, screening
 * tactic groups with comparison conditions, logical groups and past screening results.
 * StockUnitModel sits at the root and holds a ScreenTacticsGroupCollection that keys
 * ScreenTacticsGroup objects by their Seq. Each group holds ScreenTacticsModel wrappers around
 * tactic settings, plus a ScreenTacticsConditionCollection of left/operator/right conditions built
 * from ScreenTacticsCondiElement. Most models offer a copy constructor that rebuilds their lists
 * and children through the children's own copy constructors. Derived fields such as Code are
 * XmlIgnore and are refilled whenever TacticSetting is assigned, and new group numbers come from
 * MaxSeq + 1.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using CyvaNix.Common;
using BriviVik.Modules.Entities;
using torsafen;
using tbnative=torsafen;
using System.Text;
using System.Linq;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>股票公式设置</summary>
    public class StockFormularModel:BindableBase
    {
        //公式对象序列化类
        /// <summary>
        /// 策略设置（母本）
        /// </summary>
        private CTacticSetting m_TacticSetting = null;

        #region 构造函数
        /// <summary>
        /// XmlSerializer builds instances through this constructor, so the GroupOperator and
        /// GroupSeq set here are the values a loaded formula keeps; both properties are XmlIgnore.
        /// </summary>
        public StockFormularModel()
        {
            TacticSetting = new CTacticSetting();
            Group = string.Empty;
            GroupOperator = NormalCommon.GetDesciption(ELogicalOperator.None);
            GroupSeq = 1;
        }

        /// <summary>
        /// tacticsetting and its Master must be non-null, since the setter reads Master.Code at
        /// once.
        /// </summary>
        public StockFormularModel(CTacticSetting tacticsetting)
        {
            TacticSetting = tacticsetting;
            Group = string.Empty;
            GroupOperator = NormalCommon.GetDesciption(ELogicalOperator.None);
            GroupSeq = 1;
        }

        /// <summary>
        /// Builds a new CTacticSetting from the source's instead of assigning it, then carries over
        /// the three group fields; Code, Author and ParamDesc are refilled by the setter.
        /// </summary>
        public StockFormularModel(StockFormularModel src)
        {
            TacticSetting = new CTacticSetting(src.TacticSetting);
            Group = src.Group;
            GroupOperator = src.GroupOperator;
            GroupSeq = src.GroupSeq;
        }
        #endregion

        #region 属性
        [XmlElement]
        public CTacticSetting TacticSetting
        {
            get
            {
                return m_TacticSetting;
            }
            set
            {
                // Code, Author and ParamDesc are snapshots taken here: changing them later does
                // not write back to the setting, and they only change again when TacticSetting is
                // reassigned or they are set directly.
                m_TacticSetting = value;
                Code = m_TacticSetting.Master.Code;
                Author = m_TacticSetting.Master.Author;
                ParamDesc = m_TacticSetting.ParamDesc;
            }
        }
        /// <summary>
        /// Code and Author are plain auto-properties and raise no PropertyChanged, unlike ParamDesc
        /// and the group properties, which go through BindableBase's GetProperty/SetProperty store.
        /// </summary>
        [XmlIgnore]
        public string Code { get; set; }
        [XmlIgnore]
        public string Author { get; set; }
        [XmlIgnore]
        public string ParamDesc
        {
            get { return GetProperty(() => ParamDesc); }
            set { SetProperty(() => ParamDesc, value); }
        }

        /// <summary>
        /// 公式分组
        /// </summary>
        [XmlElement]
        public string Group
        {
            // Group is the only one of the three group fields written to XML.
            get { return GetProperty(() => Group); }
            set { SetProperty(() => Group, value); }
        }

        /// <summary>
        /// 公式分组合运算符
        /// </summary>
        [XmlIgnore]
        public string GroupOperator
        {
            // Holds the description text of an ELogicalOperator value, not the enum itself; the
            // constructors start it at the text for None.
            get { return GetProperty(() => GroupOperator); }
            set { SetProperty(() => GroupOperator, value); }
        }

        /// <summary>
        /// 公式分组序号
        /// </summary>
        [XmlIgnore]
        public int GroupSeq
        {
            // Starts at 1 in the constructors, and is reset to 1 after XML loading because it is
            // not serialized.
            get { return GetProperty(() => GroupSeq); }
            set { SetProperty(() => GroupSeq, value); }
        }
        #endregion
    }

    /// <summary>
    /// 策略公式条件（左右选择器）
    /// </summary>
    public class ScreenTacticsModel : BindableBase
    {
        //公式对象序列化类
        /// <summary>
        /// 策略设置（母本）
        /// </summary>
        private CTacticSetting m_TacticSetting = null;

        #region 构造函数
        /// <summary>
        /// Assigns through the setter so Code is derived from the new setting's Master right away.
        /// </summary>
        public ScreenTacticsModel()
        {
            TacticSetting = new CTacticSetting();
        }

        public ScreenTacticsModel(CTacticSetting tacticsetting)
        {
            // tacticsetting and its Master must be non-null; the setter reads Master.Code.
            TacticSetting = tacticsetting;
        }

        public ScreenTacticsModel(ScreenTacticsModel src)
        {
            TacticSetting = new CTacticSetting(src.TacticSetting);
        }
        #endregion

        #region 属性
        [XmlElement]
        public CTacticSetting TacticSetting
        {
            get
            {
                return m_TacticSetting;
            }
            set
            {
                // Code is not serialized, so it holds what this setter read from Master at the
                // last assignment, unless set directly.
                m_TacticSetting = value;
                Code = m_TacticSetting.Master.Code;
            }
        }

        [XmlIgnore]
        public string Code { get; set; }
        #endregion

    }

    /// <summary>
    /// 策略公式条件，多选组
    /// </summary>
    public class ScreenTacticsGroup
    {
        /// <summary>
        /// Seq 0 is the starting value; when reading XML the Seq attribute, if present, overwrites
        /// it.
        /// </summary>
        public ScreenTacticsGroup()
        {
            Seq = 0;
        }

        /// <summary>
        /// Tactics and Conditions start empty from their initializers, so a group made here has no
        /// tactics until Add or UpdateTactics.
        /// </summary>
        public ScreenTacticsGroup(int groupseq)
        {
            Seq = groupseq;
        }

        /// <summary>
        /// Rebuilds each tactic and condition through their copy constructors, so edits to the
        /// copy's lists or condition elements leave the source alone; each source condition needs
        /// non-null Left and Right.
        /// </summary>
        public ScreenTacticsGroup(ScreenTacticsGroup src)
        {
            Seq = src.Seq;
            foreach (ScreenTacticsModel item in src.Tactics)
            {
                Tactics.Add(new ScreenTacticsModel(item));
            }
            foreach (ScreenTacticsCondition item in src.Conditions)
            {
                Conditions.Add(new ScreenTacticsCondition(item));
            }
        }

        #region 属性
        /// <summary>
        /// 选择的策略列表
        /// </summary>
        [XmlArray("Tactics")]
        [XmlArrayItem("T")]
        public List<ScreenTacticsModel> Tactics { get; set; } = new List<ScreenTacticsModel>();
        /// <summary>
        /// 条件设置
        /// </summary>
        [XmlArray("Condis")]
        [XmlArrayItem("C")]
        public ScreenTacticsConditionCollection Conditions { get; set; } = new ScreenTacticsConditionCollection();
        /// <summary>
        /// Seq doubles as the dictionary key in ScreenTacticsGroupCollection, and Read, Add and
        /// RemoveTacticsGroup all look groups up by it, so it should stay unchanged while the group
        /// is stored.
        /// </summary>
        [XmlAttribute]
        public int Seq { get; set; }

        /// <summary>
        /// V3.1.9展开设置
        /// </summary>
        [XmlAttribute]
        public bool Expand { get; set; }
        #endregion

        #region 函数

        /// <summary>
        /// 解析组中的内容
        /// </summary>
        /// <returns></returns>
        public StrategyKeyCollection ReadStrategyKeyCollection(out Dictionary<string, ScreenTacticsModel> htTacticByCode)
        {
            // The out map is always created fresh, even when Tactics is empty, so callers get an
            // empty map rather than null.
            htTacticByCode = new Dictionary<string, ScreenTacticsModel>();
            StrategyKeyCollection tks = new StrategyKeyCollection();
            // Every tactic contributes its key in list order, duplicates included, while the map
            // keeps only the first model per Code; codes A, B, A give three keys and a two-entry
            // map with A pointing at the first model.
            foreach (ScreenTacticsModel tsm in Tactics)
            {
                tks.Add(tsm.TacticSetting.Master.NativeStrategyKey);
                if (!htTacticByCode.ContainsKey(tsm.Code))
                {
                    htTacticByCode.Add(tsm.Code, tsm);
                }
            }
            return tks;
        }

        /// <summary>
        /// 策略组中包含的策略的描述
        /// </summary>
        public string Desc
        {
            get
            {
                // The early return matters: on an empty list the Remove below would be called with
                // start -1 and throw.
                if (Tactics.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (ScreenTacticsModel item in Tactics)
                    {
                        // Each code is followed by a comma and the last comma is then removed, so
                        // codes A and B give "A,B".
                        sb.AppendFormat("{0},", item.Code);
                    }
                    sb.Remove(sb.Length - 1, 1);
                    return sb.ToString();
                }
            }
        }

        public string ConditionDesc
        {
            get
            {
                // Only the first condition shows up here; see
                // ScreenTacticsConditionCollection.Desc.
                return Conditions.Desc;
            }
        }

        /// <summary>
        /// 判断这个策略代码是否已经被选择
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public bool Exists(string code)
        {
            // string.Compare without options is case-sensitive and culture-aware; only a zero
            // result counts as a match, so "a" and "A" are different codes.
            return Tactics.Exists((c) => { return string.Compare(c.Code, code) == 0; });
        }

        public void Add(CTacticSetting tacticsetting)
        {
            // Adds without checking Exists, so the same code can appear twice unless the caller
            // checks first.
            Tactics.Add(new ScreenTacticsModel(tacticsetting));
        }

        public void Remove(ScreenTacticsModel screenTacticsModel)
        {
            Tactics.Remove(screenTacticsModel);
        }

        public void Clear()
        {
            Tactics.Clear();
        }

        public List<CTacticSetting> ReadTactcsList()
        {
            // Returns the settings held by the models, in Tactics order, in a new list, so adding
            // to or removing from the result leaves Tactics unchanged.
            List<CTacticSetting> templist = new List<CTacticSetting>();
            foreach (ScreenTacticsModel item in Tactics)
            {
                templist.Add(item.TacticSetting);
            }
            return templist;
        }

        /// <summary>
        /// 修改策略参数时，重设列表信息
        /// </summary>
        /// <param name="listTacticsSetting"></param>
        public void UpdateTactics(List<CTacticSetting> listTacticsSetting)
        {
            // Replaces the whole list: old models are dropped and a new model is built for each
            // setting in input order, with Code refreshed from each Master; Conditions are left as
            // they are.
            Tactics.Clear();
            foreach (CTacticSetting setting in listTacticsSetting)
            {
                Tactics.Add(new ScreenTacticsModel(setting));
            }
        }
        #endregion

    }

    /// <summary>
    /// 股票策略条件集
    /// </summary>
    public class ScreenTacticsConditionCollection : IEnumerable<ScreenTacticsCondition>
    {
        [XmlArray("Condis")]
        [XmlArrayItem("C")]
        public List<ScreenTacticsCondition> ConditionList { get; set; } = new List<ScreenTacticsCondition>();

        #region 方法
        public void Add(ScreenTacticsCondition tacticsCondition)
        {
            // Stores a new condition built from the argument, so later changes to the caller's
            // condition or its elements do not reach the stored one; the argument's Left and Right
            // must be non-null.
            ConditionList.Add(new ScreenTacticsCondition(tacticsCondition));
        }

        /// <summary>
        /// Both enumerators walk ConditionList directly, so foreach over the collection sees the
        /// stored conditions in insertion order.
        /// </summary>
        public IEnumerator<ScreenTacticsCondition> GetEnumerator()
        {
            return ConditionList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ConditionList.GetEnumerator();
        }

        public string Desc
        {
            get
            {
                string desc = string.Empty;
                // Only ConditionList[0] is described and an empty list gives an empty string; that
                // first condition's Left and Right must be non-null.
                if (ConditionList.Count > 0)
                {
                    ScreenTacticsCondition condi = ConditionList[0];

                    string leftdesc = string.Empty;
                    string rightdesc = string.Empty;
                    string opsign = string.Empty;

                    // Number shows the constant with two decimals, DrawLine only the plot name,
                    // and Strategy or any other type shows Code.PlotName; the right side below
                    // follows the same rules.
                    switch (condi.Left.ConditionFunctionType)
                    {
                        case EConditionFunctionType.Number:
                            leftdesc = string.Format("{0:F2}", condi.Left.Num);
                            break;
                        case EConditionFunctionType.Strategy:
                            leftdesc = string.Format("{0}.{1}", condi.Left.Code, condi.Left.PlotName);
                            break;
                        case EConditionFunctionType.DrawLine:
                            leftdesc = condi.Left.PlotName;
                            break;
                        default:
                            leftdesc = string.Format("{0}.{1}", condi.Left.Code, condi.Left.PlotName);
                            break;
                    }
                    switch (condi.Right.ConditionFunctionType)
                    {
                        case EConditionFunctionType.Number:
                            rightdesc = string.Format("{0:F2}", condi.Right.Num);
                            break;
                        case EConditionFunctionType.Strategy:
                            rightdesc = string.Format("{0}.{1}", condi.Right.Code, condi.Right.PlotName);
                            break;
                        case EConditionFunctionType.DrawLine:
                            rightdesc = condi.Right.PlotName;
                            break;
                        default:
                            rightdesc = string.Format("{0}.{1}", condi.Right.Code, condi.Right.PlotName);
                            break;
                    }
                    // Operator values outside the six listed fall back to "==", the same text as
                    // E.
                    switch (condi.Operator)
                    {
                        case EScreenTacticsPlotCompareOperator.G:
                            opsign = ">";
                            break;
                        case EScreenTacticsPlotCompareOperator.GE:
                            opsign = ">=";
                            break;
                        case EScreenTacticsPlotCompareOperator.L:
                            opsign = "<";
                            break;
                        case EScreenTacticsPlotCompareOperator.LE:
                            opsign = "<=";
                            break;
                        case EScreenTacticsPlotCompareOperator.E:
                            opsign = "==";
                            break;
                        case EScreenTacticsPlotCompareOperator.NE:
                            opsign = "!=";
                            break;
                        default:
                            opsign = "==";
                            break;
                    }
                    // Example: Left a Number 3.5, operator GE, Right a Strategy element with Code
                    // K and PlotName P gives "3.50 >= K.P".
                    desc = string.Format("{0} {1} {2}", leftdesc, opsign, rightdesc);
                }
                return desc;
            }
        }

        /// <summary>
        /// 条件个数
        /// </summary>
        public int Count
        {
            get
            {
                return ConditionList.Count;
            }
        }
        #endregion

    }

    /// <summary>
    /// 每条选股策略条件
    /// </summary>
    public class ScreenTacticsCondition
    {
        #region 构造函数
        /// <summary>
        /// Left and Right start null, so a condition from this constructor can't be given to the
        /// copy constructor, CopyFrom or Desc until both are set; the operator starts at E.
        /// </summary>
        public ScreenTacticsCondition()
        {
            Left = null;
            Operator = EScreenTacticsPlotCompareOperator.E;
            Right = null;
        }

        public ScreenTacticsCondition(ScreenTacticsCondition src)
        {
            // Builds new elements instead of sharing the source's, so the copy's elements can be
            // changed independently.
            Left = new ScreenTacticsCondiElement(src.Left);
            Operator = src.Operator;
            Right = new ScreenTacticsCondiElement(src.Right);
        }
        #endregion

        #region 属性
        /// <summary>
        /// 左侧条件（策略输出变量）
        /// </summary>
        [XmlElement]
        public ScreenTacticsCondiElement Left { get; set; }
        /// <summary>
        /// 比较运算符
        /// </summary>
        [XmlAttribute]
        public EScreenTacticsPlotCompareOperator Operator { get; set; }
        /// <summary>
        /// 右侧条件（策略输出变量）
        /// </summary>
        [XmlElement]
        public ScreenTacticsCondiElement Right { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// Overwrites this condition with fresh element copies built from src; src.Left and
        /// src.Right must be non-null.
        /// </summary>
        public void CopyFrom(ScreenTacticsCondition src)
        {
            Operator = src.Operator;
            Left = new ScreenTacticsCondiElement(src.Left);
            Right = new ScreenTacticsCondiElement(src.Right);
        }
        #endregion

    }

    public class ScreenTacticsCondiElement
    {
        #region 构造和初始化
        /// <summary>
        /// Chains to the two-argument constructor, so Code and PlotName start as empty strings
        /// rather than null; the function type starts as Strategy from its initializer.
        /// </summary>
        public ScreenTacticsCondiElement() : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// The chained call sets Code and PlotName, then CopyFrom sets them again along with the
        /// type, Desc and Num, so every property ends up matching src.
        /// </summary>
        public ScreenTacticsCondiElement(ScreenTacticsCondiElement src)
        : this(src.Code, src.PlotName)
        {
            this.CopyFrom(src);
        }

        /// <summary>
        /// Only Code and PlotName are set here; Num stays 0 and Desc null.
        /// </summary>
        public ScreenTacticsCondiElement(string code, string plotname)
        {
            Code = code;
            PlotName = plotname;
        }
        #endregion

        #region 属性和方法

        /// <summary>
        /// 系数类型
        /// </summary>
        [XmlAttribute]
        public EConditionFunctionType ConditionFunctionType { get; set; } = EConditionFunctionType.Strategy;

        public void CopyFrom(ScreenTacticsCondiElement src)
        {
            // Desc is copied even though it is XmlIgnore, so an in-memory copy keeps the text
            // while a saved and reloaded element loses it.
            ConditionFunctionType = src.ConditionFunctionType;
            Code = src.Code;
            PlotName = src.PlotName;
            Desc = src.Desc;
            Num = src.Num;
        }

        /// <summary>
        /// 策略（指标）代码
        /// </summary>
        [XmlAttribute]
        public string Code { get; set; }

        /// <summary>
        /// 策略输出变量名
        /// </summary>
        [XmlAttribute]
        public string PlotName { get; set; }

        /// <summary>
        /// 当是常数的情况下的 数值
        /// </summary>
        [XmlAttribute]
        public double Num { get; set; }

        /// <summary>
        /// 输出变量描述
        /// </summary>
        [XmlIgnore]
        public string Desc { get; set; }

        /// <summary>
        /// 是否未设置
        /// </summary>
        [XmlIgnore]
        public bool IsNullSetting
        {
            get
            {
                // A Number element never counts as unset because Num always carries a value, even
                // 0; any other type counts as unset while PlotName is null or empty, whatever Code
                // holds.
                if (ConditionFunctionType == EConditionFunctionType.Number)
                {
                    return false;
                }
                return string.IsNullOrEmpty(PlotName);
            }
        }

        /// <summary>
        /// 显示条件描述
        /// </summary>
        /// <returns></returns>
        public string GetNameDesc()
        {
            // Constants use Num.ToString() with the current culture, so 3.5 shows as 3.5 here but
            // as 3.50 in the collection's Desc.
            if (ConditionFunctionType == EConditionFunctionType.Number)
            {
                return Num.ToString();
            }
            // Without a Code only the plot name is shown, so a DrawLine plot P gives P.
            if (string.IsNullOrEmpty(Code))
            {
                return PlotName;
            }
            else
            {
                // With both parts, Code K and PlotName P give K.P; with Code alone the result is
                // just K.
                if (!string.IsNullOrEmpty(PlotName))
                {
                    return string.Format("{0}.{1}", Code, PlotName);
                }
                else
                {
                    return Code;
                }
            }
        }

        #endregion


    }

    /// <summary>
    /// 公式关联组合
    /// </summary>
    public class ScreenGoodsAndTacticsRelation
    {
        /// <summary>
        /// V3.24，扩展，支持多个
        /// </summary>
        [XmlArray("Relations")]
        [XmlArrayItem("R")]
        public List<int> ListRelation { get; set; } = new List<int>();
        public ScreenGoodsAndTacticsRelation()
        {

        }

        /// <summary>
        /// Copies the numbers as they stand, so duplicates already in src.ListRelation are kept;
        /// only Add filters them.
        /// </summary>
        public ScreenGoodsAndTacticsRelation(ScreenGoodsAndTacticsRelation src)
        {
            ListRelation.AddRange(src.ListRelation);
        }

        public void Add(int groupseq)
        {
            // Add keeps group numbers unique: adding 3 twice leaves a single 3.
            if (ListRelation.Contains(groupseq))
            {
                return;
            }
            ListRelation.Add(groupseq);
        }

        public bool Contains(int groupseq)
        {
            return ListRelation.Contains(groupseq);
        }

        public void Remove(int groupseq)
        {
            // List.Remove drops only the first match and does nothing when the number is absent.
            ListRelation.Remove(groupseq);
        }

        public void Clear()
        {
            ListRelation.Clear();
        }

        public int Count
        {
            get
            {
                return ListRelation.Count;
            }
        }
    }

    /// <summary>
    /// 屏选条件集合
    /// </summary>
    public class ScreenTacticsGroupCollection
    {
        /// <summary>
        /// 屏选条件集合key=seq
        /// </summary>
        [XmlElement]
        public SerializableDictionary<int, ScreenTacticsGroup> TacticsGroupDict { get; set; } = new SerializableDictionary<int, ScreenTacticsGroup>();

        #region 构造
        public ScreenTacticsGroupCollection()
        {
        }

        /// <summary>
        /// Each group is rebuilt through its copy constructor and stored under the same key.
        /// </summary>
        public ScreenTacticsGroupCollection(ScreenTacticsGroupCollection src)
        {
            foreach (var pair in src.TacticsGroupDict)
            {
                TacticsGroupDict.Add(pair.Key, new ScreenTacticsGroup(pair.Value));
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 方案中已有的最大Seq
        /// </summary>
        public int MaxSeq
        {
            get
            {
                // An empty collection reports 0, so the first NextSeq is 1.
                if (TacticsGroupDict.Count == 0)
                {
                    return 0;
                }
                else
                {
                    // Gives the highest key, not the count: keys 1, 2 and 5 return 5 though only
                    // three groups exist.
                    return TacticsGroupDict.Keys.Max();
                }
            }
        }

        /// <summary>
        /// 当前存储的方案数量
        /// </summary>
        public int Count
        {
            get
            {
                return TacticsGroupDict.Count;
            }
        }
        #endregion

        #region 方法
        public ScreenTacticsGroup NewTacticsGroup(int seq)
        {
            ScreenTacticsGroup stg = new ScreenTacticsGroup(seq);
            // Keys the new group by its Seq; unlike Add this does not check for an existing key
            // first, so seq should be one not yet present, such as NextSeq.
            TacticsGroupDict.Add(stg.Seq, stg);
            return stg;
        }

        public void RemoveTacticsGroup(ScreenTacticsGroup screenTacticsGroup)
        {
            // Looks the group up by its current Seq, not by reference.
            TacticsGroupDict.Remove(screenTacticsGroup.Seq);
        }

        /// <summary>
        /// 解析当前存储的所有STG对象
        /// </summary>
        /// <returns></returns>
        public List<ScreenTacticsGroup> GetTacticsGroupList()
        {
            List<ScreenTacticsGroup> list = new List<ScreenTacticsGroup>();
            // Keys are sorted so the list comes out in ascending Seq whatever order the dictionary
            // yields them.
            List<int> keyseqs = TacticsGroupDict.Keys.ToList();
            keyseqs.Sort();
            foreach (var seq in keyseqs)
            {
                list.Add(TacticsGroupDict[seq]);
            }
            return list;
        }


        /// <summary>
        /// 用于读取所有配置的策略指标
        /// </summary>
        /// <returns></returns>
        public List<CTacticSetting> ReadTacticSettingList()
        {
            // Keyed by Master.Code so each code appears once; the first setting met wins, scanning
            // groups in ascending Seq and tactics in list order, so codes A, B in group 1 and A in
            // group 2 yield two settings with A taken from group 1.
            Dictionary<string, CTacticSetting> stlist = new Dictionary<string, CTacticSetting>();
            foreach (var stg in GetTacticsGroupList())
            {
                foreach (var setting in stg.ReadTactcsList())
                {
                    if (!stlist.ContainsKey(setting.Master.Code))
                    {
                        stlist.Add(setting.Master.Code, setting);
                    }
                }
            }
            return stlist.Values.ToList();
        }

        public bool HasTactics()
        {
            bool hasTactics = false;
            // Groups with an empty Tactics list don't count; one group holding at least one tactic
            // is enough.
            foreach (var pair in TacticsGroupDict)
            {
                if (pair.Value.Tactics.Count > 0)
                {
                    hasTactics = true;
                    break;
                }
            }
            return hasTactics;
        }

        public ScreenTacticsGroup Read(int tacticsgroupseq)
        {
            // Returns null rather than throwing for an unknown seq.
            if (TacticsGroupDict.ContainsKey(tacticsgroupseq))
            {
                return TacticsGroupDict[tacticsgroupseq];
            }
            return null;
        }

        public void Add(ScreenTacticsGroup screenTacticsGroup)
        {
            // A group whose Seq is already present is skipped silently, and the stored group stays
            // in place.
            if (TacticsGroupDict.ContainsKey(screenTacticsGroup.Seq))
            {
                return;
            }
            TacticsGroupDict.Add(screenTacticsGroup.Seq, screenTacticsGroup);
        }

        public void Clear()
        {
            TacticsGroupDict.Clear();
        }
        #endregion
    }

    /// <summary>
    /// Stock内的监控公式逻辑组设置
    /// </summary>
    public class StockLogicalGroupModel : BindableBase
    {
        /// <summary>
        /// 监控公式逻辑分组
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        [XmlIgnore]
        public int ID { get; set; }
        /// <summary>
        /// 组关系运算
        /// </summary>
        [XmlAttribute]
        public ELogicalOperator Operator
        {
            // Operator raises change notification through BindableBase, while Name and ID do not.
            get { return GetProperty(() => Operator); }
            set { SetProperty(() => Operator, value); }
        }

        public override string ToString()
        {
            // Example: Name G1 with Operator None gives "Name:G1, Operator:None".
            return string.Format("Name:{0}, Operator:{1}", Name, Operator);
        }
    }

    /// <summary>
    /// 监控公式执行对象参数
    /// </summary>
    public class StockLogicalFormular
    {
        /// <summary>
        /// 股票逻辑对象
        /// </summary>
        public StockLogicalGroupModel Logical { get; set; }
        /// <summary>
        /// 公式执行序列
        /// </summary>
        public List<CTacticSetting> listTactics { get; set; }
        /// <summary>
        /// 股票监控公式参数
        /// </summary>
        public ScreenExecTacticsGroup ExecTacticsGroup { get; set; }
    }

    /// <summary>
    /// 策略参数输出
    /// </summary>
    public class StockTacticPlotValue
    {
        /// <summary>
        /// 数据层ID
        /// </summary>
        public int LayerID { get; set; }

        /// <summary>
        /// 策略代码
        /// </summary>
        public string TacticCode { get; set; }

        /// <summary>
        /// 策略参数变量名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 策略参数数值
        /// </summary>
        public double Value { get; set; }
    }
    /// <summary>
    /// 股票应用对象模板
    /// </summary>
    [XmlRoot("StockUnit")]
    public class StockUnitModel : BindableBase
    {
        /// <summary>
        /// 临时股票信息
        /// </summary>
        [XmlIgnore]
        public StockUnitGoodsModel TmpGoods { get; set; } = new StockUnitGoodsModel((GoodsSettingModel)null, (string)null);

        //--------------------------序列化部分
        #region 构造函数
        public StockUnitModel()
        {
            // Every collection and setting object is created here, so a new unit has no null
            // members.
            DataSourceGroups = new StockGroupCollection();
            Goods = new List<StockUnitGoodsModel>();
            Formulars = new List<StockFormularModel>();
            Tactics = new ScreenTacticsGroupCollection();
            TacticTradeSetting = new CTacticTradeSetting();
            BaseAccountSetting = new CTradeUnitBaseAccountSetting();
            TimeScreenMode = new ScreenGoodsTimeModel();
            ResultGoods = new List<ScreenGoodsResultModel>();
            LogicalGroups = new List<StockLogicalGroupModel>();
            this.RunStatusInfo = "初始化完成";
            // TimerStatusInfo is read from TimeScreenMode, so this line must come after the one
            // that creates it.
            this.TimerStatusInfo = TimeScreenMode.ReadDesc();
            Remarks = new StockRemarkCollection();
            LogicalOptertionSetting = string.Empty;
            Version = string.Empty;
        }

        /// <summary>
        /// onlyCopyUserLayer is passed unchanged to each goods copy; the unit does not otherwise
        /// use it.
        /// </summary>
        public StockUnitModel(StockUnitModel src, bool onlyCopyUserLayer = false)
        {
            ID = src.ID;
            // ModuleImportSetting, TmpGoods and the two Action delegates are assigned as they
            // stand, while the lists and settings below are built anew.
            ModuleImportSetting = src.ModuleImportSetting;
            WorkSpaceName = src.WorkSpaceName;
            WorkspaceIsChanged = src.WorkspaceIsChanged;
            Remarks = new StockRemarkCollection(src.Remarks);
            LogicalOptertionSetting = src.LogicalOptertionSetting;
            DataSourceGroups = new StockGroupCollection(src.DataSourceGroups);
            Goods = new List<StockUnitGoodsModel>();
            foreach (var good in src.Goods)
            {
                Goods.Add(new StockUnitGoodsModel(good, onlyCopyUserLayer));
            }
            Formulars = new List<StockFormularModel>();
            foreach (var formular in src.Formulars)
            {
                Formulars.Add(new StockFormularModel(formular));
            }
            TacticTradeSetting = new CTacticTradeSetting(src.TacticTradeSetting);
            BaseAccountSetting = new CTradeUnitBaseAccountSetting(src.BaseAccountSetting);
            TimeScreenMode = new ScreenGoodsTimeModel(src.TimeScreenMode);
            ResultGoods = new List<ScreenGoodsResultModel>();
            int seq = 0;
            // The loop runs over a ToList snapshot of the source results. Results with an empty
            // RefUnitID are dropped and the rest renumbered from 1, so three results whose second
            // lacks a RefUnitID become two copies with Seq 1 and 2.
            foreach (var result in src.ResultGoods.ToList())
            {
                if (!string.IsNullOrEmpty(result.RefUnitID))
                {
                    ResultGoods.Add(new ScreenGoodsResultModel(result.RefUnitID, result.DataRange, result.GoodsAbbr) { Create = result.Create, CreateDateDesc = result.CreateDateDesc, LastPriceDesc = result.LastPriceDesc, TacticDesc = result.TacticDesc, Profit = result.Profit, Seq = ++seq });
                }
            }
            ScreenResultAction = src.ScreenResultAction;
            LogicalGroups = new List<StockLogicalGroupModel>();
            foreach (var item in src.LogicalGroups)
            {
                // Only Name and Operator are carried over into the new group models.
                LogicalGroups.Add(new StockLogicalGroupModel() { Name = item.Name, Operator = item.Operator });
            }
            Tactics = new ScreenTacticsGroupCollection(src.Tactics);
            TmpGoodsDisplayAction = src.TmpGoodsDisplayAction;
            TmpGoods = src.TmpGoods;
            this.RunStatusInfo = src.RunStatusInfo;
            this.TimerStatusInfo = src.TimerStatusInfo;
            Version = src.Version;
        }
        #endregion

        #region 属性
        /// <summary>
        /// 附加数据
        /// </summary>
        [XmlIgnore]
        public object Tag { get; set; }
        /// <summary>
        /// 装载ID
        /// </summary>
        [XmlIgnore]
        public int ID { get; set; }

        /// <summary>
        /// 系统导出设置项
        /// </summary>
        [XmlIgnore]
        public tbnative.NativeImportSetting ModuleImportSetting { get; set; }

        /// <summary>
        /// 当前对象工作空间名称
        /// </summary>
        [XmlAttribute]
        public string WorkSpaceName { get; set; }

        /// <summary>
        /// 当前工作空间内容是否发生变化
        /// </summary>
        [XmlIgnore]
        public bool WorkspaceIsChanged { get; set; }

        [XmlIgnore]
        public QuoteMarkOutInfo QuoteMarkSetting { get; set; }

        /// <summary>
        /// 配置文件版本信息
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// 股票列表划分
        /// </summary>
        [XmlElement]
        public StockGroupCollection DataSourceGroups { get; set; }

        /// <summary>
        /// 股票集备注
        /// </summary>
        public StockRemarkCollection Remarks { get; set; }

        /// <summary>
        /// 股票逻辑公式
        /// </summary>
        [XmlAttribute]
        public string LogicalOptertionSetting { get; set; }

        /// <summary>
        /// 股票列表（集合）
        /// </summary>
        [XmlArray("Goods")]
        [XmlArrayItem("G")]
        public List<StockUnitGoodsModel> Goods { get; set; }

        /// <summary>
        /// 公式计算设置项V3.1.8
        /// </summary>
        [XmlArray("Formular")]
        [XmlArrayItem("F")]
        public List<StockFormularModel> Formulars { get; set; }


        /// <summary>
        /// 实时选股公式，用于实时选股专用V3.25
        /// </summary>
        [XmlElement]
        public ScreenTacticsGroupCollection Tactics { get; set; }

        /// <summary>
        /// 交易系统策略通道V3.23
        /// </summary>
        [XmlElement]
        public CTacticTradeSetting TacticTradeSetting { get; set; }

        /// <summary>
        /// 屏选设置
        /// </summary>
        [XmlElement]
        public CTradeUnitBaseAccountSetting BaseAccountSetting { get; set; }

        /// <summary>
        /// 屏选模式，是日内即时
        /// </summary>
        [XmlElement]
        public ScreenGoodsTimeModel TimeScreenMode { get; set; }

        /// <summary>
        /// 保存实时选股的历史结果
        /// </summary>
        [XmlArray("Result")]
        [XmlArrayItem("R")]
        public List<ScreenGoodsResultModel> ResultGoods { get; set; }

        /// <summary>
        /// 逻辑组设置
        /// </summary>
        [XmlArray("Group")]
        [XmlArrayItem("G")]
        public List<StockLogicalGroupModel> LogicalGroups { get; set; }

        /// <summary>
        /// 更新界面
        /// </summary>
        [XmlIgnore]
        public Action<UpdateScreenGoodsEventArgs> ScreenResultAction { get; set; }

        /// <summary>
        /// 更新界面
        /// </summary>
        [XmlIgnore]
        public Action<bool> TmpGoodsDisplayAction { get; set; }

        /// <summary>
        /// 运行时状态描述信息
        /// </summary>
        [XmlIgnore]
        public string RunStatusInfo
        {
            get { return GetProperty(() => RunStatusInfo); }
            set { SetProperty(() => RunStatusInfo, value); }
        }

        /// <summary>
        /// 当前实时屏幕时间状态描述信息
        /// </summary>
        [XmlIgnore]
        public string TimerStatusInfo
        {
            get { return GetProperty(() => TimerStatusInfo); }
            set { SetProperty(() => TimerStatusInfo, value); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 读取设置的公式描述，
        /// </summary>
        /// <returns></returns>
        public string ReadTacticsDesc()
        {
            // Joins each formula's Code with commas in list order; with no formulas the result is
            // an empty string.
            return string.Join(",", Formulars.Select((c) => { return c.Code; }));
        }

        /// <summary>
        /// 读取所有已经设置了策略集的对象
        /// </summary>
        /// <returns></returns>
        public List<StockUnitGoodsModel> ReadSettedStockUnitGoodsList()
        {
            List<StockUnitGoodsModel> goodslist = new List<StockUnitGoodsModel>();
            foreach (StockUnitGoodsModel sug in Goods)
            {
                // A goods counts as set when at least one of its tactic groups holds a tactic;
                // groups that exist but are empty don't count.
                if (sug.Tactics.HasTactics())
                {
                    goodslist.Add(sug);
                }
            }
            return goodslist;
        }

        /// <summary>
        /// 读取全部的条件集
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, ScreenTacticsGroup> ReadTacticsGroupList()
        {
            Dictionary<int, ScreenTacticsGroup> stglist = new Dictionary<int, ScreenTacticsGroup>();
            foreach (StockUnitGoodsModel sug in Goods)
            {
                // Walks goods in list order and each goods' groups in ascending Seq; when two
                // goods share a Seq, the group from the earlier goods is kept.
                foreach (var stg in sug.Tactics.GetTacticsGroupList())
                {
                    if (!stglist.ContainsKey(stg.Seq))
                    {
                        stglist.Add(stg.Seq, stg);
                    }
                }
            }
            return stglist;
        }

        /// <summary>
        /// 下一个可用的序号，V3.25
        /// </summary>
        public int NextSeq
        {
            get
            {
                // Reads the unit-level Tactics only, not the groups held by each goods; with
                // stored seqs 1 and 4 the next is 5, and with none it is 1.
                return this.Tactics.MaxSeq + 1;
            }
        }
        #endregion
    }
}
