/*
 * Hosts the trade assistant content: an open tab and a close tab, each holding a sub-order control
 * bound to the matching sub view model of a TradeAssistantViewModel taken from the service
 * locator. On its first Load it binds two buttons to the shared AssistantModel through a
 * BindingSource. It also registers HandleUIUpdate as the service's UI callback and hooks the
 * parent form's close. Closing the form undoes this wiring and drops the view model and form
 * references.
 */
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Windows.Forms;
using CyvaNix.Common;
using BriviVik.Entities;
using ZenleTec.Modules.Interfaces.Trade;

namespace ZenleTec.Modules.Trade.Views
{
    public partial class TradeAssistantUC : UserControl
    {
        private Form m_ParentForm;
        private TradeAssistantSubOrderUC m_OpenUC = new TradeAssistantSubOrderUC();
        private TradeAssistantSubOrderUC m_CloseUC = new TradeAssistantSubOrderUC();
        /// <summary>
        /// Becomes null once the form closes, which is why the property-change handler uses a
        /// null-conditional call on it.
        /// </summary>
        private BindingSource m_bs = new BindingSource();
        public TradeAssistantViewModel ViewModel  { get; private set; }

        public TradeAssistantUC()
        {
            InitializeComponent();

            pageOpen.Controls.Add(m_OpenUC);
            m_OpenUC.Dock = DockStyle.Fill;
            pageClose.Controls.Add(m_CloseUC);
            m_CloseUC.Dock = DockStyle.Fill;

            // Resolved in the constructor, before Load, so the sub-controls get their view models
            // at creation.
            ViewModel = ServiceLocator.Current.GetInstance<TradeAssistantViewModel>();

            m_OpenUC.ViewModel = ViewModel.OpenOrderViewModel;
            m_CloseUC.ViewModel = ViewModel.CloseOrderViewModel;

            ControlAppearance.ControlAutoSize(this, false, true, true, true);

            // The handler removes itself first, so the wiring runs only once even if Load fires
            // again.
            this.Load += TradeAssistantUC_Load;

        }
        private void TradeAssistantUC_Load(object sender, EventArgs e)
        {
            this.Load -= TradeAssistantUC_Load;
            m_bs.DataSource = ViewModel.AssistantModel;
            // Mono's BindingSource does not pass an item's PropertyChanged on to its bindings: the buttons follow the model here.
            ViewModel.AssistantModel.PropertyChanged += AssistantModel_PropertyChanged;
            // FindForm returns null when the control is not yet on a form; then no close hook is
            // set and CheckResetICon returns without changing the icon.
            m_ParentForm = this.FindForm();
            if (m_ParentForm != null)
            {
                m_ParentForm.FormClosed += Form_FormClosed;
            }
            // DataSourceUpdateMode.Never makes these bindings one-way, from model to button.
            btStartOrStop.DataBindings.Add("Text", m_bs, "StartOrStopText", false, DataSourceUpdateMode.Never);
            btSaveConfig.DataBindings.Add("Enabled", m_bs, "EnableSaveConfig", false, DataSourceUpdateMode.Never);

            ITradeAssistantService service = ServiceLocator.Current.GetInstance<ITradeAssistantService>();
            // The service may call this back from any thread, because HandleUIUpdate moves the
            // work onto the UI thread.
            service.UIUpdate = HandleUIUpdate;

            service.ResetWindowSetting();

            //default 
            CheckResetICon();

            // Set last, after the bindings and callback are in place.
            ViewModel.AssistantModel.FormLoaded = true;
        }

        private void AssistantModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // ResetBindings(false) rereads every bound value on each property change; the property
            // list itself is kept.
            HandleUIUpdate(() => m_bs?.ResetBindings(false));
        }

        private void HandleUIUpdate(Action action)
        {
            try
            {
                // Off the UI thread the action is queued with BeginInvoke and not awaited; the
                // catch covers only the queuing or an inline call, not errors raised later inside
                // a queued action.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        action?.Invoke();
                    }));
                }
                else
                {
                    action?.Invoke();
                }
            }
            catch
            {

            }
        }

        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            // After the first close the view model is null, so a repeated close event returns
            // here.
            if (ViewModel == null)
            {
                return;
            }
            if (m_bs != null)
            {
                m_bs.Dispose();
                m_bs = null;
            }
            // The sub-controls are closed before FormLoaded is cleared and the model events are
            // unhooked.
            m_OpenUC.Closed();
            m_CloseUC.Closed();
            ViewModel.AssistantModel.FormLoaded = false;
            ViewModel.AssistantModel.PropertyChanged -= AssistantModel_PropertyChanged;

            ServiceLocator.Current.GetInstance<ITradeAssistantService>().UIUpdate = null;

            ViewModel = null;
            m_ParentForm = null;
        }
        private void CheckResetICon()
        {
            if (m_ParentForm == null || ViewModel == null)
            {
                return;
            }
            // The icon follows TradeAssistantOpened; it is set on load and again after each
            // start/stop click.
            if (ViewModel.AssistantModel.TradeAssistantOpened)
            {
                NormalCommon.SetFormIcon(m_ParentForm, "BriviVik.Common.Resources.bar_07_01_24", BriviVik.Common.Resources.bar_07_01_24);
            }
            else
            {
                NormalCommon.SetFormIcon(m_ParentForm, "BriviVik.Common.Resources.bar_07_02_24", BriviVik.Common.Resources.bar_07_02_24);
            }
        }
        private void btStartOrStop_Click(object sender, EventArgs e)
        {
            ViewModel.StartOrStopCommand.Execute(null);
            CheckResetICon();
        }
        private void btClose_Click(object sender, EventArgs e)
        {
            // Closing the form raises FormClosed, which runs the teardown in Form_FormClosed.
            Form parentForm = this.FindForm();
            if (parentForm != null)
            {
                parentForm.Close();
            }
        }
        private void btSaveConfig_Click(object sender, EventArgs e)
        {
            ViewModel.SaveConfigCommand.Execute(null);
        }
        private void btHelp_Click(object sender, EventArgs e)
        {
            ViewModel.HelpCommand.Execute(null);
        }
    }
}
