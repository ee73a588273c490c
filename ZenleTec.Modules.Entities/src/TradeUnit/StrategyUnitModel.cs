/*
 * Holds the naming models for strategy units, where a name is a group plus a unit, optionally
 * qualified by a workspace. UnitNameItem is a sortable, hashable three-part key. UnitNameBaseModel
 * is the bindable, XML-serialized pair that derives file, display and key strings from its two
 * names and converts to and from NativeGroupKey. Its static helpers pick names that do not collide
 * with a caller-supplied list of existing file names, and split a file name back into group and
 * unit at an underscore. TradeTreeUnitModelMapper pairs a solution ID with a rebuilt
 * TradeTreeUnitModel.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using torsafen;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    /*整个拆分模块中两种模式
    * 1.程序交易单元模式,是以某交易模组运行，有独立上下文
    * 2.方案运行单元模式，有TradeTreeUnitModel封装
    * 区分两种模式统一为一个相关可视化参数，绘图等
    */

    public class TradeTreeUnitModelMapper
    {
        public TradeTreeUnitModelMapper(string ID, TradeTreeUnitModel tradeTreeUnitModel)
        {
            ProgramTradeSolutionID = ID;
            // Stores a newly constructed model rather than the argument itself; it is built from
            // the argument's DataObject, and GroupName, UnitName and Remark are then set from that
            // same DataObject.
            TradeTreeUM = new TradeTreeUnitModel(tradeTreeUnitModel.DataObject)
            {
                GroupName = tradeTreeUnitModel.DataObject.GroupName,
                UnitName = tradeTreeUnitModel.DataObject.UnitName,
                Remark = tradeTreeUnitModel.DataObject.Remark
            };
        }
         public string ProgramTradeSolutionID{get;set;}
         public TradeTreeUnitModel TradeTreeUM{get;set;}
    }

    public class UnitNameItem : IComparable
    {
        public UnitNameItem() { }
        public UnitNameItem(string workSpace, string group, string unit)
        {
            WorkSpaceName = workSpace;
            GroupName = group;
            UnitName = unit;
        }
        public UnitNameItem(UnitNameItem src)
            : this(src.WorkSpaceName, src.GroupName, src.UnitName) { }

        public UnitNameItem(string workSpace ,UnitNameBaseModel model)
        {
            WorkSpaceName = workSpace;
            GroupName = model.GroupName;
            UnitName = model.UnitName;
        }


        public string WorkSpaceName { get; set; }
        public string GroupName { get; set; }
        public string UnitName { get; set; }

        /// <summary>
        /// Orders by workspace, then group, then unit name, each with culture-sensitive
        /// string.Compare; a null argument returns 1, so this item sorts after it.
        /// </summary>
        public int CompareTo(object right)
        {
            UnitNameItem rht = right as UnitNameItem;
            if (null == right)
                return 1;
            int ret = string.Compare(WorkSpaceName, rht.WorkSpaceName);
            if (ret != 0) 
                return ret;
            ret = string.Compare(GroupName, rht.GroupName);
            if (ret != 0) 
                return ret;
            return string.Compare(UnitName, rht.UnitName);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is UnitNameItem)) 
                return false;
            // Equality is defined through CompareTo, so two distinct items holding the same three
            // names are equal.
            return (CompareTo(obj) == 0);
        }
        public override int GetHashCode()
        {
            // Joins the three names with '@' so items with the same names get the same hash; e.g.
            // ("W","G","U") hashes the string "W@G@U".
            return string.Format("{0}@{1}@{2}", WorkSpaceName,GroupName, UnitName).GetHashCode();
        }
        
    }

    public class UnitNameBaseModel : BindableBase
    {
        public UnitNameBaseModel()
        {
        }
        public UnitNameBaseModel(string group,string name)
        {
            GroupName = group;
            UnitName = name;
        }
        public UnitNameBaseModel(NativeGroupKey src)
        {
            GroupName = src.group_name;
            UnitName = src.unit_name;
        }

        public void CopyNameFrom(NativeGroupKey src)
        {
            GroupName = src.group_name;
            UnitName = src.unit_name;
        }

        public UnitNameBaseModel(UnitNameItem src)
        {
            GroupName = src.GroupName;
            UnitName = src.UnitName;
        }
        public void CopyNameFrom(UnitNameItem src)
        {
            GroupName = src.GroupName;
            UnitName = src.UnitName;
        }
        
        /// <summary>
        /// Unlike the NativeGroupKey and UnitNameItem overloads, this copy constructor and the
        /// matching CopyNameFrom also carry OldName.
        /// </summary>
        public UnitNameBaseModel(UnitNameBaseModel src)
        {
            OldName = src.OldName;
            GroupName= src.GroupName;
            UnitName=src.UnitName;
        }
        public void CopyNameFrom(UnitNameBaseModel src)
        {
            OldName = src.OldName;
            GroupName = src.GroupName;
            UnitName = src.UnitName;
        }

        /// <summary>
        /// Serialized under the XML attribute "Name"; within this class it is copied by the
        /// UnitNameBaseModel overloads, and none of the name helpers read it.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string OldName { get;set;}

        [XmlAttribute]
        public string UnitName
        {
            get { return GetProperty(() => UnitName); }
            // FileName, ShowName and StrKey are computed from both names; the setter raises a
            // change notification for FileName so bindings to it refresh.
            set { SetProperty(() => UnitName, value); RaisePropertyChanged("FileName"); }
        }

        /// <summary>
        /// Written to XML under the attribute name "PreFix".
        /// </summary>
        [XmlAttribute("PreFix")]
        public string GroupName
        {
            get { return GetProperty(() => GroupName); }
            set { SetProperty(() => GroupName, value); RaisePropertyChanged("FileName"); }
        }

        

        [XmlIgnore]
        public string FileName
        {
            get
            {
                return GetFileName(GroupName, UnitName);
            }
        }
        public static string GetFileName(NativeGroupKey groupKey)
        {
            return GetFileName(groupKey.group_name, groupKey.unit_name);
        }

        /// <summary>
        /// Joins group and unit with '_'; e.g. ("A","B") gives "A_B", while a null or empty group
        /// gives just the unit.
        /// </summary>
        public static string GetFileName(string group, string unit)
        {
            if (!string.IsNullOrEmpty(group))
                return string.Format("{0}_{1}", group, unit);
            return unit;
        }

        public static string GetShowName(string group, string unit)
        {
            // Same rule as GetFileName but with '@': ("A","B") gives "A@B".
            if (!string.IsNullOrEmpty(group))
                return string.Format("{0}@{1}", group, unit);
            return unit;
        }

        [XmlIgnore]
        public string ShowName
        {
            
            get 
            {
                return GetShowName(GroupName, UnitName);                
            }
        }

        [XmlIgnore]
        public string StrKey
        {
            get
            {
                if(!string.IsNullOrEmpty(GroupName))
                    return string.Format("{0}{1}_{2}", GroupName, '\u001D', UnitName);
                return UnitName;
            }
        }


        public bool EqualsName(NativeGroupKey rht)
        {
            if (null == rht)
                return false;
            // Compares only group and unit; the key's workspace_name is ignored.
            return (string.Compare(GroupName, rht.group_name) == 0) && (string.Compare(UnitName, rht.unit_name) == 0);
        }

        public bool EqualsName(UnitNameBaseModel rht)
        {
            // The same-reference check runs before the null check.
            if (rht == this)
                return true;
            if (null == rht)
                return false;
            return (string.Compare(GroupName, rht.GroupName) == 0) && (string.Compare(UnitName, rht.UnitName) == 0);
        }

        public NativeGroupKey ConvertToNativeName(string workSpace = "")
        {
            // The workspace defaults to the empty string when none is given.
            return new NativeGroupKey { workspace_name = workSpace, group_name = GroupName, unit_name = UnitName };
        }

        public string GetFileNameWithNewGroup(string strGroup)
        {
            // Builds the FileName this model would have under another group while keeping
            // UnitName; an empty group yields the bare unit.
            if (string.IsNullOrEmpty(strGroup))
                return UnitName;
            return string.Format("{0}_{1}", strGroup, UnitName);
        }
        public string GetFileNameWithNewName(string strName)
        {
            // Keeps the current group and replaces the unit; e.g. group "A" and name "C" give
            // "A_C".
            if (!string.IsNullOrEmpty(GroupName))
                return string.Format("{0}_{1}", GroupName, strName);
            return strName;
        }

        /*从FileName提取出GroupName & UnitName
        1.如果FileName包含'_',前部分判断是否等于OldGroupName,等于则按后者作为UnitName,否则将前面作为GroupName,后面作为UnitName
        */
        public void ResetNamesWithFileNameAndOldGroup(string filename)
        {
            // A null filename, or an empty one that reaches IndexOf with start index 1, throws
            // before any assignment; the empty catch swallows it and leaves both names unchanged.
            try
            {
                if (string.IsNullOrEmpty(GroupName))
                {
                    // The search starts at index 1, so a leading '_' is never the separator; e.g.
                    // "_x" becomes the unit with no group, and "a_b_c" gives group "a" and unit
                    // "b_c".
                    int idx = filename.IndexOf('_', 1);
                    if (idx > 0)
                    {
                        GroupName = filename.Substring(0, idx);
                        UnitName = filename.Substring(idx + 1);
                    }
                    else
                        UnitName = filename;
                }
                else
                {
                    string header = GroupName + "_";
                    // A file name starting with the current group plus '_' keeps that group, so a
                    // group containing '_' survives; e.g. group "a_b" with "a_b_c" gives unit "c",
                    // whereas splitting at the first '_' would give "a" and "b_c".
                    if (filename.StartsWith(header))
                    {
                        UnitName = filename.Substring(header.Length);
                    }
                    else
                    {
                        int idx = filename.IndexOf('_', 1);
                        if (idx > 0)
                        {
                            GroupName = filename.Substring(0, idx);
                            UnitName = filename.Substring(idx + 1);
                        }
                        else
                        {
                            // With no separator, the stale group is cleared explicitly; the
                            // empty-group branch above has nothing to clear.
                            GroupName = string.Empty;
                            UnitName = filename;
                        }
                    }
                }
            }
            catch { }
        }

        public static string NewUnitName(List<string> lsAllFileNames, ref int nSeq)
        {
            // nSeq is advanced past every number tried, including the one returned; e.g. nSeq 1
            // with "策略单元1" taken returns "策略单元2" and leaves nSeq at 3.
            string unitName = string.Format("策略单元{0}", nSeq++);
            if (!lsAllFileNames.Contains(unitName))
                return unitName;

            do
            {
                unitName = string.Format("策略单元{0}", nSeq++);
            } while (lsAllFileNames.Contains(unitName));

            return unitName;
        }


        /*
        1.在unitname无重复的情况下，直接返回
        2.否则，遍历添加后缀，直到无重复
        */
        public static string NewUnitName(List<string> lsAllFileNames, string unitname)
        {
            string unit = unitname;
            // List.Contains uses default string equality, so the collision check is ordinal and
            // case-sensitive.
            if (!lsAllFileNames.Contains(unit))
                return unit;
            int seqidx = 0;
            do
            {
                // Suffixes count from 1 on the original name; e.g. "X" with "X" and "X_1" taken
                // returns "X_2".
                unit = string.Format("{0}_{1}", unitname, ++seqidx);
            } while (lsAllFileNames.Contains(unit));

            return unit;
        }

        public static string NewUnitNameWithGroup(List<string> lsAllFileNames, string strGroup, ref int nSeq)
        {
            // Collisions are tested on the full "group_unit" file name, but only the unit part is
            // returned and nSeq advances as in the overload above.
            string unitName = string.Format("策略单元{0}", nSeq++);
            string fullFileName = string.Format("{0}_{1}", strGroup, unitName);
            if (!lsAllFileNames.Contains(fullFileName))
                return unitName;

            do
            {
                unitName = string.Format("策略单元{0}", nSeq++);
                fullFileName = string.Format("{0}_{1}", strGroup, unitName);
            } while (lsAllFileNames.Contains(fullFileName));

            return unitName;
        }

        /*
        1.在unitname无重复的情况下，直接返回
        2.否则，遍历添加后缀，直到无重复
        */
        public static string NewUnitNameWithGroup(List<string> lsAllFileNames, string strGroup, string unitname, bool bSeqBegin = false)
        {
            string unit = unitname;
            string fullFileName = string.Empty;
            // With bSeqBegin true the bare name is never tried, so the result always carries a
            // suffix; e.g. group "G" and unit "U" test "G_U_1" first.
            if (!bSeqBegin)
            {
                fullFileName = string.Format("{0}_{1}", strGroup, unit);
                if (!lsAllFileNames.Contains(fullFileName))
                    return unit;
            }

            int seqidx = 0;
            do
            {
                // The suffix is appended to the original unitname each time, not to the previous
                // candidate.
                unit = string.Format("{0}_{1}", unitname, ++seqidx);
                fullFileName = string.Format("{0}_{1}", strGroup, unit);
            } while (lsAllFileNames.Contains(fullFileName));

            return unit;
        }


        //从FileName提取出GroupName & UnitName，以第一个'_'分隔
        public static UnitNameBaseModel GetBaseNamesWithFileName(string filename)
        {
            UnitNameBaseModel basemodel = new UnitNameBaseModel();
            basemodel.UnitName = filename;
            // Splits at the first '_' after index 0 with no prefix check; e.g. "a_b_c" gives group
            // "a" and unit "b_c", while "abc" leaves GroupName unset and UnitName "abc".
            int idx = filename.IndexOf('_', 1);
            if (idx > 0)
            {
                basemodel.GroupName = filename.Substring(0, idx);
                basemodel.UnitName = filename.Substring(idx + 1);
            }
            return basemodel;
        }
    }
}
