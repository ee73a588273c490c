/*
 * Acts as a handle for one indicator on a K-line chart. Plot, TB plot, K-line, commentary, print
 * and clear requests are forwarded to the owning chart, with the handle passed along so the chart
 * can tell which indicator the data belongs to. Parameter and layer index changes are only stored
 * on the indicator info and are not pushed to the owner. Dispose drops the owner reference, so
 * forwarding calls must not come after it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BriviVik.Entities.Enums;
using BriviVik.Modules.KChart.Interface;
using BriviVik.Modules.KChart.Models;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Interfaces.KChart;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// k线指标图形
    /// </summary>
    public class CIndicatorGraph : IDisposable
    {
        private bool disposedValue;

        public CIndicatorGraph(IKLineChart owner, CIndicatorInfo indicatorinfo)
        {
            Owner = owner;
            Indicatorinfo = indicatorinfo;
        }

        public IKLineChart Owner { get; private set; }

        public CIndicatorInfo Indicatorinfo { get; private set; }
        public bool IsCleared { get; set; }

        /// <summary>
        /// 更新指标的值到K线图上
        /// </summary>
        public void UpdateIndicator(StrategyPlot strategyPlot)
        {
            // The chart does all the drawing; each Update method only pairs this handle with its
            // payload.
            Owner.UpdateIndicator(this, strategyPlot);
        }



        public void UpdateTBIndicator(StrategyTBPlot strategyTBPlot)
        {
            Owner.UpdateTBIndicator(this, strategyTBPlot);
        }

        public void UpdatePlotKLine(List<LayerPlotKLineData> layerPlotKLines)
        {
            Owner.UpdatePlotKLine(this, layerPlotKLines);
        }

        public void UpdateCommentary(StrategyCommentary strategyCommentary)
        {
            Owner.UpdateCommentary(this, strategyCommentary);
        }

        public void UpdatePrint(BarPrint barPrint)
        {
            Owner.UpdatePrint(this, barPrint);
        }

        public void SetStrategyParams(Dictionary<string, string> paramstring)
        {
            Indicatorinfo.ParamString = paramstring;
        }

        public void ClearData()
        {
            // Clearing is left entirely to the owner, and IsCleared is not changed here.
            Owner.ClearData(this);
        }

        public void SetStyle(string name, ELineType linetype, int linewidth, ELineStyle linestyle, Color linecolor)
        {
        }

        public void UpdateLayerIndex(List<int> layerIndexList)
        {
            Indicatorinfo.LayerIndexList = layerIndexList;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless; only the first one clears Owner.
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
