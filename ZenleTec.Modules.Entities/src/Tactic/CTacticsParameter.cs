/*
 * Models one strategy parameter: its name, data type, string value, notes, enum choices and a
 * modify flag. IsMust and IsHide persist that flag as XML attributes. Parameters are built from a
 * native parameter or copied, and ConvertToDPR turns them back into the native form. RefreshEvent
 * parses an "@Event=" marker in the notes into event name and key fields. The grouping classes
 * collect CParamDescInfo entries: the manager keys groups by "group@code", each group holds named
 * items, and each item holds a list of options. CParameterGroup compares by group name and owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;


using torsafen;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// 策略，参数
    /// </summary>
    [Serializable]
    public class CTacticsParameter
    {
        /// <summary>
        /// Initialised at declaration so that each constructor can Clear and AddRange into it.
        /// </summary>
        [XmlIgnore]
        public List<NativeParamAttachedEnum> GroupAttrs { get; set; } = new List<NativeParamAttachedEnum>();

        public CTacticsParameter()
        {
            DataType = NativeTBLDataType.DataType_Numeric;
            Enums = new List<string>();
        }
        /// <summary>
        /// The enum and attribute lists are new lists, but IsSelected and the Event* fields are not
        /// copied; GetCloneEventParam adds the event fields.
        /// </summary>
        public CTacticsParameter(CTacticsParameter src)
        {
            this.Name = src.Name;
            this.DataType = src.DataType;
            this.Value = src.Value;
            this.Notes = src.Notes;
            this.MotifyFlag = src.MotifyFlag;
            this.Enums = new List<string>(src.Enums);

            this.GroupAttrs.Clear();
            this.GroupAttrs.AddRange(src.GroupAttrs);
        }
        /// <summary>
        /// MotifyFlag keeps its default here; only name, type, default value, notes, enums and
        /// attribute info come from the native parameter.
        /// </summary>
        public CTacticsParameter(NativeStrategyParam tacticsargs)
        {
            Name = tacticsargs.strName;
            DataType = tacticsargs.dataType;
            Value = tacticsargs.defaultValue;
            Notes = tacticsargs.strNotes;
            {
                Enums = new List<string>(tacticsargs.enumList);
            }

            this.GroupAttrs.Clear();
            this.GroupAttrs.AddRange(tacticsargs.strAttEnumInfo);
        }
        /// <summary>
        /// Copies only the value and the modify flag; name, type, notes and enums stay as they are.
        /// </summary>
        public void CopyData(CTacticsParameter src)
        {
            this.Value = src.Value;
            this.MotifyFlag = src.MotifyFlag;
        }

        [XmlIgnore]
        public bool IsSelected { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public NativeTBLDataType DataType { get; set; }

        [XmlIgnore]
        public string DataTypeDesc
        {
            get
            {
                return COptimizeParameter.GetDataTypeDesc(DataType, Enums);
            }
        }

        [XmlAttribute]
        public string Value { get; set; }

        [XmlAttribute]
        public string Notes { get; set; }

        [XmlIgnore]
        public string Desc
        {
            get
            {
                if (!string.IsNullOrEmpty(Notes))
                {
                    return Notes;
                }
                else
                {
                    return Name;
                }
            }
        }

        [XmlIgnore]
        public string EventName { get; set; }
        [XmlIgnore]
        public string EventKey { get; set; }
        [XmlIgnore]
        public bool EventIsShow { get; set; }

        [XmlIgnore]
        public string EventStrategy { get; set; }


        /// <summary>
        /// Not serialized itself; it is saved and restored through the IsMust and IsHide
        /// attributes.
        /// </summary>
        [XmlIgnore]
        public EParameterMotifyFlag MotifyFlag { get; set; }

        [XmlAttribute]
        public bool IsMust
        {
            get
            {
                return MotifyFlag == EParameterMotifyFlag.Must;
            }
            set
            {
                // Setting false clears the flag only when it currently holds Must, so loading
                // IsMust="false" after IsHide="true" still leaves Hide set, in either order.
                if (value)
                    MotifyFlag = EParameterMotifyFlag.Must;
                else if (IsMust)
                    MotifyFlag = EParameterMotifyFlag.None;
            }
        }
        [XmlAttribute]
        public bool IsHide
        {
            get
            {
                return MotifyFlag == EParameterMotifyFlag.Hide;
            }
            set
            {
                if (value)
                    MotifyFlag = EParameterMotifyFlag.Hide;
                else if (IsHide)
                    MotifyFlag = EParameterMotifyFlag.None;
            }
        }





        [XmlArray("Enums"), XmlArrayItem("EnumItem")]
        public List<string> Enums { get; set; }



        /// <summary>
        /// Shared by every instance and returned directly by GetEnumValues, so changing a returned
        /// list changes it for all callers.
        /// </summary>
        [XmlIgnore]
        public static List<string> LsBoolEnums = new List<string> { "True", "False" };

        public List<string> GetEnumValues()
        {
            // A Bool parameter with no enums reports "True" and "False"; any other parameter
            // returns its own Enums list, not a copy.
            if (Enums.Count == 0 && DataType == NativeTBLDataType.DataType_Bool)
            {
                return LsBoolEnums;
            }

            return Enums;
        }



        public bool EqualTypeAndCode(CTacticsParameter src)
        {
            // The type must be equal and the name must match under case-sensitive string.Compare.
            return this.DataType == src.DataType && string.Compare(this.Name, src.Name) == 0;
        }


        public bool EqualTypeAndCode(NativeStrategyParam src)
        {
            return this.DataType == src.dataType && string.Compare(this.Name, src.strName) == 0;
        }



        private string GetEventString()
        {
            // Takes the text after "@Event=" up to the first ASCII or full-width comma, trimmed;
            // e.g. notes "Fast @Event=Order.Price,x" give "Order.Price". A marker at the end, or a
            // comma right after it, gives an empty string.
            if (string.IsNullOrEmpty(Notes))
            {
                return string.Empty;
            }

            var iStart = Notes.IndexOf(EventKeyString);
            if (iStart < 0)
            {
                return string.Empty;
            }

            iStart += EventKeyLength;
            if (iStart >= Notes.Length)
            {
                return string.Empty;
            }

            var iEnd = Notes.IndexOfAny(EventKeySplitAry, iStart);
            if (iEnd == iStart)
            {
                return string.Empty;
            }

            if (iEnd < 0)
            {
                iEnd = Notes.Length;
            }

            return Notes.Substring(iStart, iEnd - iStart).Trim();
        }

        /// <summary>
        /// Holds the same six values as the EventKey* constants; keys found here get EventIsShow
        /// false.
        /// </summary>
        private static HashSet<string> EventConstHashSet = new HashSet<string> { "资金账户", "合约代码", "操作源", "方向", "委托数量", "委托价格" };

        /// <summary>
        /// Reads a const, so it is set correctly whatever the declaration order.
        /// </summary>
        private static int EventKeyLength = EventKeyString.Length;
        private static char[] EventKeySplitAry = new char[] { ',', '，' };
        public const string EventKeyAccount = "资金账户";
        public const string EventKeyGoods = "合约代码";
        public const string EventKeySource = "操作源";
        public const string EventKeyDirect = "方向";
        public const string EventKeyVolume = "委托数量";
        public const string EventKeyPrice = "委托价格";
        private const string EventKeyString = "@Event=";

        public void RefreshEvent(string strategy)
        {
            // All event fields are reset first, so notes without a valid marker leave the
            // parameter with no event.
            EventStrategy = strategy;
            EventIsShow = false;
            EventName = EventKey = string.Empty;
            var str = GetEventString();
            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            // The event text must split into exactly two non-empty parts; "Order.Price" gives name
            // "Order" and key "Price", while "A.B.C" or "Order." is rejected.
            var ss = str.Split(new char[] { '.' });
            if (ss.Length != 2 || string.IsNullOrEmpty(ss[0]) || string.IsNullOrEmpty(ss[1]))
            {
                return;
            }

            EventName = ss[0];
            EventKey = ss[1];
            EventIsShow = !EventConstHashSet.Contains(EventKey);
        }

        public CTacticsParameter GetCloneEventParam()
        {
            // The copy constructor leaves the event fields empty, so they are set here explicitly.
            return new CTacticsParameter(this) { EventStrategy = EventStrategy, EventIsShow = EventIsShow, EventName = EventName, EventKey = EventKey };
        }

        public NativeStrategyParam ConvertToDPR()
        {
            // The value string is passed through GetValueWithDataType for this data type, and the
            // enums go out as a new array.
            var _Ret = new NativeStrategyParam();
            _Ret.strName = Name;
            _Ret.dataType = DataType;
            _Ret.defaultValue = COptimizeParameter.GetValueWithDataType(Value, DataType);
            _Ret.strNotes = Notes;
            _Ret.enumList = Enums.ToArray();
            return _Ret;
        }
    }

    /// <summary>
    /// 参数说明的存储实体
    /// </summary>
    public class CParamDescInfo
    {
        /// <summary>
        /// 策略code
        /// </summary>
        public string TacitcCode { get; set; }
        /// <summary>
        /// 策略author
        /// </summary>
        public string Author { get; set; }
        /// <summary>
        /// 策略类标识(code@author or code)
        /// </summary>
        public string Key
        {
            get
            {
                // With Author set, the key is "code@author", e.g. "MA@X"; with an empty or null
                // author it is just the code.
                if (!string.IsNullOrEmpty(Author))
                {
                    return $"{TacitcCode}@{Author}";
                }
                return TacitcCode;
            }
        }
        /// <summary>
        /// 参数标识(ParamName@code@author or ParamName@code)
        /// </summary>
        public string ParamKey
        {
            get
            {
                // Needs Parameter to be set; e.g. a parameter "Len" under key "MA@X" gives
                // "Len@MA@X".
                return $"{Parameter.Name}@{Key}";
            }
        }
        public CTacticsParameter Parameter { get; set; }
        public CParamDescInfo()
        {

        }
    }

    /// <summary>
    /// 参数组集合（一个集合包含所有参数，指标、策略）
    /// </summary>
    public class CGroupParameterManager : IEnumerable
    {
        /// <summary>
        /// 参数分组集合
        /// </summary>
        Dictionary<string, CGroupParameter> htGroup = new Dictionary<string, CGroupParameter>();

        /// <summary>
        /// Enumerates the CGroupParameter values, not the keys.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return htGroup.Values.GetEnumerator();
        }


        /// <summary>
        /// 添加组下条目
        /// </summary>
        /// <param name="taticCode"></param>
        /// <param name="group"></param>
        /// <param name="gitem"></param>
        /// <param name="itemParameter"></param>
        public void Add(string taticCode, string group, string gitem, CParamDescInfo itemParameter)
        {
            // Uses the same form as CGroupParameter.GroupKey, e.g. "Trend@MA", so Read, Remove and
            // SetGroupParamter take that form too; the group is created on its first item.
            var key = group + "@" + taticCode;
            CGroupParameter pGroup = null;
            if (htGroup.ContainsKey(key))
            {
                pGroup = htGroup[key];
            }
            else
            {
                pGroup = new CGroupParameter() { TacticCode = taticCode, GroupName = group };
                htGroup.Add(key, pGroup);
            }
            pGroup.Items.Add(gitem, itemParameter);
        }

        /// <summary>
        /// 移除参数说明
        /// </summary>
        /// <param name="groupkey"></param>
        public void Remove(string groupkey)
        {
            // An unknown key is ignored rather than raising an error, as in SetGroupParamter and
            // Read.
            if (htGroup.ContainsKey(groupkey))
            {
                htGroup.Remove(groupkey);
            }
        }
        /// <summary>
        /// 为组设置指定参数
        /// </summary>
        /// <param name="groupkey"></param>
        /// <param name="gParameter"></param>
        public void SetGroupParamter(string groupkey, CTacticsParameter gParameter)
        {
            if (htGroup.ContainsKey(groupkey))
            {
                htGroup[groupkey].Parameter = gParameter;
            }
        }

        /// <summary>
        /// 读取指定组
        /// </summary>
        /// <param name="group"></param>
        public CGroupParameter Read(string group)
        {
            if (htGroup.ContainsKey(group))
            {
                return htGroup[group];
            }
            return null;
        }

        /// <summary>
        /// 组个数
        /// </summary>
        public int GroupCount { get { return htGroup.Count; } }

        /// <summary>
        /// 参数个数(sum(group.itemcount))
        /// </summary>
        public int OptionsCount
        {
            get
            {
                int oCount = 0;
                // Sums each group's ItemCount, which counts distinct item names, not options; e.g.
                // groups with 3 and 2 item names give 5 however many options they hold.
                foreach (var item in htGroup)
                {
                    oCount += item.Value.Items.ItemCount;
                }
                return oCount;
            }
        }

    }

    /// <summary>
    /// 参数分组
    /// </summary>
    public class CGroupParameter
    {
        /// <summary>
        /// 策略code
        /// </summary>
        public string TacticCode { get; set; }

        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 组标识(GroupName@TacticCode)
        /// </summary>
        public string GroupKey
        {
            get
            {
                // Built as GroupName@TacticCode, the key under which CGroupParameterManager.Add
                // stores the group.
                return GroupName + "@" + TacticCode;
            }
        }

        /// <summary>
        /// 组参数
        /// </summary>
        public CTacticsParameter Parameter { get; set; }

        /// <summary>
        /// 组内条目
        /// </summary>
        public CGroupItemParameterCollection Items { get; private set; } = new CGroupItemParameterCollection();
    }

    /// <summary>
    /// 参数组/可选集合
    /// </summary>
    public class CGroupItemParameterCollection : IEnumerable
    {
        /// <summary>
        /// 在指定GroupItem下添加一个Option（存在则追加）
        /// </summary>
        /// <param name="groupItemName"></param>
        /// <param name="itemParameter"></param>
        public void Add(string groupItemName, CParamDescInfo itemParameter)
        {
            // An existing item name gets the option appended, with no duplicate check; a new name
            // creates the item with this option as its first entry.
            if (htItemByGroup.ContainsKey(groupItemName))
            {
                htItemByGroup[groupItemName].OptionsList.Add(itemParameter);
            }
            else
            {
                var groupItem = new CGroupItemParameter() { ItemName = groupItemName };
                groupItem.OptionsList.Add(itemParameter);
                htItemByGroup.Add(groupItemName, groupItem);
            }
        }

        /// <summary>
        /// Maps each item name to its item; names are compared with the default string comparer.
        /// </summary>
        Dictionary<string, CGroupItemParameter> htItemByGroup = new Dictionary<string, CGroupItemParameter>();

        public IEnumerator GetEnumerator()
        {
            return htItemByGroup.Values.GetEnumerator();
        }

        /// <summary>
        /// 可选集合个数
        /// </summary>
        public int ItemCount { get { return htItemByGroup.Count; } }

        /// <summary>
        /// 可选集合参数个数
        /// </summary>
        public int OptionsCount
        {
            get
            {
                int oCount = 0;
                // Counts every option across all items; e.g. two items with 2 and 3 options give
                // 5.
                foreach (var item in htItemByGroup.Values)
                {
                    oCount += item.OptionsList.Count;
                }
                return oCount;
            }
        }

    }

    /// <summary>
    /// 参数组/可选条目
    /// </summary>
    public class CGroupItemParameter
    {
        /// <summary>
        /// 条目名
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 可供选择的参数集合
        /// </summary>
        public List<CParamDescInfo> OptionsList { get; private set; } = new List<CParamDescInfo>();
    }

    public class CParameterGroup
    {
        public string GroupName { get; set; }
        public string OwnerParam { get; set; }
        public CTacticsParameter Parameter { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            CParameterGroup pg;
            if (((pg = obj as CParameterGroup) == null)) return false;
            // Compares only GroupName and OwnerParam, case-sensitively; Parameter plays no part in
            // equality.
            return string.Compare(pg.GroupName, this.GroupName) == 0 && string.Compare(pg.OwnerParam, this.OwnerParam) == 0;
        }

        public override int GetHashCode()
        {
            // OR-combining the two hashes keeps equal objects equal, but it collides often. It
            // treats a null name as hash 0, as Equals accepts nulls.
            return (OwnerParam?.GetHashCode() ?? 0) | (GroupName?.GetHashCode() ?? 0);
        }
    }
}
