/*
 * Backing state for a view that lists running tasks: one observable list, created in the
 * constructor, and two delegate properties that stay null until other code assigns them.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities;
using ZenleTec.Modules.Entities.Rpt;

namespace ZenleTec.Modules.Rpt.Views
{
    /// <summary>
    /// NonShared makes the MEF container build a new instance for every import, so each importer
    /// gets its own task list.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(ApplyToRunningTasksViewModel))]
    public class ApplyToRunningTasksViewModel : BindableBase
    {
        public Action<bool> RefreshSelectAllAction { get; set; }

        public ObservableCollection<COptimizeRptArgsIDNamePair> MatchedRunningTasks { get; private set; }

        public Func<List<COptimizeRptArgsIDNamePair>> GetVisibleItemsFunc { get; set; }

        public ApplyToRunningTasksViewModel()
        {
            this.MatchedRunningTasks = new ObservableCollection<COptimizeRptArgsIDNamePair>();
        }
    }
}
