/*
 * Hosts two tab pages, pattern running and algorithm agent, and builds each page's content control
 * only the first time that page is selected. The constructor restyles the tabs for one application
 * mode, and the Load handler then wires tab changes and builds the page already selected. Every
 * child control built is recorded so that Cleanup can pass on to it, once.
 */
using DevExpress.XtraTab;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 模式组合界面
    /// </summary>
    public partial class PatternMonitoresUC : BriviVik.Modules.Common.Forms.BaseUserControl,ICleanup
    {
        public PatternMonitoresUC() {
            InitializeComponent();
            // In this mode the headers move to the left and each title gets a line break after
            // every character, so the text stacks vertically while the orientation stays
            // horizontal.
            if(AppHelper.IsTBSmart ) {
                xtraTabControl1.AppearancePage.HeaderActive.ForeColor = Color.CornflowerBlue;
                xtraTabControl1.AppearancePage.HeaderActive.Options.UseForeColor = true;

                xtraTabControl1.HeaderLocation = TabHeaderLocation.Left;
                xtraTabControl1.HeaderOrientation = TabOrientation.Horizontal;

                pagePattern.Text = "模\r\n式\r\n运\r\n行";
                pageHighFreq.Text = "算\r\n法\r\n代\r\n理";
            }
            Load += UserControl_Load;
        }

        private bool m_loaded;
        private bool m_unload;
        private List<BriviVik.Common.Interface.ICleanup> m_CleanupUCs = new List<ICleanup>();

        private void UserControl_Load( object sender, EventArgs e )
        {
            // Unsubscribing makes this run only once, and the direct call builds the page that was
            // selected before the change handler was attached.
            Load -= UserControl_Load;
            xtraTabControl1.SelectedPageChanged +=  XtraTabControl1_SelectedPageChanged;
            XtraTabControl1_SelectedPageChanged( null, null );
            m_loaded = true;
        }
        /// <summary>
        /// 指定页面
        /// </summary>
        /// <param name="nIndex"></param>
        public void SetSelectPage(int nIndex)
        {
            // Ignores indexes outside the page range and the current page; with two pages, 2 or -1
            // do nothing. A real change builds that page through the change handler only once Load
            // has subscribed it.
            if ( nIndex >=0 && nIndex < xtraTabControl1.TabPages.Count &&  nIndex!=xtraTabControl1.SelectedTabPageIndex )
            {
                xtraTabControl1.SelectedTabPageIndex = nIndex;
            }
        }


        private void XtraTabControl1_SelectedPageChanged( object sender, TabPageChangedEventArgs e )
        {
            // After Cleanup, no new child controls are created.
            if ( m_unload ) {
                return;
            }
            int nSelectedPageIndex = xtraTabControl1.SelectedTabPageIndex;
            switch ( nSelectedPageIndex )
            {
                case 0:
                    // An empty page means its child was never built, so the handler gives each
                    // page at most one child and records it for Cleanup.
                    if ( pagePattern.Controls.Count == 0 )
                    {
                        PatternUnitConstituteUC PatternUnitUC_ = new PatternUnitConstituteUC();
                        m_CleanupUCs.Add( PatternUnitUC_ );
                        pagePattern.Controls.Add( PatternUnitUC_ );
                        PatternUnitUC_.Dock = DockStyle.Fill;
                    }
                    break;
                case 1:
                    if ( pageHighFreq.Controls.Count == 0 )
                    {
                        PatternHighFreqConstituteUC PatternHighFreqUC = new PatternHighFreqConstituteUC();
                        m_CleanupUCs.Add( PatternHighFreqUC );
                        pageHighFreq.Controls.Add( PatternHighFreqUC );
                        PatternHighFreqUC.Dock = DockStyle.Fill;
                    }
                    break;
                default:
                    break;
            }
        }
        #region ICleanup接口实现
        /// <summary>
        /// 清理资源
        /// </summary>
        public override void Cleanup() {
            if ( m_unload ) {
                return;
            }
            m_unload = true;
            base.Cleanup();

            Logger.Info( "PatternMonitoresUC.Cleanup Start..." );
            // Only pages that were visited have children in this list, and the list is emptied
            // afterward.
            foreach(var ICleanupUC in m_CleanupUCs)
            {
                ICleanupUC.Cleanup();
            }
            m_CleanupUCs.Clear();
            Logger.Info( "PatternMonitoresUC.Cleanup End" );
        }
        #endregion

    }
}
