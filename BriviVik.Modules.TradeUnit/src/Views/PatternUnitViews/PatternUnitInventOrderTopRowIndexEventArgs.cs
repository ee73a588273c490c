/*
 * Event arguments that carry one integer, InventOrderTopRowIndex, to handlers.
 */
using System;

namespace BriviVik.Modules.TradeUnit.Views.PatternUnitViews
{
    public class PatternUnitInventOrderTopRowIndexEventArgs : EventArgs
    {
        public int InventOrderTopRowIndex { get; set; }
    }
}
