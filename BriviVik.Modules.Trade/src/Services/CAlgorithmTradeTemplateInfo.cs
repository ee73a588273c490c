using ZenleTec.Modules.Entities.Trade;

namespace ZenleTec.Modules.Trade.Services
{
    /// <summary>
    /// 商品与其算法交易模板
    /// </summary>
    public class CAlgorithmTradeTemplateInfo
    {
        public CAlgorithmTradeTemplateInfo(string goods, CAlgorithmTradeTemplate template)
        {
            Goods = goods;
            AlgorithmTradeTemplate = template;
        }

        public string Goods { get; set; }

        public CAlgorithmTradeTemplate AlgorithmTradeTemplate { get; set; }
    }
}
