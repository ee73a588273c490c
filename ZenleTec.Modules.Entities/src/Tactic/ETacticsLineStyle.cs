/*
 * Line styles 0 to 5 with labels: solid, dashed, dash, dash-dot, then hollow and filled bars, so
 * the last two describe columns rather than lines.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// 组成表现线的线型
    /// </summary>
    public enum ETacticsLineStyle
    {
        [EnumDescription("实线")]
        LineType_Solid = 0,
        [EnumDescription("虚线")]
        LineType_Dashed = 1,
        [EnumDescription("破折线")]
        LineType_Dash_PoZhe = 2,
        [EnumDescription("点划线")]
        LineType_Dash_DianHua = 3,
        [EnumDescription("空心柱")]
        LineType_Hollow = 4,
        [EnumDescription("实心柱")]
        LineType_Fill = 5,

    }
}
