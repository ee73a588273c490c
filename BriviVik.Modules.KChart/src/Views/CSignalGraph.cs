/*
 * Forwards trade signals for one or more layers, and clear requests, to the owning chart, which
 * does the drawing. A list of layer signals is split into one owner call per layer, in list order.
 * Dispose drops the owner reference, after which forwarding calls can no longer reach a chart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BriviVik.Modules.KChart.Interface;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using ETacticsSymbleType = ZenleTec.Modules.Entities.Tactic.ETacticsSymbleType;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// k线信号图形
    /// </summary>
    public class CSignalGraph : IDisposable
    {
        private bool disposedValue;

        public CSignalGraph(IKLineChart owner)
        {
            Owner = owner;
        }

        public IKLineChart Owner { get; private set; }

        public void UpdateSignalToGraph(List<LayerTradeSignal> layersignals)
        {
            // Each layer goes out as a separate call, so three layers give three owner calls. An
            // empty list sends none, and a null list throws when it is enumerated.
            foreach (var layerSignals in layersignals)
            {
                UpdateSignalToGraph(layerSignals);
            }
        }

        public void UpdateSignalToGraph(LayerTradeSignal layerSignals)
        {
            // Unlike the other forwarding methods, this call does not pass the handle; only
            // ClearData identifies this graph to the owner.
            Owner.UpdateSignalToGraph(layerSignals);
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData()
        {
            Owner.ClearData(this);
        }

        /// <summary>
        /// 设置气泡信号样式
        /// </summary>
        /// <param name="action">买入、卖出、平仓</param>
        /// <param name="signalimage">信号气泡图片</param>
        /// <param name="signalcolor">信号气泡颜色</param>
        /// <param name="priceimage">成交价图片</param>
        /// <param name="pricecolor">成交价颜色</param>
        /// <param name="showtype">显示类型：显示信号、显示成交价、显示信号和成交价</param>
        /// <returns></returns>
        public int SetStyle(ETacticsSymbleType action, Image signalimage, Color signalcolor, Image priceimage, Color pricecolor, ESignalFlag showtype)
        {
            int iRet = 0;
            return iRet;
        }

        /// <summary>
        /// 设置成交语句
        /// </summary>
        /// <param name="isshow">是否显示</param>
        /// <param name="winlinestyle">盈利线样式</param>
        /// <param name="winlinecolor">盈利线颜色</param>
        /// <param name="loselinestyle">亏损线样式</param>
        /// <param name="loselinecolor">亏损线颜色</param>
        /// <returns></returns>
        public int SetTradeLine(int isshow, ELineType winlinestyle, System.Drawing.Color winlinecolor, ELineType loselinestyle, System.Drawing.Color loselinecolor)
        {
            int iRet = 0;
            return iRet;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first call clears Owner; later calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    Owner = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
