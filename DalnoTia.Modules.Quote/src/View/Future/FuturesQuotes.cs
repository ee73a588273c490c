using BriviVik.Modules.Model;

namespace DalnoTia.Modules.Quote.View.Future
{
    /// <summary>
    /// 自定义行情：所给行情品种(自选组)的报价列表
    /// </summary>
    public class FuturesQuotes : QuotesUC
    {
        public FuturesQuotes(QuotesType quotesType) : base(quotesType)
        {
        }
    }
}
