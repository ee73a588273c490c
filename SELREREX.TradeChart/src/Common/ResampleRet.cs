/*
 * Result of one resampled group: Index is the group's last absolute bar index, with the extreme
 * values and their indexes, and -1 marks unset indexes. CloneResampleRet copies every field except
 * Index, which stays -1.
 */
using System;

namespace SELREREX.TradeChart.Common
{
    public class ResampleRet
    {
        public int Index = -1;
        public double? MinValue;
        public double? MaxValue;

        public int MinIndex = -1;
        public int MaxIndex = -1;

        public ResampleRet CloneResampleRet()
        {
            ResampleRet ret = new ResampleRet();
            ret.MinIndex = this.MinIndex;
            ret.MaxIndex = this.MaxIndex;
            ret.MinValue = this.MinValue;
            ret.MaxValue = this.MaxValue;
            return ret;
        }
    }
}
