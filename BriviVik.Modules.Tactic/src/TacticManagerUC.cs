/*
 * Hosts the tactic manager's two tab pages, each filled with a child list control, and keeps them
 * refreshed by polling. An 80 ms WinForms timer, started when the control loads, calls the refresh
 * method of both child controls on each tick. Switching tabs records the active page type on the
 * view model and carries the filter text over to the newly shown page. Selection notifications are
 * forwarded only to the control on the active page.
 */
namespace ZenleTec.Modules.Tactic.Views
{
    using DevExpress.XtraTab;
    using Microsoft.Practices.ServiceLocation;
    using System;
    using System.Windows.Forms;
    using LanroVik;
    using BriviVik.Common;
    using ZenleTec.Modules.Entities.Tactic;
    using ZenleTec.Modules.Interfaces;
    using ZenleTec.Modules.Tactic.Views.TacticManagerSubItems;
    using CyvaNix.Log;

    public partial class TacticManagerUC : UserControl, ITacticView
    {
        protected Timer RefreshTimer
        {
            get
            {
                // The timer is created on first use and wired to Timer_Tick once; the backing
                // field is declared with the designer fields.
                if (refreshTimer == null)
                {
                    refreshTimer = new Timer()
                    {
                        Interval = 80,
                    };
                    refreshTimer.Tick += this.Timer_Tick;
                }
                return refreshTimer;
            }
        }
        
        private void Timer_Tick(object sender, EventArgs e)
        {
            // A tick that arrives after disposal stops the timer for good and touches no child
            // controls.
            if (this.IsDisposed)
            {
                this.refreshTimer.Stop();
                return;
            }

            try
            {
                // The timer is stopped while both refreshes run, so a slow refresh cannot overlap
                // the next tick. The finally block restarts it even after a logged exception.
                this.refreshTimer.Stop();

                this.formualsUC.RefrshUIData();

                this.funcsUC.RefrshUIData();
            }
            catch (Exception _e)
            {
                Logger.Error("TacticManagerUC.Timer_Tick 发生异常:", _e);
            }
            finally
            {
                this.refreshTimer.Start();
            }
        }

        public TacticManagerUC()
        {
            this.InitializeComponent();

            ViewModel = ServiceLocator.Current.GetInstance<TacticManagerViewModel>();


            // The child controls are created here rather than by the designer and fill their tab
            // pages.
            funcsUC = new FuncsUC() { Dock = DockStyle.Fill };
            formualsUC = new FormualsUC() { Dock = DockStyle.Fill };
            this.pageFuncs.Controls.Add(funcsUC);
            this.pageFormulars.Controls.Add(formualsUC);
        }
        public ITacticDocument DocumentModel
        {
            get
            {
                return ViewModel;
            }
        }
        public TacticManagerViewModel ViewModel { get; set; }

        private void tabTacticsManager_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            if (e.Page == this.pageFormulars)
            {
                ViewModel.ActivePageType = ETacticManagerPageType.Formual;
                // The filter text is copied from the page being left to the page being shown, so
                // both pages keep the same filter.
                formualsUC.FilterText = funcsUC.FilterText;
            }
            else
            {
                ViewModel.ActivePageType = ETacticManagerPageType.Func;
                funcsUC.FilterText = formualsUC.FilterText;
            }         
        }


        public void FireSelectedItemsChanged()
        {
            if (ViewModel.ActivePageType == ETacticManagerPageType.Formual)
            {
                formualsUC.FireSelectedItemsChanged();
            }
            else
            {
                funcsUC.FireSelectedItemsChanged();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.RefreshTimer.Start();
        }

        public void SetTheme(ThemeType themeType)
        {
            this.BackColor = ThemeColors.GetBackColor4(themeType);
            SkinManager.UseThemeSkin(this);
        }
    }
}
