/*
 * Flattens one parameter-analysis sample into fixed numbered properties for chart binding and XML
 * serialization. The data constructor walks the strategy argument groups, writes each numeric
 * parameter's parsed default into dParameter0..dParameter49 by reflection, and writes the sequence
 * numbers into nSeq0..nSeq49. It then computes the mean and population standard deviation of those
 * sequence numbers. Values and Seqs keep the caller's lists and are excluded from XML
 * serialization, while the numbered properties are not.
 */
namespace ZenleTec.Modules.Entities.Rpt
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using torsafen;
    using System.Xml.Serialization;
    using System.Reflection;
    using ZenleTec.Modules.Entities.Tactic;


    /// <summary>
    /// 参数分析折线图数据
    /// </summary>
    public class CParamAnalysisData
    {
        /// <summary>
        /// Receives every argument group passed to the data constructor, numeric or not; the
        /// StrategyArgParams setter replaces it without touching the numbered properties.
        /// </summary>
        private List<NativeStrategyArgParam> m_StrategyArgParams = new List<NativeStrategyArgParam>();

        public CParamAnalysisData()
        {
            // Leaves all numbered properties, dAverage and dStandardDev at 0 and StrategyArgParams
            // empty.
            Values = new List<double>();
            Seqs = new List<int>();
        }

        public CParamAnalysisData(NativeStrategyArgParam[] parameters, List<double> lsValues, List<int> lsSeqs)
        {
            // Stores the caller's list references rather than copies, so later changes to lsValues
            // or lsSeqs show through Values and Seqs.
            Values = lsValues;
            Seqs = lsSeqs;
            // j counts numeric parameters across all groups, so slot numbering continues from one
            // group into the next.
            int j = 0;
            double dValue = 0.0;
            Type type = GetType();
            m_StrategyArgParams.Clear();
            foreach (var sgArgP in parameters)
            {
                m_StrategyArgParams.Add(sgArgP);
                foreach (var p in sgArgP.@params)
                {
                    if (COptimizeParameter.IsNumricType(p.dataType))
                    {
                        // double.TryParse uses the current culture; a default that does not parse
                        // leaves its slot at 0.
                        if (double.TryParse(p.defaultValue, out dValue))
                        {
                            PropertyInfo info = type.GetProperty(string.Format("dParameter{0}", j));
                            if (info != null)
                            {
                                info.SetValue(this, dValue, null);
                            }
                        }
                        // j advances for every numeric parameter even when parsing fails, keeping
                        // slots aligned with parameter positions: numeric defaults "5", "abc", "7"
                        // set dParameter0 = 5, leave dParameter1 at 0 and set dParameter2 = 7.
                        // Past dParameter49 GetProperty returns null and the value is dropped.
                        j++;
                    }
                }
            }

            j = 0;
            foreach (int seq in lsSeqs)
            {
                // Sequence i goes to nSeq{i}; past nSeq49 the lookup returns null and the value is
                // skipped, though it still counts in the statistics below.
                PropertyInfo info = type.GetProperty(string.Format("nSeq{0}", j++));
                if (info != null)
                {
                    info.SetValue(this, seq, null);
                }                
            }

            // Average on this list throws InvalidOperationException when lsSeqs is empty, so the
            // constructor needs at least one sequence number.
            List<double> dlsSeqs = new List<double>();
            foreach (int Seq in lsSeqs)
            {
                dlsSeqs.Add((double)Seq);
            }

            //计算平均值和标准差
            dAverage = dlsSeqs.Average();
            // Population standard deviation, dividing by Count: sequences 1, 2, 3 give mean 2 and
            // sqrt(2/3) ≈ 0.816.
            dStandardDev = Math.Sqrt(dlsSeqs.Sum(d => Math.Pow((d - dAverage), 2)) / dlsSeqs.Count);
        }

        public int Seq { get; set; }

        public double dAverage { get; set; }
        public double dStandardDev { get; set; }

        /// <summary>
        /// XmlSerializer skips the raw lists; the flattened properties, dAverage and dStandardDev
        /// carry the data instead.
        /// </summary>
        [XmlIgnore]
        public List<double> Values { get; set; }
        [XmlIgnore]
        public List<int> Seqs { get; set; }

        /// <summary>
        /// Fifty slots filled by name through reflection; renaming them or changing the
        /// "dParameter{0}" format stops them being filled, with no error, because a missing
        /// property is just skipped.
        /// </summary>
        public double dParameter0 { get; set; }
        public double dParameter1 { get; set; }
        public double dParameter2 { get; set; }
        public double dParameter3 { get; set; }
        public double dParameter4 { get; set; }
        public double dParameter5 { get; set; }
        public double dParameter6 { get; set; }
        public double dParameter7 { get; set; }
        public double dParameter8 { get; set; }
        public double dParameter9 { get; set; }
        public double dParameter10 { get; set; }
        public double dParameter11 { get; set; }
        public double dParameter12 { get; set; }
        public double dParameter13 { get; set; }
        public double dParameter14 { get; set; }
        public double dParameter15 { get; set; }
        public double dParameter16 { get; set; }
        public double dParameter17 { get; set; }
        public double dParameter18 { get; set; }
        public double dParameter19 { get; set; }
        public double dParameter20 { get; set; }
        public double dParameter21 { get; set; }
        public double dParameter22 { get; set; }
        public double dParameter23 { get; set; }
        public double dParameter24 { get; set; }
        public double dParameter25 { get; set; }
        public double dParameter26 { get; set; }
        public double dParameter27 { get; set; }
        public double dParameter28 { get; set; }
        public double dParameter29 { get; set; }
        public double dParameter30 { get; set; }
        public double dParameter31 { get; set; }
        public double dParameter32 { get; set; }
        public double dParameter33 { get; set; }
        public double dParameter34 { get; set; }
        public double dParameter35 { get; set; }
        public double dParameter36 { get; set; }
        public double dParameter37 { get; set; }
        public double dParameter38 { get; set; }
        public double dParameter39 { get; set; }
        public double dParameter40 { get; set; }
        public double dParameter41 { get; set; }
        public double dParameter42 { get; set; }
        public double dParameter43 { get; set; }
        public double dParameter44 { get; set; }
        public double dParameter45 { get; set; }
        public double dParameter46 { get; set; }
        public double dParameter47 { get; set; }
        public double dParameter48 { get; set; }
        public double dParameter49 { get; set; }

        /// <summary>
        /// Filled by name via the "nSeq{0}" format in the constructor, with the same silent skip
        /// when a name does not match.
        /// </summary>
        public int nSeq0 { get; set; }
        public int nSeq1 { get; set; }
        public int nSeq2 { get; set; }
        public int nSeq3 { get; set; }
        public int nSeq4 { get; set; }
        public int nSeq5 { get; set; }
        public int nSeq6 { get; set; }
        public int nSeq7 { get; set; }
        public int nSeq8 { get; set; }
        public int nSeq9 { get; set; }
        public int nSeq10 { get; set; }
        public int nSeq11 { get; set; }
        public int nSeq12 { get; set; }
        public int nSeq13 { get; set; }
        public int nSeq14 { get; set; }
        public int nSeq15 { get; set; }
        public int nSeq16 { get; set; }
        public int nSeq17 { get; set; }
        public int nSeq18 { get; set; }
        public int nSeq19 { get; set; }
        public int nSeq20 { get; set; }
        public int nSeq21 { get; set; }
        public int nSeq22 { get; set; }
        public int nSeq23 { get; set; }
        public int nSeq24 { get; set; }
        public int nSeq25 { get; set; }
        public int nSeq26 { get; set; }
        public int nSeq27 { get; set; }
        public int nSeq28 { get; set; }
        public int nSeq29 { get; set; }
        public int nSeq30 { get; set; }
        public int nSeq31 { get; set; }
        public int nSeq32 { get; set; }
        public int nSeq33 { get; set; }
        public int nSeq34 { get; set; }
        public int nSeq35 { get; set; }
        public int nSeq36 { get; set; }
        public int nSeq37 { get; set; }
        public int nSeq38 { get; set; }
        public int nSeq39 { get; set; }
        public int nSeq40 { get; set; }
        public int nSeq41 { get; set; }
        public int nSeq42 { get; set; }
        public int nSeq43 { get; set; }
        public int nSeq44 { get; set; }
        public int nSeq45 { get; set; }
        public int nSeq46 { get; set; }
        public int nSeq47 { get; set; }
        public int nSeq48 { get; set; }
        public int nSeq49 { get; set; }

        /// <summary>
        /// Exposes the backing list itself, so callers share it; setting it does not recompute the
        /// numbered properties.
        /// </summary>
        public List<NativeStrategyArgParam> StrategyArgParams
        {
            get
            {
                return m_StrategyArgParams;
            }

            set
            {
                m_StrategyArgParams = value;
            }
        }
    }
}
