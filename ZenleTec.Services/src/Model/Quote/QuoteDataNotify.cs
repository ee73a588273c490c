/*
 * Turns native market-data callbacks into .NET events for the chart module. QuoteDataNotify
 * receives depth, K-line and quote-chart callbacks, and KLineDataNotify receives K-line updates
 * from the CNativeTradeSolution that ChartService attaches to it. Each callback is re-raised as
 * DataNotify with the raw native payload boxed in Data. Both classes read bit 0 of the native
 * flags as "clear old data". The event-argument classes carry these payloads, tactic results and
 * the auto-trade status to subscribers.
 */
using System;
using System.Collections.Generic;

using torsafen;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Services.Model.Quote
{
    /// <summary>
    /// 报价数据事件参数，包括报价的数据
    /// </summary>
    public class QuoteDataNotifyEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves every property at its default, so callers must fill in the fields themselves.
        /// </summary>
        public QuoteDataNotifyEventArgs()
        {

        }

        /// <summary>
        /// The codeID argument is stored in GoodsKey, and data is stored as object. Subscribers
        /// cast Data back to the native type of the callback that raised the event.
        /// </summary>
        public QuoteDataNotifyEventArgs(QuoteDataNotify notify, int chartId, GoodsKey codeID, bool clearOld, object data)
        {
            QuoteDataNotify = notify;
            ChartID = chartId;
            Data = data;
            GoodsKey = codeID;
            bClearOld = clearOld;
        }

        /// <summary>
        /// 所监听的行情数据
        /// </summary>
        public QuoteDataNotify QuoteDataNotify { get; set; }
        /// <summary>
        /// 行情所对应的图表ID
        /// </summary>
        public int ChartID { get; set; }
        /// <summary>
        /// 行情数据
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// 行情数据所对应的合约标识
        /// </summary>
        public GoodsKey GoodsKey { get; set; }

        /// <summary>
        /// 是否清除旧数据
        /// </summary>
        public bool bClearOld { get; set; }
    }
    /// <summary>
    /// 行情数据监听，包括监听的图表和合约的行情变化
    /// </summary>
    public class QuoteDataNotify : CNativeQuoteDataSpi
    {
        /// <summary>
        /// Bit 0 of the native flags word means the receiver should discard its cached data before
        /// using this batch.
        /// </summary>
        private const int KLineFlagClearCache = 1;

        public QuoteDataNotify()
            : base()
        {

        }

        /// <summary>
        /// Stores a new GoodsKey built from the argument instead of keeping the caller's reference.
        /// </summary>
        public QuoteDataNotify(GoodsKey goodsKey)
            : this()
        {
            GoodsKey = new GoodsKey(goodsKey);
        }

        /// <summary>
        /// GoodsKey is taken from range.GoodsKey through the chained constructor, so a null range
        /// throws NullReferenceException. The range object itself is stored by reference.
        /// </summary>
        public QuoteDataNotify(DataRange range)
            : this(range.GoodsKey)
        {
            DataRange = range;
        }

        /// <summary>
        /// Updates GoodsKey and DataRange together, the same way the range constructor does, so the
        /// two stay consistent.
        /// </summary>
        public void ResetRange(DataRange range)
        {
            GoodsKey = new GoodsKey(range.GoodsKey);
            DataRange = range;
        }

        public GoodsKey GoodsKey { get; private set; }
        public DataRange DataRange { get; private set; }

        //供chart模块的数据通知
        public event EventHandler<QuoteDataNotifyEventArgs> DataNotify;

        /// <summary>
        /// 从用户角度定义参注数据类型
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 分时图ID
        /// </summary>
        public int ChartID { get; set; }

        /// <summary>
        /// chart（tdb_na）回调注册ID
        /// 实时行情断连情况，不需要销毁回调
        /// </summary>
        public int SpiID { get; set; }

        /// <summary>
        /// Depth data has no chart or code arguments, so the event uses the stored ChartID and
        /// GoodsKey and never asks for a cache clear.
        /// </summary>
        public override void OnRtnDepthMarket(NativeDepthMarketData depth_data)
        {
            if (DataNotify != null)
            {
                // With no subscribers the callback is dropped.
                DataNotify(this, new QuoteDataNotifyEventArgs(this, ChartID, GoodsKey, false, depth_data));
            }
        }

        /// <summary>
        /// The ChartID parameter hides the property, so this event carries the callback's chart id
        /// and a GoodsKey built from NativeCodeID, not the stored values. isLast is not forwarded.
        /// </summary>
        public override void OnRtnKLineData(int ChartID, NativeCodeID NativeCodeID, int flags, NativeKLineData[] KLineDatas, bool isLast)
        {
            if (DataNotify != null)
            {
                DataNotify(this, new QuoteDataNotifyEventArgs(this, ChartID, new GoodsKey(NativeCodeID), IsClearOld(flags), KLineDatas));
            }
        }

        public override void OnRtnQuoteChartData(int ChartID, NativeCodeID NativeCodeID, int flags, NativeQuoteData QuoteData)
        {
            if (DataNotify != null)
            {
                DataNotify(this, new QuoteDataNotifyEventArgs(this, ChartID, new GoodsKey(NativeCodeID), IsClearOld(flags), QuoteData));
            }
        }

        /// <summary>
        /// For example, flags 3 (binary 11) gives 3 &amp; 1 = 1, so the result is true; flags 2
        /// gives 0, so the result is false.
        /// </summary>
        private bool IsClearOld(int flags)
        {
            return (flags & KLineFlagClearCache) != 0;
        }
    }

    /// <summary>
    /// Same shape as QuoteDataNotifyEventArgs, but the data is tied to a layer index instead of a
    /// chart id.
    /// </summary>
    public class KLineDataNotifyEventArgs : EventArgs
    {
        public KLineDataNotifyEventArgs()
        {

        }

        public KLineDataNotifyEventArgs(KLineDataNotify notify, ulong layerIndex, GoodsKey codeID, bool clearOld, object data)
        {
            KLineDataNotify = notify;
            LayerIndex = layerIndex;
            Data = data;
            GoodsKey = codeID;
            bClearOld = clearOld;
        }

        /// <summary>
        /// 所监听的行情数据
        /// </summary>
        public KLineDataNotify KLineDataNotify { get; set; }
        /// <summary>
        /// 行情所对应的图层索引
        /// </summary>
        public ulong LayerIndex { get; set; }
        /// <summary>
        /// 行情数据
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// 行情数据所对应的合约标识
        /// </summary>
        public GoodsKey GoodsKey { get; set; }

        /// <summary>
        /// 是否清除旧数据
        /// </summary>
        public bool bClearOld { get; set; }
    }

    /// <summary>
    /// One class serves two kinds of result. The constructor used sets bTrade, which tells
    /// subscribers whether BarIndex and PlotItems or TradeSignals and lsPositions are filled.
    /// </summary>
    public class KLineTacticNotifyEventArgs : EventArgs
    {
        public KLineTacticNotifyEventArgs()
        {

        }

        public KLineTacticNotifyEventArgs(KLineDataNotify notify, long barIndex, string strategyName, Dictionary<string, NativePlotItem> plotItems)
        {
            KLineDataNotify = notify;
            BarIndex = barIndex;
            TacticCode = strategyName;
            PlotItems = plotItems;
            bTrade = false;
        }

        /// <summary>
        /// Trade-signal form: BarIndex and PlotItems stay unset, and bTrade becomes true.
        /// </summary>
        public KLineTacticNotifyEventArgs(KLineDataNotify notify, string strategyName, NativeTradeSignal[] tradeSignals, Int64[] positions)
        {
            KLineDataNotify = notify;
            TacticCode = strategyName;
            TradeSignals = tradeSignals;
            // Copies the positions into a new list; a null array throws ArgumentNullException.
            lsPositions = new List<Int64>(positions);
            bTrade = true;
        }
        /// <summary>
        /// 所监听的行情数据
        /// </summary>
        public KLineDataNotify KLineDataNotify { get; set; }
        /// <summary>
        /// 行情数据所对应的时间轴
        /// </summary>
        public long BarIndex { get; set; }
        /// <summary>
        /// 策略名称
        /// </summary>
        public string TacticCode { get; set; }
        /// <summary>
        /// 交易信号
        /// </summary>
        public NativeTradeSignal[] TradeSignals { get; set; }

        /// <summary>
        /// 计算动态数据
        /// </summary>
        public Dictionary<string, NativePlotItem> PlotItems { get; set; }

        public List<Int64> lsPositions { get; set; }

        /// <summary>
        /// 交易模式
        /// </summary>
        public bool bTrade { get; private set; }
    }

    public class KLineAutoTradeStatusNotifyEventArgs : EventArgs
    {
        public KLineAutoTradeStatusNotifyEventArgs()
        {

        }

        /// <summary>
        /// bEnableAuto holds the NativeAutoTradeStatus value, not a bool.
        /// </summary>
        public KLineAutoTradeStatusNotifyEventArgs(KLineDataNotify notify, NativeAutoTradeStatus bEnable)
        {
            KLineDataNotify = notify;
            bEnableAuto = bEnable;
        }

        public KLineDataNotify KLineDataNotify { get; set; }
        /// <summary>
        /// 是否已经启动智能交易
        /// </summary>
        public NativeAutoTradeStatus bEnableAuto { get; set; }
    }
    /// <summary>
    /// 行情数据监听，包括监听的图表和合约的行情变化
    /// </summary>
    public class KLineDataNotify : CNativeTradeSolutionObserver
    {
        /// <summary>
        /// The same bit-0 clear-cache flag as in QuoteDataNotify.
        /// </summary>
        private const int KLineFlagClearCache = 1;

        public KLineDataNotify()
            : base()
        {

        }

        public KLineDataNotify(GoodsKey goodsKey)
            : this()
        {
            GoodsKey = new GoodsKey(goodsKey);
        }

        public KLineDataNotify(DataRange range)
            : this(range.GoodsKey)
        {
            DataRange = range;
        }

        public void ResetRange(DataRange range)
        {
            GoodsKey = new GoodsKey(range.GoodsKey);
            DataRange = range;
        }

        public GoodsKey GoodsKey { get; private set; }
        public DataRange DataRange { get; private set; }
        /// <summary>
        /// Set by ChartService.AddKLineChart and cleared by RemoveKLineChart. It is null outside
        /// that span.
        /// </summary>
        public CNativeTradeSolution KLineInstance { get; set; }

        //供chart模块的数据通知
        public event EventHandler<KLineDataNotifyEventArgs> DataNotify;

        //供chart模块的公式计算结果通知
        public event EventHandler<KLineTacticNotifyEventArgs> TacticNotify;

        //交易自动状态改变通知
        public event EventHandler<KLineAutoTradeStatusNotifyEventArgs> AutoTradeStatusNotify;

        /// <summary>
        /// 从用户角度定义参注数据类型
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// chart（tdb_na）回调注册ID
        /// 退出登录后所有k线计算器断连情况，不需要销毁回调
        /// </summary>
        public int SpiID { get; set; }

        /// <summary>
        /// term and nBar are not forwarded. Subscribers get the layer index, a GoodsKey built from
        /// codeId, the clear flag and the klines array.
        /// </summary>
        public override void OnKlineDataUpdate(UInt64 layerIndex, NativeCodeID codeId, uint term, int flags, NativeKLineData[] klines, ulong nBar)
        {
            if (DataNotify != null)
            {
                DataNotify(this, new KLineDataNotifyEventArgs(this, layerIndex, new GoodsKey(codeId), IsClearOld(flags), klines));
            }
        }
        private bool IsClearOld(int flags)
        {
            return (flags & KLineFlagClearCache) != 0;
        }
    }
}
