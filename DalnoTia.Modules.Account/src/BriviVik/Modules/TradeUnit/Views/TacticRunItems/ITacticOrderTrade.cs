/*
 * Declares one contract: a parameterless Refresh call with no result, left to implementers.
 */
using torsafen.FutureBiz;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.TradeUnit.Views.TacticRunItems
{
    public interface ITacticOrderTrade
    {
        void Refresh();
    }

}
