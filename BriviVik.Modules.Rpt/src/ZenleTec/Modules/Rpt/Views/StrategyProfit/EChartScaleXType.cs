/*
 * Chooses between two x-axis scale kinds, Term and RptUnit.
 */
using BriviVik.Modules.Rpt;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    enum EChartScaleXType
    {
        Term,
        RptUnit,
    }
}
