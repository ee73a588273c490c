/*
 * Holds a list of CFuncModel records for display and opens the one the user picks. The constructor
 * wraps the ObservableCollection InvokeRecords in a DevExpress RealTimeSource exposed as Datas.
 * Init replaces the collection's contents while that source is suspended. OpenCommand receives a
 * RealTimeProxyForObject row, reads its Code entry and finds the matching model. If
 * TacticViewModel's password check passes, it asks IDocumentService to open a document for that
 * model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using DevExpress.Data;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// With CreationPolicy.Shared, MEF hands every importer the same instance, so all of them see
    /// one InvokeRecords list.
    /// </summary>
    [Export(typeof(FuncInvokeRecordsViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class FuncInvokeRecordsViewModel : TBViewModel, IDisposable
    {
        private bool disposedValue = false;

        public FuncInvokeRecordsViewModel()
        {
            OpenCommand = new DelegateCommand<Object>(Open_Executed);
            InvokeRecords = new System.Collections.ObjectModel.ObservableCollection<CFuncModel>();
            Datas = new RealTimeSource()
            {
                DataSource = InvokeRecords
            };
        }

        /// <summary>
        /// Suspend and Resume bracket the Clear and the Adds, so the real-time source takes up the
        /// replaced list as a whole rather than reacting to each change. A null funclist throws in
        /// the foreach, after Suspend and before Resume.
        /// </summary>
        public void Init(List<CFuncModel> funclist)
        {
            Datas.Suspend();
            InvokeRecords.Clear();
            foreach (var func in funclist)
            {
                InvokeRecords.Add(func);
            }

            Datas.Resume();
        }

        public System.Collections.ObjectModel.ObservableCollection<CFuncModel> InvokeRecords { get; set; }

        public RealTimeSource Datas { get; set; }

        public DelegateCommand<Object> OpenCommand { get; set; }
        /// <summary>
        /// Each check returns silently on failure, so nothing is opened and nothing is reported
        /// when a step fails.
        /// </summary>
        private void Open_Executed(Object obj)
        {
            var proxy = obj as RealTimeProxyForObject;
            if (proxy?.Content == null)
            {
                return;
            }

            // Looks for the content entry whose key is named Code. If there is none, or its value
            // is not a non-empty string, the method returns at the next check.
            var data = proxy.Content.Where(n => n.Key.Name == "Code").FirstOrDefault();
            var code = data.Value as string;
            if (string.IsNullOrEmpty(code))
            {
                return;
            }

            // string.Compare without options is case-sensitive and culture-aware. If two records
            // share a Code, the first one in the list is opened.
            CFuncModel funcModel = InvokeRecords.FirstOrDefault(c => string.Compare(c.Code, code) == 0);
            if (funcModel == null)
            {
                return;
            }

            if (!ServiceLocator.Current.GetInstance<TacticViewModel>().CheckTacticPwd(funcModel))
            {
                return;
            }

            ServiceLocator.Current.GetInstance<IDocumentService>().CreateTacticDocument(funcModel);
        }

        /// <summary>
        /// disposedValue makes repeat calls do nothing. Datas is disposed only on the disposing
        /// path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (Datas != null)
                    {
                        Datas.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
