/*
 * Buffers kline batches for one chart layer in two first-in-first-out queues, history and market,
 * each guarded by its own lock. This keeps pushes and reads from different threads from
 * interleaving on the same list. Each Read call removes the oldest batch and converts it to
 * models, dropping null entries. The Has properties let a reader poll before reading.
 * HistoryLastBar follows history arrays pushed through the array overload, Clear resets both
 * queues and that value, and Seq is a counter advanced by NewSeq.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.KChart;
using torsafen;

namespace ZenleTec.Modules.Interfaces.KChart
{
    public class LayerKLineData
    {
        public const int C_PLOTNUMPERDROW = 20000;

        public LayerKLineData(ulong layerindex)
        {
            ID = layerindex;
            HistoryDataList = new List<NativeKLineData[]>();
            MarketDataList = new List<NativeKLineData[]>();
            HistoryLastBar = -1;
            Seq = 0;
        }

        /// <summary>
        /// Starts at 0, and within this class only NewSeq changes it.
        /// </summary>
        public ulong Seq { get; private set; }

        /// <summary>
        /// Separate locks let the history and market queues be used independently; Clear takes them
        /// one after the other, never nested.
        /// </summary>
        object m_objHistory = new object();
        object m_objMarket = new object();

        public ulong ID { get; private set; }
        public ulong CurrentBar { get; set; }
        /// <summary>
        /// Stays -1 until an array of at least two bars is pushed, and goes back to -1 on Clear.
        /// </summary>
        public long HistoryLastBar { get; private set; }

        public void NewSeq()
        {
            Seq = Seq + 1;
        }

        public void PushHistoryData(NativeKLineData[] klines)
        {
            lock (m_objHistory)
            {
                HistoryDataList.Add(klines);
                // Arrays of length 0 or 1 leave HistoryLastBar unchanged; for a 5-element array it
                // becomes klines[3].Time.
                if (klines.Length > 1)
                {
                    // 倒数第二个点为最后一个k线bar
                    HistoryLastBar = klines[klines.Length - 2].Time;
                }
            }
        }

        public void PushHistoryData(List<NativeKLineData> klinelist)
        {
            lock (m_objHistory)
            {
                // This overload never updates HistoryLastBar. ToArray copies the list, so later
                // changes to the caller's list do not reach the queue.
                HistoryDataList.Add(klinelist.ToArray());
            }
        }

        public bool HasHistoryData
        {
            get
            {
                lock (m_objHistory)
                {
                    return HistoryDataList.Count > 0;
                }
            }
        }

        /// <summary>
        /// 读历史K线数据.
        /// </summary>
        public List<KLineDataModel> ReadHistoryData(int count)
        {
            lock (m_objHistory)
            {
                // On an empty queue the result is a new empty list, never null.
                if (HistoryDataList.Count == 0)
                {
                    return new List<KLineDataModel>();
                }

                // Exactly one batch, the oldest, is taken per call, however long it is.
                var list = HistoryDataList[0];
                HistoryDataList.RemoveAt(0);

                // Conversion runs while the lock is still held, so pushes to the history queue
                // wait until it finishes.
                return ReadKLineDataList(list);
            }
        }

        public void PushMarketData(NativeKLineData[] klines)
        {
            lock (m_objMarket)
            {
                MarketDataList.Add(klines);
            }
        }

        public bool HasMarketData
        {
            get
            {
                lock (m_objMarket)
                {
                    return MarketDataList.Count > 0;
                }
            }
        }

        /// <summary>
        /// 读行情数据.
        /// </summary>
        public List<KLineDataModel> ReadMarketData(int count)
        {
            lock (m_objMarket)
            {
                if (MarketDataList.Count == 0)
                {
                    return new List<KLineDataModel>();
                }

                var list = MarketDataList[0];
                MarketDataList.RemoveAt(0);

                return ReadKLineDataList(list);
            }
        }

        private List<KLineDataModel> ReadKLineDataList(NativeKLineData[] klinedatas)
        {
            // Capacity matches the array, but nulls are skipped, so the result can be shorter: 3
            // entries with one null give 2 models.
            List<KLineDataModel> list = new List<KLineDataModel>(klinedatas.Length);

            for (int i = 0; i < klinedatas.Length; i++)
            {
                var d = klinedatas[i];
                // The object cast forces a plain reference null check, bypassing any == operator
                // the native type may define.
                if ((object)d != null)
                {
                    list.Add(new KLineDataModel(d));
                }
            }

            return list;
        }

        /// <summary>
        /// Created in the constructor and never replaced; every access goes through m_objHistory.
        /// </summary>
        private List<NativeKLineData[]> HistoryDataList
        {
            get; set;
        }

        private List<NativeKLineData[]> MarketDataList
        {
            get; set;
        }

        /// <summary>
        /// The two locks are taken in turn, so a reader may briefly see history already cleared
        /// while market data is still queued.
        /// </summary>
        public void Clear()
        {
            lock (m_objHistory)
            {
                HistoryDataList.Clear();
                HistoryLastBar = -1;
            }

            lock (m_objMarket)
            {
                MarketDataList.Clear();
            }
        }
    }
}
