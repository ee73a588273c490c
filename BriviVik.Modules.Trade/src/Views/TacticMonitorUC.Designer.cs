namespace ZenleTec.Modules.Trade.Views
{
    partial class TacticMonitorUC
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelBar = new System.Windows.Forms.FlowLayoutPanel();
            this.btQuery = new System.Windows.Forms.Button();
            this.btTradingDayOption = new System.Windows.Forms.Button();
            this.lbStatus = new System.Windows.Forms.Label();
            this.tableLevels = new System.Windows.Forms.TableLayoutPanel();
            this.gbGroup = new System.Windows.Forms.GroupBox();
            this.gbCategory = new System.Windows.Forms.GroupBox();
            this.gbGoods = new System.Windows.Forms.GroupBox();
            this.gbAccount = new System.Windows.Forms.GroupBox();
            this.menuRow = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miOnlyCheckOne = new System.Windows.Forms.ToolStripMenuItem();
            this.panelBar.SuspendLayout();
            this.tableLevels.SuspendLayout();
            this.menuRow.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBar
            // 
            this.panelBar.Controls.Add(this.btQuery);
            this.panelBar.Controls.Add(this.btTradingDayOption);
            this.panelBar.Controls.Add(this.lbStatus);
            this.panelBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelBar.Name = "panelBar";
            this.panelBar.Size = new System.Drawing.Size(900, 32);
            // 
            // btQuery
            // 
            this.btQuery.AutoSize = true;
            this.btQuery.Name = "btQuery";
            this.btQuery.Text = "查询";
            // 
            // btTradingDayOption
            // 
            this.btTradingDayOption.AutoSize = true;
            this.btTradingDayOption.Name = "btTradingDayOption";
            this.btTradingDayOption.Text = "交易日统计条件";
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Margin = new System.Windows.Forms.Padding(12, 9, 3, 0);
            this.lbStatus.Name = "lbStatus";
            // 
            // tableLevels
            // 
            this.tableLevels.ColumnCount = 2;
            this.tableLevels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLevels.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLevels.Controls.Add(this.gbGroup, 0, 0);
            this.tableLevels.Controls.Add(this.gbCategory, 1, 0);
            this.tableLevels.Controls.Add(this.gbGoods, 0, 1);
            this.tableLevels.Controls.Add(this.gbAccount, 0, 2);
            this.tableLevels.SetColumnSpan(this.gbGoods, 2);
            this.tableLevels.SetColumnSpan(this.gbAccount, 2);
            this.tableLevels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLevels.Name = "tableLevels";
            this.tableLevels.RowCount = 3;
            this.tableLevels.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.tableLevels.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLevels.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33F));
            // 
            // gbGroup
            // 
            this.gbGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbGroup.Name = "gbGroup";
            this.gbGroup.Text = "分组";
            // 
            // gbCategory
            // 
            this.gbCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbCategory.Name = "gbCategory";
            this.gbCategory.Text = "分类";
            // 
            // gbGoods
            // 
            this.gbGoods.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbGoods.Name = "gbGoods";
            this.gbGoods.Text = "品种";
            // 
            // gbAccount
            // 
            this.gbAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbAccount.Name = "gbAccount";
            this.gbAccount.Text = "账户";
            // 
            // menuRow
            // 
            this.menuRow.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miOnlyCheckOne });
            this.menuRow.Name = "menuRow";
            // 
            // miOnlyCheckOne
            // 
            this.miOnlyCheckOne.Name = "miOnlyCheckOne";
            this.miOnlyCheckOne.Text = "只选此项";
            // 
            // TacticMonitorUC
            // 
            this.Controls.Add(this.tableLevels);
            this.Controls.Add(this.panelBar);
            this.Name = "TacticMonitorUC";
            this.Size = new System.Drawing.Size(900, 600);
            this.panelBar.ResumeLayout(false);
            this.panelBar.PerformLayout();
            this.tableLevels.ResumeLayout(false);
            this.menuRow.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel panelBar;
        private System.Windows.Forms.Button btQuery;
        private System.Windows.Forms.Button btTradingDayOption;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.TableLayoutPanel tableLevels;
        private System.Windows.Forms.GroupBox gbGroup;
        private System.Windows.Forms.GroupBox gbCategory;
        private System.Windows.Forms.GroupBox gbGoods;
        private System.Windows.Forms.GroupBox gbAccount;
        private System.Windows.Forms.ContextMenuStrip menuRow;
        private System.Windows.Forms.ToolStripMenuItem miOnlyCheckOne;
    }
}
