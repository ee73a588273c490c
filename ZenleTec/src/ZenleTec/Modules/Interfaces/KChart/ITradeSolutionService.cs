/*
 * Defines the contract between a chart and its native trade solution. ITradeSolutionService is the
 * command side: it adds, switches, changes and removes instrument layers, loads and controls
 * strategies, and pushes settings to one CNativeTradeSolution. ITradeSolutionSpi is the result
 * side: it exposes the same native object, concurrent queues of bar, progress, clear and blink
 * data, and Read and Pop methods for plots, signals, prints and confirmations.
 * eTradeSolutionSpiEventType names the kind of update that PopEventType reports. Many layer and
 * strategy commands return void and report their outcome through a success callback and a failure
 * callback.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.StockUnit;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Interfaces.KChart{
    public interface ITradeSolutionService:IDisposable{


        /// <summary>
        /// Raised with a NativeAutoTradeStatus, the same type the SPI's GetLastStatus returns.
        /// </summary>
        event EventHandler<NativeAutoTradeStatus> AutoStrategyTradeStatusOccured;

        /// <summary>
        /// The result side of this solution; its NativeTradeSolution and this service's
        /// TradeSolution are both typed CNativeTradeSolution.
        /// </summary>
        ITradeSolutionSpi Spi { get; }

        CNativeTradeSolution TradeSolution { get; }

        NativeImportSetting ModuleImportSetting { get; set; }

        string RefID { get; set; }

        /// <summary>
        /// 准备创建品种布局，添加新品种
        /// </summary>
        /// <returns>返回图层索引</returns>
        int GetNewLayerIndex();

        /// <summary>
        /// 获取策略模块策略订阅信息
        /// </summary>
        Dictionary<string,Dictionary<string,List<string>>> GetEventSub();
        

        List<string> GetCreateSources();



        /// <summary>
        /// Unlike the other layer commands, this one returns a NativeError directly instead of
        /// taking callbacks; its nLayerIndex is an int of the kind GetNewLayerIndex returns.
        /// </summary>
        NativeError InsertMasterInstrument(DataRangeSetting goods,KChartGoodsDataSetting dataSetting,GoodsTradeSetting goodstradesetting,int nLayerIndex);
        /// <summary>
        /// Only the single-model overload reports its outcome, through the two callbacks; the list
        /// overload below reports nothing back.
        /// </summary>
        void InsertChildInstrument(TradeGoodsModel tradeGoodsModel, Action actionAfterSuceessful, Action actionAfterFailure);
        void InsertChildInstrument(List<TradeGoodsModel> listTradeGoodsModel);
        /// <summary>
        /// Takes a GoodsDelegateSetting and a GoodsTradeSetting on top of the range and data
        /// settings that ChangeInstrument takes.
        /// </summary>
        void SwitchInstrument(int layerId,DataRangeSetting datarange,KChartGoodsDataSetting dataSetting,GoodsTradeSetting goodstradesetting,GoodsDelegateSetting goodsDelegateSetting, Action actionAfterSuceessful, Action actionAfterFailure);

        /// <summary>
        /// Carries no trade setting; ChangeInstrumentTradeSetting changes a layer's trade setting
        /// on its own.
        /// </summary>
        void ChangeInstrument(int layerId,DataRangeSetting goods,KChartGoodsDataSetting dataSetting, Action actionAfterSuceessful, Action actionAfterFailure);

        void ChangeFormerRights(List<TradeGoodsModel> listTradeGoods);

        void SetAlgoSetting(List<TradeGoodsModel> lsGoodsModels);

        /// <summary>
        /// The automatic and manual flags are passed separately, so both can be set in one call.
        /// </summary>
        void SetAutoStatu(bool bAuto, bool bManual);

        void SetIgnoreSingle(CProgramTradeIgnoreSetting setting);

        void SetLayerMapping(List<TradeGoodsModel> lsGoodsModels);
        void SetDelegateSetting (List<TradeGoodsModel> lsGoodsModels);

        void SetOrderConfirm(bool bShouldConfirm);

        void SetStrategyShowDialog(bool bShowDialog);

        void SetTradeAccountBinding(List<CTradeUnitAccountBinding> lsGoodsModels);
        
        /// <summary>
        /// Removes one layer by id, while ClearInstrument removes all and ClearChildInstrument
        /// removes the listed ids; all three report through callbacks.
        /// </summary>
        void DeleteInstrument(int layerId,Action actionAfterSuceessful, Action actionAfterFailure);

        void ClearInstrument(Action actionAfterSuceessful, Action actionAfterFailure);

        void ClearChildInstrument(List<int> listLayerId,Action actionAfterSuceessful, Action actionAfterFailure);

        void ChangeInstrumentTradeSetting(int layerId, GoodsTradeSetting tradeSetting, Action actionAfterSuceessful, Action actionAfterFailure);
        
        /// <summary>
        /// Strategies are added as a list, while DeleteStrategy removes them by name and
        /// ClearStrategyes removes all.
        /// </summary>
        void InsertStrategyes(List<CTacticSetting> lsTactics, Action actionAfterSuceessful, Action actionAfterFailure);


        /// <summary>
        /// Returns a bool instead of taking callbacks, unlike the other strategy commands.
        /// </summary>
        bool SetStrategyParams(CTacticSetting tacticsetting);

        void DeleteStrategy(string name, Action actionAfterSuceessful, Action actionAfterFailure);

        void ClearStrategyes(Action actionAfterSuceessful, Action actionAfterFailure);

        void RefreshChart(int layerid,NativeRefreshRange range);

        void ReRunStrategy();

        /// <summary>
        /// Returns nothing; ReadLayerKLineData below is the call that hands back a layer's bars as
        /// a list.
        /// </summary>
        void RefreshLayerKLineData(int layerid);

        List<NativeKLineData> ReadLayerKLineData(int layerid);

        NativeStrategyPrintData ReadStrategyPrintData(int layerId);

        void SetChartTradeSetting(CTacticTradeSetting tactictradesetting);

        void PauseStrategy();

        void StartStrategy();

        /// <summary>
        /// A predicate keyed by an int layer id; the SPI declares a property with the same
        /// signature.
        /// </summary>
        Func<int,bool> FuncReadLayerDisplayMode{get;set;}

        /// <summary>
        /// Takes no callbacks, unlike ClearInstrument.
        /// </summary>
        void RemoveAllIntrument();
    }

    /// <summary>
    /// Result side of a trade solution. Data arrives through the queues and Read methods, and
    /// PopEventType reports which kind of update is pending.
    /// </summary>
    public interface ITradeSolutionSpi
    {
        CNativeTradeSolution NativeTradeSolution { get; }
        /// <summary>
        /// ConcurrentQueue lets one thread enqueue while another dequeues without an extra lock;
        /// each of these five queues holds one kind of item: bars, progress values, strategy
        /// clears, bar clears and signal blinks.
        /// </summary>
        ConcurrentQueue<LayerKLineData> KLineDataQueue { get; }
        ConcurrentQueue<ulong> ProgressDataQueue { get; }
        ConcurrentQueue<int> StrategyClearQueue { get; }
        ConcurrentQueue<long> KLineDataClearQueue { get; }
        ConcurrentQueue<LayerSignalBlink> StrategyBlinkQueue { get; }
        /// <summary>
        /// One flag per kind of clear; each kind also has its own queue above and its own event
        /// type.
        /// </summary>
        bool IsClearStrategyData { get; }
        bool IsClearKLineData { get; }

        /// <summary>
        /// The layer id is a ulong here and in ReadLayerKlineProgress, but an int in
        /// UpdateLayerDataSeq and the display-mode predicate, so callers convert between them.
        /// </summary>
        void PushLayerKlineData(ulong layerid, List<NativeKLineData> klinedatalist);

        KlineDataProgressInfo ReadLayerKlineProgress(ulong layerIndex);

        /// <summary>
        /// [Obsolete] makes the compiler warn at every caller; ReadPlotList and ReadTBPlotList are
        /// the unmarked plot readers.
        /// </summary>
        [Obsolete]
        Dictionary<string,List<CUIIndicator>> ReadStrategyPlotList();

        List<StrategyPlot> ReadPlotList();

        List<StrategyTBPlot> ReadTBPlotList();

        /// <summary>
        /// Also marked obsolete; ReadCommentaryList is the unmarked commentary reader.
        /// </summary>
        [Obsolete]
        List<CUIIndicator> ReadStrategyCommentaryList();

        List<NativeTradeAccountBindingInfo> GetLastAccountInfos();

        NativeAutoTradeStatus GetLastStatus();

        List<StrategyCommentary> ReadCommentaryList();

        List<BarPrint> ReadPrintList();

		List<LayerTradeSignal> ReadStrategyTradeSignalList();

        /// <summary>
        /// Takes an int layer id together with a ulong sequence value.
        /// </summary>
        void UpdateLayerDataSeq(int layerid, ulong dataseq);

        Func<int, bool> FuncReadLayerDisplayMode{ get; set; }

		Dictionary<String, List<LayerPlotKLineData>> ReadLayerPlotKLineList();
		/// <summary>
		/// Unlike FuncReadLayerDisplayMode, this predicate is keyed by a string and a long.
		/// </summary>
		Func<string, long, bool> FuncReadStrategyLayerDisplayMode { get; set; }

        /// <summary>
        /// Returns one eTradeSolutionSpiEventType per call; None is that enum's first value.
        /// </summary>
        eTradeSolutionSpiEventType PopEventType();
        TradeUnitRecreateTradeGoodsInfo PopRecreateTradeGoodsInfo();
        /// <summary>
        /// Returns a TradeUnitOrderInfo; the enum below has an OrderConfirm value for the same kind
        /// of update.
        /// </summary>
        TradeUnitOrderInfo PopOrderConfirmInfo();
    }

    /// <summary>
    /// No value is assigned explicitly, so they are numbered from zero in order: None is 0,
    /// ClearStrategyData is 5 and TBPlotItem is 15. Inserting or reordering a member shifts every
    /// later number.
    /// </summary>
    public enum eTradeSolutionSpiEventType
    {
        None,                           //无
        ClearKLineData,                 //清空图表
        UpdateMarketKLineData,          //更新最新K线
        UpdateHistoryKLineData,         //更新历史K线
        ProgressKLineData,              //进度条
        ClearStrategyData,              //清空指标数据
        TradeSingal,                    //策略的交易信号（开平信号，仅策略状态有变化时才发送）
        Commentary,                     //策略注释信号
        PlotItem,                       //绘图信号
        PlotKLine,                      //绘图K线
        LayerSetting,                   //提交布局设置给图表
        Print,                          //打印
        AutoTradeStatu,                 //手工/自动交易策略状态
        BindAccountInfo,                 //与品种单元绑定的交易账户信息
        OrderConfirm,                 //绑定的确认委托信息
        /// <summary>
        /// Has no comment of its own; ReadTBPlotList is the SPI reader that returns StrategyTBPlot
        /// items.
        /// </summary>
        TBPlotItem,


    }
}
