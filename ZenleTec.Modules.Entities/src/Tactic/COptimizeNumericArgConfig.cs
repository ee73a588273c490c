/*
 * Holds one formula argument's scan settings: a sequence type, a list of numbers whose layout
 * depends on that type, a begin/end index pair and a display text, all serializable to XML.
 * Instances are built empty, from min/max/step, by copy or from a NativeArgNumeric, and
 * ConvertToNative turns them back, so the value list must keep the layout each type expects. For
 * the percent type, CheckResetProgressiveDiffValues derives min, max and step from the first four
 * values, and RefreshConfigDesc and IsDiff then read those derived entries at positions 4 to 6.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using System.Xml.Serialization;
using torsafen;
using CyvaNix.Common;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// 公式的参数扫描配置
    /// </summary>
    public class COptimizeNumericArgConfig:BindableBase
    {
        /// <summary>
        /// Parameterless form required by XmlSerializer; starts as an arithmetic sequence with an
        /// empty list, which ConvertToNative sends as an empty array until values are added.
        /// </summary>
        public COptimizeNumericArgConfig()
        {
            SequenceType = NativeSequenceType.ARITHMETIC_PROGRESSION;
            SequenceConfigValues = new List<double>();
        }

        /// <summary>
        /// Arithmetic layout is [min, max, step]; ConvertToNative sends exactly these three.
        /// </summary>
        public COptimizeNumericArgConfig(double dMin,double dMax,double dStep)
        {
            SequenceType = NativeSequenceType.ARITHMETIC_PROGRESSION;
            SequenceConfigValues = new List<double> {dMin, dMax, dStep};
        }

        /// <summary>
        /// Same as the three-value constructor but on an existing instance; BeginSeq, EndSeq and
        /// StrConfigDesc keep their values, and replacing the plain list property raises no change
        /// notification.
        /// </summary>
        public void Reset(double dMin, double dMax, double dStep)
        {
            SequenceType = NativeSequenceType.ARITHMETIC_PROGRESSION;
            SequenceConfigValues = new List<double> { dMin, dMax, dStep };
        }
        /// <summary>
        /// 转换工具
        /// </summary>
        /// <param name="arg"></param>
        public COptimizeNumericArgConfig(NativeArgNumeric arg)
        {
            SequenceType = arg.seqType;
            // Copies the array into a new list, so later edits here leave the native argument's
            // array unchanged.
            SequenceConfigValues = new List<double>(arg.confValues);
            // The native index is stored one higher here and ConvertToNative subtracts one again,
            // e.g. native beginIndex 0 becomes BeginSeq 1 and goes back as 0; endIndex passes
            // through unchanged.
            BeginSeq = arg.beginIndex + 1;
            EndSeq = arg.endIndex;
        }
        /// <summary>
        /// 拷贝
        /// </summary>
        /// <param name="src"></param>
        public COptimizeNumericArgConfig(COptimizeNumericArgConfig src)
        {
            SequenceType = src.SequenceType;
            // A new list, so editing this copy's values does not change src.
            SequenceConfigValues = new List<double>(src.SequenceConfigValues);
            BeginSeq = src.BeginSeq;
            EndSeq = src.EndSeq;
            StrConfigDesc = src.StrConfigDesc;
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        /// <param name="src"></param>
        public void CopyFrom(COptimizeNumericArgConfig src)
        {
            // Same field copy as the copy constructor, applied to an existing instance so bindings
            // to it see SequenceType and StrConfigDesc change.
            SequenceType = src.SequenceType;
            SequenceConfigValues = new List<double>(src.SequenceConfigValues);
            BeginSeq = src.BeginSeq;
            EndSeq = src.EndSeq;
            StrConfigDesc = src.StrConfigDesc;
        }

        /// <summary>
        /// 序列类型
        /// </summary>
        [XmlAttribute]
        public NativeSequenceType SequenceType
        {
            get { return GetProperty(() => SequenceType); }
            set { SetProperty(() => SequenceType, value); }
        }
        [XmlIgnore]
        public string SequenceTypeDesc 
        {
            get
            {
                string desc = CNativeEnumConvert.ConvertToDescription(SequenceType);
                // Drops the last two characters of the enum's description text.
                return desc.Substring(0, desc.Length - 2);
            }
        }
        /// <summary>
        /// 开始索引
        /// </summary>
        [XmlAttribute]
        public ulong BeginSeq { get; set; }
        /// <summary>
        /// 结束索引
        /// </summary>
        [XmlAttribute]
        public ulong EndSeq { get; set; }
        /// <summary>
        /// 序列配置值
        /// </summary>
        [XmlArray("SequenceConfigValues")]
        [XmlArrayItem("SequenceConfigValue")]
        public List<double> SequenceConfigValues { get; set; }
        /// <summary>
        /// 配置描述
        /// </summary>
        [XmlAttribute]
        public string StrConfigDesc
        {
            get { return GetProperty(() => StrConfigDesc); }
            set { SetProperty(() => StrConfigDesc, value); }
        }

        /// <summary>
        /// 刷新参数配置描述
        /// </summary>
        public void RefreshConfigDesc(bool bNumric)
        {
            // Non-numeric arguments get no description.
            if (!bNumric)
            {
                StrConfigDesc = string.Empty;
                return;
            }
            switch (SequenceType)
            {
                case NativeSequenceType.GEOMETRIC_PROGRESSION:
                case NativeSequenceType.FIBONACCI_SEQUENCE:
                    StringBuilder sb = new StringBuilder();
                    // Geometric and Fibonacci texts lead with the index range, e.g. BeginSeq 1,
                    // EndSeq 10 and values {2, 3} give "1,10,2,3".
                    sb.AppendFormat("{0},{1},", BeginSeq, EndSeq);
                    sb.Append(string.Join<double>(",", SequenceConfigValues));
                    StrConfigDesc = sb.ToString();
                    break;
                case NativeSequenceType.PERCENT_PROGRESSION:
                    {
                        // Shows only the derived min, max and step at positions 4 to 6, e.g.
                        // {20,10,5,1,18,22,1} gives "18,22,1"; with fewer than seven values
                        // StrConfigDesc keeps its previous text.
                        if(SequenceConfigValues.Count >= 7)
                            StrConfigDesc = string.Join<double>(",", SequenceConfigValues.GetRange(4, 3));
                    }
                    break;
                default:
                    // Other types print the whole list, e.g. {1,10,0.5} gives "1,10,0.5".
                    StrConfigDesc = string.Join<double>(",", SequenceConfigValues);
                    break;
            }
        }

        /// <summary>
        /// 与当前传入的配置对象是否不同
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public bool IsDiff(COptimizeNumericArgConfig src)
        {
            // A different type or list length counts as changed before any value is compared; src
            // must not be null.
            if (SequenceType != src.SequenceType)
                return true;
            int nCount = SequenceConfigValues.Count;
            if (nCount != src.SequenceConfigValues.Count)
                return true;
            // For the percent type the four input entries are skipped, so only the derived min,
            // max and step decide; all other values are compared within 0.000001.
            int beginIndex = (SequenceType == NativeSequenceType.PERCENT_PROGRESSION) ? 4 : 0;
            for (int i = beginIndex; i < nCount; ++i)
            {
                if (!NormalCommon.IsZero(SequenceConfigValues[i] - src.SequenceConfigValues[i], 0.000001d))
                    return true;
            }
            // The index range is compared only for geometric and Fibonacci sequences, the same
            // types whose description includes it.
            if ((SequenceType == NativeSequenceType.GEOMETRIC_PROGRESSION || SequenceType == NativeSequenceType.FIBONACCI_SEQUENCE) &&
                (BeginSeq != src.BeginSeq || EndSeq != src.EndSeq))
                return true;
            return false;
        }

        /// <summary>
        /// 检查是否需要重置渐进式相关的值
        /// </summary>
        /// <param name="dOrignal"></param>
        public bool CheckResetProgressiveDiffValues(double dOrignal)
        {
            List<double> listValues = SequenceConfigValues;
            // Only percent configs holding at least the four inputs [original, percent, point
            // count, digits] are recomputed; otherwise the list is left alone and false is
            // returned.
            if (SequenceType != NativeSequenceType.PERCENT_PROGRESSION || listValues.Count < 4)
                return false;
            int nDigits = Convert.ToInt32(listValues[3]);
            // Worked case: dOrignal 20, percent 10, count 5, digits 1 give dTempDiff 2, bounds 18
            // and 22, and step (22 - 18) / (5 - 1) = 1.
            double dTempDiff = dOrignal * listValues[1] / 100;
            double v1 = NormalCommon.GetDoubleRound(dOrignal - dTempDiff, nDigits);
            double v2 = NormalCommon.GetDoubleRound(dOrignal + dTempDiff, nDigits);
            // Max and Min keep the bounds ordered when dOrignal is negative, where dOrignal -
            // dTempDiff is the larger value.
            double dMax = Math.Max(v1, v2);
            double dMin = Math.Min(v1, v2);
            double dStep = (dMax - dMin) / (listValues[2] - 1);
            // maxStep acts as a lower bound of one unit in the last kept digit, e.g. 0.1 for one
            // digit; a smaller step is raised to it.
            double maxStep = Math.Pow(0.1, nDigits);
            if (dStep < maxStep)
                dStep = maxStep;
            else
                dStep = NormalCommon.GetDoubleRound(dStep, nDigits);

            // Rebuilds the seven-entry layout read by RefreshConfigDesc, IsDiff and
            // ConvertToNative, e.g. {20, 10, 5, 1, 18, 22, 1}; entry 0 takes dOrignal, not the old
            // first value.
            SequenceConfigValues = new List<double> { dOrignal, listValues[1], listValues[2], nDigits, dMin, dMax, NormalCommon.GetDoubleRound(dStep, 6) };
            return true;
        }


        /// <summary>
        /// 转换成底层接口参数类型
        /// </summary>
        /// <returns></returns>
        public NativeArgNumeric ConvertToNative()
        {
            // Each type sends only its leading values: three for arithmetic, two for geometric,
            // one for Fibonacci, seven for percent; a list shorter than that sends an empty array
            // rather than a partial one.
            List<double> listRet = new List<double>();
            switch (SequenceType)
            {
                case NativeSequenceType.ARITHMETIC_PROGRESSION:
                    if (SequenceConfigValues.Count >= 3)
                        listRet = SequenceConfigValues.GetRange(0, 3);
                    break;
                case NativeSequenceType.GEOMETRIC_PROGRESSION:
                    if (SequenceConfigValues.Count >= 2)
                        listRet = SequenceConfigValues.GetRange(0, 2);
                    break;
                case NativeSequenceType.FIBONACCI_SEQUENCE:
                    if (SequenceConfigValues.Count >= 1)
                        listRet = SequenceConfigValues.GetRange(0, 1);
                    break;
                case NativeSequenceType.PERCENT_PROGRESSION:
                    if (SequenceConfigValues.Count >= 7)
                        listRet = SequenceConfigValues.GetRange(0, 7);
                    break;
                default:
                    // Any other type passes the whole list.
                    listRet = SequenceConfigValues;
                    break;
            }

            NativeArgNumeric arg = new NativeArgNumeric
            {
                seqType = SequenceType,
                confValues = listRet.ToArray(),
                beginIndex = BeginSeq - 1,
                endIndex = EndSeq
            };
            return arg;
        }
    }
}
