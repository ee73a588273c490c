using System;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// Flags: values combine. ShowName | ShowTradeNum is 3. New members must use unused bits.
    /// </summary>
    [Flags]
    public enum ESignalFlag
    {
        None = 0,

        /// <summary>
        /// 显示名称
        /// </summary>
        ShowName = 1,

        /// <summary>
        /// 显示交易数量
        /// </summary>
        ShowTradeNum = 1 << 1,
    }

    /// <summary>
    /// Numbering starts at 1, so a default 0 matches no named member.
    /// </summary>
    public enum ETacticsSymbleType
    {
        [CyvaNix.EnumDescriptionAttribute("多头建仓")]
        Buy = 1,
        [CyvaNix.EnumDescriptionAttribute("多头平仓")]
        Sell = 2,
        [CyvaNix.EnumDescriptionAttribute("空头建仓")]
        SellShort = 3,
        [CyvaNix.EnumDescriptionAttribute("空头平仓")]
        BuyToCover = 4
    }
}
