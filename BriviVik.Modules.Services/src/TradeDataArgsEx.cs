/*
 * Event arguments that report changes to trading data. Each pairs a DataCollectionChangedAction
 * with the changed entities: a single TradeAccountEntity for accounts, and a list for capitals,
 * positions, orders, trades and contract properties. All members are plain settable properties
 * with no checks, so a list that is never set stays null.
 */
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Services
{
    public class TradeAccountArgs : System.EventArgs
    {
        public DataCollectionChangedAction Action { get; set; }
        public TradeAccountEntity TradeAccountEntity { get; set; }
    }

    public class CapitalDataArgs : System.EventArgs
    {
        public DataCollectionChangedAction Action { get; set; }
        public List<CapitalEntity> ChangedCEList { get; set; }
    }

    public class PositionSizeDataArgs : System.EventArgs
    {
        public DataCollectionChangedAction Action { get; set; }

        public List<PositionSizeEntity> ChangedPSEList { get; set; }
    }

    public class OrderDataArgs : System.EventArgs
    {
        public DataCollectionChangedAction Action { get; set; }

        public List<OrderEntity> ChangedOEList { get; set; }
    }

    public class TradeDataArgs : System.EventArgs
    {
        public DataCollectionChangedAction Action { get; set; }

        public List<TradeEntity> ChangedTEList { get; set; }
    }

    public class ContractPropertyArgs : System.EventArgs
    {
        public DataCollectionChangedAction Action { get; set; }

        public List<ContractPropertyEntity> ContractPropertyList { get; set; }
    }
}
