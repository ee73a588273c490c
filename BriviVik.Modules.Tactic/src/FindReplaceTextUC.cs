/*
 * Hosts a find page and a replace page in one tab control. Both pages get the same
 * ReplaceTextViewModel from the service locator, so search settings are shared between them.
 * Selecting a tab copies its text into the hosting form's caption, and ShowFind or ShowReplace
 * switch tabs from outside.
 */
using System;
using System.Windows.Forms;

namespace ZenleTec.Modules.Tactic.Views
{
    public partial class FindReplaceTextUC : UserControl
    {
        public ReplaceTextViewModel ViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Created with the control but attached to the tab pages only by LoadModuleControls.
        /// </summary>
        private FindTextViewUC findTextViewUC = new FindTextViewUC() { Dock = DockStyle.Fill };
        private ReplaceTextViewUC replaceTextViewUC = new ReplaceTextViewUC() { Dock = DockStyle.Fill };

        public FindReplaceTextUC()
        {
            InitializeComponent();
            //默认属性
            ViewModel = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ReplaceTextViewModel>();
            //自适应
            ControlAppearance.ControlAutoSize(this, false, false, true, false);

            this.tabControl1.Selected += TabControl1_Selected;

            // Child controls and their view model are attached only at run time, not in the
            // designer.
            if (!this.DesignMode)
            {
                LoadModuleControls();
            }
        }

        private void TabControl1_Selected(object sender, TabControlEventArgs e)
        {
            // Makes the hosting form's caption follow the selected tab's text; this expects the
            // control to be placed on a form.
            this.FindForm().Text = e.TabPage.Text;
        }

        private void LoadModuleControls()
        {
            // Both pages must share the single view model before they are added to their tabs.
            findTextViewUC.ViewModel = ViewModel;
            replaceTextViewUC.ViewModel = ViewModel;

            this.SuspendLayout();
            this.pageFind.SuspendLayout();
            this.pageReplace.SuspendLayout();
            this.pageFind.Controls.Add(findTextViewUC);
            this.pageReplace.Controls.Add(replaceTextViewUC);
            this.pageFind.ResumeLayout(false);
            this.pageReplace.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        public void AdjustLocation()
        {
        }

        public void ShowFind()
        {
            // Selecting a different tab raises Selected, which also renames the form.
            if (this.tabControl1.SelectedTab != this.pageFind)
            {
                this.tabControl1.SelectedTab = this.pageFind;
            }
        }
        public void ShowReplace()
        {
            if (this.tabControl1.SelectedTab != this.pageReplace)
            {
                this.tabControl1.SelectedTab = this.pageReplace;
            }
        }
    }
}
