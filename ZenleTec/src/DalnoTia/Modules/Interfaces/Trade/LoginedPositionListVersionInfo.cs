/*
 * Two holders that each pair a position list with a long Version starting at 0. The
 * order-placement holder starts with an empty BindingList, which raises list-change events for
 * bound views. The logged-in holder leaves its List null until a caller assigns one.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Interfaces.Trade
{
    public class PlaceOrderPositionVersionInfo
    {
        public System.ComponentModel.BindingList<TradeAccPositionEntity> PostionList { get; set; } = new System.ComponentModel.BindingList<TradeAccPositionEntity>();

        public PlaceOrderPositionVersionInfo()
        {
            Version = 0;
        }

        public long Version { get; set; }
    }
    public class LoginedPositionListVersionInfo
    {
        public LoginedPositionListVersionInfo()
        {
            Version = 0;
        }

        public long Version { get; set; }

        public List<PositionSizeEntity> PostionList { get; set; }
    }
}
