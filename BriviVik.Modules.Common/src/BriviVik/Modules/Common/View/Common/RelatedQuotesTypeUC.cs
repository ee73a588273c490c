/*
 * Lists the quote types that the view model builds for one code ID, and lets the user pick one by
 * double-click, Enter or the OK button. Each of these paths passes the first selected row's bound
 * item to the view model's SelectedQuotesTypeCmd. The window closes with OK or Cancel when the
 * view model raises ClosingRequest, with Cancel on Escape, and, when closeWhenNotFound is set,
 * with Cancel if the list is empty at load or after Enter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriviVik.Modules.Common.View.Common
{
    public partial class RelatedQuotesTypeUC : UserControl
    {
        /// <summary>
        /// Guards OnLoad so the grid binding and the OK Click subscription happen once, even if
        /// Load is raised again.
        /// </summary>
        private bool isLoaded = false;
        private bool closeWhenNotFound = false;

        public RelatedQuotesTypeUC(torsafen.NativeCodeID codeID, bool closeWhenNotFound=false)
        {
            InitializeComponent();

            Init();

            ViewModel = new ViewModel.Common.RelatedQuotesTypeViewModel(codeID);
            ViewModel.ClosingRequest += ViewModel_ClosingRequest;

            this.closeWhenNotFound = closeWhenNotFound;
        }

        public ViewModel.Common.RelatedQuotesTypeViewModel ViewModel { get; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (isLoaded)
            {
                return;
            }

            isLoaded = true;

            // This runs before SetBinding, and the binding still follows even after a close was
            // requested.
            if (closeWhenNotFound)
            {
                CloseWhenEmpty();
            }

            SetBinding();
        }

        private void Init()
        {
            Text = "所属板块";

            ClientHelper.InitGridView(dataGridView, false, false);
            dataGridView.DataError += DataGridView_DataError;
            dataGridView.KeyDown += DataGridView_KeyDown;
            dataGridView.CellDoubleClick += DataGridView_CellDoubleClick;
            dataGridView.CellFormatting += DataGridView_CellFormatting;

            ControlAppearance.ControlAutoSize(this);
        }

        private void SetBinding()
        {
            dataGridView.DataSource = ViewModel.QuotesTypeList;

            btnOk.Click += BtnOk_Click;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            SelectQuotesType();
        }

        private void CloseWhenEmpty()
        {
            // With nothing to choose from, the window ends with Cancel.
            if (ViewModel == null || ViewModel.QuotesTypeList.Count == 0)
            {
                ClientHelper.CloseWindow(this, DialogResult.Cancel);
            }
        }

        private void SelectQuotesType()
        {
            // Only the first selected row is used. With no selection, no command runs and the
            // window stays open.
            foreach (var selectRow in dataGridView.SelectedRows)
            {
                if (selectRow is DataGridViewRow row)
                {
                    ViewModel.SelectedQuotesTypeCmd.Execute(row.DataBoundItem);
                    break;
                }
            }
        }

        private void ViewModel_ClosingRequest(object sender, DialogEventArgs e)
        {
            // DialogResult is a nullable bool here: true gives OK, while false or null give
            // Cancel.
            ClientHelper.CloseWindow(this, e.DialogResult == true ? DialogResult.OK : DialogResult.Cancel);
        }

        private void DataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                ClientHelper.CloseWindow(this, DialogResult.Cancel);
            }
            else if (e.KeyCode == Keys.Return)
            {
                // After Enter the list is checked again, so the window closes with Cancel if it is
                // now empty.
                SelectQuotesType();

                CloseWhenEmpty();
            }
        }

        private void DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells have RowIndex -1 and no bound item.
            if (e.RowIndex < 0)
            {
                return;
            }

            var quotesType = dataGridView.Rows[e.RowIndex].DataBoundItem as BriviVik.Modules.Model.QuotesType;
            if (quotesType != null)
            {
                // Main-contract rows get a light yellow background, and every other bound row is
                // set back to white.
                e.CellStyle.BackColor = quotesType.Type == BriviVik.Modules.Model.EQuotesType.MainContract
                    ? Color.LightGoldenrodYellow
                    : Color.White;
            }
        }

        private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            SelectQuotesType();
        }

        /// <summary>
        /// Attaching a handler, even an empty one, stops the grid from showing its default error
        /// dialog.
        /// </summary>
        private void DataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
    }
}
