/*
 * Shows a read-only grid of K-line rows loaded in the background. On first Load, a
 * BackgroundWorker calls ReadLayerKLineData and converts each native record into a bar row. It
 * hands the rows back in two stages, one early batch through progress reporting and the rest as
 * the result, and both are appended to ViewModel.Records on the UI thread. The grid reads Records
 * through an instant-feedback source that is refreshed after each append. Closing the parent form
 * requests cancellation, which the worker checks between rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.PLinq;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using torsafen;
using BriviVik.Modules.Common;
using BriviVik.Modules.KChart.Views;
using static BriviVik.Modules.KChart.Views.CKLineGraph;

namespace BriviVik.Modules.KChart.Views
{
    public partial class DataWinUC : UserControl
    {
        public DataWinViewModel ViewModel { get; private set; } = new DataWinViewModel();

        /// <summary>
        /// Invoked on the worker thread, not the UI thread. The worker starts when the control
        /// loads, so this must be assigned before then.
        /// </summary>
        public Func<List<NativeKLineData>> ReadLayerKLineData;

        private BackgroundWorker m_Worker;

        public DataWinUC()
        {
            InitializeComponent();
            // Shrinks the control by 65 pixels from the designer height of 600, leaving 535.
            this.Height = this.Height - 65;

            Load += UserControl_Load;

            this.ControlAutoSize(false);
            m_Worker = new BackgroundWorker();
            m_Worker.WorkerSupportsCancellation = true;
            m_Worker.WorkerReportsProgress = true;
            m_Worker.DoWork += Worker_DoWork;
            m_Worker.ProgressChanged += Worker_ProgressChanged;
            m_Worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        /// <summary>
        /// Runs on the thread that started the worker, here the UI thread from Load, so Records is
        /// only touched there and not on the worker.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                foreach (var kline in e.UserState as List<UIKLine>)
                {
                    ViewModel.Records.Add(kline);
                }
                pLinqInstantFeedbackSource1.Refresh();
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {

            }
            else if (e.Cancelled)
            {

            }
            else
            {
                // Result is read only when there was neither an error nor a cancel, since reading
                // it otherwise throws. It holds the rows not already sent by progress.
                if (e.Result != null)
                {
                    foreach (var kline in e.Result as List<UIKLine>)
                    {
                        ViewModel.Records.Add(kline);
                    }
                    pLinqInstantFeedbackSource1.Refresh();
                }
            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var klineDatas = ReadLayerKLineData?.Invoke();
            // Cancellation is only checked after the read callback returns, so a long read itself
            // cannot be interrupted.
            if (m_Worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            var maxi = klineDatas.Count;
            var nSeq = 0;
            var bRun = true;
            var list = new List<UIKLine>();
            for (var i = 0; i < maxi; i++)
            {
                if (m_Worker.CancellationPending)
                {
                    // The partial list still goes into Result, but the completion handler ignores
                    // it because Cancelled is set.
                    e.Cancel = true;
                    break;
                }
                var item = klineDatas[i];
                list.Add(new UIKLine
                {
                    Close = item.ClosePrice,
                    High = item.HighPrice,
                    Low = item.LowPrice,
                    Open = item.OpenPrice,
                    Openint = item.OpenInt,
                    Time = item.Time,
                    Vol = item.Vol
                });
                // Only the first batch is reported, because bRun is then cleared. nSeq is compared
                // before it is incremented, so the check first passes at i = 10000 with 10,001
                // rows in the list. With 25,000 records, 10,001 rows arrive early and 14,999 at
                // completion; with 10,000 or fewer, all of them arrive at completion. A fresh list
                // is started so the reported one isn't changed while the UI thread reads it.
                if (bRun)
                {
                    if (nSeq++ >= 10000)
                    {
                        m_Worker.ReportProgress(1, list);
                        nSeq = 0;
                        list = new List<UIKLine>();
                        bRun = false;
                    }
                }
            }
            e.Result = list;
        }

        private void UserControl_Load(object sender, EventArgs e)
        {
            // Unsubscribing limits the setup and the worker start to the first Load.
            Load -= UserControl_Load;

            var parentFrom = this.FindForm();
            if (parentFrom != null)
            {
                // If the control is not on a form yet, no cancel hook is made.
                parentFrom.FormClosed += Container_FormClosed;
            }

            // Loading starts here, after the callback has been assigned and before the grid is
            // bound. Rows that arrive early wait in Records until the grid pulls them.
            if (!m_Worker.IsBusy)
                m_Worker.RunWorkerAsync();

            if (ViewModel == null)
                return;

            gcDatas.InitGridControl();
            gvDatas.BorderStyle = BorderStyles.Default;
            gvDatas.OptionsView.ShowFooter = false;
            gvDatas.OptionsView.ColumnAutoWidth = true;
            gvDatas.OptionsSelection.MultiSelect = false;
            // These view-model format strings replace the designer's defaults, such as "d" for the
            // time column.
            colTime.DisplayFormat.FormatString = ViewModel.TimeFormatString;
            colOpen.DisplayFormat.FormatString = ViewModel.PriceFormatString;
            colHigh.DisplayFormat.FormatString = ViewModel.PriceFormatString;
            colLow.DisplayFormat.FormatString = ViewModel.PriceFormatString;
            colClose.DisplayFormat.FormatString = ViewModel.PriceFormatString;
            gcDatas.DataSource = pLinqInstantFeedbackSource1;

            // For tick data the High and Low columns are recaptioned but stay bound to the same
            // fields.
            if (ViewModel.IsTick)
            {
                colHigh.Caption = "申卖价";
                colLow.Caption = "申买价";
            }
        }

        private void Container_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (sender is Form parentFrom)
            {
                parentFrom.FormClosed -= Container_FormClosed;

                // CancelAsync only sets CancellationPending; the worker stops at its next check.
                if (m_Worker != null && m_Worker.IsBusy)
                    m_Worker.CancelAsync();
            }
        }

        private void pLinqInstantFeedbackSource1_GetEnumerable(object sender, DevExpress.Data.PLinq.GetEnumerableEventArgs e)
        {
            // Every enumeration, including each one after Refresh, is handed Records itself.
            e.Source = ViewModel.Records;
        }
    }
}
