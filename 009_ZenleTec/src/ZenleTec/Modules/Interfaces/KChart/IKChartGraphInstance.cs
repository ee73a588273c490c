using ZenleTec.Modules.Entities.KChart;

namespace ZenleTec.Modules.Interfaces.KChart
{
	public interface IKChartGraphInstance
	{
		string WorkSpaceName { get; set; }

		TradeSolutionModel TradeModel { get; set; }

		ITradeSolutionService TradeSolutionService { get; }
	}
}
