using System;
using BriviVik.Common.Interface;
using DevExpress.Mvvm;

namespace BriviVik.Modules.Common.ViewModels
{
    /// <summary>
    /// Base of the module view models: keeps the hosting view, asks it to close through ClosingRequest,
    /// zooms it through ZoomWindowCmd and is torn down once by Cleanup.
    /// </summary>
    public class ViewModelCore : ViewModelBase, ICleanup
    {
        /// <summary>
        /// The control that shows this view model; null for view models made without a view.
        /// </summary>
        protected IUserControl view;

        private DelegateCommand zoomWindowCmd;

        private DelegateCommand<object> dataGridExportCSVFileCmd;

        /// <summary>
        /// Raised by OnClosingRequest; the view closes its window with the result it carries.
        /// </summary>
        public event EventHandler<DialogEventArgs> ClosingRequest;

        public ViewModelCore()
        {
        }

        public ViewModelCore(IUserControl view)
        {
            this.view = view;
        }

        /// <summary>
        /// True once Cleanup has run.
        /// </summary>
        public bool IsCleaned { get; private set; }

        public DelegateCommand ZoomWindowCmd
        {
            get { return zoomWindowCmd ?? (zoomWindowCmd = new DelegateCommand(ZoomWindow)); }
        }

        /// <summary>
        /// Exports the given data grid to a CSV file through DataGridExportCSVFileCmdExecute.
        /// </summary>
        public DelegateCommand<object> DataGridExportCSVFileCmd
        {
            get { return dataGridExportCSVFileCmd ?? (dataGridExportCSVFileCmd = new DelegateCommand<object>(DataGridExportCSVFileCmdExecute)); }
        }

        protected virtual IMessageBoxService MessageBoxService
        {
            get { return GetService<IMessageBoxService>(); }
        }

        protected void OnClosingRequest(DialogEventArgs e)
        {
            ClosingRequest?.Invoke(this, e);
        }

        protected virtual void ZoomWindow()
        {
        }

        protected virtual void DataGridExportCSVFileCmdExecute(object dataGridObj)
        {
        }

        public virtual void Cleanup()
        {
            IsCleaned = true;
            ClosingRequest = null;
        }
    }
}
