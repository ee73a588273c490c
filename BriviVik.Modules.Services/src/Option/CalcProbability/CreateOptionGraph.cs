/*
 * Builds the points of an option combination's probability and profit chart: each input price gets
 * a normal density value centred on the target price and the combination's theoretical profit at
 * that price. The constructor does all the work, so NormalDistributionList only returns the stored
 * result. Calc first checks the day count against the shortest remaining validity of the option
 * legs. It can switch to that expiry and the legs' mean volatility, then uses target price times
 * volatility as the spread.
 */
namespace BriviVik.Modules.Services.Option.CalcProbability
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BriviVik.Modules.Entities;
    using BriviVik.Modules.Entities.Option;

    public class CreateOptionGraph
    {
        public CreateOptionGraph(IEnumerable<CompositionOrderEntity> _orders, double _targetPrice, double _tbVol,
            double _dayNums, List<ProfitPoint> px, bool isExpire)
        {
            this.orders = _orders;
            this.dTargetPrice = _targetPrice;
            this.dayNums = _dayNums;
            this.tbVol = _tbVol;
            this.isExpire = isExpire;
            this.Calc(px);

        }
        public List<ProfitPoint> NormalDistributionList()
        {
            return this.normalDistributionList;
        }

        #region  logic helper


        /// <summary>
        /// Used as sigma in the density; Calc sets it to dTargetPrice * tbVol.
        /// </summary>
        private double StandardVariance { get; set; }

        /// <summary>
        /// 正态分布密度函数值(X为index)
        /// </summary>
        /// <param name="x">X的值</param>
        /// <param name="avg">指定的平均值</param>
        /// <param name="standardVariance">标准方差</param>
        /// <returns>X在(avg,StandardVariance)下正态分布的值</returns>
        private double GetGaussianDistributionY(double x, double avg, double standardVariance)
        {
            // Normal density exp(-(x-avg)^2/(2σ^2)) / (σ√(2π)); e.g. at x = avg with σ = 0.6 it
            // gives 0.3989 / 0.6 ≈ 0.665.
            double fs = -(Math.Pow(Math.Abs(x - avg), 2.0) / (2 * Math.Pow(standardVariance, 2.0)));
            return InverseSqrt2PI / standardVariance * Math.Pow(Math.E, fs);
        }


        private double Distribution(double calcTargetPrice)
        {
            return this.GetGaussianDistributionY(calcTargetPrice, this.dTargetPrice, this.StandardVariance);
        }


        /// <summary>
        /// Reprices each leg at xPrice through ContractPropertyCalc, passing the day count as S and
        /// tbVol as r. Each leg's gain over its last traded price is summed, signed +1 for call,
        /// put and target buys and -1 otherwise; legs without contract properties add nothing.
        /// </summary>
        private double DynamicProfit(double xPrice) //xPrice价格假定为同一时间
        {
            double profit = 0.0;//收益
            double price = 0.0;//理论价格
            double theta = 0.0;//希腊计算时间衰减
            double delta = 0.0;//希腊计算价格波动
            double gamma = 0.0;//希腊计算
            double vega = 0.0;//希腊计算价格波动
            double rho = 0.0;//希腊计算
            double S = 0.0;
            double r = 0.0;

            S = this.dayNums;//配置中的预估天数，单位天
            r = this.tbVol;

            foreach (var it in this.orders)
            {
                var liveTick = it.GetCheckableWrappedTick().ExternWrappedTick;
                var cp = liveTick.GetContractProperty();
                if (cp == null)
                {
                    continue;
                }
                var direct = (it.Direct == ChooseBuySellType.CALL_BUY || it.Direct == ChooseBuySellType.PUT_BUY || it.Direct == ChooseBuySellType.Buy_Target)
                    ? 1.0
                    : -1.0;

                ContractPropertyCalc.Calc(
                    cp,
                    S,
                    xPrice,
                    0.0,
                    r,
                    ref price,
                    ref delta,
                    ref theta,
                    ref gamma,
                    ref rho,
                    ref vega);
                profit += (price - liveTick.Last) * direct;
            }
            return profit;
        }


        private void AddDot(double targetPrice, double distribution, double dy)
        {
            this.normalDistributionList.Add(new ProfitPoint(targetPrice, distribution, dy));
        }

        /// <summary>
        /// Shortest ValidDays among non-target legs that have contract properties; 0 for null or
        /// empty input, and int.MaxValue when every leg is skipped, in which case Calc's day check
        /// always passes.
        /// </summary>
        public static int FindMinValidDays(IEnumerable<CompositionOrderEntity> orders)
        {
            int iMin = 0;
            if (orders == null || orders.Count() == 0)
            {
                return iMin;
            }
            iMin = int.MaxValue;
            foreach (CompositionOrderEntity it in orders)
            {
                if (it.IsTarget)
                {
                    continue;
                }
                var liveTick = it.GetCheckableWrappedTick().ExternWrappedTick;
                ContractPropertyEntity cp = liveTick.GetContractProperty();
                if (cp == null)
                {
                    continue;
                }
                if (iMin > cp.ValidDays)
                {
                    iMin = cp.ValidDays;
                }
            }
            return iMin;
        }

        /// <summary>
        /// Plain mean of ImVolatility over all orders, target legs included; e.g. 0.2 and 0.3 give
        /// 0.25, and null or empty input gives 0.
        /// </summary>
        public static double CalcVolatility(IEnumerable<CompositionOrderEntity> orders)
        {
            double dVolatility = 0.0;
            if (orders != null && orders.Count() > 0)
            {
                dVolatility = orders.Sum(it => it.ImVolatility) / orders.Count();
            }
            return dVolatility;
        }



        private double GetValidDays(int validDays)
        {
            return Math.Max(voidDay, (validDays + this.dayNums - this.minValidDays) / 365);
        }
        #endregion



        private void Calc(List<ProfitPoint> px)
        {
            // With no orders, or a day count above the shortest validity or below zero, no points
            // are produced and the list stays empty.
            if (this.orders.Count() == 0) { return; }

            this.minValidDays = FindMinValidDays(this.orders);
            if (this.dayNums > this.minValidDays || this.dayNums < 0.0)
            {
                return;
            }
            // At expiry the day count becomes the shortest validity and the volatility becomes the
            // legs' average.
            if (this.isExpire == true)
            {
                this.dayNums = this.minValidDays;
                this.tbVol = CalcVolatility(this.orders);
            }
            // E.g. a target price of 3.0 and volatility of 0.2 give sigma 0.6.
            this.StandardVariance = this.dTargetPrice * this.tbVol;

            // Points keep px's X values and order.
            foreach (var xPoint in px)
            {
                AddDot(xPoint.X, this.Distribution(xPoint.X), DynamicProfit(xPoint.X));
            }
        }



        private double dayNums;

        private double tbVol;
        private bool isExpire;
        private const double voidDay = 1e-06;

        /// <summary>
        /// 1/√(2π) ≈ 0.3989, the constant factor of the normal density.
        /// </summary>
        private static double InverseSqrt2PI = 1.0 / Math.Sqrt(2 * Math.PI);

        /// <summary>
        /// 组合的订单
        /// </summary>
        private IEnumerable<CompositionOrderEntity> orders;
        /// <summary>
        /// 最小有效期
        /// </summary>
        private double minValidDays;

        private double dTargetPrice;

        private List<ProfitPoint> normalDistributionList = new List<ProfitPoint>();

    }
}
