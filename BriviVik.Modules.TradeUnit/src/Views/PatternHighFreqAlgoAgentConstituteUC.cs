/*
 * Lays out a main high-frequency view on the left and a detail view in a collapsible right panel,
 * and links their view models through one shared view model. Each constructor builds the child
 * controls in InitializeComponent, hands both child view models to ViewModelMain.Init, then
 * collapses the right panel. Two size handlers keep the right panel at half the width and keep the
 * dock button on the left pane's right edge. Cleanup runs once and drops the view model reference.
 */
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// 高频算法按钮组合界面
    /// </summary>
    public partial class PatternHighFreqAlgoAgentConstituteUC : BaseUserControl, ICleanup
    {
        /// <summary>
        /// The two flags must be set before InitializeComponent, which passes them to the child
        /// control constructors; the parameterless constructor leaves both false.
        /// </summary>
        public PatternHighFreqAlgoAgentConstituteUC( bool isPatternHighFreqMainUCBottom,bool isPatternHighFreqAgencyDetailUCBottom  ) {
            this.IsPatternHighFreqMainUCBottom = isPatternHighFreqMainUCBottom;
            this.IsPatternHighFreqAgencyDetailUCBottom = isPatternHighFreqAgencyDetailUCBottom;
            InitializeComponent();
            
            ModuleItemInfo = ModuleItemConstant.PatternHighFreqAlgoAgentConstituteUC.Clone() as ModuleItem;
            ViewModelMain = ServiceLocator.Current.GetInstance<PatternHighFreqAlgoAgentConstituteViewModel>();
            // This must run after InitializeComponent, because the child controls, and so their
            // view models, exist only from then on.
            ViewModelMain.Init( patternHighFreqAgencyDeUC.ViewModel, patternHighFreqMain.ViewModel );
            ControlAppearance.ControlAutoSize( this, false, false, false, false );

            // RightPanelVisible starts true, so this first toggle hides the detail panel and the
            // splitter and sets the button text to "<".
            this.btnDock_Click( null, null );
        }

        public PatternHighFreqAlgoAgentConstituteUC()
        {
            InitializeComponent();

            ModuleItemInfo = ModuleItemConstant.PatternHighFreqAlgoAgentConstituteUC.Clone() as ModuleItem;
            ViewModelMain = ServiceLocator.Current.GetInstance<PatternHighFreqAlgoAgentConstituteViewModel>();
            ViewModelMain.Init( patternHighFreqAgencyDeUC.ViewModel, patternHighFreqMain.ViewModel );
            ControlAppearance.ControlAutoSize( this, false, false, false, false );

            this.btnDock_Click( null, null );
        }

        private bool m_unload;
        public PatternHighFreqAlgoAgentConstituteViewModel ViewModelMain { get; set; }
        private bool IsPatternHighFreqMainUCBottom, IsPatternHighFreqAgencyDetailUCBottom;

        private bool RightPanelVisible = true;

        private void btnDock_Click( object sender, System.EventArgs e )
        {
            RightPanelVisible = !RightPanelVisible;
            this.panel1.Visible = RightPanelVisible;
            this.splitter1.Visible = RightPanelVisible;
            if ( RightPanelVisible )
            {
                this.btnDock.Text = ">";
            }
            else
            {
                this.btnDock.Text = "<";
            }
        }

        void PlContent_SizeChanged( object sender, System.EventArgs e )
        {
            // Halves the width left over after the splitter, e.g. (1230 - 4) / 2 = 613, while
            // panel2 fills whatever remains on the left.
            this.panel1.Size = new System.Drawing.Size( (this.plContent.Size.Width - this.splitter1.Size.Width) / 2, this.plContent.Size.Height );
        }

        void Panel2_SizeChanged( object sender, System.EventArgs e )
        {
            // Keeps the button a scaled 2-pixel gap inside the left pane's right edge, rounded to
            // the nearest pixel, at half the content height; with ScaleX 1.25 the gap is (int)3.0
            // = 3.
            btnDock.Location = new System.Drawing.Point( this.panel2.Width - this.btnDock.Width - (int)(2 * Win32Helper.ScaleX + 0.5), this.plContent.Height / 2 );
        }

        protected override void OnLoad( System.EventArgs e )
        {
            base.OnLoad( e );
        }
        #region ICleanup接口实现
        /// <summary>
        /// 清理资源
        /// </summary>
        public override void Cleanup() {
            // m_unload makes any repeated call return at once.
            if ( m_unload ) {
                return;
            }
            m_unload = true;
            base.Cleanup();

            Logger.Info( "PatternHighFreqAlgoAgentUC.Cleanup Start..." );
            lock(ViewModelMain)
            {
                ViewModelMain = null;
            }
            Logger.Info( "PatternHighFreqAlgoAgentUC.Cleanup End" );
        }
        #endregion


    }
}
