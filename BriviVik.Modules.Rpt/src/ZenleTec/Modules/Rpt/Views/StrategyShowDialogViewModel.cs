/*
 * Holds a bindable list of strategy dialog items: Refresh appends new items from a service that is
 * resolved lazily, and CancelAll empties the list and completes each removed item with the cancel
 * result on a background task.
 */
namespace ZenleTec.Modules.Rpt.Views
{
    using DevExpress.Mvvm;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.ComponentModel;
    using Microsoft.Practices.ServiceLocation;
    using ZenleTec.Modules.Interfaces.Rpt;
    using ZenleTec.Modules.Entities.Rpt;

    public class StrategyShowDialogViewModel : BindableBase
    {
        private IStrategyShowDialogService m_service;
        public void Refresh()
        {
            // Resolved on the first Refresh and reused afterwards.
            if (m_service == null)
                m_service = ServiceLocator.Current.GetInstance<IStrategyShowDialogService>();

            var lsItems = m_service.GetNewItems();
            // A null or empty result leaves the list untouched.
            if (lsItems == null || lsItems.Count == 0)
                return;

            using (ShowItems.BatchUpdate())
            {
                foreach (var item in lsItems)
                {
                    ShowItems.Add(item);
                }
            }
        }

        public void CancelAll()
        {
            if (ShowItems.Count == 0) return;

            // The snapshot is taken before Clear so the removed items can still be completed off
            // the calling thread.
            var lsItems = new List<StrategyShowDialogItem>(ShowItems);
            ShowItems.Clear();

            Task.Run(()=>
            {
                foreach (var item in lsItems)
                {
                    item.SetResult(StrategyShowDialogItem.CancelResult);
                }
            });
        }

        public BindingList<StrategyShowDialogItem> ShowItems { get; private set; } = new BindingList<StrategyShowDialogItem>();
    }
}
