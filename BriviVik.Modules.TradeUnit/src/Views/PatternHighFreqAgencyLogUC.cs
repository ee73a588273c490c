/*
 * Shows a read-only grid of log entries (time, operation source, content) with a paging toolbar.
 * The grid does not hold rows itself: it reads them through a PLinq instant feedback source, which
 * takes the view model's PatternLogItems each time it refreshes. The view model comes from the
 * service locator. The page buttons' enabled state, the page number editor and the page caption
 * are bound to its pageDataInfo, and it is given three callbacks so it can refresh the source,
 * clear the grid filters, or filter by operation source. Cleanup detaches those callbacks and
 * releases the view model only once.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using System;
using BriviVik.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels;
using System.Windows.Forms;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views
{
    using Resources = global::BriviVik.Modules.TradeUnit.Properties.Resources;
    public partial class PatternHighFreqAgencyLogUC : BaseUserControl
    {
        /// <summary>
        /// Set by the first Cleanup call so that later calls return at once.
        /// </summary>
        private bool m_unload;
        public PatternHighFreqAgencyLogViewModel ViewModel { get; set; }

        public PatternHighFreqAgencyLogUC()
        {
            InitializeComponent();

            // Must be resolved before BindData, which reads pageDataInfo and assigns the view
            // model's callbacks.
            ViewModel = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<PatternHighFreqAgencyLogViewModel>();

            // Binding runs only when DesignMode reports false.
            if (!DesignMode)
            {
                BindData();
            }

            ControlAppearance.ControlAutoSize(this, true, false, false, true);
        }

        void RefreshLogSource()
        {
            pLinqInstantFeedbackSource.Refresh();
        }

        private void BindData()
        {
            DevWfHelper.InitGridControl(gcEventLog, false, "", "", false, true, null, null);
            gvEventLog.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvEventLog.OptionsView.ShowFooter = false;
            gvEventLog.OptionsView.ColumnAutoWidth = false;

            // The grid gets its rows only when the feedback source raises GetEnumerable, handled
            // below.
            gcEventLog.DataSource = pLinqInstantFeedbackSource;

            SetPageStatus();

            // These delegates let the view model act on the grid without holding the control;
            // Cleanup sets them back to null.
            ViewModel.RefreshLogSourceAction = RefreshLogSource;
            ViewModel.ClearColumnsFilterAction = ClearColumnsFilter;
            ViewModel.SetAutoFilterValueAction = SetAutoFilterValue;
        }

        /// <summary>
        /// 设置分页单状态
        /// </summary>
        private void SetPageStatus()
        {
            // DataSourceUpdateMode.Never makes values flow only from pageDataInfo to the buttons,
            // never back.
            miFirst.DataBindings.Add("Enabled", ViewModel.pageDataInfo, "FirstPageEnable", false, DataSourceUpdateMode.Never);
            miPre.DataBindings.Add("Enabled", ViewModel.pageDataInfo, "PrePageEnable", false, DataSourceUpdateMode.Never);
            miNext.DataBindings.Add("Enabled", ViewModel.pageDataInfo, "NextPageEnable", false, DataSourceUpdateMode.Never);
            miLast.DataBindings.Add("Enabled", ViewModel.pageDataInfo, "LastPageEnable", false, DataSourceUpdateMode.Never);

            // This is the only two-way binding: a page number typed into the editor is written to
            // CurrentPage as soon as it changes.
            miSearchDays.DataBindings.Add("EditValue", ViewModel.pageDataInfo, "CurrentPage", false, DataSourceUpdateMode.OnPropertyChanged);
            miPageInfo.DataBindings.Add("Caption", ViewModel.pageDataInfo, "DisplayText", false, DataSourceUpdateMode.Never);
        }

        /// <summary>
        /// 设置日志对应某个高频通道的快速筛选
        /// </summary>
        void SetAutoFilterValue(string highFreqInfoSource)
        {
            // Shows only rows whose operation source equals the given string exactly.
            gvEventLog.SetAutoFilterValue(gridColumnOpSource, highFreqInfoSource, AutoFilterCondition.Equals);
        }

        /// <summary>
        /// 清除所有列的筛选
        /// </summary>
        void ClearColumnsFilter()
        {
            gvEventLog.ClearColumnsFilter();
        }

        #region 事件处理
        private void LoadToolBarImage()
        {
            biRefreshEDetails.ImageOptions.Image = Resources.ReOptimize;
            biClearEDetails.ImageOptions.Image = Resources.OptimizeReport_Clear;
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadToolBarImage();
        }

        private void biRefreshEDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Each toolbar handler just executes the matching view model command with a null
            // parameter, so paging and clearing happen in the view model.
            ViewModel.RefreshEDetailsCommand.Execute(null);
        }

        private void biClearEDetails_ItemClick(object sender, ItemClickEventArgs e)
        {
            ViewModel.ClearEDetailsCommand.Execute(null);
        }

        private void miFirst_ItemClick(object sender, ItemClickEventArgs e)
        {
            ViewModel.MiFirstReadPageCommand.Execute(null);
        }

        private void miPre_ItemClick(object sender, ItemClickEventArgs e)
        {
            ViewModel.MiPreReadPageCommand.Execute(null);
        }

        private void miNext_ItemClick(object sender, ItemClickEventArgs e)
        {
            ViewModel.MiNextReadPageCommand.Execute(null);
        }

        private void miLast_ItemClick(object sender, ItemClickEventArgs e)
        {
            ViewModel.MiLastReadPageCommand.Execute(null);
        }

        private void miGoPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            ViewModel.MiGoPageCommand.Execute(null);
        }

        private void pLinqInstantFeedbackSource_GetEnumerable(object sender, DevExpress.Data.PLinq.GetEnumerableEventArgs e)
        {
            // Runs whenever the source refreshes, including through RefreshLogSource, and hands
            // the grid the view model's current item collection.
            e.Source = ViewModel.PatternLogItems;
        }
        #endregion

        public override void Cleanup()
        {
            // Makes repeated Cleanup calls do nothing after the first.
            if (m_unload)
                return;

            m_unload = true;

            base.Cleanup();
            Logger.Info("PatternHighFreqAgencyLogUC.Cleanup Start...");

            // The callbacks are cleared before the reference is dropped, so the view model stops
            // calling into this control.
            lock (ViewModel)
            {
                ViewModel.RefreshLogSourceAction = null;
                ViewModel.ClearColumnsFilterAction = null;
                ViewModel.SetAutoFilterValueAction = null;

                ViewModel = null;
            }

            Logger.Info("PatternHighFreqAgencyLogUC.Cleanup End");
        }
    }
}
