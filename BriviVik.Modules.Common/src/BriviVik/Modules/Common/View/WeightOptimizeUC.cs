/*
 * Lets a user edit weight-optimization settings held in a WeightOptimizeViewModel: a mode radio
 * pair, width, depth, decimal places, an optimization target, and a per-unit range shown in a
 * read-only grid. The constructor builds the controls and a default view model. The first OnLoad
 * binds the controls to that view model and wires the buttons. Double-clicking a row, or using the
 * batch-change menu item on selected rows, opens a modal range dialog and copies its result into
 * the bound records. OK closes the hosting form only when some unit has its range enabled.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Common;
using BriviVik.Common.Interface;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Common.View.Common;

#endregion

#pragma warning disable 0649

namespace BriviVik.Modules.Common.View
{
    public class WeightOptimizeUC : UserControl
    {
        private bool m_loaded;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private DataGridView dgvControl;
        private Panel panel1;
        private Button btnCancel;
        private Button btnOK;
        private Button btnExport;
        private Button btnImport;
        private Panel panel2;
        private RadioButton rbeStaticWeigh;
        private RadioButton rbeDynamicWeigh;
        private Panel panel3;
        private Label label1;
        private RadioButton rbDengBi;
        private RadioButton rbDengCha;
        private NumericUpDown nudOptimizeHeight;
        private Label label3;
        private NumericUpDown nudOptimizeWidth;
        private Label label2;
        private NumericUpDown nudPrecision;
        private Label label5;
        private Label label4;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem tsmiBatchChange;
        private Panel panel4;
        private ComboBox cmbTargets;
        private Label label7;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;

        public WeightOptimizeViewModel ViewModel { set; get; }

        /// <summary>
        /// Simple-property bindings go through this source, which wraps the whole view model; the
        /// grid and the combo list take view-model lists directly instead.
        /// </summary>
        private BindingSource bs = new BindingSource();

        public WeightOptimizeUC()
        {
            InitializeComponent();

            btnImport.Enabled = btnExport.Enabled = btnImport.Visible = btnExport.Visible = false;
            // A default view model lets OnLoad bind even when the host never assigns one.
            ViewModel = new WeightOptimizeViewModel();
            this.ControlAutoSize(false, false, true, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The guard keeps bindings and handlers from being added twice. A second binding on
            // the same control property throws ArgumentException.
            if (m_loaded)
                return;

            m_loaded = true;
            ClientHelper.InitGridView(dgvControl, false, false);
            // Binding happens here rather than in the constructor, so a ViewModel assigned after
            // construction is the one bound. Replacing it after the first load does not rebind.
            BindingData();
            AddEvents();
        }

        private void AddEvents()
        {
            btnImport.Click += this.BtnImport_Click;
            btnExport.Click += this.BtnExport_Click;
            btnOK.Click += this.BtnOK_Click;
            btnCancel.Click += this.BtnCancel_Click;
        }

        private void BindingData()
        {
            // This must be set before DataSource, so only the designer columns show, filled
            // through DataPropertyName "Name" and "RangeDesc".
            dgvControl.AutoGenerateColumns = false;
            // All bindings here use OnPropertyChanged, so the view model sees each change as it is
            // made, not on focus loss. Only one radio of each pair is bound, and radio grouping
            // unchecks it when its partner is picked, which writes false back: choosing rbDengCha
            // sets IsDengBi to false.
            bs.DataSource = ViewModel;           
            dgvControl.DataSource = ViewModel.WeightInfo;
            dgvControl.CellMouseDoubleClick += DgvControl_CellMouseDoubleClick;

            //单元加权方式
            rbDengBi.DataBindings.Add("Checked", bs, "IsDengBi", false, DataSourceUpdateMode.OnPropertyChanged);
            // Width and depth keep NumericUpDown's default range of 0 to 100 with no decimals; the
            // designer limits precision to 0 through 6.
            nudOptimizeWidth.DataBindings.Add("Value", bs, "OptWidth", false, DataSourceUpdateMode.OnPropertyChanged);
            nudOptimizeHeight.DataBindings.Add("Value", bs, "OptDepth", false, DataSourceUpdateMode.OnPropertyChanged);
            //静态动态加权暂时不开通（默认动态加权）
            nudPrecision.DataBindings.Add("Value", bs, "Precision", false, DataSourceUpdateMode.OnPropertyChanged);
            panel2.Visible = false;
            // The panel is hidden, but IsStaticWeight stays bound, so with dynamic checked by
            // default it reads false.
            rbeStaticWeigh.DataBindings.Add("Checked", bs, "IsStaticWeight", false, DataSourceUpdateMode.OnPropertyChanged);
            //优化目标
            cmbTargets.DataSource = ViewModel.OptimizeFlags;
            // The list is set before SelectedValue is bound so the bound OptFlag can be matched to
            // an item. With ValueMember "Key" and DisplayMember "Value" from the designer, each
            // item shows its Value while OptFlag receives its Key.
            cmbTargets.DataBindings.Add("SelectedValue", bs, "OptFlag", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void DgvControl_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A header double-click has RowIndex -1.
            if (e.Button != MouseButtons.Left || e.RowIndex < 0)
                return;

            // DataBoundItem is the WeightInfo element itself, so the copy below changes the view
            // model's list in place.
            var record = dgvControl.Rows[e.RowIndex].DataBoundItem as WeightOptimizeInfo;
            if (record == null)
                return;

            WeightOptimizeInfo newInfo = ShowRangeSetting(record);
            if (newInfo != null)
            {
                // The dialog returns a separate object, and CopyRangeData moves its range data
                // onto the bound record.
                record.CopyRangeData(newInfo);
            }
        }                

        private void tsmiBatchChange_Click(object sender, EventArgs e)
        {
            // Without full-row selection SelectedRows can be empty, and then nothing happens.
            if (dgvControl.SelectedRows == null || dgvControl.SelectedRows.Count == 0)
                return;
            List<WeightOptimizeInfo> recordList = new List<WeightOptimizeInfo>();
            WeightOptimizeInfo newInfo = null;
            foreach (DataGridViewRow item in dgvControl.SelectedRows)
            {
                recordList.Add(item.DataBoundItem as WeightOptimizeInfo);
            }
            // The dialog is seeded from the first entry in SelectedRows, which need not be the top
            // row. Its result is then copied to every selected row.
            newInfo = ShowRangeSetting(recordList[0]);
            // Null means the dialog was not confirmed, so no selected row changes.
            if (newInfo != null)
            {
                foreach (WeightOptimizeInfo record in recordList)
                {
                    record.CopyRangeData(newInfo);
                }
            }
        }

        /// <summary>
        /// Builds a fresh range control on each call, seeds its view model from info, and shows it
        /// as a fixed-size modal dialog sized to that control. It returns GetResult's object on OK,
        /// so callers must copy the result onto their own records.
        /// </summary>
        private WeightOptimizeInfo ShowRangeSetting(WeightOptimizeInfo info)
        {
            WeightOptimizeRangeUC uc = new WeightOptimizeRangeUC();
            WeightOptimizeRangeViewModel viewModel = uc.ViewModel;
            viewModel.Init(info);
            
            var option = new FormOptions("优化范围设置")
            {
                Owner = null,
                FormSize = uc.Size,
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                PressEscKeyToClose = true
            };

            var service = ServiceLocator.Current.GetInstance<IModuleService>();
            // Any result other than OK, including Esc, yields null.
            if (service.DialogUserControl(uc, option) == DialogResult.OK)
            {
                return viewModel.GetResult();
            }

            return null;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // This closes a modally shown host form with Cancel and performs no validation.
            this.FindForm().DialogResult = DialogResult.Cancel;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // The form stays open until at least one unit has EnableRange set.
            var index = ViewModel.WeightInfo.FindIndex(c => c.EnableRange);
            // FindIndex gives -1 when no unit matches, and also when WeightInfo is empty. For
            // example, three units that all have EnableRange false keep the form open.
            if (index < 0)
            {
                MessageBox.Show("请至少启用一个单元的头寸比例优化！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Setting DialogResult on the hosting modal form closes it.
            this.FindForm().DialogResult = DialogResult.OK;
        }

        private void BtnExport_Click(object sender, EventArgs e)
        {
        }

        private void BtnImport_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base class dispose
        /// the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a one-column table of five rows: mode, width and depth at 32 px; the hidden
        /// weighting panel at auto height; target and decimal places at 32 px; the grid, which
        /// fills the rest; and the buttons at 32 px. Only the batch-change menu click is wired
        /// here, while the button clicks are wired later in AddEvents.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rangeStyle = new DataGridViewCellStyle();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel4 = new Panel();
            this.cmbTargets = new ComboBox();
            this.label7 = new Label();
            this.panel3 = new Panel();
            this.nudOptimizeHeight = new NumericUpDown();
            this.label3 = new Label();
            this.nudOptimizeWidth = new NumericUpDown();
            this.label2 = new Label();
            this.label1 = new Label();
            this.rbDengBi = new RadioButton();
            this.rbDengCha = new RadioButton();
            this.panel2 = new Panel();
            this.nudPrecision = new NumericUpDown();
            this.label5 = new Label();
            this.label4 = new Label();
            this.rbeStaticWeigh = new RadioButton();
            this.rbeDynamicWeigh = new RadioButton();
            this.dgvControl = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new ContextMenuStrip();
            this.tsmiBatchChange = new ToolStripMenuItem();
            this.panel1 = new Panel();
            this.btnImport = new Button();
            this.btnExport = new Button();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            ((ISupportInitialize)(this.nudOptimizeHeight)).BeginInit();
            ((ISupportInitialize)(this.nudOptimizeWidth)).BeginInit();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)(this.nudPrecision)).BeginInit();
            ((ISupportInitialize)(this.dgvControl)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dgvControl, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 4);
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayoutPanel1.Size = new Size(377, 402);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.nudPrecision);
            this.panel4.Controls.Add(this.cmbTargets);
            this.panel4.Controls.Add(this.label5);
            this.panel4.Controls.Add(this.label7);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(3, 65);
            this.panel4.Margin = new Padding(3, 1, 3, 1);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(371, 30);
            this.panel4.TabIndex = 5;
            // 
            // cmbTargets
            // 
            this.cmbTargets.DisplayMember = "Value";
            this.cmbTargets.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbTargets.FormattingEnabled = true;
            this.cmbTargets.Location = new Point(64, 3);
            this.cmbTargets.Margin = new Padding(3, 1, 3, 1);
            this.cmbTargets.Name = "cmbTargets";
            this.cmbTargets.Size = new Size(175, 20);
            this.cmbTargets.TabIndex = 4;
            this.cmbTargets.ValueMember = "Key";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(0, 6);
            this.label7.Margin = new Padding(0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(65, 12);
            this.label7.TabIndex = 3;
            this.label7.Text = "优化目标：";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.nudOptimizeHeight);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.nudOptimizeWidth);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.rbDengBi);
            this.panel3.Controls.Add(this.rbDengCha);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(371, 26);
            this.panel3.TabIndex = 4;
            // 
            // nudOptimizeHeight
            // 
            this.nudOptimizeHeight.Location = new Point(310, 3);
            this.nudOptimizeHeight.Name = "nudOptimizeHeight";
            this.nudOptimizeHeight.Size = new Size(59, 21);
            this.nudOptimizeHeight.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(265, 7);
            this.label3.Name = "label3";
            this.label3.Size = new Size(41, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "深度：";
            // 
            // nudOptimizeWidth
            // 
            this.nudOptimizeWidth.Location = new Point(196, 3);
            this.nudOptimizeWidth.Name = "nudOptimizeWidth";
            this.nudOptimizeWidth.Size = new Size(59, 21);
            this.nudOptimizeWidth.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(151, 7);
            this.label2.Name = "label2";
            this.label2.Size = new Size(41, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "宽度：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0, 6);
            this.label1.Margin = new Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(41, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "方式：";
            // 
            // rbDengBi
            // 
            this.rbDengBi.AutoSize = true;
            this.rbDengBi.Location = new Point(98, 5);
            this.rbDengBi.Margin = new Padding(0);
            this.rbDengBi.Name = "rbDengBi";
            this.rbDengBi.Size = new Size(47, 16);
            this.rbDengBi.TabIndex = 1;
            this.rbDengBi.Text = "等比";
            this.rbDengBi.UseVisualStyleBackColor = true;
            // 
            // rbDengCha
            // 
            this.rbDengCha.AutoSize = true;
            this.rbDengCha.Checked = true;
            this.rbDengCha.Location = new Point(46, 5);
            this.rbDengCha.Margin = new Padding(0);
            this.rbDengCha.Name = "rbDengCha";
            this.rbDengCha.Size = new Size(47, 16);
            this.rbDengCha.TabIndex = 0;
            this.rbDengCha.TabStop = true;
            this.rbDengCha.Text = "等差";
            this.rbDengCha.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.rbeStaticWeigh);
            this.panel2.Controls.Add(this.rbeDynamicWeigh);
            this.panel2.Location = new Point(3, 35);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(371, 26);
            this.panel2.TabIndex = 3;
            // 
            // nudPrecision
            // 
            this.nudPrecision.Location = new Point(310, 2);
            this.nudPrecision.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.nudPrecision.Name = "nudPrecision";
            this.nudPrecision.Size = new Size(59, 21);
            this.nudPrecision.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(241, 6);
            this.label5.Name = "label5";
            this.label5.Size = new Size(65, 12);
            this.label5.TabIndex = 7;
            this.label5.Text = "小数位数：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(0, 6);
            this.label4.Margin = new Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(41, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "加权：";
            // 
            // rbeStaticWeigh
            // 
            this.rbeStaticWeigh.AutoSize = true;
            this.rbeStaticWeigh.Location = new Point(123, 5);
            this.rbeStaticWeigh.Name = "rbeStaticWeigh";
            this.rbeStaticWeigh.Size = new Size(71, 16);
            this.rbeStaticWeigh.TabIndex = 1;
            this.rbeStaticWeigh.Text = "静态加权";
            this.rbeStaticWeigh.UseVisualStyleBackColor = true;
            // 
            // rbeDynamicWeigh
            // 
            this.rbeDynamicWeigh.AutoSize = true;
            this.rbeDynamicWeigh.Checked = true;
            this.rbeDynamicWeigh.Location = new Point(46, 5);
            this.rbeDynamicWeigh.Name = "rbeDynamicWeigh";
            this.rbeDynamicWeigh.Size = new Size(71, 16);
            this.rbeDynamicWeigh.TabIndex = 0;
            this.rbeDynamicWeigh.TabStop = true;
            this.rbeDynamicWeigh.Text = "动态加权";
            this.rbeDynamicWeigh.UseVisualStyleBackColor = true;
            // 
            // dgvControl
            // 
            this.dgvControl.AllowUserToAddRows = false;
            this.dgvControl.AllowUserToDeleteRows = false;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.dgvControl.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dgvControl.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvControl.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dgvControl.ContextMenuStrip = this.contextMenuStrip1;
            this.dgvControl.Dock = DockStyle.Fill;
            this.dgvControl.Location = new Point(3, 99);
            this.dgvControl.Name = "dgvControl";
            this.dgvControl.ReadOnly = true;
            this.dgvControl.RowHeadersWidth = 24;
            this.dgvControl.Size = new Size(371, 268);
            this.dgvControl.TabIndex = 0;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.DataPropertyName = "Name";
            this.Column1.HeaderText = "策略单元";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.DataPropertyName = "RangeDesc";
            rangeStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            rangeStyle.NullValue = null;
            this.Column2.DefaultCellStyle = rangeStyle;
            this.Column2.HeaderText = "比例";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Width = 120;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.tsmiBatchChange});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(125, 26);
            // 
            // tsmiBatchChange
            // 
            this.tsmiBatchChange.Name = "tsmiBatchChange";
            this.tsmiBatchChange.Size = new Size(124, 22);
            this.tsmiBatchChange.Text = "批量修改";
            this.tsmiBatchChange.Click += new EventHandler(this.tsmiBatchChange_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnImport);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 373);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(371, 26);
            this.panel1.TabIndex = 1;
            // 
            // btnImport
            // 
            this.btnImport.Location = new Point(0, 0);
            this.btnImport.Margin = new Padding(3, 0, 3, 0);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(77, 25);
            this.btnImport.TabIndex = 4;
            this.btnImport.Text = "导入(&I)";
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Location = new Point(85, 0);
            this.btnExport.Margin = new Padding(3, 0, 3, 0);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(77, 25);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = "导出(&E)";
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(291, 0);
            this.btnCancel.Margin = new Padding(3, 0, 3, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(77, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(206, 0);
            this.btnOK.Margin = new Padding(3, 0, 3, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(77, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // WeightOptimizeUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "WeightOptimizeUC";
            this.Size = new Size(395, 445);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((ISupportInitialize)(this.nudOptimizeHeight)).EndInit();
            ((ISupportInitialize)(this.nudOptimizeWidth)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((ISupportInitialize)(this.nudPrecision)).EndInit();
            ((ISupportInitialize)(this.dgvControl)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
