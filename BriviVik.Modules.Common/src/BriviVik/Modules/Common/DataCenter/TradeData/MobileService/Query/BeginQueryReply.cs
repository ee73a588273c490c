/*
 * First reply of a data query, giving the id to poll and page with.
 */
namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Query
{
    public class BeginQueryReply : ReplyById
    {
        public BeginQueryReply(long id) : base(id)
        {
        }
    }
}
