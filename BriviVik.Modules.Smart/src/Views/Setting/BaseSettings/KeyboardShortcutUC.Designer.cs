namespace BriviVik.Modules.Smart.Views.Setting.BaseSettings
{
    partial class KeyboardShortcutUC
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgvShortcutDesc = new System.Windows.Forms.DataGridView();
            this.ColKeyBoardName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColKeyBoardKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.panelList = new System.Windows.Forms.Panel();
            this.btnSetShortcutKey = new System.Windows.Forms.Button();
            this.hotKeyControlOpenPage = new HotkeyManagement.Win.HotKeyControl();
            this.cmbOpen = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnResetDefault = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvShortcutDesc)).BeginInit();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.dgvShortcutDesc, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelList, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 15);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(570, 490);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dgvShortcutDesc
            // 
            this.dgvShortcutDesc.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvShortcutDesc.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColKeyBoardName,
            this.ColKeyBoardKey});
            this.dgvShortcutDesc.Location = new System.Drawing.Point(3, 3);
            this.dgvShortcutDesc.Name = "dgvShortcutDesc";
            this.dgvShortcutDesc.ReadOnly = true;
            this.dgvShortcutDesc.RowTemplate.Height = 23;
            this.dgvShortcutDesc.Size = new System.Drawing.Size(564, 170);
            this.dgvShortcutDesc.TabIndex = 0;
            // 
            // ColKeyBoardName
            // 
            this.ColKeyBoardName.DataPropertyName = "ShortcutDescription";
            this.ColKeyBoardName.HeaderText = "应用程序命令";
            this.ColKeyBoardName.Name = "ColKeyBoardName";
            this.ColKeyBoardName.ReadOnly = true;
            this.ColKeyBoardName.Width = 150;
            // 
            // ColKeyBoardKey
            // 
            this.ColKeyBoardKey.DataPropertyName = "ShortcutText";
            this.ColKeyBoardKey.HeaderText = "快捷键";
            this.ColKeyBoardKey.Name = "ColKeyBoardKey";
            this.ColKeyBoardKey.ReadOnly = true;
            this.ColKeyBoardKey.Width = 200;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 458);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(395, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "注:D0...D9表示键盘的0至9键，NumPad0...NumPad9表示数字键盘的0至9键";
            // 
            // panelList
            // 
            this.panelList.AutoScroll = true;
            this.panelList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelList.Controls.Add(this.btnSetShortcutKey);
            this.panelList.Controls.Add(this.hotKeyControlOpenPage);
            this.panelList.Controls.Add(this.cmbOpen);
            this.panelList.Controls.Add(this.label5);
            this.panelList.Controls.Add(this.label4);
            this.panelList.Controls.Add(this.btnResetDefault);
            this.panelList.Controls.Add(this.label3);
            this.panelList.Controls.Add(this.label2);
            this.panelList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelList.Location = new System.Drawing.Point(3, 179);
            this.panelList.Name = "panelList";
            this.panelList.Size = new System.Drawing.Size(564, 276);
            this.panelList.TabIndex = 2;
            // 
            // btnSetShortcutKey
            // 
            this.btnSetShortcutKey.Location = new System.Drawing.Point(374, 28);
            this.btnSetShortcutKey.Name = "btnSetShortcutKey";
            this.btnSetShortcutKey.Size = new System.Drawing.Size(77, 25);
            this.btnSetShortcutKey.TabIndex = 7;
            this.btnSetShortcutKey.Text = "分配";
            this.btnSetShortcutKey.UseVisualStyleBackColor = true;
            // 
            // hotKeyControlOpenPage
            // 
            this.hotKeyControlOpenPage.Location = new System.Drawing.Point(200, 29);
            this.hotKeyControlOpenPage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.hotKeyControlOpenPage.Name = "hotKeyControlOpenPage";
            this.hotKeyControlOpenPage.Size = new System.Drawing.Size(150, 23);
            this.hotKeyControlOpenPage.TabIndex = 6;
            this.hotKeyControlOpenPage.ToolTip = "在此按快捷键";
            // 
            // cmbOpen
            // 
            this.cmbOpen.DisplayMember = "ModuleTitle";
            this.cmbOpen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOpen.FormattingEnabled = true;
            this.cmbOpen.Location = new System.Drawing.Point(75, 29);
            this.cmbOpen.Name = "cmbOpen";
            this.cmbOpen.Size = new System.Drawing.Size(100, 20);
            this.cmbOpen.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 33);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 4;
            this.label5.Text = "打开工作区";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.label4.Location = new System.Drawing.Point(0, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(530, 1);
            this.label4.TabIndex = 3;
            // 
            // btnResetDefault
            // 
            this.btnResetDefault.Location = new System.Drawing.Point(375, 1);
            this.btnResetDefault.Name = "btnResetDefault";
            this.btnResetDefault.Size = new System.Drawing.Size(80, 23);
            this.btnResetDefault.TabIndex = 2;
            this.btnResetDefault.Text = "恢复默认(&L)";
            this.btnResetDefault.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(200, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "快捷键";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "应用程序命令";
            // 
            // KeyboardShortcutUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "KeyboardShortcutUC";
            this.Size = new System.Drawing.Size(600, 520);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvShortcutDesc)).EndInit();
            this.panelList.ResumeLayout(false);
            this.panelList.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridView dgvShortcutDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColKeyBoardName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColKeyBoardKey;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnResetDefault;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbOpen;
        private System.Windows.Forms.Button btnSetShortcutKey;
        private HotkeyManagement.Win.HotKeyControl hotKeyControlOpenPage;
    }
}
