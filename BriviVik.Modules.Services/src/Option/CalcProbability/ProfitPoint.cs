namespace BriviVik.Modules.Services.Option.CalcProbability
{
    /// <summary>
    /// 期权组合图上的一点:标的价格X，该价格的正态分布概率密度，组合在该价格的盈亏
    /// </summary>
    public class ProfitPoint
    {
        public ProfitPoint(double x, double distribution, double profit)
        {
            this.X = x;
            this.Distribution = distribution;
            this.Profit = profit;
        }

        public double X { get; set; }

        public double Distribution { get; set; }

        public double Profit { get; set; }
    }
}
