/*
 * Declares a chart instance contract that pairs a settable workspace name and trade model with two
 * read-only services: one for trade solutions and one for the chart's layer strategies.
 */
using ZenleTec.Modules.Entities.KChart;

namespace ZenleTec.Modules.Interfaces.KChart
{
	public interface IKChartGraphInstance
	{
		string WorkSpaceName { get; set; }

		TradeSolutionModel TradeModel { get; set; }

		ITradeSolutionService TradeSolutionService { get; }

		ITradeLayerService TradeLayerService { get; }
	}

	/// <summary>
	/// 图表图层上的策略服务
	/// </summary>
	public interface ITradeLayerService
	{
		/// <summary>
		/// 策略参数变更后，按各策略当前的参数重新加载图层上的策略
		/// </summary>
		void UpdateLayerFormulars();
	}
}
