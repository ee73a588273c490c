/*
 * Accumulates plotted kline data for one layer, keyed by string, behind a single lock. Push
 * appends each incoming array's entries to the list under its key and creates the entry on first
 * use, so repeated pushes before a read grow one list per key. ReadData hands the whole dictionary
 * to the caller and installs a fresh empty one. That way the reader owns what it received and
 * needs no further locking, while the next Push starts a new batch. HasData reports whether
 * anything is pending.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.KChart;
using torsafen;

namespace ZenleTec.Modules.Interfaces.KChart
{
    public class LayerStrategyPlotKLineData
    {

        private Dictionary<string, LayerPlotKLineData> strategyPlotKLineDataDic = new Dictionary<string, LayerPlotKLineData>();
        public LayerStrategyPlotKLineData(long layerindex)
        {
            ID = layerindex;
        }

        object m_objKLine = new object();

        public long ID { get; private set; }

        public void Push(Dictionary<string, NativeKLineData[]> klines)
        {
            LayerPlotKLineData plotKLineData = null;
            lock (m_objKLine)
            {
                // Example: pushing {"A": 3 bars} and then {"A": 2 bars} before a read leaves one
                // "A" entry holding 5 models.
                foreach (var kLineIten in klines)
                {
                    if (strategyPlotKLineDataDic.ContainsKey(kLineIten.Key))
                    {
                        plotKLineData = strategyPlotKLineDataDic[kLineIten.Key];
                    }
                    else
                    {
                        // New entries take this layer's ID, so every LayerPlotKLineData handed out
                        // carries the same LayerIndex.
                        plotKLineData = new LayerPlotKLineData()
                        {
                            LayerIndex = ID,
                            KLineList = new List<KLineDataModel>()
                        };
                        strategyPlotKLineDataDic.Add(kLineIten.Key, plotKLineData);
                    }
                    foreach (var klineData in kLineIten.Value)
                    {
                        plotKLineData.KLineList.Add(new KLineDataModel(klineData));
                    }
                }
            }
        }

        public bool HasData
        {
            get
            {
                lock (m_objKLine)
                {
                    return strategyPlotKLineDataDic.Count > 0;
                }
            }
        }
        public Dictionary<string, LayerPlotKLineData> ReadData()
        {
            lock (m_objKLine)
            {
                // !!已被加锁!!
                var oldData = strategyPlotKLineDataDic;
                // Swapping instead of clearing is what lets the caller keep the returned
                // dictionary; clearing would empty the very object just returned.
                strategyPlotKLineDataDic = new Dictionary<string, LayerPlotKLineData>();
                
                return  oldData;
            }
        }

        public void Clear()
        {
            lock (m_objKLine)
            {
                // Pending data is discarded without being returned to anyone.
                strategyPlotKLineDataDic.Clear();
            }
        }
    }
}
