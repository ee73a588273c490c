/*
 * Wraps a PlaceOrderPriceType so that a selection list can show a display label through ToString.
 * CompositionOrderSummaryItem is a plain holder for a combination's maximum profit, maximum loss
 * and total greeks, with no logic of its own.
 */
namespace BriviVik.Modules.Entities.Option
{
    //期权策略构造器 策略方向可选择的下单价格类型
    public class OptionCoePriceType
    {
        public PlaceOrderPriceType Value { get; set; }

        public override string ToString()
        {
            return GetPriceTypeText(Value);
        }

        /// <summary>
        /// Maps the four quote and appointed price types to their labels; any other value yields
        /// string.Empty.
        /// </summary>
        private string GetPriceTypeText(PlaceOrderPriceType priceType)
        {
            var txt = string.Empty;
            switch (priceType)
            {
                case PlaceOrderPriceType.BidOnePrice:
                    txt = "买价";
                    break;
                case PlaceOrderPriceType.AskOnePrice:
                    txt = "卖价";
                    break;
                case PlaceOrderPriceType.LastPrice:
                    txt = "最新价";
                    break;
                case PlaceOrderPriceType.AppointPrice:
                    txt = "指定价";
                    break;
            }
            return txt;
        }
    }

    public class CompositionOrderSummaryItem
    {
        public double MaxProfit { get; set; }

        public double MaxLoss { get; set; }

        public double Delta { get; set; }

        public double Gamma { get; set; }

        public double Vega { get; set; }

        public double Theta { get; set; }
    }
}
