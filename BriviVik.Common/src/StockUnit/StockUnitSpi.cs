using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using BriviVik.Common.StockUnit;
using ZenleTec.Modules.Entities.StockUnit;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Services.Model.SolutionProperty
{
    /// <summary>
    /// 选股单元集(CNativeTradeUnitSet.RegisterSpi)的回调: 引擎经此报行情进度、执行完成、层/数据/状态更新
    /// </summary>
    internal class StockUnitSpi : CNativeTradeUnitSetSpi
    {
        public event EventHandler<StockUnitActionItemQuoteUpdatetEventArgs> ActionItemQuoteUpdate;

        public event EventHandler<StockUnitExecuteCompleteEventArgs> ExecuteComplete;

        public Action<TradeUnitRecreateTradeGoodsInfo> ActionLayerUpdate;

        public Action<StockUnitDataEventArgs> ActionDataUpdate;

        public Action<StockUnitStatusEventArgs> ActionStatusUpdate;

        /// <summary>
        /// 各选股单元的K线进度与持仓(选股结果)
        /// </summary>
        private StockUnitActionResult actionResult = new StockUnitActionResult();

        public override void OnData(int id, NativeTradeUnitData data)
        {
            foreach (NativeTradeUnitSourceData quote in data.sourceData)
            {
                StockUnitActionItem actionItem = actionResult.UpdateQuote(id, quote.codeSeq, quote);
                ActionItemQuoteUpdate?.Invoke(actionItem, new StockUnitActionItemQuoteUpdatetEventArgs(quote.codeSeq, quote));
            }
            actionResult.UpdatePosition(id, data.sourceData);
            ActionDataUpdate?.Invoke(new StockUnitDataEventArgs() { ID = id, Data = data });
        }

        /// <summary>
        /// A unit has run its formulas once it is loaded (past LS_FLAG_FORMULAR_LOADED) or has failed (LS_FLAG_ERROR).
        /// </summary>
        public override void OnStatusUpdate(int id, NativeAutoTradeStatus status)
        {
            ActionStatusUpdate?.Invoke(new StockUnitStatusEventArgs() { ID = id, Data = status });
            bool isError = status.loadStatus == NativeLoadStatus.LS_FLAG_ERROR;
            if (isError || status.loadStatus > NativeLoadStatus.LS_FLAG_FORMULAR_LOADED)
            {
                StockUnitActionItem actionItem = actionResult.ReadActionItem(id) ?? new StockUnitActionItem() { ID = id };
                ExecuteComplete?.Invoke(this, new StockUnitExecuteCompleteEventArgs(actionItem) { IsError = isError });
            }
        }

        public override void OnLayerSetting(int id, List<NativeLayerSetting> layerSetting, NativeStrategyTradeSetting tradeSetting, bool rerun)
        {
            List<LayerGoodsSettingModel> listLayerGoods = layerSetting.Select(setting =>
            {
                LayerGoodsSettingModel layerGoods = new LayerGoodsSettingModel() { GoodsSetting = new GoodsSettingModel() };
                layerGoods.Update(setting);
                return layerGoods;
            }).ToList();
            ActionLayerUpdate?.Invoke(new TradeUnitRecreateTradeGoodsInfo(id, listLayerGoods, tradeSetting) { Update = !rerun });
        }
    }
}
