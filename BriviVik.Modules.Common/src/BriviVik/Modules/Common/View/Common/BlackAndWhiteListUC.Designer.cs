namespace BriviVik.Modules.Common.View.Common
{
    partial class BlackAndWhiteListUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.colTradeId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDirection = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEvent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colWhite = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.grpDirection = new System.Windows.Forms.GroupBox();
            this.clbDirection = new System.Windows.Forms.CheckedListBox();
            this.grpEvent = new System.Windows.Forms.GroupBox();
            this.clbEvent = new System.Windows.Forms.CheckedListBox();
            this.grpWhite = new System.Windows.Forms.GroupBox();
            this.lbWhite = new System.Windows.Forms.ListBox();
            this.panelWhite = new System.Windows.Forms.Panel();
            this.txtWhite = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.grpDirection.SuspendLayout();
            this.grpEvent.SuspendLayout();
            this.grpWhite.SuspendLayout();
            this.panelWhite.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AutoGenerateColumns = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTradeId,
            this.colDirection,
            this.colEvent,
            this.colWhite,
            this.colSource});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.Size = new System.Drawing.Size(800, 160);
            this.dataGridView.TabIndex = 0;
            // 
            // colTradeId
            // 
            this.colTradeId.DataPropertyName = "TradeId";
            this.colTradeId.HeaderText = "交易账号";
            this.colTradeId.Name = "colTradeId";
            this.colTradeId.Width = 100;
            // 
            // colDirection
            // 
            this.colDirection.DataPropertyName = "BlackDirecionDisplay";
            this.colDirection.HeaderText = "禁止方向";
            this.colDirection.Name = "colDirection";
            this.colDirection.Width = 180;
            // 
            // colEvent
            // 
            this.colEvent.DataPropertyName = "BlackEventDisplay";
            this.colEvent.HeaderText = "禁止来源";
            this.colEvent.Name = "colEvent";
            this.colEvent.Width = 200;
            // 
            // colWhite
            // 
            this.colWhite.DataPropertyName = "WhiteNameDisplay";
            this.colWhite.HeaderText = "白名单";
            this.colWhite.Name = "colWhite";
            this.colWhite.Width = 180;
            // 
            // colSource
            // 
            this.colSource.DataPropertyName = "ForbidSource";
            this.colSource.HeaderText = "设置来源";
            this.colSource.Name = "colSource";
            this.colSource.Width = 90;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tableLayoutPanel1.Controls.Add(this.grpDirection, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.grpEvent, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.grpWhite, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 160);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(800, 305);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // grpDirection
            // 
            this.grpDirection.Controls.Add(this.clbDirection);
            this.grpDirection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpDirection.Name = "grpDirection";
            this.grpDirection.TabIndex = 0;
            this.grpDirection.TabStop = false;
            this.grpDirection.Text = "禁止方向";
            // 
            // clbDirection
            // 
            this.clbDirection.CheckOnClick = true;
            this.clbDirection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbDirection.IntegralHeight = false;
            this.clbDirection.Name = "clbDirection";
            this.clbDirection.TabIndex = 0;
            // 
            // grpEvent
            // 
            this.grpEvent.Controls.Add(this.clbEvent);
            this.grpEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpEvent.Name = "grpEvent";
            this.grpEvent.TabIndex = 1;
            this.grpEvent.TabStop = false;
            this.grpEvent.Text = "禁止来源";
            // 
            // clbEvent
            // 
            this.clbEvent.CheckOnClick = true;
            this.clbEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbEvent.IntegralHeight = false;
            this.clbEvent.Name = "clbEvent";
            this.clbEvent.TabIndex = 0;
            // 
            // grpWhite
            // 
            this.grpWhite.Controls.Add(this.lbWhite);
            this.grpWhite.Controls.Add(this.panelWhite);
            this.grpWhite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpWhite.Name = "grpWhite";
            this.grpWhite.TabIndex = 2;
            this.grpWhite.TabStop = false;
            this.grpWhite.Text = "白名单(合约)";
            // 
            // lbWhite
            // 
            this.lbWhite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbWhite.IntegralHeight = false;
            this.lbWhite.Name = "lbWhite";
            this.lbWhite.TabIndex = 0;
            // 
            // panelWhite
            // 
            this.panelWhite.Controls.Add(this.txtWhite);
            this.panelWhite.Controls.Add(this.btnAdd);
            this.panelWhite.Controls.Add(this.btnRemove);
            this.panelWhite.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelWhite.Name = "panelWhite";
            this.panelWhite.Size = new System.Drawing.Size(270, 30);
            this.panelWhite.TabIndex = 1;
            // 
            // txtWhite
            // 
            this.txtWhite.Location = new System.Drawing.Point(3, 4);
            this.txtWhite.Name = "txtWhite";
            this.txtWhite.Size = new System.Drawing.Size(110, 21);
            this.txtWhite.TabIndex = 0;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(118, 2);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(65, 25);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(188, 2);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(65, 25);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "删除";
            this.btnRemove.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 465);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 35);
            this.panel1.TabIndex = 2;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(610, 5);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(77, 25);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(693, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(77, 25);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "关闭(&C)";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // BlackAndWhiteListUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panel1);
            this.Name = "BlackAndWhiteListUC";
            this.Size = new System.Drawing.Size(800, 500);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.grpDirection.ResumeLayout(false);
            this.grpEvent.ResumeLayout(false);
            this.grpWhite.ResumeLayout(false);
            this.panelWhite.ResumeLayout(false);
            this.panelWhite.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTradeId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDirection;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEvent;
        private System.Windows.Forms.DataGridViewTextBoxColumn colWhite;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSource;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox grpDirection;
        private System.Windows.Forms.CheckedListBox clbDirection;
        private System.Windows.Forms.GroupBox grpEvent;
        private System.Windows.Forms.CheckedListBox clbEvent;
        private System.Windows.Forms.GroupBox grpWhite;
        private System.Windows.Forms.ListBox lbWhite;
        private System.Windows.Forms.Panel panelWhite;
        private System.Windows.Forms.TextBox txtWhite;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
    }
}
