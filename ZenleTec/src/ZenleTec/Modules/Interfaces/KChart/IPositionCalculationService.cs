/*
 * Declares position calculations for a goods code: SetCodeID takes the code, and the other methods
 * each take a PositionCalculation object, one of them returning a string.
 */
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Services.Model.GoodsProperty;

namespace ZenleTec.Modules.Interfaces.KChart
{
	public interface IPositionCalculationService
	{
		void SetCodeID(GoodsKey NativeCodeID);

		string ResetPositionCalculation(PositionCalculation PositionCalculation);

		void Lots_Leverage_Co_Transform(PositionCalculation PositionCalculation);

		void WorkOutProfit(PositionCalculation PositionCalculation);
	}
}
