/*
 * Query poll or destroy request; only the inherited Id is used.
 */
namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    public class QueryReq : ReqById
    {
        public QueryReq()
        {
        }
    }
}
