/*
 * Holds the popup's editable state for one tactic parameter. Init copies the name, type,
 * description and value, snaps an enum value to one of the allowed choices, and turns a date or
 * date-time value's numeric string into a DateTime. IsDateTimeParam and IsDateParam must be set
 * before Init, since Init reads them but never sets them.
 */
using System;
using System.Collections.Generic;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views
{
    public class TacticParamPopSettingModel
    {
        public void Init(string tacticname, string paramName, NativeTBLDataType paramType, string paramDesc, string paramValue, List<string> paramEnums, bool valuereadonly = false)
        {
            TacticName = tacticname;
            ParamName = paramName;
            ParamType = paramType;
            ParamTypeDesc = ZenleTec.Modules.Entities.Tactic.COptimizeParameter.GetDataTypeDesc(paramType, paramEnums);
            ParamDesc = paramDesc;
            // Snapping runs only when choices exist and a value is given, so an empty value stays
            // empty.
            if (paramEnums.Count > 0 && !string.IsNullOrEmpty(paramValue))
            {
                int index = paramEnums.IndexOf(paramValue);
                if (index < 0)
                {
                    // An exact match is tried first, then a case-insensitive one: "high" with
                    // choices ["Low","High"] becomes "High". A value with no match falls back to
                    // the first choice.
                    index = paramEnums.FindIndex(c => c.Equals(paramValue, StringComparison.CurrentCultureIgnoreCase));
                    if (index < 0)
                        index = 0;
                    paramValue = paramEnums[index];
                }
            }
            ParamValue = paramValue;
            ValueReadOnly = valuereadonly;
            // AddRange appends, so a second Init call keeps the earlier choices as well.
            ParamEnums.AddRange(paramEnums);
            if (IsDateTimeParam || IsDateParam)
            {
                ParamTimeValue = NormalCommon.DoubleToDateTime(NormalCommon.GetDoubleFromString(paramValue));
                // MinValue or MaxValue counts as no usable date and is replaced by the current
                // time.
                if (DateTime.MinValue == ParamTimeValue || DateTime.MaxValue == ParamTimeValue)
                {
                    ParamTimeValue = DateTime.Now;
                }
                if (IsDateParam)
                {
                    // Date-only parameters drop the time of day.
                    ParamTimeValue = ParamTimeValue.Date;
                }
            }
        }

        public string TacticName { get; set; }

        public string ParamName { get; set; }

        public NativeTBLDataType ParamType { get; set; }

        /// <summary>
        /// 参数类型描述
        /// </summary>
        public string ParamTypeDesc { get; set; }

        /// <summary>
        /// 参数说明
        /// </summary>
        public string ParamDesc { get; set; }

        /// <summary>
        /// 参数值
        /// </summary>
        public string ParamValue { get; set; }

        /// <summary>
        /// 参数是否可编辑
        /// </summary>
        public bool ValueReadOnly { get; set; }

        /// <summary>
        /// 参数是否可选
        /// </summary>
        public bool ValueEnable
        {
            get
            {
                return !ValueReadOnly;
            }
        }

        /// <summary>
        /// 是否日期和时间
        /// </summary>
        public bool IsDateTimeParam { get; set; }

        /// <summary>
        /// 是否日期型
        /// </summary>
        public bool IsDateParam { get; set; }

        public DateTime ParamTimeValue { get; set; }

        public List<string> ParamEnums { get; set; } = new List<string>();
    }
}
