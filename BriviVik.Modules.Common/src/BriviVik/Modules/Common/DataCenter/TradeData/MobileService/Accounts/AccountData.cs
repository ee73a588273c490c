/*
 * Describes one trade account for the mobile reply: the account id, a display text and its source
 * mode, which JSON sees only as an integer.
 */
using System;
using Newtonsoft.Json;
using torsafen;
using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.Common.DataCenter.TradeData.MobileService.Accounts
{
    /// <summary>
    /// 账户数据
    /// </summary>
    public class AccountData
    {
        public AccountData(NativeTradeAccountID tid, SourceMode source, string display)
        {
            // A null account id throws at construction, while a null display is accepted.
            Account = tid ?? throw new ArgumentNullException(nameof(tid));
            Display = display;
            SourceMode_ = source;
        }

        [JsonIgnore]
        public SourceMode SourceMode_ { get; set; }

        public int SourceMode => SourceMode_.SolidValue;

        public NativeTradeAccountID Account { get; set; }

        public string Display { get; set; }
    }
}
