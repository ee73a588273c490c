/*
 * Lists base line and plot styles as fixed numbers, and only the first five members carry a
 * display description.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    //组成表现的基础线型
    public enum ETacticsLineType
    {
        /// <summary>
        /// Base plot type. 5 is not used, so Hide is 6.
        /// </summary>
        [EnumDescription("线")]
        Line = 1,
        [EnumDescription("柱状图")]
        Bar = 2,
        [EnumDescription("点")]
        Point = 3,
        [EnumDescription("十字线")]
        Cross = 4,
        [EnumDescription("隐藏")]
        Hide = 6,
        /// <summary>
        /// Values 7 to 12 follow Hide with no gap, so a new member would take 13 to keep each value
        /// unique.
        /// </summary>
        Segmented = 7,
        DrawHorzIntLineOnLine = 8,
        DrawLineOnLastValue = 9,
        DrawLineOnLastLeftTopR = 10,
        DrawLineOnLastLeftTopNext = 11,
        DrawLineOnLastLeftTopNextR = 12
    }
}
