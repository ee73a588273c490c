using System.Collections.Concurrent;
using CyvaNix;

namespace ZenleTec.Services.Model.AccountRecord
{
    /// <summary>
    /// 本地下单标识
    /// </summary>
    public enum ETraderCreateSource
    {
        /// <summary>
        /// 非本机委托
        /// </summary>
        [EnumDescription("非本机")]
        NoLocal = -1,

        /// <summary>
        /// 下单面板添加
        /// </summary>
        [EnumDescription("手工下单")]
        ManualOrder = 0,

        /// <summary>
        /// 交易助手
        /// </summary>
        [EnumDescription("交易助手")]
        TraderHelper = 1,

        /// <summary>
        /// 头寸监控-一键同步
        /// </summary>
        [EnumDescription("头寸监控一键同步")]
        OneKeySyn = 2,

        /// <summary>
        /// 头寸监控-自动同步
        /// </summary>
        [EnumDescription("头寸监控自动同步")]
        AutoFlush = 3,

        /// <summary>
        /// 监控器根据合约号撤销委托
        /// </summary>
        [EnumDescription("监控器根据合约号撤单")]
        CancelByInstrument = 4,

        /// <summary>
        /// 一键全平
        /// </summary>
        [EnumDescription("一键全平")]
        OneKeyAllCover = 5,

        /// <summary>
        /// 一键全撤
        /// </summary>
        [EnumDescription("一键全撤")]
        OneKeyAllCanel = 6,

        /// <summary>
        /// 一键单撤
        /// </summary>
        [EnumDescription("一键撤单")]
        OneKeySingleCanel = 7,

        /// <summary>
        /// 闪电下单
        /// </summary>
        [EnumDescription("闪电下单")]
        FlashOrder = 8,

        /// <summary>
        /// 批量下单
        /// </summary>
        [EnumDescription("批量下单")]
        BulkOrder = 9,

        /// <summary>
        /// 图中有宝
        /// </summary>
        [EnumDescription("图中有宝")]
        TreasureInPicture = 10,

        /// <summary>
        /// 套利宝
        /// </summary>
        [EnumDescription("套利宝")]
        ArbitrageTreasure = 11,

        /// <summary>
        /// 价差下单
        /// </summary>
        [EnumDescription("价差下单")]
        PriceDiffOrder = 12,
        
        /// <summary>
        /// 本地触发单
        /// </summary>
        [EnumDescription("本地触发单")]
        LocalTriggerOrder = 13,

        /// <summary>
        /// 止损获利单
        /// </summary>
        [EnumDescription("止损获利单")]
        LoseWinOrder = 14,
        /// <summary>
        /// 画线下单
        /// </summary>
        [EnumDescription("画线下单")]
        DrawLineOrder = 15,

        /// <summary>
        /// 预埋单
        /// </summary>
        [EnumDescription("预埋单")]
        EmbeddedOrder = 16,

        /// <summary>
        /// 一键平仓
        /// </summary>
        [EnumDescription("一键平仓")]
        OneKeySingleCover = 17,

        /// <summary>
        /// 一键下单
        /// </summary>
        [EnumDescription("一键下单")]
        OneKey = 18,

        /// <summary>
        /// 策略下单
        /// </summary>
        [EnumDescription("策略下单")]
        TacticsOrder = 1001,
    }
}
