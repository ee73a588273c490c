/*
 * Supplies the chart indicator entries offered for one chart. The constructor fills one of two
 * lists once: twelve entries for K-line mode, or six for time-sharing mode. ChartIndexs returns
 * whichever list matches the mode.
 */
using System.Collections.Generic;

namespace BriviVik.Modules.KChart.Views.Chart.IndexBar
{
    class KLineIndexData
    {
        private bool isKline = false;
        public KLineIndexData(bool isKline)
        {
            this.isKline = isKline;

            // isKline is assigned before the Init call because Add writes through ChartIndexs,
            // which picks the target list from that flag; the other list stays empty.
            if (isKline)
                InitKLineData();
            else
                InitTimeSharingData();
            
        }

        List<ChartIndexInfo> klineChartIndexs { get; }
          = new List<ChartIndexInfo>();

        List<ChartIndexInfo> timeSharingChartIndexs { get; }
            = new List<ChartIndexInfo>();

        public List<ChartIndexInfo> ChartIndexs
        {
            get
            {
                if (!isKline)
                    return timeSharingChartIndexs;
                return klineChartIndexs;
            }

        }

        void InitKLineData()
        {
            Add("Vol", "成交量");
            Add("MA", "均线");
            Add("MACD");
            Add("KDJ");
            Add("RSI");
            Add("BOLL");
            Add("WR");
            Add("OBV");
            Add("CCI");
            Add("KD");
            Add("DMA");
            Add("TRIX");
        }

        void InitTimeSharingData()
        {
            Add("MACD");
            Add("KDJ");
            Add("RSI");
            Add("KD");
            Add("DMA");
            Add("TRIX");
        }

        /// <summary>
        /// An empty title falls back to the code, so Vol and MA get their own titles while every
        /// other entry displays its code.
        /// </summary>
        void Add(string indexCode, string indexTitle = "")
        {
           var  klineIndex = string.IsNullOrEmpty(indexTitle) ?
                new ChartIndexInfo(indexCode) :
                new ChartIndexInfo(indexCode, indexTitle);
            ChartIndexs.Add(klineIndex);
        }

    }

    class ChartIndexInfo
    {
        /// <summary>
        /// The title defaults to the code itself.
        /// </summary>
        public ChartIndexInfo(string indexCode)
        {
            IndexCode = indexCode;
            IndexTitle = indexCode;

        }

        public ChartIndexInfo(string indexCode, string indexTitle)
        {
            IndexCode = indexCode;
            IndexTitle = indexTitle;

        }

        public string IndexCode { get; set; }
        public string IndexTitle { get; set; }
    }
}
