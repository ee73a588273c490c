/*
 * Holds workspace names for display. Init sorts the given names and rebuilds the TradeUnits
 * binding list, adding one entry per name with strName set to that name.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Interfaces;
using DevExpress.XtraGrid.Columns;
using ZenleTec.Modules.Entities.TradeUnit;
using System.ComponentModel;

namespace BriviVik.Modules.Common.ViewModel.Common
{
    public class SelectWorkspacesViewModel : DocumentModuleViewModel
    {
        public SelectWorkspacesViewModel()
        {
            this.TradeUnits = new BindingList<TradeUnitIDNamePair>();
        }

        public HashSet<string> HsResult { get; set; }

        public void Init(List<string> workSpaces)
        {
            // Sorts the caller's own list in place with the default string comparer, so the caller
            // sees the new order too.
            workSpaces.Sort();
            this.TradeUnits.Clear();

            foreach (var wroks in workSpaces)
            {
                this.TradeUnits.Add(new TradeUnitIDNamePair() { strName = wroks });
            }

        }
        public BindingList<TradeUnitIDNamePair> TradeUnits
        {
            get;
            private set;
        }
    }
}
