namespace ZenleTec.Modules.Trade.Views
{
    partial class FmAlgorithmTradeCenter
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("所有账户");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("所有商品");
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelAccountSelect = new System.Windows.Forms.Label();
            this.treeViewExAccount = new LanroVik.TreeViewEx();
            this.labelGoodsSelect = new System.Windows.Forms.Label();
            this.treeViewExGoods = new LanroVik.TreeViewEx();
            this.ucGridDataViewSplited = new LanroVik.ucGridDataView();
            this.ucGridDataViewOriginal = new LanroVik.ucGridDataView();
            this.labelOringinalList = new System.Windows.Forms.Label();
            this.timerRunAlgorithm = new System.Windows.Forms.Timer(this.components);
            this.panelBottom = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.labelAccountSelect, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.treeViewExAccount, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelGoodsSelect, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.treeViewExGoods, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.ucGridDataViewOriginal, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelOringinalList, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 44.44444F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 55.55556F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(800, 450);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelAccountSelect
            // 
            this.labelAccountSelect.AutoSize = true;
            this.labelAccountSelect.Location = new System.Drawing.Point(3, 3);
            this.labelAccountSelect.Margin = new System.Windows.Forms.Padding(3);
            this.labelAccountSelect.Name = "labelAccountSelect";
            this.labelAccountSelect.Size = new System.Drawing.Size(59, 12);
            this.labelAccountSelect.TabIndex = 0;
            this.labelAccountSelect.Text = "账户选择:";
            // 
            // treeViewExAccount
            // 
            this.treeViewExAccount.CheckBoxes = true;
            this.treeViewExAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewExAccount.Location = new System.Drawing.Point(3, 21);
            this.treeViewExAccount.Name = "treeViewExAccount";
            treeNode1.Checked = true;
            treeNode1.Name = "AllAccount";
            treeNode1.Text = "所有账户";
            ((System.Windows.Forms.TreeView)this.treeViewExAccount).Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.treeViewExAccount.Size = new System.Drawing.Size(179, 177);
            this.treeViewExAccount.TabIndex = 1;
            this.treeViewExAccount.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewExAccount_AfterCheck);
            // 
            // labelGoodsSelect
            // 
            this.labelGoodsSelect.AutoSize = true;
            this.labelGoodsSelect.Location = new System.Drawing.Point(3, 204);
            this.labelGoodsSelect.Margin = new System.Windows.Forms.Padding(3);
            this.labelGoodsSelect.Name = "labelGoodsSelect";
            this.labelGoodsSelect.Size = new System.Drawing.Size(59, 12);
            this.labelGoodsSelect.TabIndex = 2;
            this.labelGoodsSelect.Text = "商品选择:";
            // 
            // treeViewExGoods
            // 
            this.treeViewExGoods.CheckBoxes = true;
            this.treeViewExGoods.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewExGoods.Location = new System.Drawing.Point(3, 222);
            this.treeViewExGoods.Name = "treeViewExGoods";
            treeNode2.Checked = true;
            treeNode2.Name = "AllGoods";
            treeNode2.Text = "所有商品";
            ((System.Windows.Forms.TreeView)this.treeViewExGoods).Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode2});
            this.treeViewExGoods.Size = new System.Drawing.Size(179, 225);
            this.treeViewExGoods.TabIndex = 3;
            this.treeViewExGoods.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewExGoods_AfterCheck);
            // 
            // ucGridDataViewOriginal
            // 
            this.ucGridDataViewOriginal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGridDataViewOriginal.Location = new System.Drawing.Point(188, 21);
            this.ucGridDataViewOriginal.Name = "ucGridDataViewOriginal";
            this.tableLayoutPanel1.SetRowSpan(this.ucGridDataViewOriginal, 3);
            this.ucGridDataViewOriginal.Size = new System.Drawing.Size(609, 426);
            this.ucGridDataViewOriginal.TabIndex = 4;
            this.ucGridDataViewOriginal.ColumnCount = 0;
            this.ucGridDataViewOriginal.DataRowCount = 0;
            this.ucGridDataViewOriginal.ReadOnly = true;
            this.ucGridDataViewOriginal.VisibleDataIndex = -1;
            this.ucGridDataViewOriginal.GridLoad += new System.EventHandler<System.EventArgs>(this.ucGridDataViewOriginal_GridLoad);
            // 
            // labelOringinalList
            // 
            this.labelOringinalList.AutoSize = true;
            this.labelOringinalList.Location = new System.Drawing.Point(188, 3);
            this.labelOringinalList.Margin = new System.Windows.Forms.Padding(3);
            this.labelOringinalList.Name = "labelOringinalList";
            this.labelOringinalList.Size = new System.Drawing.Size(59, 12);
            this.labelOringinalList.TabIndex = 6;
            this.labelOringinalList.Text = "母单列表:";
            // 
            // ucGridDataViewSplited
            // 
            this.ucGridDataViewSplited.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGridDataViewSplited.Location = new System.Drawing.Point(0, 0);
            this.ucGridDataViewSplited.Name = "ucGridDataViewSplited";
            this.ucGridDataViewSplited.Size = new System.Drawing.Size(800, 150);
            this.ucGridDataViewSplited.TabIndex = 5;
            this.ucGridDataViewSplited.ColumnCount = 0;
            this.ucGridDataViewSplited.DataRowCount = 0;
            this.ucGridDataViewSplited.ReadOnly = true;
            this.ucGridDataViewSplited.VisibleDataIndex = -1;
            this.ucGridDataViewSplited.GridLoad += new System.EventHandler<System.EventArgs>(this.ucGridDataViewSplited_GridLoad);
            // 
            // timerRunAlgorithm
            // 
            this.timerRunAlgorithm.Interval = 1000;
            this.timerRunAlgorithm.Tick += new System.EventHandler(this.timerRunAlgorithm_Tick);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.ucGridDataViewSplited);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 450);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Padding = new System.Windows.Forms.Padding(3);
            this.panelBottom.Size = new System.Drawing.Size(800, 150);
            this.panelBottom.TabIndex = 1;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 450);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(800, 3);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // FmAlgorithmTradeCenter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FmAlgorithmTradeCenter";
            this.Size = new System.Drawing.Size(800, 600);
            this.Load += new System.EventHandler(this.FmAlgorithmTradeCenter_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelAccountSelect;
        private LanroVik.TreeViewEx treeViewExAccount;
        private System.Windows.Forms.Label labelGoodsSelect;
        private LanroVik.TreeViewEx treeViewExGoods;
        private LanroVik.ucGridDataView ucGridDataViewOriginal;
        private LanroVik.ucGridDataView ucGridDataViewSplited;
        private System.Windows.Forms.Label labelOringinalList;
        private System.Windows.Forms.Timer timerRunAlgorithm;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Splitter splitter1;
    }
}
