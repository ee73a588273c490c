using System.Collections.Generic;
using System.Linq;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Smart.Views.Trade
{
    /// <summary>
    /// Shared by the trade-page futures and stock order forms.
    /// </summary>
    internal static class TraderOrderHelper
    {
        /// <summary>
        /// Checks the first count accounts and unchecks the rest; returns the checked ones. A negative count (the
        /// order window opened with no account count, e.g. from the price ladder) leaves the ticks as they are.
        /// </summary>
        internal static List<TradeAccountEntity> CheckFirst(IEnumerable<TradeAccountEntity> accounts, int count)
        {
            if (count < 0)
            {
                return accounts.Where(c => c.IsChecked).ToList();
            }
            int index = 0;
            foreach (var account in accounts)
            {
                account.IsChecked = index++ < count;
            }
            return accounts.Where(c => c.IsChecked).ToList();
        }

        /// <summary>
        /// The contract of the first position, or null without one.
        /// </summary>
        internal static ContractPropertyEntity FirstPositionContract(List<PositionSizeEntity> ps)
        {
            var first = ps?.FirstOrDefault();
            return first == null ? null : DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(first.CodeID.id, true, false);
        }
    }
}
