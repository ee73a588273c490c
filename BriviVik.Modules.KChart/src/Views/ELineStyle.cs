/*
 * Lists four line styles, numbered from zero, each with a Chinese display label attached through
 * EnumDescription.
 */
using CyvaNix;

namespace BriviVik.Modules.KChart.Views
{
    public enum ELineStyle
    {
        [EnumDescription("实线")]
        LineType_Solid = 0,
        [EnumDescription("虚线")]
        LineType_Dashed,
        [EnumDescription("破折线")]
        LineType_Dash_PoZhe,
        [EnumDescription("点划线")]
        LineType_Dash_DianHua
    };
}
