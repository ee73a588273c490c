/*
 * Pairs a trade-account BindingList with a long Version that starts at 0. The list stays null
 * until a caller assigns it.
 */
using System;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Interfaces.Trade
{
    public class LoginedTradeAccountVersionInfo
    {
        public LoginedTradeAccountVersionInfo()
        {
            Version = 0;
        }

        public long Version { get; set; }

        public System.ComponentModel.BindingList<TradeAccountEntity> TradeAccList { get; set; }
    }
}
