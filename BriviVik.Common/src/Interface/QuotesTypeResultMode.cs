/*
 * Selects the form of result from ShowQuotesTypesDialog; the two values are fixed at 0 and 1.
 */
namespace BriviVik.Common.Interface
{
    public enum QuotesTypeResultMode
    {
        QuotesTypeResultMode_BoardID = 0,
        QuotesTypeResultMode_GoodsCode = 1,
    }
}
