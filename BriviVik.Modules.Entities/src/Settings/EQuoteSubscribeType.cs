/*
 * Quote subscription modes; the Section description embeds line breaks followed by shortcut-key
 * text.
 */
namespace BriviVik.Modules.Entities.Settings
{
    using System.ComponentModel;
    using System.Resources;

    public enum EQuoteSubscribeType
    {
        [Description("实时行情")]
        Realtime = 0x0,

        [Description("阶段统计")]
        Period,

        [Description("历史截面\r\n\r\nAlt + ←    Alt + →")]
        Section
    }
}
