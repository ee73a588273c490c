namespace BriviVik.Modules.Common.View.Common
{
    partial class QuotesBlocksUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.btnAddNew = new System.Windows.Forms.Button();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.gbRight = new System.Windows.Forms.GroupBox();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgvQuoteBlockL2 = new System.Windows.Forms.DataGridView();
            this.colBlockL2Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dgvQuoteBlockL1 = new System.Windows.Forms.DataGridView();
            this.colBlockL1Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dgvQuoteBlockL3 = new System.Windows.Forms.DataGridView();
            this.colBlockL3Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txt_Search = new System.Windows.Forms.TextBox();
            this.panelBottom.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.gbRight.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteBlockL2)).BeginInit();
            this.panelLeft.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteBlockL1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteBlockL3)).BeginInit();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOK);
            this.panelBottom.Controls.Add(this.btnAddNew);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 360);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(640, 40);
            this.panelBottom.TabIndex = 2;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(553, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(77, 25);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "取消(&C)";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(470, 6);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(77, 25);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "确定(&O)";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // btnAddNew
            // 
            this.btnAddNew.Location = new System.Drawing.Point(105, 6);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(77, 25);
            this.btnAddNew.TabIndex = 3;
            this.btnAddNew.Text = "自定义板块";
            this.btnAddNew.UseVisualStyleBackColor = true;
            this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.panelMiddle);
            this.panelMain.Controls.Add(this.panelLeft);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(640, 360);
            this.panelMain.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.gbRight);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(370, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Padding = new System.Windows.Forms.Padding(5);
            this.panelRight.Size = new System.Drawing.Size(270, 360);
            this.panelRight.TabIndex = 1;
            // 
            // gbRight
            // 
            this.gbRight.Controls.Add(this.panel2);
            this.gbRight.Controls.Add(this.panel1);
            this.gbRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbRight.Location = new System.Drawing.Point(5, 5);
            this.gbRight.Name = "gbRight";
            this.gbRight.Padding = new System.Windows.Forms.Padding(5);
            this.gbRight.Size = new System.Drawing.Size(260, 350);
            this.gbRight.TabIndex = 2;
            this.gbRight.TabStop = false;
            this.gbRight.Text = "二级板块";
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.groupBox2);
            this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMiddle.Location = new System.Drawing.Point(100, 0);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Padding = new System.Windows.Forms.Padding(5);
            this.panelMiddle.Size = new System.Drawing.Size(270, 360);
            this.panelMiddle.TabIndex = 2;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dgvQuoteBlockL2);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(5, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(5);
            this.groupBox2.Size = new System.Drawing.Size(260, 350);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "一级板块";
            // 
            // dgvQuoteBlockL2
            // 
            this.dgvQuoteBlockL2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvQuoteBlockL2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQuoteBlockL2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colBlockL2Name});
            this.dgvQuoteBlockL2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvQuoteBlockL2.Location = new System.Drawing.Point(5, 19);
            this.dgvQuoteBlockL2.Name = "dgvQuoteBlockL2";
            this.dgvQuoteBlockL2.RowTemplate.Height = 23;
            this.dgvQuoteBlockL2.Size = new System.Drawing.Size(250, 326);
            this.dgvQuoteBlockL2.TabIndex = 0;
            this.dgvQuoteBlockL2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvQuoteBlockL2_KeyDown);
            // 
            // colBlockL2Name
            // 
            this.colBlockL2Name.DataPropertyName = "Title";
            this.colBlockL2Name.HeaderText = "板块";
            this.colBlockL2Name.Name = "colBlockL2Name";
            this.colBlockL2Name.ReadOnly = true;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.groupBox1);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Padding = new System.Windows.Forms.Padding(5);
            this.panelLeft.Size = new System.Drawing.Size(100, 360);
            this.panelLeft.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgvQuoteBlockL1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(5);
            this.groupBox1.Size = new System.Drawing.Size(90, 350);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "板块分类";
            // 
            // dgvQuoteBlockL1
            // 
            this.dgvQuoteBlockL1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvQuoteBlockL1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQuoteBlockL1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colBlockL1Name});
            this.dgvQuoteBlockL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvQuoteBlockL1.Location = new System.Drawing.Point(5, 19);
            this.dgvQuoteBlockL1.Name = "dgvQuoteBlockL1";
            this.dgvQuoteBlockL1.RowHeadersVisible = false;
            this.dgvQuoteBlockL1.RowTemplate.Height = 23;
            this.dgvQuoteBlockL1.Size = new System.Drawing.Size(80, 326);
            this.dgvQuoteBlockL1.TabIndex = 0;
            this.dgvQuoteBlockL1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvQuoteBlockL1_KeyDown);
            // 
            // colBlockL1Name
            // 
            this.colBlockL1Name.DataPropertyName = "Title";
            this.colBlockL1Name.HeaderText = "板块";
            this.colBlockL1Name.Name = "colBlockL1Name";
            this.colBlockL1Name.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txt_Search);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(5, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(250, 23);
            this.panel1.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dgvQuoteBlockL3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(5, 42);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(250, 303);
            this.panel2.TabIndex = 7;
            // 
            // dgvQuoteBlockL3
            // 
            this.dgvQuoteBlockL3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvQuoteBlockL3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvQuoteBlockL3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colBlockL3Name});
            this.dgvQuoteBlockL3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvQuoteBlockL3.Location = new System.Drawing.Point(0, 0);
            this.dgvQuoteBlockL3.Name = "dgvQuoteBlockL3";
            this.dgvQuoteBlockL3.Size = new System.Drawing.Size(250, 303);
            this.dgvQuoteBlockL3.TabIndex = 6;
            this.dgvQuoteBlockL3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvQuoteBlockL3_KeyDown);
            // 
            // colBlockL3Name
            // 
            this.colBlockL3Name.DataPropertyName = "Title";
            this.colBlockL3Name.HeaderText = "板块";
            this.colBlockL3Name.Name = "colBlockL3Name";
            this.colBlockL3Name.ReadOnly = true;
            // 
            // txt_Search
            // 
            this.txt_Search.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_Search.Location = new System.Drawing.Point(0, 0);
            this.txt_Search.Name = "txt_Search";
            this.txt_Search.Size = new System.Drawing.Size(250, 21);
            this.txt_Search.TabIndex = 0;
            this.txt_Search.TextChanged += new System.EventHandler(this.txt_Search_TextChanged);
            this.txt_Search.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_Search_KeyDown);
            // 
            // QuotesBlocksUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBottom);
            this.MinimumSize = new System.Drawing.Size(580, 200);
            this.Name = "QuotesBlocksUC";
            this.Size = new System.Drawing.Size(640, 400);
            this.panelBottom.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.gbRight.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteBlockL2)).EndInit();
            this.panelLeft.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteBlockL1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvQuoteBlockL3)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button btnAddNew;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.GroupBox gbRight;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dgvQuoteBlockL2;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dgvQuoteBlockL1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBlockL2Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBlockL1Name;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView dgvQuoteBlockL3;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBlockL3Name;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txt_Search;
    }
}
