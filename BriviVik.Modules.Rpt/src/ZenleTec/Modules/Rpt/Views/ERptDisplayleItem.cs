/*
 * Names three report display parts: test result, test process and chart analysis.
 */
using BriviVik.Modules.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    enum ERptDisplayleItem
    {
        RptResult,                              //测试结果
        RptProcess,                             //测试过程
        RptChart,                               //图表分析
    }
}
