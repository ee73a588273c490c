namespace BriviVik.Modules.Smart.Views.Setting.PermissionSettings
{
    partial class PermissionSettingsUC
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

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnChangedPer = new System.Windows.Forms.Button();
            this.btnAccont = new System.Windows.Forms.Button();
            this.btnAccState = new System.Windows.Forms.Button();
            this.btnBoolPay = new System.Windows.Forms.Button();
            this.cobTradeAccList = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.dgAccontView = new System.Windows.Forms.DataGridView();
            this.UserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BrokeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Code = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PayType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgAccontTrader = new System.Windows.Forms.DataGridView();
            this.ColTypeDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColCalcModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColExpireTimeDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColRemainderDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColValid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColExpired = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dgSoftServe = new System.Windows.Forms.DataGridView();
            this.TypeDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CalcModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ExpireTimeDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RemainderDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Valid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MarketValue = new System.Windows.Forms.DataGridViewButtonColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAccontView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgAccontTrader)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSoftServe)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgAccontView, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dgAccontTrader, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.dgSoftServe, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 5);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 17);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(571, 590);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnChangedPer);
            this.panel1.Controls.Add(this.btnAccont);
            this.panel1.Controls.Add(this.btnAccState);
            this.panel1.Controls.Add(this.btnBoolPay);
            this.panel1.Controls.Add(this.cobTradeAccList);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(571, 30);
            this.panel1.TabIndex = 0;
            // 
            // btnChangedPer
            // 
            this.btnChangedPer.Location = new System.Drawing.Point(478, 1);
            this.btnChangedPer.Name = "btnChangedPer";
            this.btnChangedPer.Size = new System.Drawing.Size(90, 25);
            this.btnChangedPer.TabIndex = 5;
            this.btnChangedPer.Text = "更新账户权限";
            this.btnChangedPer.UseVisualStyleBackColor = true;
            // 
            // btnAccont
            // 
            this.btnAccont.Location = new System.Drawing.Point(380, 1);
            this.btnAccont.Name = "btnAccont";
            this.btnAccont.Size = new System.Drawing.Size(90, 25);
            this.btnAccont.TabIndex = 4;
            this.btnAccont.Text = "查询交易账号";
            this.btnAccont.UseVisualStyleBackColor = true;
            // 
            // btnAccState
            // 
            this.btnAccState.Location = new System.Drawing.Point(282, 1);
            this.btnAccState.Name = "btnAccState";
            this.btnAccState.Size = new System.Drawing.Size(90, 25);
            this.btnAccState.TabIndex = 3;
            this.btnAccState.Text = "查询用户状态";
            this.btnAccState.UseVisualStyleBackColor = true;
            // 
            // btnBoolPay
            // 
            this.btnBoolPay.Location = new System.Drawing.Point(184, 1);
            this.btnBoolPay.Name = "btnBoolPay";
            this.btnBoolPay.Size = new System.Drawing.Size(90, 25);
            this.btnBoolPay.TabIndex = 2;
            this.btnBoolPay.Text = "查询TB点明细";
            this.btnBoolPay.UseVisualStyleBackColor = true;
            // 
            // cobTradeAccList
            // 
            this.cobTradeAccList.DisplayMember = "Code";
            this.cobTradeAccList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobTradeAccList.FormattingEnabled = true;
            this.cobTradeAccList.Location = new System.Drawing.Point(44, 3);
            this.cobTradeAccList.Name = "cobTradeAccList";
            this.cobTradeAccList.Size = new System.Drawing.Size(125, 20);
            this.cobTradeAccList.TabIndex = 1;
            this.cobTradeAccList.ValueMember = "Index";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "账户:";
            // 
            // dgAccontView
            // 
            this.dgAccontView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgAccontView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UserName,
            this.BrokeID,
            this.Code,
            this.PayType});
            this.dgAccontView.Location = new System.Drawing.Point(3, 53);
            this.dgAccontView.Name = "dgAccontView";
            this.dgAccontView.ReadOnly = true;
            this.dgAccontView.RowTemplate.Height = 23;
            this.dgAccontView.Size = new System.Drawing.Size(565, 50);
            this.dgAccontView.TabIndex = 1;
            // 
            // UserName
            // 
            this.UserName.DataPropertyName = "UserName";
            this.UserName.HeaderText = "登录软件用户";
            this.UserName.Name = "UserName";
            this.UserName.ReadOnly = true;
            this.UserName.Width = 142;
            // 
            // BrokeID
            // 
            this.BrokeID.DataPropertyName = "BrokeIDName";
            this.BrokeID.HeaderText = "经纪商";
            this.BrokeID.Name = "BrokeID";
            this.BrokeID.ReadOnly = true;
            this.BrokeID.Width = 160;
            // 
            // Code
            // 
            this.Code.DataPropertyName = "Code";
            this.Code.HeaderText = "交易账户";
            this.Code.Name = "Code";
            this.Code.ReadOnly = true;
            this.Code.Width = 160;
            // 
            // PayType
            // 
            this.PayType.DataPropertyName = "PayType";
            this.PayType.HeaderText = "账户类型";
            this.PayType.Name = "PayType";
            this.PayType.ReadOnly = true;
            // 
            // dgAccontTrader
            // 
            this.dgAccontTrader.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgAccontTrader.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColTypeDesc,
            this.ColCalcModel,
            this.ColExpireTimeDesc,
            this.ColRemainderDay,
            this.ColValid,
            this.ColValue,
            this.ColDescription,
            this.ColExpired});
            this.dgAccontTrader.Location = new System.Drawing.Point(3, 129);
            this.dgAccontTrader.Name = "dgAccontTrader";
            this.dgAccontTrader.ReadOnly = true;
            this.dgAccontTrader.RowTemplate.Height = 23;
            this.dgAccontTrader.Size = new System.Drawing.Size(565, 210);
            this.dgAccontTrader.TabIndex = 2;
            // 
            // ColTypeDesc
            // 
            this.ColTypeDesc.DataPropertyName = "TypeDesc";
            this.ColTypeDesc.HeaderText = "权限名称";
            this.ColTypeDesc.Name = "ColTypeDesc";
            this.ColTypeDesc.ReadOnly = true;
            // 
            // ColCalcModel
            // 
            this.ColCalcModel.DataPropertyName = "CalcModel";
            this.ColCalcModel.HeaderText = "收费";
            this.ColCalcModel.Name = "ColCalcModel";
            this.ColCalcModel.ReadOnly = true;
            this.ColCalcModel.Width = 40;
            // 
            // ColExpireTimeDesc
            // 
            this.ColExpireTimeDesc.DataPropertyName = "ExpireTimeDesc";
            this.ColExpireTimeDesc.HeaderText = "到期日期";
            this.ColExpireTimeDesc.Name = "ColExpireTimeDesc";
            this.ColExpireTimeDesc.ReadOnly = true;
            this.ColExpireTimeDesc.Width = 80;
            // 
            // ColRemainderDay
            // 
            this.ColRemainderDay.DataPropertyName = "RemainderDay";
            this.ColRemainderDay.HeaderText = "剩余天数 ";
            this.ColRemainderDay.Name = "ColRemainderDay";
            this.ColRemainderDay.ReadOnly = true;
            this.ColRemainderDay.Width = 60;
            // 
            // ColValid
            // 
            this.ColValid.DataPropertyName = "Valid";
            this.ColValid.HeaderText = "有效性";
            this.ColValid.Name = "ColValid";
            this.ColValid.ReadOnly = true;
            this.ColValid.Width = 50;
            // 
            // ColValue
            // 
            this.ColValue.DataPropertyName = "Value";
            this.ColValue.HeaderText = "数值";
            this.ColValue.Name = "ColValue";
            this.ColValue.ReadOnly = true;
            this.ColValue.Width = 50;
            // 
            // ColDescription
            // 
            this.ColDescription.DataPropertyName = "Description";
            this.ColDescription.HeaderText = "权限描述";
            this.ColDescription.Name = "ColDescription";
            this.ColDescription.ReadOnly = true;
            this.ColDescription.Width = 80;
            // 
            // ColExpired
            // 
            this.ColExpired.HeaderText = "操作";
            this.ColExpired.Name = "ColExpired";
            this.ColExpired.ReadOnly = true;
            this.ColExpired.Text = "续费";
            this.ColExpired.UseColumnTextForButtonValue = true;
            this.ColExpired.Width = 80;
            // 
            // dgSoftServe
            // 
            this.dgSoftServe.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSoftServe.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TypeDesc,
            this.CalcModel,
            this.ExpireTimeDesc,
            this.RemainderDay,
            this.Valid,
            this.Value,
            this.Description,
            this.MarketValue});
            this.dgSoftServe.Location = new System.Drawing.Point(3, 365);
            this.dgSoftServe.Name = "dgSoftServe";
            this.dgSoftServe.ReadOnly = true;
            this.dgSoftServe.RowTemplate.Height = 23;
            this.dgSoftServe.Size = new System.Drawing.Size(565, 210);
            this.dgSoftServe.TabIndex = 3;
            // 
            // TypeDesc
            // 
            this.TypeDesc.DataPropertyName = "TypeDesc";
            this.TypeDesc.HeaderText = "权限名称";
            this.TypeDesc.Name = "TypeDesc";
            this.TypeDesc.ReadOnly = true;
            // 
            // CalcModel
            // 
            this.CalcModel.DataPropertyName = "CalcModel";
            this.CalcModel.HeaderText = "收费";
            this.CalcModel.Name = "CalcModel";
            this.CalcModel.ReadOnly = true;
            this.CalcModel.Width = 40;
            // 
            // ExpireTimeDesc
            // 
            this.ExpireTimeDesc.DataPropertyName = "ExpireTimeDesc";
            this.ExpireTimeDesc.HeaderText = "到期日期";
            this.ExpireTimeDesc.Name = "ExpireTimeDesc";
            this.ExpireTimeDesc.ReadOnly = true;
            this.ExpireTimeDesc.Width = 80;
            // 
            // RemainderDay
            // 
            this.RemainderDay.DataPropertyName = "RemainderDay";
            this.RemainderDay.HeaderText = "剩余天数";
            this.RemainderDay.Name = "RemainderDay";
            this.RemainderDay.ReadOnly = true;
            this.RemainderDay.Width = 60;
            // 
            // Valid
            // 
            this.Valid.DataPropertyName = "Valid";
            this.Valid.HeaderText = "有效性";
            this.Valid.Name = "Valid";
            this.Valid.ReadOnly = true;
            this.Valid.Width = 50;
            // 
            // Value
            // 
            this.Value.DataPropertyName = "Value";
            this.Value.HeaderText = "数值";
            this.Value.Name = "Value";
            this.Value.ReadOnly = true;
            this.Value.Width = 50;
            // 
            // Description
            // 
            this.Description.DataPropertyName = "Description";
            this.Description.HeaderText = "权限描述";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.Width = 80;
            // 
            // MarketValue
            // 
            this.MarketValue.DataPropertyName = "MarketValue";
            this.MarketValue.HeaderText = "操作";
            this.MarketValue.Name = "MarketValue";
            this.MarketValue.ReadOnly = true;
            this.MarketValue.Text = "续费";
            this.MarketValue.UseColumnTextForButtonValue = true;
            this.MarketValue.Width = 80;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 36);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "账户总览";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 112);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "交易账号服务";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 345);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(565, 14);
            this.panel2.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(90, 0);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(353, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "注：如果是多点登录模式，软件权限只有基础权限";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "软件账号服务";
            // 
            // PermissionSettingsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PermissionSettingsUC";
            this.Size = new System.Drawing.Size(600, 520);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgAccontView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgAccontTrader)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgSoftServe)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dgAccontView;
        private System.Windows.Forms.DataGridView dgAccontTrader;
        private System.Windows.Forms.DataGridView dgSoftServe;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cobTradeAccList;
        private System.Windows.Forms.Button btnChangedPer;
        private System.Windows.Forms.Button btnAccont;
        private System.Windows.Forms.Button btnAccState;
        private System.Windows.Forms.Button btnBoolPay;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserName;
        private System.Windows.Forms.DataGridViewTextBoxColumn BrokeID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Code;
        private System.Windows.Forms.DataGridViewTextBoxColumn PayType;
        private System.Windows.Forms.DataGridViewTextBoxColumn TypeDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn CalcModel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ExpireTimeDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn RemainderDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn Valid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Value;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.DataGridViewButtonColumn MarketValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColTypeDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColCalcModel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColExpireTimeDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColRemainderDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColValid;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDescription;
        private System.Windows.Forms.DataGridViewButtonColumn ColExpired;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
    }
}
