/*
 * Composes three child controls into one view: two stacked on the left with a splitter between
 * them, and one in a right panel that a small button shows or hides. The constructor builds the
 * layout, gets a view model from the service locator and passes it the three children's view
 * models, then positions the toggle button and collapses the right panel. Cleanup runs only once
 * and drops the view model.
 */
using System;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.TradeUnit.ViewModels;
using BriviVik.Modules.TradeUnit.ViewModels.PatternHighFreqModels;
using Microsoft.Practices.ServiceLocation;
using CyvaNix.Common;
using CyvaNix.Log;
using BriviVik.Common;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternHighFreqConstituteUC : BriviVik.Modules.Common.Forms.BaseUserControl, ICleanup
    {
        private bool m_unload;
        private bool IsPatternHighFreqMainUCBottom;
        private bool IsPatternHighFreqAgencyDetailUCBottom;

        #region Properties
        public PatternHighFreqConstituteViewModel ViewModelMain
        {
            get;
            set;
        }
        private bool RightPanelVisible = true;
        #endregion

        #region Constructor
        public PatternHighFreqConstituteUC()
        {
            InitializeComponent();

            base.ModuleItemInfo = ModuleItemConstant.PatternHighFreqConstituteUC.Clone() as BriviVik.Modules.Model.ModuleItem;

            ViewModelMain = ServiceLocator.Current.GetInstance<PatternHighFreqConstituteViewModel>();
            // The children are created inside InitializeComponent, so this must come after it.
            this.ViewModelMain.Init(this.patternHighFreqMainUc.ViewModel, this.patternHighFreqAgencyDetailUc.ViewModel, this.patternHighFreqAgencyLogUc.ViewModel);

            // Keeps a scaled gap at the right edge; e.g. width 1219, button 14, ScaleX 1.0 gives
            // 1219 - 14 - (int)2.5 = 1203.
            btnDock.Location = new System.Drawing.Point(plContent.Width - btnDock.Width - (int)(2 * Win32Helper.ScaleX + 0.5), btnDock.Top);
            ControlAppearance.ControlAutoSize(this);

            // RightPanelVisible starts true, so this toggle hides the right panel and shows "<".
            this.btnDock_Click(null, null);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
        }

        private void btnDock_Click(object sender, System.EventArgs e)
        {
            RightPanelVisible = !RightPanelVisible;
            plRight.Visible = RightPanelVisible;
            this.splitterHor.Visible = RightPanelVisible;
            if (RightPanelVisible)
            {
                this.btnDock.Text = ">";
            }
            else
            {
                this.btnDock.Text = "<";
            }
        }

        #endregion

        #region ICleanup 成员
        public override void Cleanup()
        {
            // A second call returns at once.
            if (m_unload)
            {
                return;
            }
            m_unload = true;

            base.Cleanup();

            Logger.Info("PatternHighFreqConstituteUC.Cleanup Start...");

            lock (ViewModelMain)
            {
                ViewModelMain = null;
            }

            Logger.Info("PatternHighFreqConstituteUC.Cleanup End");
        }

        #endregion

    }
}
