/*
 * Event data for a focus change: the tree unit whose high-frequency rows should be shown, and
 * whether only newly arrived rows are appended instead of rebuilding the list.
 */
using System;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;

namespace BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels
{
    public class PatternHighFreqAgencyDetailEventArgs : EventArgs
    {
        public PatternTreeUnitModel CurrentUnit
        {
            get;
            set;
        }

        public bool BCheckChanged
        {
            get;
            set;
        }
    }
}
