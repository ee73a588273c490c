/*
 * Builds a sector-calculation editor with three parts: a grid of merge blocks, a script editor for
 * the expression that combines them, and buttons that run commands on a view model. The view model
 * is created with this control as its view. The constructor builds the designer controls,
 * subscribes grid and button events, and creates the view model. OnLoad then creates the editor
 * and binds the target title, the move-button states, the expression and the block list. User
 * actions reach the view model only as command calls. SelectMergeBlock, SetMergeExpression and
 * Close let code that holds the view move the selection, refresh the editor text or end the host
 * dialog.
 */
using DevExpress.XtraEditors;
using ScintillaNET;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Model;
using CyvaNix;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// 板块计算
    /// </summary>
    public class QuotesBlocksMerge : BaseUserControl, ViewModel.Common.IQuotesBlocksMerge
    {
        /// <summary>
        /// Created on first SetBinding and reused if it already exists. Cleanup disposes it and
        /// sets it to null.
        /// </summary>
        private System.Windows.Forms.BindingSource bs;
        /// <summary>
        /// Backing field for ViewModel. Assign it only through the property so base.ViewModel stays
        /// in step.
        /// </summary>
        private ViewModel.Common.QuotesBlocksMergeViewModel viewModel;
        /// <summary>
        /// 公式输入框
        /// </summary>
        private Scintilla sciScript;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;
        private Button btnAllBlocks;
        private Button btnCustomBlocks;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxTargetQuotesType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.DataGridView dgvMergeItems;
        private System.Windows.Forms.RadioButton radioBtnAppend;
        private System.Windows.Forms.RadioButton radioBtnReplace;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Panel plEdit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelDesc;
        /// <summary>
        /// Image column filled with the delete icon in Init. A click anywhere in its cells runs
        /// DelMergeItemCmd for that row.
        /// </summary>
        private DataGridViewImageColumn colBtnDel;
        private DataGridViewTextBoxColumn colSeq;
        private DataGridViewTextBoxColumn colBlock;

        /// <summary>
        /// The setter is private and is called only from the constructor, so the view model stays
        /// the same for the life of the control.
        /// </summary>
        public QuotesBlocksMergeViewModel ViewModel
        {
            get { return viewModel; }
            private set
            {
                viewModel = value;
                //重新绑定viewmodel时需要更新base.ViewModel
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// Both quote types go straight to the view model, and the control keeps neither of them.
        /// </summary>
        public QuotesBlocksMerge(QuotesType initQuotesType, QuotesType targetQuotesType):base()
        {
            InitializeComponent();

            // Grows the control by however much the grid's width differs from its designed 300 px.
            // A 360 px grid turns the 640 px control into 700 px, and a 300 px grid leaves it
            // unchanged.
            this.Size = new System.Drawing.Size(
                this.Width + dgvMergeItems.Width - 300,
                this.Height);
            // Needs the controls and columns that InitializeComponent has just created.
            Init();

            // The view model receives this control as its view, which is how it reaches the public
            // view methods below.
            ViewModel = new ViewModel.Common.QuotesBlocksMergeViewModel(this,
                initQuotesType, targetQuotesType);

            ControlAppearance.ControlAutoSize(this, true, false, true, false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // LoadEdit must run before SetBinding, because SetBinding writes sciScript.Text and
            // sciScript stays null until LoadEdit creates it.
            LoadEdit();
            SetBinding();
        }

        /// <summary>
        /// The base cleanup runs first. Nulling the fields lets LoadEdit and SetBinding create
        /// fresh objects if the control loads again.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            if (sciScript != null)
            {
                sciScript.Dispose();
                sciScript = null;
            }
            if (bs != null)
            {
                bs.Dispose();
                bs = null;
            }
        }

        /// <summary>
        /// Called once from the constructor. A second call would subscribe every handler again, and
        /// each click would then run its command twice.
        /// </summary>
        private void Init()
        {
            Text = "板块计算";
            dgvMergeItems.InitGridView(false, false);
            colBtnDel.Image = BriviVik.Common.Resources.OptimizeReport_Delete;

            dgvMergeItems.DataError += DgvMergeItems_DataError;
            dgvMergeItems.CellClick += DgvMergeItems_CellClick;
            dgvMergeItems.CellContentDoubleClick += DgvMergeItems_CellDoubleClick;
            dgvMergeItems.SelectionChanged += DgvMergeItems_SelectionChanged;

            btnAllBlocks.Click += btnAllBlocks_Click;
            btnCustomBlocks.Click += btnCustomBlocks_Click;
            btnUp.Click += btnUp_Click;
            btnDown.Click += btnDown_Click;
            btnOk.Click += BtnOk_Click;
  
        }

        /// <summary>
        /// Run this only once per control. A second call would add another Text or Enabled binding
        /// to the same controls, and WinForms rejects that.
        /// </summary>
        private void SetBinding()
        {
            if (bs == null)
            {
                bs = new System.Windows.Forms.BindingSource();
            }

            // Points the binding source at the current view model, so each binding added below
            // resolves its property paths against it.
            this.bs.DataSource = this.ViewModel;

            // The path reaches into a nested property. The text box is read-only in the designer,
            // so in practice values only flow from the view model to the box.
            textBoxTargetQuotesType.DataBindings.Add("Text", this.bs, "TargetQuotesType.Title", false, DataSourceUpdateMode.OnPropertyChanged);
            // The view model is the only source of these Enabled states; the buttons never write
            // back.
            btnUp.DataBindings.Add("Enabled", this.bs, "IsCanMoveUp", false, DataSourceUpdateMode.Never);
            btnDown.DataBindings.Add("Enabled", this.bs, "IsCanMoveDown", false, DataSourceUpdateMode.Never);

            // The editor gets a one-time copy. Later changes arrive through SetMergeExpression,
            // and edits go back to the view model only in BtnOk_Click.
            sciScript.Text = ViewModel?.Expression;
            // ViewModel is never null here because the constructor assigns it before the control
            // can load.
            dgvMergeItems.DataSource = ViewModel.MergeBlocks;
        }

        /// <summary>
        /// This does nothing unless the control is hosted in a form.
        /// </summary>
        public void Close()
        {
            // Sets the host's dialog result to OK, so the caller can tell the merge was confirmed.
            if (Form != null)
            {
                this.Form.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// An empty handler keeps DataGridView from showing its default error dialog for binding
        /// errors.
        /// </summary>
        private void DgvMergeItems_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Keeps ViewModel.SelectedMergeBlock in step with the grid selection, including clicks,
        /// keyboard moves and SelectMergeBlock.
        /// </summary>
        private void DgvMergeItems_SelectionChanged(object sender, EventArgs e)
        {
            if (ViewModel == null) return;
            // An empty selection, for example after the last row is deleted, clears the selected
            // block.
            if (dgvMergeItems.SelectedRows.Count > 0)
            {
                // If several rows are selected, the last one enumerated in SelectedRows becomes
                // the selected block.
                foreach (var item in dgvMergeItems.SelectedRows)
                {
                    if (item is DataGridViewRow dgvRow)
                    {
                        // This is null when the row is not bound to a MergeBlock.
                        ViewModel.SelectedMergeBlock = dgvRow.DataBoundItem as ViewModel.Common.MergeBlock;
                    }
                }
            }
            else
            {
                ViewModel.SelectedMergeBlock = null;
            }
        }

        /// <summary>
        /// Subscribed to CellContentDoubleClick, so it runs only when the double-click lands on a
        /// cell's content.
        /// </summary>
        private void DgvMergeItems_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a double-click on a column header, which has no block.
            if (e.RowIndex < 0) return;
            // Only a double-click on the sector column reopens sector selection, as that column's
            // tooltip says.
            if (e.ColumnIndex == colBlock.Index)
            {
                var dgvRow = dgvMergeItems.Rows[e.RowIndex];
                if (dgvRow.DataBoundItem is ViewModel.Common.MergeBlock item)
                {
                    ViewModel?.ModifyMergeItemCmd.Execute(item);
                }
            }
        }

        /// <summary>
        /// Subscribed to CellClick rather than CellContentClick, so a click anywhere in the delete
        /// cell counts, not only on the icon.
        /// </summary>
        private void DgvMergeItems_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            // Only the delete column acts. Clicks on the other columns just change the selection.
            if (e.ColumnIndex == colBtnDel.Index)
            {
                var dgvRow = dgvMergeItems.Rows[e.RowIndex];
                if (dgvRow != null)
                {
                    // A row not bound to a MergeBlock passes null to the command.
                    ViewModel?.DelMergeItemCmd.Execute(dgvRow.DataBoundItem as ViewModel.Common.MergeBlock);
                }
            }
        }

        /// <summary>
        /// The flag passed to SelectQuotesTypeCmd is the only difference between the two selection
        /// buttons. This one, placed under the grid, passes false.
        /// </summary>
        private void btnAllBlocks_Click(object sender, EventArgs e)
        {
            ViewModel?.SelectQuotesTypeCmd.Execute(false);
        }

        /// <summary>
        /// This button sits beside the target text box and passes true.
        /// </summary>
        private void btnCustomBlocks_Click(object sender, EventArgs e)
        {
            ViewModel?.SelectQuotesTypeCmd.Execute(true);
        }

        /// <summary>
        /// The command gets no argument. The button's Enabled binding to IsCanMoveUp greys it out
        /// whenever the view model reports that no move up is possible.
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            ViewModel?.MoveUpCmd.Execute(null);
        }

        /// <summary>
        /// Mirrors btnUp_Click, with Enabled bound to IsCanMoveDown.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            ViewModel?.MoveDownCmd.Execute(null);
        }

        #region ViewInterface
        /// <summary>
        /// Indexes outside the grid are ignored. Moving CurrentCell changes the selection, so
        /// SelectionChanged updates SelectedMergeBlock.
        /// </summary>
        public void SelectMergeBlock(int index)
        {
            // With RowCount 3, index 2 selects the third row, while index 3 or -1 changes nothing.
            if (index >= 0 && index < dgvMergeItems.RowCount)
            {
                // Cells[0] is the delete column. Any cell of the row would select it equally well.
                dgvMergeItems.CurrentCell = dgvMergeItems.Rows[index].Cells[0];
            }
        }
        #endregion //ViewInterface

        /// <summary>
        /// Runs the merge with the editor's current text and the chosen mode.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            // The editor is not data-bound, so its text has to be copied into the view model
            // before the command runs.
            this.ViewModel.Expression = sciScript.Text;
            // true appends to the target sector and false overwrites it. Append is checked by
            // default.
            this.ViewModel?.MergeBlocksCmd.Execute(radioBtnAppend.Checked);
        }

        /// <summary>
        /// Builds the script editor in code and docks it to fill plEdit. It is called from OnLoad
        /// before SetBinding.
        /// </summary>
        private void LoadEdit()
        {
            // Keeps a repeated OnLoad from adding a second editor. Cleanup nulls the field, so a
            // later load builds a new one.
            if (sciScript != null) return;
            sciScript = new Scintilla();
            // Layout is suspended so docking is applied once, after the editor is added.
            plEdit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(sciScript)).BeginInit();

            this.SuspendLayout();

            //
            // sciScript
            //
            this.sciScript.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sciScript.LineWrapping.VisualFlags = ScintillaNET.LineWrappingVisualFlags.End;
            this.sciScript.Margins.Margin1.AutoToggleMarkerNumber = 0;
            this.sciScript.Margins.Margin1.IsClickable = true;
            // Gives the third editor margin a fixed 16 px width. Margin1 is set to be clickable.
            this.sciScript.Margins.Margin2.Width = 16;
            this.sciScript.Name = "sciScript";

            this.plEdit.Controls.Add(this.sciScript);

            this.plEdit.ResumeLayout(false);
            this.plEdit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sciScript)).EndInit();
            this.ResumeLayout(false);

            // The characters passed are the operators listed in labelDesc, plus parentheses.
            ScintillaExtensions.InitSimpleEditor(sciScript, "( ) + - * / \\ &");
        }

        /// <summary>
        /// Replaces the editor text with the view model's current Expression, which discards any
        /// edits not yet confirmed with OK.
        /// </summary>
        public void SetMergeExpression(string expr)
        {
            // Before the handle exists or the editor is created this does nothing; SetBinding
            // loads the expression when the control loads.
            if (IsHandleCreated && sciScript != null)
            {
                sciScript.Text = this.ViewModel?.Expression;
            }
        }

        #region Dispose and InitializeComponent
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds imageList1, the only component created with it. Child controls are
            // disposed by the base class through Controls, and the editor is disposed in Cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuotesBlocksMerge));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnAllBlocks = new System.Windows.Forms.Button();
            this.btnCustomBlocks = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxTargetQuotesType = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgvMergeItems = new System.Windows.Forms.DataGridView();
            this.colBtnDel = new System.Windows.Forms.DataGridViewImageColumn();
            this.colSeq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBlock = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.radioBtnAppend = new System.Windows.Forms.RadioButton();
            this.radioBtnReplace = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.plEdit = new System.Windows.Forms.Panel();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDesc = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMergeItems)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "KeyBoard.png");
            this.imageList1.Images.SetKeyName(1, "ShowInvokeInfo.png");
            this.imageList1.Images.SetKeyName(2, "txtAdd.png");
            this.imageList1.Images.SetKeyName(3, "nav_icon_custom_quotes_16.png");
            // 
            // btnAllBlocks
            // 
            this.btnAllBlocks.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAllBlocks.ImageKey = "nav_icon_custom_quotes_16.png";
            this.btnAllBlocks.ImageList = this.imageList1;
            this.btnAllBlocks.Location = new System.Drawing.Point(235, 272);
            this.btnAllBlocks.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.btnAllBlocks.Name = "btnAllBlocks";
            this.btnAllBlocks.Size = new System.Drawing.Size(77, 25);
            this.btnAllBlocks.TabIndex = 5;
            this.btnAllBlocks.Text = "添加";
            this.btnAllBlocks.UseVisualStyleBackColor = true;
            // 
            // btnCustomBlocks
            // 
            this.btnCustomBlocks.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCustomBlocks.ImageKey = "nav_icon_custom_quotes_16.png";
            this.btnCustomBlocks.ImageList = this.imageList1;
            this.btnCustomBlocks.Location = new System.Drawing.Point(543, 3);
            this.btnCustomBlocks.Name = "btnCustomBlocks";
            this.btnCustomBlocks.Size = new System.Drawing.Size(77, 25);
            this.btnCustomBlocks.TabIndex = 8;
            this.btnCustomBlocks.Text = "选择";
            this.btnCustomBlocks.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(325, 8);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "目标板块:";
            // 
            // textBoxTargetQuotesType
            // 
            this.textBoxTargetQuotesType.Location = new System.Drawing.Point(390, 4);
            this.textBoxTargetQuotesType.Margin = new System.Windows.Forms.Padding(3, 4, 0, 3);
            this.textBoxTargetQuotesType.Name = "textBoxTargetQuotesType";
            this.textBoxTargetQuotesType.ReadOnly = true;
            this.textBoxTargetQuotesType.Size = new System.Drawing.Size(150, 21);
            this.textBoxTargetQuotesType.TabIndex = 7;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 8;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.dgvMergeItems, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label3, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxTargetQuotesType, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnCustomBlocks, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this.radioBtnAppend, 5, 2);
            this.tableLayoutPanel1.Controls.Add(this.radioBtnReplace, 6, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnOk, 7, 2);
            this.tableLayoutPanel1.Controls.Add(this.plEdit, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnUp, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnDown, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnAllBlocks, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelDesc, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(640, 300);
            this.tableLayoutPanel1.TabIndex = 20;
            // 
            // dgvMergeItems
            // 
            this.dgvMergeItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvMergeItems.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colBtnDel,
            this.colSeq,
            this.colBlock});
            this.tableLayoutPanel1.SetColumnSpan(this.dgvMergeItems, 4);
            this.dgvMergeItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvMergeItems.Location = new System.Drawing.Point(5, 34);
            this.dgvMergeItems.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.dgvMergeItems.Name = "dgvMergeItems";
            this.dgvMergeItems.Size = new System.Drawing.Size(300, 207);
            this.dgvMergeItems.TabIndex = 2;
            // 
            // colBtnDel
            // 
            this.colBtnDel.HeaderText = "删除";
            this.colBtnDel.Name = "colBtnDel";
            this.colBtnDel.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colBtnDel.ToolTipText = "删除";
            this.colBtnDel.Width = 40;
            // 
            // colSeq
            // 
            this.colSeq.DataPropertyName = "Seq";
            this.colSeq.HeaderText = "序号";
            this.colSeq.Name = "colSeq";
            this.colSeq.ReadOnly = true;
            this.colSeq.Width = 40;
            // 
            // colBlock
            // 
            this.colBlock.DataPropertyName = "BlockName";
            this.colBlock.HeaderText = "板块";
            this.colBlock.Name = "colBlock";
            this.colBlock.ReadOnly = true;
            this.colBlock.ToolTipText = "双击板块名可重新选取板块";
            this.colBlock.Width = 190;
            // 
            // radioBtnAppend
            // 
            this.radioBtnAppend.AutoSize = true;
            this.radioBtnAppend.Checked = true;
            this.radioBtnAppend.Location = new System.Drawing.Point(325, 276);
            this.radioBtnAppend.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.radioBtnAppend.Name = "radioBtnAppend";
            this.radioBtnAppend.Size = new System.Drawing.Size(47, 16);
            this.radioBtnAppend.TabIndex = 11;
            this.radioBtnAppend.TabStop = true;
            this.radioBtnAppend.Text = "追加";
            this.radioBtnAppend.UseVisualStyleBackColor = true;
            // 
            // radioBtnReplace
            // 
            this.radioBtnReplace.AutoSize = true;
            this.radioBtnReplace.Location = new System.Drawing.Point(390, 276);
            this.radioBtnReplace.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.radioBtnReplace.Name = "radioBtnReplace";
            this.radioBtnReplace.Size = new System.Drawing.Size(47, 16);
            this.radioBtnReplace.TabIndex = 12;
            this.radioBtnReplace.TabStop = true;
            this.radioBtnReplace.Text = "覆盖";
            this.radioBtnReplace.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(543, 272);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(77, 25);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "确定(&O)";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // plEdit
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.plEdit, 3);
            this.plEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plEdit.Location = new System.Drawing.Point(325, 34);
            this.plEdit.Name = "plEdit";
            this.plEdit.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.plEdit.Size = new System.Drawing.Size(304, 207);
            this.plEdit.TabIndex = 9;
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(3, 272);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(40, 25);
            this.btnUp.TabIndex = 3;
            this.btnUp.Text = "上移";
            this.btnUp.UseVisualStyleBackColor = true;
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(49, 272);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(40, 25);
            this.btnDown.TabIndex = 4;
            this.btnDown.Text = "下移";
            this.btnDown.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
            this.label1.Location = new System.Drawing.Point(5, 8);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 8, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "可选板块:";
            // 
            // labelDesc
            // 
            this.labelDesc.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.labelDesc, 3);
            this.labelDesc.Location = new System.Drawing.Point(92, 8);
            this.labelDesc.Margin = new System.Windows.Forms.Padding(0, 8, 3, 3);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(227, 12);
            this.labelDesc.TabIndex = 14;
            this.labelDesc.Text = "[并集&& 交集* 和集+ 差集- 补集/ 逆集\\]";
            // 
            // QuotesBlocksMerge
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "QuotesBlocksMerge";
            this.Size = new System.Drawing.Size(640, 300);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMergeItems)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion //Dispose and InitializeComponent
    }
}
