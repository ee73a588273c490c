/*
 * Lets the user edit a multiplier for each trade account in a grid bound to the view model's
 * TradeAccDefMultipleList, with import, export and OK buttons that call view model commands. A
 * spin-edit change posts the value and runs SaveSettingsCmd with false. Enter or OK closes the
 * editor and runs it with true, and OK also closes the popup. A ClosingRequest from the view model
 * closes the window. Account-data changes from the view model are marshalled onto the UI thread
 * before they reach OnTradeAccountDataChanged.
 */
using DevExpress.Mvvm;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using System;
using System.Windows.Forms;
using LanroVik.Extension;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Entities;

namespace DalnoTia.Modules.Trader.View.Setting
{
    using BriviVik.Common.Interface;
    using DalnoTia.Modules.Trader.ViewModel.Setting;

    public partial class AccountUserDefMultiple : BaseUserControl, IUserControl
    {
        private AccountUserDefMultipleViewModel viewModel;
        public AccountUserDefMultipleViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// Passes Stock and Future combined as flags, so the parameterless form requests both kinds
        /// of account.
        /// </summary>
        public AccountUserDefMultiple() : this(EShowTradeAccountMode.Stock | EShowTradeAccountMode.Future)
        {
        }

        public AccountUserDefMultiple(EShowTradeAccountMode showTradeAccountMode)
        {
            InitializeComponent();
            Init(showTradeAccountMode);
            this.ControlAutoSize(false, false, true, true);
        }

        private void Init(EShowTradeAccountMode showTradeAccountMode)
        {
            Text = "交易倍数设置";
            ViewModel = new AccountUserDefMultipleViewModel(this, showTradeAccountMode);
            // The view model calls this delegate when account data changes; the handler below
            // moves the call to the UI thread.
            this.ViewModel.TradeAccountDataChanged = new Action(TradeAccountDataChanged);
            this.ViewModel.ClosingRequest += ViewModel_ClosingRequest;
            DevWfHelper.InitGridControl(this.dgAccDefMultiple, false);
            this.gvAccDefMultiple.BorderStyle = BorderStyles.Default;
            this.gvAccDefMultiple.OptionsBehavior.ReadOnly = false;
            this.gvAccDefMultiple.OptionsBehavior.Editable = true;
            this.dgAccDefMultiple.DataSource = this.ViewModel.TradeAccDefMultipleList;

            this.dgAccDefMultiple.KeyDown += DgAccDefMultiple_KeyDown;
            this.repositoryItemSpinEdit1.KeyDown += DgAccDefMultiple_KeyDown;
            this.repositoryItemSpinEdit1.ValueChanged += RepositoryItemSpinEdit1_ValueChanged;
            this.btnImport.Click += BtnImport_Click;
            this.btnExport.Click += BtnExport_Click;
            this.btnOk.Click += BtnOk_Click;
        }

        /// <summary>
        /// Returns without effect before the handle exists or after disposal; off the UI thread it
        /// reposts itself through BeginInvoke and returns, so the view model is only called on the
        /// UI thread.
        /// </summary>
        private void TradeAccountDataChanged()
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            else if (InvokeRequired)
            {
                this.BeginInvoke(new Action(() => { TradeAccountDataChanged(); }));
                return;
            }
            this.ViewModel?.OnTradeAccountDataChanged();
        }

        public void ResetSize()
        {
            // Height fits the rows plus one, plus a DPI-scaled margin, capped at 500; with 10 rows
            // of height 20 and DpiH(100d) giving 100 it is 11*20+100=320, while 30 rows give 720,
            // capped to 500.
            var h = Math.Min(
                500,
                ((this.gvAccDefMultiple.RowCount + 1) * this.gvAccDefMultiple.RowHeight + CyvaNix.Common.Win32Helper.DpiH(100d)));
            this.MinimumSize = new System.Drawing.Size(this.MinimumSize.Width, h);
            this.Height = h;
            // A hosting Popup gets the same minimum size and height so the popup follows the
            // control.
            if (this.Parent is LanroVik.Common.Popup popup)
            {
                popup.MinimumSize = this.MinimumSize;
                popup.Height = this.Height;
            }
        }

        /// <summary>
        /// Reloads the data first, then puts focus on the multiplier column so typing edits that
        /// value.
        /// </summary>
        public void SetFocus()
        {
            this.ViewModel?.LoadData();
            this.gvAccDefMultiple.FocusedColumn = this.gcMultipleValue;
            this.gvAccDefMultiple.Focus();
        }

        #region Events

        private void DgAccDefMultiple_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SaveSettings(true);
            }
        }

        private void ViewModel_ClosingRequest(object sender, DialogEventArgs e)
        {
            // A DialogResult of true maps to OK; false or null maps to Cancel.
            ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);
            this.ClosePopup();
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            this.SaveSettings(true);
            this.ClosePopup();
        }

        private void BtnExport_Click(object sender, EventArgs e)
        {
            this.ViewModel.ExportDataCmd.Execute(null);
        }

        private void BtnImport_Click(object sender, EventArgs e)
        {
            this.ViewModel.ImportDataCmd.Execute(null);
        }

        private void RepositoryItemSpinEdit1_ValueChanged(object sender, EventArgs e)
        {
            // PostEditor writes the value into the row but keeps the editor open for further typing.
            this.gvAccDefMultiple.PostEditor();
            this.ViewModel.SaveSettingsCmd.Execute(false);
        }

        /// <summary>
        /// CloseEditor commits any value still being typed into the row before SaveSettingsCmd
        /// runs, so the save sees the edited multiplier.
        /// </summary>
        private void SaveSettings(bool isExit)
        {
            this.gvAccDefMultiple.CloseEditor();
            this.ViewModel.SaveSettingsCmd.Execute(isExit);
        }
        #endregion
    }
}
