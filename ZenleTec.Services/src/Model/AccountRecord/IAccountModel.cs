/*
 * Contract for models that expose an InvestorAccountID through SerInvestorAccountID.
 */
using ZenleTec.Services.Model.TradeAccount;

namespace ZenleTec.Services.Model.AccountRecord
{
    public interface IAccountModel
    {
        InvestorAccountID SerInvestorAccountID { get; } 
    }
}
