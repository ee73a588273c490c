/*
 * Seventeen position operations, numbered implicitly from 0 in declaration order. Values 0 to 11
 * are add, reduce and reverse by percent, each in plain, net, long and short forms. Values 12 to
 * 16 are composite, exercise, and closing net, long or short positions. The Description strings
 * are the display labels, and inserting a member shifts every later value.
 */
namespace BriviVik.Modules.Entities
{
    using System.ComponentModel;
    using System.Resources;

    public enum EPositionOperater
    {
        [Description("加仓%")]
        EPositionOperater_AddPositionPercent,

        [Description("加净仓%")]
        EPositionOperater_AddPositionPercent_Net,

        [Description("加多仓%")]
        EPositionOperater_AddPositionPercent_Long,

        [Description("加空仓%")]
        EPositionOperater_AddPositionPercent_Short,

        [Description("减仓%")]
        EPositionOperater_SubPositionPercent,

        [Description("减净仓%")]
        EPositionOperater_SubPositionPercent_Net,

        [Description("减多仓%")]
        EPositionOperater_SubPositionPercent_Long,

        [Description("减空仓%")]
        EPositionOperater_SubPositionPercent_Short,

        [Description("反手%")]
        EPositionOperater_BackhandPercent,

        [Description("反净%")]
        EPositionOperater_BackhandPercent_Net,

        [Description("反多%")]
        EPositionOperater_BackhandPercent_Long,

        [Description("反空%")]
        EPositionOperater_BackhandPercent_Short,

        [Description("组合")]
        EPositionOperater_Composite,

        [Description("行权")]
        EPositionOperater_Exercise,

        [Description("平净仓")]
        EPositionOperater_CloseNet,

        [Description("平多仓")]
        EPositionOperater_CloseLong,

        [Description("平空仓")]
        EPositionOperater_CloseShort
    }
}
