/*
 * Value type of a plot: string 0, numeric 1, bool 2.
 */
using CyvaNix;

namespace ZenleTec.Modules.Entities.Tactic
{
    public enum ETacPlotType
    {
        PlotString = 0,
        PlotNumeric,
        PlotBool
    }
}
