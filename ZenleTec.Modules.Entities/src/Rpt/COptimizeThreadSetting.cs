/*
 * Holds optimization thread counts for sequential and parallel runs, each kept at one or more. It
 * passes the count that matches the run mode to a COptimizeSetting.
 */
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class COptimizeThreadSetting : DevExpress.Mvvm.BindableBase
    {
        public COptimizeThreadSetting()
        {
            // By default sequential and parallel totals both equal the logical processor count,
            // with one thread per parallel task. That gives one task per processor.
            SequentialTotalNum = CyvaNix.Common.NormalCommon.GetLogicalProcessorsCount();
            ParallelAloneNum = 1;
            ParallelTotalNum = SequentialTotalNum;
        }

        public COptimizeThreadSetting(COptimizeThreadSetting src)
        {
            SequentialTotalNum = src.SequentialTotalNum;
            ParallelTotalNum = src.ParallelTotalNum;
            ParallelAloneNum = src.ParallelAloneNum;
        }

        public void CopyFrom(COptimizeThreadSetting src)
        {
            SequentialTotalNum = src.SequentialTotalNum;
            ParallelTotalNum = src.ParallelTotalNum;
            ParallelAloneNum = src.ParallelAloneNum;
        }

        /// <summary>
        /// Parallel runs give each optimization ParallelAloneNum threads; sequential runs give it
        /// the whole SequentialTotalNum.
        /// </summary>
        public void CopyTo(COptimizeSetting dest,bool bParallel=false)
        {
            dest.ThreadNum = bParallel ? ParallelAloneNum : SequentialTotalNum;
        }

        [XmlAttribute]
        public int SequentialTotalNum
        {
            get { return GetProperty(() => SequentialTotalNum); }
            // Values below 1, including zero and negatives, are stored as 1. The same rule applies
            // to the other two counts.
            set { SetProperty(() => SequentialTotalNum, value >= 1 ? value : 1); }
        }
        [XmlAttribute]
        public int ParallelTotalNum
        {
            get { return GetProperty(() => ParallelTotalNum); }
            set { SetProperty(() => ParallelTotalNum, value >= 1 ? value : 1); }
        }
        [XmlAttribute]
        public int ParallelAloneNum
        {
            get { return GetProperty(() => ParallelAloneNum); }
            set { SetProperty(() => ParallelAloneNum, value >= 1 ? value : 1); }
        }

        public int GetParallelTaskCount()
        {
            // Integer division sets how many optimizations can run at once. For example, 8 total
            // with 3 each gives 2 tasks, and 2 total with 4 each gives 0, which becomes 1.
            int nCnt = ParallelTotalNum / ParallelAloneNum;
            return nCnt < 1 ? 1 : nCnt;
        }
    }
}
