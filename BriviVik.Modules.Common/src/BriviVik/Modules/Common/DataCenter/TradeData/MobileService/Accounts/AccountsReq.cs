/*
 * Account poll or destroy request; only the inherited Id is used.
 */
namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts
{
    public class AccountsReq : ReqById
    {
        public AccountsReq()
        {
        }
    }
}
