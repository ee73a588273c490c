/*
 * Holds one tree node's base rate setting and its accounts keyed by string; the constructor marks
 * the base setting as the base account, with auto, algo and selection all turned on.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 账户树结点Item类
    /// </summary>
    public class CTradeUnitAccountManagerUnitItem
    {
        public CTradeUnitAccountManagerUnitItem()
        {
            DtAccounts = new Dictionary<string, CTradeUnitAccountBinding>();
            BaseAccountSetting = new CTradeUnitAccountRateSetting();
            BaseAccountSetting.bBaseAccount = true;
            BaseAccountSetting.EnableAuto = true;
            BaseAccountSetting.EnableAlgo = true;
            BaseAccountSetting.Selected = true;
        }
        public CTradeUnitAccountRateSetting BaseAccountSetting { get; set; }
        /// <summary>
        /// Callers can add or remove entries, but the dictionary itself cannot be replaced from
        /// outside.
        /// </summary>
        public Dictionary<string, CTradeUnitAccountBinding> DtAccounts { get; private set; }
    }
}
