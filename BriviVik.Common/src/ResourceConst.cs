/*
 * Holds three string constants naming resource folders, one a dotted path.
 */
namespace BriviVik.Common
{
    public class ResourceConst
    {
        public const string ToolBarDir = "ToolBar";
        public const string CommonDir = "Common";
        public const string KChartDir = "ProgramTrade.FormChart";
    }
}
