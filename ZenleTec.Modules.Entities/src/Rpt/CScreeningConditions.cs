/*
 * Defines a named screening condition of up to two numeric comparisons joined by AND or OR.
 * IsNumericalSatisfyTheConditions tests a value against both comparisons using a tolerance.
 * ConvertToAutoScreenStr renders them as text such as "PE > 5 And PE <= 20". The comparisons,
 * values and join type are bindable, while Code and Name are plain properties. Both constructors
 * and InitAllConditions start from AND with both relations None and both values 0.
 */
using System;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Rpt
{
    /* ------------------- CScreeningConditions ------------------- */

    /// <summary>
    /// 策略划分情况
    /// </summary>
    [Serializable]
    public class CScreeningConditions : DevExpress.Mvvm.ViewModelBase
    {
        public CScreeningConditions() 
        {
            Code = String.Empty;
            Name = String.Empty;
            LogicalType = LogicalType.OneAndTwo;
            NumericalRelationOne = ENumericalRelation.None;
            NumericalValueOne = 0;
            NumericalRelationTwo = ENumericalRelation.None;
            NumericalValueTwo = 0;
        }

        public CScreeningConditions(string name)
        {
            Code = String.Empty;
            Name = name;
            LogicalType = LogicalType.OneAndTwo;
            NumericalRelationOne = ENumericalRelation.None;
            NumericalValueOne = 0;
            NumericalRelationTwo = ENumericalRelation.None;
            NumericalValueTwo = 0;
        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="src">rhs</param>
        public CScreeningConditions(CScreeningConditions src)
        {
            // All seven settings are strings, enums or doubles, so the copy shares no mutable
            // state with src.
            Code = src.Code;
            Name = src.Name;
            LogicalType = src.LogicalType;
            NumericalRelationOne = src.NumericalRelationOne;
            NumericalValueOne = src.NumericalValueOne;
            NumericalRelationTwo = src.NumericalRelationTwo;
            NumericalValueTwo = src.NumericalValueTwo;
        }

        /// <summary>
        /// Clears the comparisons and join type but keeps Code and Name.
        /// </summary>
        public void InitAllConditions() 
        {
            LogicalType = LogicalType.OneAndTwo;
            NumericalRelationOne = ENumericalRelation.None;
            NumericalValueOne = 0;
            NumericalRelationTwo = ENumericalRelation.None;
            NumericalValueTwo = 0;
        }

        // 判断数值是否满足设置的条件
        public bool IsNumericalSatisfyTheConditions(double numerical, double dMinNumber = 0.000001)
        {
            // A None relation counts as satisfied. Under AND, an unset comparison leaves only the
            // other in effect, and two unset ones accept every value. Under OR, one unset
            // comparison makes the test pass for every value. Example: One = Greater 5 and Two =
            // LessOrEqual 10 with AND, so 7 passes and 12 fails.
            if (LogicalType == LogicalType.OneAndTwo)
            {
                return (GetIsNumericalSatisfyTheCondition(numerical, NumericalRelationOne
                            , NumericalValueOne, dMinNumber) && GetIsNumericalSatisfyTheCondition(numerical
                            , NumericalRelationTwo, NumericalValueTwo, dMinNumber));
            }
            else
            {
                return (GetIsNumericalSatisfyTheCondition(numerical, NumericalRelationOne
                            , NumericalValueOne, dMinNumber) || GetIsNumericalSatisfyTheCondition(numerical
                            , NumericalRelationTwo, NumericalValueTwo, dMinNumber));
            }
        }

        #region Property

        /// <summary>
        /// Code and Name are plain auto-properties, so changing them raises no change notice.
        /// </summary>
        [XmlAttribute]
        public string Code { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public ENumericalRelation NumericalRelationOne
        {
            get { return GetProperty<ENumericalRelation>(() => NumericalRelationOne); }
            set { SetProperty<ENumericalRelation>(() => NumericalRelationOne, value); }
        }

        [XmlAttribute]
        public double NumericalValueOne
        {
            get { return GetProperty<double>(() => NumericalValueOne); }
            set { SetProperty<double>(() => NumericalValueOne, value); }
        }

        [XmlAttribute]
        public LogicalType LogicalType
        {
            get { return GetProperty<LogicalType>(() => LogicalType); }
            set { SetProperty<LogicalType>(() => LogicalType, value); }
        }

        [XmlAttribute]
        public ENumericalRelation NumericalRelationTwo
        {
            get { return GetProperty<ENumericalRelation>(() => NumericalRelationTwo); }
            set { SetProperty<ENumericalRelation>(() => NumericalRelationTwo, value); }
        }

        [XmlAttribute]
        public double NumericalValueTwo
        {
            get { return GetProperty<double>(() => NumericalValueTwo); }
            set { SetProperty<double>(() => NumericalValueTwo, value); }
        }

        #endregion

        #region private
        // 获取数值是否满足条件
        private bool GetIsNumericalSatisfyTheCondition(double numerical, ENumericalRelation relation, double value
            , double dMinNumber = 0.000001)
        {
            bool bIsSatisfy = false;
            switch (relation)
            {
                case ENumericalRelation.Equal: bIsSatisfy = CyvaNix.Common.NormalCommon.IsZero(numerical - value
                                , dMinNumber); break;
                case ENumericalRelation.NotEqual: bIsSatisfy = !CyvaNix.Common.NormalCommon.IsZero(numerical - value
                                , dMinNumber); break;
                case ENumericalRelation.Greater: bIsSatisfy = (!CyvaNix.Common.NormalCommon.IsZero(numerical - value
                                , dMinNumber) && (numerical > value)); break;
                case ENumericalRelation.GreaterOrEqual: bIsSatisfy = (CyvaNix.Common.NormalCommon.IsZero(numerical - value
                                , dMinNumber) || (numerical > value)); break;
                case ENumericalRelation.Less: bIsSatisfy = (!CyvaNix.Common.NormalCommon.IsZero(numerical - value
                                , dMinNumber) && (numerical < value)); break;
                case ENumericalRelation.LessOrEqual: bIsSatisfy = (CyvaNix.Common.NormalCommon.IsZero(numerical - value
                                , dMinNumber) || (numerical < value)); break;
                // None and any unlisted relation accept the value.
                default: bIsSatisfy = true; break;
            }

            return bIsSatisfy;
        }

        /// <summary>
        /// Builds the display text for the condition. Under AND, a single set comparison is printed
        /// alone and two unset ones give an empty string. Under OR, both must be set; otherwise the
        /// text is empty. Example: Name "PE", One = Greater 5, Two = Less 20, OR gives "PE &gt; 5
        /// Or PE &lt; 20".
        /// </summary>
        public string ConvertToAutoScreenStr()
        {
            string sText = string.Empty;
            if (LogicalType == LogicalType.OneAndTwo)
            {
                if (NumericalRelationOne == ENumericalRelation.None &&
                    NumericalRelationTwo == ENumericalRelation.None)
                {
                    return sText;
                }
                else if (NumericalRelationOne != ENumericalRelation.None &&
                         NumericalRelationTwo != ENumericalRelation.None)
                {
                    sText = string.Format("{0} And {1}", 
                                            GetAutoScreenStr(NumericalRelationOne, NumericalValueOne), 
                                            GetAutoScreenStr(NumericalRelationTwo, NumericalValueTwo));
                }
                else if (NumericalRelationOne != ENumericalRelation.None)
                {
                    sText = GetAutoScreenStr(NumericalRelationOne, NumericalValueOne);
                }
                else 
                { 
                    sText = GetAutoScreenStr(NumericalRelationTwo, NumericalValueTwo); 
                }
            }
            else 
            {
                if (NumericalRelationOne == ENumericalRelation.None ||
                    NumericalRelationTwo == ENumericalRelation.None)
                {
                    return sText;
                }
                else 
                {
                    sText = string.Format("{0} Or {1}",
                                            GetAutoScreenStr(NumericalRelationOne, NumericalValueOne),
                                            GetAutoScreenStr(NumericalRelationTwo, NumericalValueTwo));
                }
            }

            return sText;
        }

        /// <summary>
        /// Name is inserted as it is, and value is formatted by string.Format with the current
        /// culture, so the decimal separator follows the culture.
        /// </summary>
        private string GetAutoScreenStr(ENumericalRelation relation, double value)
        {
            string sText = string.Empty;
            switch (relation)
            {
                case ENumericalRelation.Equal: sText = string.Format("{0} == {1}", Name, value); break;
                case ENumericalRelation.NotEqual: sText = string.Format("{0} != {1}", Name, value); break;
                case ENumericalRelation.Greater: sText = string.Format("{0} > {1}", Name, value); break;
                case ENumericalRelation.GreaterOrEqual: sText = string.Format("{0} >= {1}", Name, value); break;
                case ENumericalRelation.Less: sText = string.Format("{0} < {1}", Name, value); break;
                case ENumericalRelation.LessOrEqual: sText = string.Format("{0} <= {1}", Name, value); break;
                // None yields an empty string, which ConvertToAutoScreenStr never joins because it
                // checks for None first.
                default: sText = string.Empty; break;
            }

            return sText;
        }

        #endregion
    }
}
