using System;
using System.ComponentModel;

namespace BriviVik.Modules.Model.Quote
{
    /// <summary>
    /// How constituent weights of an index are chosen. System is zero and so is the default. The
    /// other values are implicit, so inserting a member renumbers later ones.
    /// </summary>
    [Serializable]
    public enum IndexWeightType
    {
        /// <summary>
        /// 系统配置
        /// </summary>
        [Description("系统")]
        System = 0,
        /// <summary>
        /// 等权
        /// </summary>
        [Description("等权")]
        EqualWeight,
        /// <summary>
        /// 持仓金额
        /// </summary>
        [Description("持仓金额")]
        OpenInt,
        /// <summary>
        /// 自定义
        /// </summary>
        [Description("自定义")]
        Custom,
        /// <summary>
        /// 成交金额
        /// </summary>
        [Description("成交金额")]
        TurnOver,
        /// <summary>
        /// 流通市值
        /// </summary>
        [Description("流通市值")]
        MarketVal
    }
}
