/*
 * Sorts AccountData into five separate sequences, one per account category, and is the payload
 * that AccountsReply carries in its Data.
 */
using System.Collections.Generic;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts
{
    public class AccountDataGroup
    {
        public IEnumerable<AccountData> Locals { get; set; }
        public IEnumerable<AccountData> Futures { get; set; }
        public IEnumerable<AccountData> Stocks { get; set; }
        public IEnumerable<AccountData> Simulators { get; set; }
        public IEnumerable<AccountData> Clouds { get; set; }
    }
}
