/*
 * Queues strategy dialog requests and lets GetNewItems drain them in one batch. The first request
 * shows a single non-modal window centred on the main form; while it is open, later requests only
 * bring it to the front. Closing the window clears the state, so the next request opens a new one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenleTec.Modules.Entities.Rpt;
using torsafen;
using ZenleTec.Modules.Interfaces.Rpt;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Rpt.Views;
using System.ComponentModel.Composition;

namespace ZenleTec.Modules.Rpt.Services
{
    [Export(typeof(IStrategyShowDialogService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class StrategyShowDialogService : IStrategyShowDialogService
    {
        private Form m_currentView;
        private bool m_bViewShowing;
        private ConcurrentQueue<StrategyShowDialogItem> m_ShowQueue = new ConcurrentQueue<StrategyShowDialogItem>();

        public List<StrategyShowDialogItem> GetNewItems()
        {
            // Returns null rather than an empty list when nothing is waiting.
            if (m_ShowQueue.IsEmpty)
            {
                return null;
            }

            StrategyShowDialogItem item = null;
            List<StrategyShowDialogItem> lsItems = new List<StrategyShowDialogItem>();
            while(m_ShowQueue.TryDequeue(out item))
            {
                lsItems.Add(item);
            }

            return lsItems;
        }

        public void OnNativeShowDialog(NativeGroupKey grk, NativeShowDialogProperty property, int unitid, Action<int, NativeShowDialogResult> setDataAction)
        {
            // A request with a null group key or property is dropped without being queued.
            if (grk == null || property == null)
            {
                return;
            }

            StrategyShowDialogItem item = new StrategyShowDialogItem(grk, property, unitid, setDataAction);
            m_ShowQueue.Enqueue(item);
            CheckShowForm(item);
        }

        private void CheckShowForm(StrategyShowDialogItem item)
        {
            var pForm = BriviVik.Common.AppHelper.MainForm;
            // Without a main form the item stays queued and no window appears.
            if (pForm == null)
            {
                return;
            }

            if (m_bViewShowing)
            {
                // Form calls are marshalled to the main form's UI thread.
                pForm.Invoke((Action)(() =>
                {
                    m_currentView?.Activate();
                }));
                
                return;
            }

            // The flag is set before the synchronous Invoke so that the view is created once.
            m_bViewShowing = true;
            pForm.Invoke((Action)(() =>
            {
                var view = new StrategyShowDialogUC();
                m_currentView = ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(view, new FormOptions(item.TitleText, view.Size, true, pForm)
                {
                    ShowDialog = false,
                    ShowInTaskbar = true,
                    StartPosition = FormStartPosition.Manual,
                    Location = new System.Drawing.Point(pForm.Location.X + (pForm.Width - view.Width - 2) / 2, pForm.Location.Y + (pForm.Height - view.Height - 20) / 2),
                });

                m_currentView.FormClosed += CurrentView_FormClosed;
            }));
        }

        private void CurrentView_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Resetting the state lets the next request open a new view.
            m_bViewShowing = false;
            m_currentView = null;
        }
    }
}
