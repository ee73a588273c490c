/*
 * Describes one strategy parameter for optimization: its name, data type, text value StrValue,
 * numeric initial value Orignal, enum options, and a COptimizeNumericArgConfig that holds the
 * optimization range. Constructors build it from plain values, from another instance or from a
 * NativeArgInfo. ConvertToNativeArgInfo and ConvertToNativeParam turn it back into native
 * structures. Most properties are stored through BindableBase GetProperty/SetProperty and raise
 * change notifications, while DataType, NumericArgConfig and Enums are plain auto-properties.
 * IsNumric, DataTypeDesc, NumericArgConfigDesc and StrEnable are computed from DataType, Enums,
 * EnabledStep and the config.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using CyvaNix.Common;
using torsafen;

namespace ZenleTec.Modules.Entities.Tactic
{
    public class COptimizeParameter : BindableBase
    {
        public COptimizeParameter()
        {
            StrategyName = string.Empty;
            StrategyAuthor = string.Empty;
            DataType = NativeTBLDataType.DataType_Numeric;
            Enums = new List<string>();
            NumericArgConfig = new COptimizeNumericArgConfig();
            // RefreshConfigDesc is passed IsNumric, which reads DataType, so DataType has to be
            // assigned before this call.
            NumericArgConfig.RefreshConfigDesc(IsNumric);
        }
        /// <summary>
        /// Enums and NumericArgConfig go into new instances, so changing the copy's option list or
        /// range config does not alter src. bSelected and EnabledToAll are not copied.
        /// </summary>
        public COptimizeParameter(COptimizeParameter src)
        {
            StrategyName = src.StrategyName;
            StrategyAuthor = src.StrategyAuthor;
            Name = src.Name;
            NumericArgConfig = new COptimizeNumericArgConfig(src.NumericArgConfig);
            Orignal = src.Orignal;
            StrValue = src.StrValue;
            DataType = src.DataType;
            EnabledStep = src.EnabledStep;
            Notes = src.Notes;
            Enums = new List<string>(src.Enums);
        }
        /// <summary>
        /// 对象构造函数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <param name="type"></param>
        /// <param name="strnotes"></param>
        /// <param name="enumlist"></param>
        public COptimizeParameter(string strategyName, string strategyAuthor, string name, string defaultValue, NativeTBLDataType type, string strnotes, List<string> enumlist)
        {
            StrategyName = strategyName;
            StrategyAuthor = strategyAuthor;
            Name = name;
            StrValue = defaultValue;
            DataType = type;
            Notes = strnotes;
            Enums = new List<string>(enumlist);
            NumericArgConfig = new COptimizeNumericArgConfig();
            NumericArgConfig.RefreshConfigDesc(IsNumric);
            if (!IsNumric)
            {
                return;
            }
            // Orignal is set only for a numeric type whose default parses as a double: "12.5"
            // gives 12.5. For a non-numeric type, or text such as "abc", Orignal is not assigned
            // while StrValue still holds the text.
            double dVal = 0.0;
            if (!double.TryParse(defaultValue, out dVal))
            {
                return;
            }
            Orignal = dVal;
        }
        public COptimizeParameter(string name, double orignal, string strnotes, List<string> enumlist, NativeTBLDataType type = NativeTBLDataType.DataType_Numeric)
        {
            StrategyName = string.Empty;
            StrategyAuthor = string.Empty;
            Name = name;
            Orignal = orignal;
            // StrValue is derived from orignal instead of being passed in, so the text and the
            // number start out matching.
            StrValue = GetNumricString(orignal, type);
            DataType = type;
            Notes = strnotes;
            Enums = new List<string>(enumlist);
            NumericArgConfig = new COptimizeNumericArgConfig();
            NumericArgConfig.RefreshConfigDesc(IsNumric);
        }
        public COptimizeParameter(
            string strategyName, string strategyAuthor,
            string name, double orignal,
            string strnotes, List<string> enumlist,
           double dMin, double dMax, double dStep, bool enable, NativeTBLDataType type = NativeTBLDataType.DataType_Numeric)
        {
            StrategyName = strategyName;
            StrategyAuthor = strategyAuthor;
            Name = name;
            Orignal = orignal;
            StrValue = GetNumricString(orignal, type);
            DataType = type;
            EnabledStep = enable;
            Notes = strnotes;
            Enums = new List<string>(enumlist);
            NumericArgConfig = new COptimizeNumericArgConfig(dMin, dMax, dStep);
            NumericArgConfig.RefreshConfigDesc(IsNumric);
        }
        public COptimizeParameter(
                    string strategyName, string strategyAuthor,
                    string name, double orignal,
                    string strnotes, List<string> enumlist,
                    COptimizeNumericArgConfig numericArgConfig, bool enable, NativeTBLDataType type = NativeTBLDataType.DataType_Numeric)
        {
            StrategyName = strategyName;
            StrategyAuthor = strategyAuthor;
            Name = name;
            Orignal = orignal;
            StrValue = GetNumricString(orignal, type);
            DataType = type;
            EnabledStep = enable;
            Notes = strnotes;
            Enums = new List<string>(enumlist);
            // The given config is copied into a new instance rather than shared.
            NumericArgConfig = new COptimizeNumericArgConfig(numericArgConfig);
        }
        public COptimizeParameter(string strategyName, string strategyAuthor, NativeArgInfo src)
        {
            StrategyName = strategyName;
            StrategyAuthor = strategyAuthor;
            Name = src.arg_name;
            // The value 1.0 remains only for non-numeric types; numeric types overwrite it with
            // dInitValue below.
            Orignal = 1.0;
            DataType = src.arg_flag;
            EnabledStep = src.is_optimize;
            Notes = src.arg_notes;
            StrValue = src.arg_string;
            if (src.arg_enum_list != null)
                Enums = new List<string>(src.arg_enum_list);
            else Enums = new List<string>();
            switch (DataType)
            {
                case NativeTBLDataType.DataType_Numeric:
                case NativeTBLDataType.DataType_Integer:
                    // Setting EnabledOrignal sets EnabledStep to its inverse, so for numeric types
                    // bOnlyChgInitValue overrides the is_optimize value assigned above.
                    EnabledOrignal = src.arg_num.bOnlyChgInitValue;
                    Orignal = src.arg_num.dInitValue;
                    StrValue = GetOrignalString();
                    break;
                case NativeTBLDataType.DataType_Bool:
                    // bool.ToString produces "True" or "False".
                    StrValue = src.arg_bool.ToString();
                    break;
                default: StrValue = src.arg_string; break;
            }
            // Without arg_num the range config uses its defaults.
            if (src.arg_num == null)
            {
                NumericArgConfig = new COptimizeNumericArgConfig();
            }
            else
            {
                NumericArgConfig = new COptimizeNumericArgConfig(src.arg_num);
            }
            NumericArgConfig.RefreshConfigDesc(IsNumric);
        }

        /// <summary>
        /// Values are copied into the existing Enums list and NumericArgConfig object instead of
        /// replacing them. Both must already exist, and anything holding them sees the new
        /// contents. bSelected and EnabledToAll keep their values.
        /// </summary>
        public void CopyFrom(COptimizeParameter src)
        {
            StrategyName = src.StrategyName;
            StrategyAuthor = src.StrategyAuthor;
            Name = src.Name;
            Orignal = src.Orignal;
            StrValue = src.StrValue;
            DataType = src.DataType;
            EnabledStep = src.EnabledStep;
            Notes = src.Notes;
            Enums.Clear();
            Enums.AddRange(src.Enums);
            NumericArgConfig.CopyFrom(src.NumericArgConfig);
        }
        /// <summary>
        /// Unlike CopyFrom, this leaves Name, DataType, Orignal and StrValue untouched. It copies
        /// only the strategy name and author, the optimization flag, the notes, the enum options
        /// and the range config.
        /// </summary>
        public void CopyOptimizeSetting(COptimizeParameter src)
        {
            StrategyName = src.StrategyName;
            StrategyAuthor = src.StrategyAuthor;
            EnabledStep = src.EnabledStep;
            Notes = src.Notes;
            Enums.Clear();
            Enums.AddRange(src.Enums);
            NumericArgConfig.CopyFrom(src.NumericArgConfig);
        }

        //参数名称
        [XmlAttribute]
        public string Name { get { return GetProperty(() => Name); } set { SetProperty(() => Name, value); } }
        [XmlIgnore]
        public bool bSelected { get { return GetProperty(() => bSelected); } set { SetProperty(() => bSelected, value); } }
        //参数类型
        [XmlAttribute]
        public NativeTBLDataType DataType
        {
            get;
            set;
        }
        [XmlIgnore]
        public string DataTypeDesc
        {
            get { return GetDataTypeDesc(DataType, Enums); }
        }
        [XmlIgnore]
        public bool IsNumric { get { return IsNumricType(DataType); } }
        [XmlAttribute]
        public string StrategyName { get { return GetProperty(() => StrategyName); } set { SetProperty(() => StrategyName, value); } }
        [XmlAttribute]
        public string StrategyAuthor { get { return GetProperty(() => StrategyAuthor); } set { SetProperty(() => StrategyAuthor, value); } }
        [XmlElement]
        public COptimizeNumericArgConfig NumericArgConfig
        {
            get;
            set;
        }
        [XmlIgnore]
        public string NumericArgConfigDesc
        {
            // Returns empty unless optimization is enabled on a numeric parameter. Otherwise it
            // joins the sequence type description and the config description with a colon.
            get
            {
                if (!EnabledStep || !IsNumric)
                {
                    return string.Empty;
                }
                return string.Format("{0}:{1}", NumericArgConfig.SequenceTypeDesc, NumericArgConfig.StrConfigDesc);
            }
        }
        /// <summary>
        /// NumericArgConfigDesc has no setter, so its change is announced by name after the config
        /// description is rebuilt.
        /// </summary>
        public void RefreshNumericArgConfigDesc()
        {
            NumericArgConfig.RefreshConfigDesc(IsNumric);
            RaisePropertyChanged("NumericArgConfigDesc");
        }
        [XmlAttribute]
        public string StrValue { get { return GetProperty(() => StrValue); } set { SetProperty(() => StrValue, value); } }
        [XmlArray("Enums")]
        [XmlArrayItem("EnumItem")]
        public List<string> Enums
        {
            get;
            set;
        }
        [XmlAttribute]
        public string Notes { get { return GetProperty(() => Notes); } set { SetProperty(() => Notes, value); } }
        [XmlAttribute]
        public double Orignal { get { return GetProperty(() => Orignal); } set { SetProperty(() => Orignal, value); } }
        //是否启用优化
        [XmlIgnore]
        public bool EnabledStep { get { return GetProperty(() => EnabledStep); } set { SetProperty(() => EnabledStep, value); RaisePropertyChanged("StrEnable"); } }
        /// <summary>
        /// Computed from EnabledStep, whose setter raises this property's change notification;
        /// non-numeric parameters show an empty string.
        /// </summary>
        [XmlIgnore]
        public string StrEnable { get { return IsNumric ? NormalCommon.GetBoolFlagString(EnabledStep) : string.Empty; } }
        [XmlIgnore]
        public bool EnabledToAll { get; set; }
        /// <summary>
        /// This is the only XML form of the optimization flag, because EnabledStep is excluded from
        /// XML. It is written as !EnabledStep, and reading it back sets EnabledStep to the inverse.
        /// </summary>
        [XmlAttribute]
        public bool EnabledOrignal { get { return !EnabledStep; } set { EnabledStep = !value; } }

        public string GetOrignalString()
        {
            return GetNumricString(Orignal, DataType);
        }

        /// <summary>
        /// Integer values are formatted by passing 0 to NormalCommon.GeDigitsFormatString, and all
        /// other types by passing 6. The cast to decimal throws OverflowException for NaN, for
        /// infinities, and for values outside the decimal range.
        /// </summary>
        public static string GetNumricString(double value, NativeTBLDataType type)
        {
            decimal decimalValue = (decimal)value;
            return decimalValue.ToString(type == NativeTBLDataType.DataType_Integer ? NormalCommon.GeDigitsFormatString(0, false) : NormalCommon.GeDigitsFormatString(6, false));
        }

        /// <summary>
        /// Integer and Numeric share one label. An Enum type with no options is labelled as a
        /// string type, and unlisted types get their name from CNativeEnumConvert.ConvertToChName.
        /// </summary>
        public static string GetDataTypeDesc(NativeTBLDataType type, List<string> enums)
        {
            string strType = string.Empty;
            switch (type)
            {
                case NativeTBLDataType.DataType_Integer:
                case NativeTBLDataType.DataType_Numeric:
                    strType = "数值型";
                    break;
                case NativeTBLDataType.DataType_Enum:
                    if (enums != null && enums.Count > 0)
                    {
                        strType = "列举型";
                    }
                    else strType = "字符串";
                    break;
                case NativeTBLDataType.DataType_Bool:
                    return "布尔型";
                default: strType = CNativeEnumConvert.ConvertToChName(type); break;
            }
            return strType;
        }

        /// <summary>
        /// Normalizes input text for a data type. Numeric text that does not parse becomes "0", and
        /// a value above TacParameterMax or below TacParameterMin is replaced by that bound's
        /// string. Numeric text within range is returned exactly as typed, not reformatted.
        /// </summary>
        public static string GetValueWithDataType(string value, NativeTBLDataType type)
        {
            switch (type)
            {
                case NativeTBLDataType.DataType_Integer:
                case NativeTBLDataType.DataType_Numeric:
                    double dValue = 0.0;
                    if (!double.TryParse(value, out dValue))
                    {
                        return "0";
                    }
                    if (dValue> DefineHelper.Instance.TacParameterMax)
                    {
                        return DefineHelper.Instance.TacParameterMax.ToString();
                    }
                    if (dValue < DefineHelper.Instance.TacParameterMin)
                    {
                        return DefineHelper.Instance.TacParameterMin.ToString();
                    }
                    break;
                // Bool text that fails to parse becomes "false", while valid text such as "TRUE"
                // is returned in its original casing. Other data types pass through unchanged.
                case NativeTBLDataType.DataType_Bool:
                    bool bResult;
                    if (!bool.TryParse(value.ToLower(), out bResult))
                    {
                        return "false";
                    }
                    break;
            }
            return value;
        }

        /// <summary>
        /// Returns false and changes nothing when optimization is off or there is no config.
        /// Otherwise the config decides based on Orignal, and a true result also refreshes and
        /// announces the description.
        /// </summary>
        public bool CheckResetProgressiveDiffValues()
        {
            if (!EnabledStep)
            {
                return false;
            }
            if (NumericArgConfig == null)
            {
                return false;
            }
            if (NumericArgConfig.CheckResetProgressiveDiffValues(Orignal))
            {
                RefreshNumericArgConfigDesc();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only Numeric and Integer count as numeric.
        /// </summary>
        public static bool IsNumricType(NativeTBLDataType type)
        {
            bool bNumric = false;
            switch (type)
            {
                case NativeTBLDataType.DataType_Numeric:
                case NativeTBLDataType.DataType_Integer:
                    bNumric = true;
                    break;
                default: break;
            }
            return bNumric;
        }

        /// <summary>
        /// StrValue is sent as the default value, and Enums is copied into a new array.
        /// </summary>
        public NativeStrategyParam ConvertToNativeParam()
        {
            return new NativeStrategyParam
            {
                dataType = DataType,
                defaultValue = StrValue,
                strName = Name,
                strNotes = Notes,
                enumList = Enums.ToArray(),
            };
        }

        /// <summary>
        /// Reverses the NativeArgInfo constructor. Numeric types write EnabledOrignal and Orignal
        /// into the arg_num produced by NumericArgConfig.ConvertToNative. Bool types parse
        /// StrValue, falling back to false. Only the remaining types fill arg_string.
        /// </summary>
        public NativeArgInfo ConvertToNativeArgInfo()
        {
            NativeArgInfo info = new NativeArgInfo();
            info.is_optimize = EnabledStep;
            info.arg_name = Name;
            info.arg_flag = DataType;
            info.arg_notes = Notes;
            info.arg_enum_list = new List<String>(Enums);
            info.arg_num = NumericArgConfig.ConvertToNative();
            switch (DataType)
            {
                case NativeTBLDataType.DataType_Numeric:
                case NativeTBLDataType.DataType_Integer:
                    info.arg_num.bOnlyChgInitValue = EnabledOrignal;
                    info.arg_num.dInitValue = Orignal;
                    break;
                case NativeTBLDataType.DataType_Bool:
                    bool bResult = false;
                    bool.TryParse(StrValue,out bResult);
                    info.arg_bool = bResult;
                    break;
                default: info.arg_string = StrValue; break;
            }
            return info;
        }
    }
    /// <summary>
    /// Pairs an OK flag with a string Value.
    /// </summary>
    public class CTacticParamPopSettingResult
    {
        public bool IsOk { get; set; }
        public string Value { get; set; }
    }
}
