/*
 * Hosts three tab pages (position monitor, tactic monitor and algorithm agent), builds each page's
 * content the first time that page is selected, and remembers the selected tab index in an XML
 * file under the current user's config folder. The Load handler reads the saved index, hides pages
 * according to AppHelper.IsTBSmart, selects the page and then runs the selection handler once by
 * hand. The tactic monitor is activated or deactivated as its tab is entered or left and as the
 * host calls Activated or Deactivate. Cleanup deactivates it and cleans up the algorithm page's
 * control.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class MonitoresUC : BaseUserControl, ICleanup, IActivate
    {
        //是否已经加载完成
        private bool m_loaded = false;
        /// <summary>
        /// Loaded in UserControl_Load and rewritten to disk on every tab change after loading.
        /// </summary>
        private MonitoresSaveInfo m_saveInfo;
        private string m_strConfigPath = string.Empty;
        /// <summary>
        /// Set only when the tactic page's content is first created, so it stays null until tab 1
        /// has been selected once.
        /// </summary>
        IActivate m_TacticUC = null;
        /// <summary>
        /// Only the algorithm page's control is added here; Cleanup calls Cleanup on each entry and
        /// then clears the list.
        /// </summary>
        List<ICleanup> m_CleanupUCs = new List<ICleanup>();
        /// <summary>
        /// Set by Cleanup so that later tab changes neither create controls nor save the index.
        /// </summary>
        bool m_unload = false;

        public MonitoresUC()
        {
            InitializeComponent();
            // One character per line, so each left-side tab header reads top to bottom.
            pagePosition.Text = $"头\r\n寸\r\n监\r\n控";
            pageTactic.Text = $"策\r\n略\r\n监\r\n控";
            pagePattern.Text = $"算\r\n法\r\n代\r\n理";

            Load += UserControl_Load;
        }

        private void UserControl_Load(object sender, EventArgs e)
        {
            // Detached at once so this setup runs only for the first Load.
            Load -= UserControl_Load;

            m_strConfigPath = Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "MonitoresSaveInfo.xml");
            // A missing or unreadable file leaves m_saveInfo null, and the defaults below then
            // give SelectIndex 0.
            try
            {
                m_saveInfo = XmlSerialize.Deserialize<MonitoresSaveInfo>(m_strConfigPath, nameof(MonitoresSaveInfo), true);
            }
            catch
            {
            }
            if (m_saveInfo == null)
            {
                m_saveInfo = new MonitoresSaveInfo();
            }

            // In TBSmart mode only page 2 stays visible, so a saved 0 or 1 becomes 2; otherwise
            // page 2 is hidden and a saved 2 or higher becomes 0.
            if (AppHelper.IsTBSmart)  //tbsmart模式不显示手动交易内容
            {
                if (m_saveInfo.SelectIndex < 2)
                {
                    m_saveInfo.SelectIndex = 2;
                }
                pagePosition.PageVisible = false;
                pageTactic.PageVisible = false;
            }
            else
            {
                if (m_saveInfo.SelectIndex >= 2)
                {
                    m_saveInfo.SelectIndex = 0;
                }
                pagePattern.PageVisible = false;
            }

            // Indexes that are out of range or point at a hidden page are ignored.
            SetSelectPage(m_saveInfo.SelectIndex);
            // The handler is subscribed after the page is selected and then called directly to
            // build the current page's content; m_loaded is still false, so this call does not
            // write the file.
            xtraTabControl1.SelectedPageChanged += XtraTabControl1_SelectedPageChanged;
            XtraTabControl1_SelectedPageChanged(null, null);
            m_loaded = true;
        }

        public void SetSelectPage(int nIndex)
        {
            if (nIndex >= 0 && nIndex < xtraTabControl1.TabPages.Count &&
                xtraTabControl1.TabPages[nIndex].PageVisible)
            {
                xtraTabControl1.SelectedTabPageIndex = nIndex;
            }
        }

        private void XtraTabControl1_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (m_unload)
                return;
            switch (xtraTabControl1.SelectedTabPageIndex)
            {
                case 0:  //头寸监控
                    // An empty page means its content has not been created yet, so each page gets
                    // its control only once.
                    if (pagePosition.Controls.Count == 0)
                    {
                        ZenleTec.Modules.Trade.Views.PositionMonitorUC userControl = new ZenleTec.Modules.Trade.Views.PositionMonitorUC();
                        pagePosition.Controls.Add(userControl);
                        userControl.Dock = DockStyle.Fill;
                    }
                    m_TacticUC?.Deactivate();
                    break;
                case 1:  //策略监控
                    if (pageTactic.Controls.Count == 0)
                    {
                        ZenleTec.Modules.Trade.Views.TacticMonitorUC userControl = new ZenleTec.Modules.Trade.Views.TacticMonitorUC();
                        m_TacticUC = userControl;
                        pageTactic.Controls.Add(userControl);
                        userControl.Dock = DockStyle.Fill;
                    }
                    // Runs on every entry to the tab, not only when the control is first built.
                    m_TacticUC?.Activated();
                    break;
                case 2:  //模式监控
                    if (pagePattern.Controls.Count == 0)
                    {
                        var userControl = new PatternHighFreqConstituteUC();
                        m_CleanupUCs.Add(userControl);
                        pagePattern.Controls.Add(userControl);
                        userControl.Dock = DockStyle.Fill;
                    }
                    m_TacticUC?.Deactivate();
                    break;
                default:
                    break;
            }
            // Writes only after loading has finished, so each tab switch the user makes is saved.
            if (m_loaded)
            {
                m_saveInfo.SelectIndex = xtraTabControl1.SelectedTabPageIndex;
                XmlSerialize.Serializer(m_saveInfo, m_strConfigPath, false);
            }
        }

        /// <summary>
        /// Forwards only while the tactic tab is selected, so a monitor on a page that is not shown
        /// is never activated.
        /// </summary>
        public void Activated()
        {
            if (xtraTabControl1.SelectedTabPageIndex == 1)
            {
                m_TacticUC?.Activated();
            }
        }

        public void Deactivate()
        {
            if (xtraTabControl1.SelectedTabPageIndex == 1)
            {
                m_TacticUC?.Deactivate();
            }
        }


        /// <summary>
        /// Deactivate runs before m_TacticUC is cleared, so the tactic monitor is stopped if its
        /// tab is selected.
        /// </summary>
        public override void Cleanup()
        {
            if (m_unload)
                return;
            m_unload = true;

            base.Cleanup();
            CyvaNix.Log.Logger.Info($"MonitoresUC.Cleanup Start...");
            Deactivate();
            m_TacticUC = null;
            foreach (var item in m_CleanupUCs)
            {
                item.Cleanup();
            }
            m_CleanupUCs.Clear();
          
            CyvaNix.Log.Logger.Info($"MonitoresUC.Cleanup End");
        }
    }

    [System.Xml.Serialization.XmlRoot("MonitoresSaveInfo")]
    public class MonitoresSaveInfo
    {
        public MonitoresSaveInfo()
        {
        }

        public MonitoresSaveInfo(int index)
        {
            this.SelectIndex = index;
        }

        /// <summary>
        /// Stored as an XML attribute; the default of 0 selects the position page.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public int SelectIndex { get; set; }
    }
}
