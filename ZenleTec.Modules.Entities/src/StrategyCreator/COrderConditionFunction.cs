/*
 * Models one operand of an order condition: a literal number, a function, a drawn line or a
 * strategy. Each operand carries its name, plot name, array index, layer index and parameter list,
 * and is persisted as XML through the attributes below. Callers can copy it into a new or an
 * existing object, test whether it is filled in, build a display label and gather the function and
 * formula names it depends on. ConvertToNative turns it into the torsafen native structure.
 */
using DevExpress.Mvvm;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using CyvaNix;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
    public class COrderConditionFunction : BindableBase
    {
        public COrderConditionFunction()
        {
            ParamItems = new List<CTacticsParameter>();
        }

        /// <summary>
        /// Builds a new list and rebuilds each parameter through the CTacticsParameter copy
        /// constructor, so the copy's list never shares items with src; src.ParamItems must be
        /// non-null.
        /// </summary>
        public COrderConditionFunction (COrderConditionFunction src)
        {
            ConditionFunctionType = src.ConditionFunctionType;
            Name = src.Name;
            PlotName = src.PlotName;
            ArrayNum = src.ArrayNum;
            EnableLayerIndex = src.EnableLayerIndex;
            LayerIndex = src.LayerIndex;
            ParamItems = new List<CTacticsParameter>();
            foreach (CTacticsParameter param in src.ParamItems)
            {
                ParamItems.Add(new CTacticsParameter(param));
            }
        }

        /// <summary>
        /// Unlike the copy constructor, this keeps this object's own ParamItems list instance and
        /// refills it, so anyone holding that list sees the new items; ParamItems must already be
        /// non-null.
        /// </summary>
        public void CopyFrom (COrderConditionFunction src)
        {
            ConditionFunctionType = src.ConditionFunctionType;
            Name = src.Name;
            PlotName = src.PlotName;
            ArrayNum = src.ArrayNum;
            EnableLayerIndex = src.EnableLayerIndex;
            LayerIndex = src.LayerIndex;
            ParamItems.Clear();
            foreach (CTacticsParameter param in src.ParamItems)
            {
                ParamItems.Add(new CTacticsParameter(param));
            }
        }


        /// <summary>
        /// A Number operand stores its literal as the first parameter, so it counts as empty when
        /// no parameter exists. Every other kind counts as empty when Name is null or empty.
        /// </summary>
        [XmlIgnore]
        public bool IsNullSetting
        {
            get
            {
                if (ConditionFunctionType == EConditionFunctionType.Number)
                {
                    return ParamItems.Count == 0;
                }
                return string.IsNullOrEmpty(Name);
            }
        }

        [XmlAttribute]
        public EConditionFunctionType ConditionFunctionType
        {
            get;
            set;
        }

        // 函数名
        [XmlAttribute]
        public string Name
        {
            get;
            set;
        }

        // 指标名or形态名
        [XmlAttribute]
        public string PlotName
        {
            get;
            set;
        }

        // 数组下标
        [XmlAttribute]
        public uint ArrayNum
        {
            get;
            set;
        }

        /// <summary>
        /// Has no XML attribute marker, so XmlSerializer writes it as a child element rather than
        /// an attribute.
        /// </summary>
        public bool EnableLayerIndex
        {
            get;
            set;
        }

        // 子图层索引
        [XmlAttribute]
        public uint LayerIndex
        {
            // Unlike the other properties, LayerIndex goes through BindableBase storage, so
            // setting it raises PropertyChanged for bound views.
            get
            {
                return GetProperty(() => LayerIndex);
            }
            set
            {
                SetProperty(() => LayerIndex, value);
            }
        }

        // 参数序列
        [XmlArray("ParamItems")]
        [XmlArrayItem("ParamItem")]
        public List<CTacticsParameter> ParamItems
        {
            get;
            set;
        }

        /// <summary>
        /// A Number returns its first parameter's Value, or null with no parameters. Otherwise Name
        /// is joined with PlotName, e.g. Name "MA" and PlotName "MA1" give "MA.MA1", or Name is
        /// returned alone when PlotName is empty.
        /// </summary>
        public string GetNameDesc ()
        {
            if (ConditionFunctionType == EConditionFunctionType.Number)
            {
                return ParamItems.FirstOrDefault()?.Value;
            }
            else if (!string.IsNullOrEmpty(PlotName))
            {
                return string.Format("{0}.{1}", Name, PlotName);
            }
            else
            {
                return Name;
            }
        }

        /// <summary>
        /// For DrawLine operands only, copies the parameter named exactly "DataIndex" into
        /// LayerIndex when its Value parses as a uint. For example, Value "3" sets LayerIndex to 3
        /// and returns true, while "-1", "abc" or a missing parameter return false and leave
        /// LayerIndex unchanged.
        /// </summary>
        public bool CheckResetDrawLineLayerIndex ()
        {
            if (ConditionFunctionType == EConditionFunctionType.DrawLine)
            {
                CTacticsParameter dataIndexParam = ParamItems.FirstOrDefault(c => string.Compare(c.Name, "DataIndex") == 0);
                uint dataIndex;
                if (dataIndexParam != null && uint.TryParse(dataIndexParam.Value, out dataIndex))
                {
                    LayerIndex = dataIndex;
                    return true;
                }
            }
            return false;
        }

        public torsafen.CNativeOrderConditionFunction ConvertToNative()
        {
            // Stays 0 when the first parameter's Value doesn't parse, since double.TryParse writes
            // 0 on failure.
            double num = 0;
            if (ConditionFunctionType == EConditionFunctionType.Number && ParamItems.Count > 0)
            {
                double.TryParse(ParamItems[0].Value, out num);
            }
            // num carries the literal for Number operands and the array index otherwise; e.g.
            // Value "12.5" gives 12.5, while a Function with ArrayNum 2 gives 2.
            return new torsafen.CNativeOrderConditionFunction
            {
                type = ConvertToNativeFuncionType(ConditionFunctionType),
                name = Name,
                plotName = PlotName != null ? PlotName : null,
                num = ConditionFunctionType == EConditionFunctionType.Number ? num : ArrayNum,
                setLayer = EnableLayerIndex,
                unLayer = LayerIndex,
                arrayParams = ParamItems.Select(c => c.ConvertToDPR()).ToList(),
            };
        }

        /// <summary>
        /// Function and DrawLine both map to CF_Function; Strategy and any unlisted value fall
        /// through to CF_UnKown.
        /// </summary>
        public static torsafen.NativeConditionFunctionType ConvertToNativeFuncionType (EConditionFunctionType type)
        {
            torsafen.NativeConditionFunctionType nativeType = torsafen.NativeConditionFunctionType.CF_UnKown;
            switch (type)
            {
                case EConditionFunctionType.Number:
                    nativeType = torsafen.NativeConditionFunctionType.CF_Number;
                    break;
                case EConditionFunctionType.Function:
                case EConditionFunctionType.DrawLine:
                    nativeType = torsafen.NativeConditionFunctionType.CF_Function;
                    break;
                case EConditionFunctionType.Strategy:
                default:
                    break;
            }
            return nativeType;
        }

        /// <summary>
        /// Appends this operand's Name to the caller's lists, skipping empty names and names
        /// already present. DrawLine and Strategy names go to lsFormulars, Function names go to
        /// lsFuncs, and Number operands add nothing. The list for the matching kind must be
        /// non-null.
        /// </summary>
        public void CheckRelativeFuncAndFormularCode (List<string> lsFuncs, List<string> lsFormulars)
        {
            switch(ConditionFunctionType)
            {
                case EConditionFunctionType.DrawLine:
                case EConditionFunctionType.Strategy:
                    if (!string.IsNullOrEmpty(Name) && !lsFormulars.Contains(Name))
                        lsFormulars.Add(Name);
                    break;
                case EConditionFunctionType.Function:
                    if (!string.IsNullOrEmpty(Name) && !lsFuncs.Contains(Name))
                        lsFuncs.Add(Name);
                    break;
            }
        }
    }
}
