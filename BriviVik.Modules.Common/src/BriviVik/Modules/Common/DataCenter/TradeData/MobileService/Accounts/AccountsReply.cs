/*
 * Reply to an account poll, carrying the grouped account lists.
 */
namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts
{
    public class AccountsReply : ReplyById<AccountDataGroup>
    {
        public AccountsReply(long id) : base(id)
        {
        }
    }
}
