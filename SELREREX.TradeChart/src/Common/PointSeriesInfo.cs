/*
 * Holds the list of ResampleRet groups that the ResampleHelper methods append to; the constructor
 * creates the list, and nothing shown ever sets it to null.
 */
using System.Collections.Generic;

namespace SELREREX.TradeChart.Common
{
    /// <summary>
    /// 点数组和点相关的点的最大值最小值信息和所属的历史信息。
    /// </summary>
    public class PointSeriesInfo
    {
        public PointSeriesInfo()
        {
            Init();
        }
        public List<ResampleRet> ExtraInfoList { get; private set; }
        private void Init()
        {
            ExtraInfoList = new List<ResampleRet>();
        }
    }
}
