using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Entities.StockUnit
{
    /// <summary>
    /// 选股数据组执行进度
    /// </summary>
    public class StockDataGroupProgressEventArgs : EventArgs
    {
        public StockUnitModel Unit { get; set; }

        public int Current { get; set; }

        public int Total { get; set; }

        public bool IsRunning { get; set; }

        public bool IsError { get; set; }
    }

    /// <summary>
    /// 选股结果更新：结果列表及其更新方式
    /// </summary>
    public class UpdateScreenGoodsEventArgs : EventArgs
    {
        public UpdateScreenGoodsEventArgs(List<ScreenGoodsResultModel> screenGoods, EUpdateScreenGoodsMode updateMode)
        {
            ScreenGoods = screenGoods;
            UpdateMode = updateMode;
        }

        public List<ScreenGoodsResultModel> ScreenGoods { get; private set; }

        public EUpdateScreenGoodsMode UpdateMode { get; private set; }
    }

    /// <summary>
    /// 当前执行的公式组
    /// </summary>
    public class ScreenExecTacticsGroup
    {
        public ScreenTacticsGroup TacticsGroup { get; set; }

        /// <summary>
        /// 公式标记的品种
        /// </summary>
        public List<torsafen.NativeCodeID> MarkSymbols { get; } = new List<torsafen.NativeCodeID>();

        /// <summary>
        /// 每个条件选出的品种，一次调用一项
        /// </summary>
        public List<List<torsafen.NativeCodeID>> PlotSymbols { get; } = new List<List<torsafen.NativeCodeID>>();

        public void UpdateMarkSymbol(List<torsafen.NativeCodeID> listMarkSymbol)
        {
            MarkSymbols.AddRange(listMarkSymbol);
        }

        public void UpdatePlotSymbol(List<torsafen.NativeCodeID> listPlotSymbol)
        {
            PlotSymbols.Add(listPlotSymbol);
        }
    }

    /// <summary>
    /// 选股备注列表
    /// </summary>
    public class StockRemarkCollection : List<string>
    {
        public StockRemarkCollection()
        {
        }

        public StockRemarkCollection(StockRemarkCollection src) : base(src ?? new StockRemarkCollection())
        {
        }
    }
}
