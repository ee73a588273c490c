/*
 * Holds a free-text comment attached to one trade account.
 */
using torsafen;

namespace BriviVik.Modules.Entities
{
    public class AccountComment
    {
        public NativeTradeAccountID TradeAccountID { get; set; }
        public string Comment { get; set; }
    }
}
