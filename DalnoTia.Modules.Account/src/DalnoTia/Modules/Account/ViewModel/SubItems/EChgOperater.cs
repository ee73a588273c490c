/*
 * Lists the kinds of position-change instruction, and each member carries an EnumDescription
 * label.
 */
using CyvaNix;

namespace DalnoTia.Modules.Account.ViewModel.SubItems
{

    /// <summary>
    /// 换仓指令类型
    /// </summary>
    public enum EChgOperater
    {
        /// <summary>
        /// The first three members give the change as a percentage, as their % labels show. The
        /// last two use market value or lot quantity instead.
        /// </summary>
        [EnumDescription("加仓%")]
        EChgOperater_AddPositionPercent,

        [EnumDescription("减仓%")]
        EChgOperater_SubPositionPercent,

        [EnumDescription("反手%")]
        EChgOperater_BackhandPercent,

        /// <summary>
        /// 市值
        /// </summary>
        [EnumDescription("市值")]
        EChgOperater_MarketValue,

        /// <summary>
        /// 手数
        /// </summary>
        [EnumDescription("手数")]
        EChgOperater_Quantity
    }
}
