using BriviVik.Modules.Common.Forms;

namespace BriviVik.Modules.TradeUnit.Views.TacticRunItems
{
    partial class TacticOrderTradeUC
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.gridAccount = new DevExpress.XtraGrid.GridControl();
            this.viewAccount = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colAccountSelected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riceAccountSelect = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colAccount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabOrderTrade = new System.Windows.Forms.TabPage();
            this.tabCodeType = new System.Windows.Forms.TabPage();
            this.tabAccount = new System.Windows.Forms.TabPage();
            this.tabTacticMonitor = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceAccountSelect)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gridAccount, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tabControl1, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(669, 313);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // gridAccount
            // 
            this.gridAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridAccount.Location = new System.Drawing.Point(3, 3);
            this.gridAccount.MainView = this.viewAccount;
            this.gridAccount.Name = "gridAccount";
            this.gridAccount.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riceAccountSelect});
            this.gridAccount.Size = new System.Drawing.Size(194, 307);
            this.gridAccount.TabIndex = 0;
            this.gridAccount.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewAccount});
            // 
            // viewAccount
            // 
            this.viewAccount.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colAccountSelected,
            this.colAccount});
            this.viewAccount.GridControl = this.gridAccount;
            this.viewAccount.Name = "viewAccount";
            this.viewAccount.OptionsCustomization.AllowGroup = false;
            this.viewAccount.OptionsView.ShowGroupPanel = false;
            // 
            // colAccountSelected
            // 
            this.colAccountSelected.Caption = " ";
            this.colAccountSelected.ColumnEdit = this.riceAccountSelect;
            this.colAccountSelected.FieldName = "IsSelected";
            this.colAccountSelected.Name = "colAccountSelected";
            this.colAccountSelected.OptionsColumn.AllowMove = false;
            this.colAccountSelected.OptionsColumn.AllowSize = false;
            this.colAccountSelected.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colAccountSelected.OptionsColumn.FixedWidth = true;
            this.colAccountSelected.OptionsFilter.AllowFilter = false;
            this.colAccountSelected.Visible = true;
            this.colAccountSelected.VisibleIndex = 0;
            this.colAccountSelected.Width = 28;
            // 
            // riceAccountSelect
            // 
            this.riceAccountSelect.AutoHeight = false;
            this.riceAccountSelect.Name = "riceAccountSelect";
            // 
            // colAccount
            // 
            this.colAccount.AppearanceCell.Options.UseTextOptions = true;
            this.colAccount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAccount.AppearanceHeader.Options.UseTextOptions = true;
            this.colAccount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colAccount.Caption = "账户ID";
            this.colAccount.FieldName = "Caption";
            this.colAccount.Name = "colAccount";
            this.colAccount.OptionsColumn.AllowEdit = false;
            this.colAccount.OptionsColumn.ReadOnly = true;
            this.colAccount.OptionsFilter.AllowFilter = false;
            this.colAccount.Visible = true;
            this.colAccount.VisibleIndex = 1;
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.tabAccount);
            this.tabControl1.Controls.Add(this.tabCodeType);
            this.tabControl1.Controls.Add(this.tabOrderTrade);
            this.tabControl1.Controls.Add(this.tabTacticMonitor);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(200, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(6, 3);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(469, 313);
            this.tabControl1.TabIndex = 1;
            // 
            // tabOrderTrade
            // 
            this.tabOrderTrade.Location = new System.Drawing.Point(4, 4);
            this.tabOrderTrade.Name = "tabOrderTrade";
            this.tabOrderTrade.Padding = new System.Windows.Forms.Padding(3);
            this.tabOrderTrade.Size = new System.Drawing.Size(461, 287);
            this.tabOrderTrade.TabIndex = 0;
            this.tabOrderTrade.Text = "委托成交";
            this.tabOrderTrade.UseVisualStyleBackColor = true;
            // 
            // tabCodeType
            // 
            this.tabCodeType.Location = new System.Drawing.Point(4, 4);
            this.tabCodeType.Name = "tabCodeType";
            this.tabCodeType.Padding = new System.Windows.Forms.Padding(3);
            this.tabCodeType.Size = new System.Drawing.Size(461, 287);
            this.tabCodeType.TabIndex = 1;
            this.tabCodeType.Text = "分类持仓";
            this.tabCodeType.UseVisualStyleBackColor = true;
            // 
            // tabAccount
            // 
            this.tabAccount.Location = new System.Drawing.Point(4, 4);
            this.tabAccount.Name = "tabAccount";
            this.tabAccount.Size = new System.Drawing.Size(461, 287);
            this.tabAccount.TabIndex = 2;
            this.tabAccount.Text = "资金账户";
            this.tabAccount.UseVisualStyleBackColor = true;
            // 
            // tabTacticMonitor
            // 
            this.tabTacticMonitor.Location = new System.Drawing.Point(4, 4);
            this.tabTacticMonitor.Name = "tabTacticMonitor";
            this.tabTacticMonitor.Size = new System.Drawing.Size(461, 287);
            this.tabTacticMonitor.TabIndex = 3;
            this.tabTacticMonitor.Text = "策略监控";
            this.tabTacticMonitor.UseVisualStyleBackColor = true;
            // 
            // TacticOrderTradeUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TacticOrderTradeUC";
            this.Size = new System.Drawing.Size(669, 313);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridAccount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAccount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceAccountSelect)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl gridAccount;
        private DevExpress.XtraGrid.Views.Grid.GridView viewAccount;
        private DevExpress.XtraGrid.Columns.GridColumn colAccountSelected;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riceAccountSelect;
        private DevExpress.XtraGrid.Columns.GridColumn colAccount;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabOrderTrade;
        private System.Windows.Forms.TabPage tabCodeType;
        private System.Windows.Forms.TabPage tabAccount;
        private System.Windows.Forms.TabPage tabTacticMonitor;
    }
}
