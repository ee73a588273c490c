/*
 * Declares an order edit contract: a source and an updated OneKeyCoverConfirmData, a decimal
 * Increment and a long MaxiNum, plus Init.
 */
using ZenleTec.Modules.Entities.Trade;

namespace ZenleTec.Modules.Interfaces.Trade.OneKeyAllCoverSubItems
{
    public interface IUpdateOrderService
    {
        OneKeyCoverConfirmData SrcData { get; set; }

        OneKeyCoverConfirmData UpdateData { get; set; }

        decimal Increment { get; set; }

        long MaxiNum { get; set; }

        void Init(OneKeyCoverConfirmData Item);
    }
}
