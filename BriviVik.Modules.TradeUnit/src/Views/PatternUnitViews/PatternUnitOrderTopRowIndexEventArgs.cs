/*
 * Event arguments that carry one integer, OrderTopRowIndex, to handlers.
 */
using System;

namespace BriviVik.Modules.TradeUnit.Views.PatternUnitViews
{
    public class PatternUnitOrderTopRowIndexEventArgs : EventArgs
    {
        public int OrderTopRowIndex { get; set; }
    }
}
