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
