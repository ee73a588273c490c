/*
 * First reply of the account flow, giving the id for later polls.
 */
namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts
{
    public class BeginAccountReply : ReplyById
    {
        public BeginAccountReply(long id) : base(id)
        {
        }
    }
}
