/*
 * Runs a quote-board export on a background thread and reports the outcome through a callback
 * supplied by the caller. The constructor presets the shared Option. Run stores the callback,
 * wires a BackgroundWorker and starts it. DoWork resolves the export service and hands it that
 * same Option object. The completion handler then sets Finished and invokes the callback. The
 * worker reads Option, so it should be fully set before Run is called.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using BriviVik.Modules.Interfaces;

namespace BriviVik.Modules.Common.View.Common
{
    [Export(typeof(ExportCustQuoteViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
    public class ExportCustQuoteViewModel : ViewModelBase
    {
        BackgroundWorker bsWorker;
        Action<string, bool> UpdateUIStatusAction;

        public ExportCustQuoteViewModel()
        {
            // Option is already non-null here because property initializers run before the
            // constructor body.
            Option.EnableExportTemplate = true;
            Option.EnableExportTactics = true;
            Option.FileName = Path.Combine(CyvaNix.Common.DefineHelper.Instance.LastWorkSpaceDirPath, "自定义行情.qst");
        }

        public QuoteBoardExportOption Option { get; set; } = new QuoteBoardExportOption();
        public bool Finished { get; set; }
        public int Progress { get; set; }

        public string ProgressMsg
        {
            get { return GetProperty(() => ProgressMsg); }
            set { SetProperty(() => ProgressMsg, value); }
        }

        /// <summary>
        /// Computed from Option.EnableExportTactics on every read, with no change notification of
        /// its own.
        /// </summary>
        public bool EnableCodeInvisible
        {
            get
            {
                return Option.EnableExportTactics;
            }
        }

        /// <summary>
        /// Each call replaces the stored callback and starts a fresh worker. BackgroundWorker
        /// raises completion on the context captured at RunWorkerAsync, which is the UI thread when
        /// Run is called from it.
        /// </summary>
        public void Run(Action<string, bool> updateUIStatus)
        {
            UpdateUIStatusAction = updateUIStatus;
            ProgressMsg = "正在执行导出,请稍等......";
            bsWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            bsWorker.DoWork += BsWorker_DoWork;
            bsWorker.ProgressChanged += BsWorker_ProgressChanged;
            bsWorker.RunWorkerCompleted += BsWorker_RunWorkerCompleted;
            bsWorker.RunWorkerAsync();
        }

        private void BsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The service is resolved on the worker thread for every run. A failure here or in
            // Export surfaces as e.Error.
            var exportService = ServiceLocator.Current.GetInstance<BriviVik.Modules.Interfaces.IQuoteBoardExportService>();
            exportService.Export(Option);
        }

        void BsWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs after DoWork ends, even when Export throws; a failed export reports the error
        /// message with Finished set to false.
        /// </summary>
        private void BsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Finished = e.Error == null;
            UpdateUIStatusAction?.Invoke(Finished ? "导出完成" : "导出失败:" + e.Error.Message, Finished);
        }
    }
}
