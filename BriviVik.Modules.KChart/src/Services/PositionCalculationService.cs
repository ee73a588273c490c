/*
 * Exported through MEF as a shared IPositionCalculationService that does position-sizing and
 * profit arithmetic on a PositionCalculation object. SetCodeID stores an instrument key.
 * ResetPositionCalculation then uses that key to fetch the code property and the latest quote and
 * passes them to ResetGoods. The transform and profit methods only read and write fields of the
 * object passed in. Because the part is shared, the stored key is common to all its users.
 */
using System;
using System.ComponentModel.Composition;
using BriviVik.Modules.Common;
using ZenleTec.Modules.Interfaces.KChart;
using torsafen;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using ZenleTec.Services.Quote;

namespace BriviVik.Modules.KChart.Services
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IPositionCalculationService))]
    class PositionCalculationService : IPositionCalculationService
    {
        /// <summary>
        /// Defaults to an empty GoodsKey until SetCodeID is called, and ResetPositionCalculation
        /// uses whatever key is here.
        /// </summary>
        GoodsKey m_codeId = new GoodsKey();

        public PositionCalculationService() { }
        public void SetCodeID(GoodsKey NativeCodeID)
        {
            m_codeId.CopyFrom(NativeCodeID);
        }
        public string ResetPositionCalculation(PositionCalculation PositionCalculation)
        {
            //进行了计算参数获取  行情数据获取优化，优化之前影响开仓器的打开响应和持仓器计算价格时的多次取行情问题
            NativeCodeProperty codeProperty = new NativeCodeProperty();
            // An empty string means success. On any error the message is returned and
            // PositionCalculation is not modified.
            string strErr = GoodsPropertyService.Instance.GetCodeProperty(m_codeId, ref codeProperty);
            if (!string.IsNullOrEmpty(strErr))
            {
                return strErr;
            }

            NativeDepthMarketData quote = new NativeDepthMarketData();
            strErr = QuoteService.Instance.GetLastMarketData(m_codeId, ref quote);
            if (!string.IsNullOrEmpty(strErr))
            {
                return strErr;
            }

            PositionCalculation.ResetGoods(m_codeId, codeProperty, quote);
            // strErr is empty at this point, so success returns an empty string.
            return strErr;
        }

        // 手 杠杆 货值 转换
        public void Lots_Leverage_Co_Transform(PositionCalculation PositionCalculation)
        {
            // LeverageToLots example: Fund 100000, leverage 2, Price 4000, GoodsMultiple 10 gives
            // 200000/40000 = 5 lots. LotsToLeverage reverses it: 5 lots gives 4000*10*5/100000 =
            // 2. Results are rounded to two decimals, and other modes leave the object unchanged.
            switch (PositionCalculation.CalculationMode)
            {
                case ECalculationMode.LeverageToLots:
                    PositionCalculation.Leverage = PositionCalculation.LotsOrLeverage;
                    PositionCalculation.Num = PositionCalculation.OrderNum=Math.Round(PositionCalculation.Fund * PositionCalculation.Leverage / (PositionCalculation.Price * PositionCalculation.GoodsMultiple), 2);
                    break;
                case ECalculationMode.LotsToLeverage:
                    PositionCalculation.Num = PositionCalculation.OrderNum=PositionCalculation.LotsOrLeverage;
                    PositionCalculation.Leverage = Math.Round(PositionCalculation.Price * PositionCalculation.GoodsMultiple * PositionCalculation.Num / PositionCalculation.Fund, 2);
                    break;
            }

        }

        public void WorkOutProfit(PositionCalculation PositionCalculation)
        {

            // Buy example: entry 4000, target 4100, OrderNum 5, multiple 10 gives 100*5*10 = 5000.
            // Sell uses entry minus target, so the same prices give -5000. Other sale types leave
            // profit unchanged.
            switch (PositionCalculation.SaleType)
            {
                case ESaleType.Buy:
                    PositionCalculation.profit = Math.Round((PositionCalculation.LoseWinPrice - PositionCalculation.EntryPrice)*PositionCalculation.OrderNum* PositionCalculation.GoodsMultiple,2);
                    break;
                case ESaleType.Sell:
                    PositionCalculation.profit = Math.Round((PositionCalculation.EntryPrice-PositionCalculation.LoseWinPrice) * PositionCalculation.OrderNum * PositionCalculation.GoodsMultiple, 2);
                    break;
            }
        }
    }
}
