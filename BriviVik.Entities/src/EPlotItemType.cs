/*
 * Plot item kinds; each known kind occupies its own bit, and zero means unknown.
 */
namespace BriviVik.Entities
{
    public enum EPlotItemType
    {
        PlotType_UnKown = 0,

        PlotType_Bar = 1 << 0,
        PlotType_Line = 1 << 1,
        PlotType_Table = 1 << 2,
        PlotType_String = 1 << 3,
        PlotType_Icon = 1 << 4,
        PlotType_Kline = 1<<5
    }
}
