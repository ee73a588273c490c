/*
 * Reply to a query poll, carrying the whole QueryData.
 */
namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    public class QueryReply : ReplyById<QueryData>
    {
        public QueryReply(long id) : base(id)
        {
        }
    }
}
