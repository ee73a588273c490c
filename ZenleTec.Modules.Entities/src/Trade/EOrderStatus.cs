/*
 * Order status codes 0 to 8, running from unknown through request, accepted, rejected, fills and
 * cancels, each with a label.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Trade
{
    public enum EOrderStatus
    {
        [EnumDescription("未知")]
        OrderStatus_NULL = 0,
        [EnumDescription("申请上报")]
        OrderStatus_NEW_REQUEST = 1,
        [EnumDescription("申报成功")]
        OrderStatus_NEW_DONE = 2,
        [EnumDescription("申报失败")]
        OrderStatus_NEW_REJECT = 3,
        [EnumDescription("部分成交")]
        OrderStatus_PARTIAl_FILL = 4,
        [EnumDescription("完全成交")]
        OrderStatus_ALL_FILL = 5,
        [EnumDescription("部成部撤")]
        OrderStatus_CANCELED_FILL = 6,
        /// <summary>
        /// Codes 4 and 7 carry the same partial-fill label, so the label alone cannot tell them
        /// apart.
        /// </summary>
        [EnumDescription("部分成交")]
        OrderStatus_PartTraded = 7,
        [EnumDescription("已撤单")]
        OrderStatus_CANCELED= 8,
    }
}
