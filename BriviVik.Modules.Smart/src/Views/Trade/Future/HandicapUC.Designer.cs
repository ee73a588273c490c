namespace BriviVik.Modules.Smart.Views.Trade.Future
{
    partial class HandicapUC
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dvHandicap = new LanroVik.DataGridViewEx();
            this.RowHeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColBuy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColWBuy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColMiddle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColWSell = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSell = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnCancleBuyOrder = new System.Windows.Forms.Button();
            this.btnCancleAllOrder = new System.Windows.Forms.Button();
            this.btnCancleSellOrder = new System.Windows.Forms.Button();
            this.lbActualTradePrice = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSellOrderNum = new System.Windows.Forms.TextBox();
            this.txtBuyOrderNum = new System.Windows.Forms.TextBox();
            this.panelData = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dvHandicap)).BeginInit();
            this.panelBottom.SuspendLayout();
            this.panelData.SuspendLayout();
            this.SuspendLayout();
            // 
            // dvHandicap
            // 
            this.dvHandicap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dvHandicap.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dvHandicap.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RowHeight,
            this.ColBuy,
            this.ColWBuy,
            this.ColMiddle,
            this.ColWSell,
            this.ColSell});
            this.dvHandicap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dvHandicap.Location = new System.Drawing.Point(0, 0);
            this.dvHandicap.Name = "dvHandicap";
            this.dvHandicap.RowTemplate.Height = 30;
            this.dvHandicap.Size = new System.Drawing.Size(330, 520);
            this.dvHandicap.TabIndex = 144;
            this.dvHandicap.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            // 
            // RowHeight
            // 
            this.RowHeight.DataPropertyName = "TickVol";
            this.RowHeight.HeaderText = "";
            this.RowHeight.Name = "RowHeight";
            this.RowHeight.Width = 55;
            // 
            // ColBuy
            // 
            this.ColBuy.DataPropertyName = "BuyOrderNum";
            this.ColBuy.HeaderText = "买";
            this.ColBuy.Name = "ColBuy";
            this.ColBuy.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColBuy.Width = 35;
            // 
            // ColWBuy
            // 
            this.ColWBuy.DataPropertyName = "BidVolume";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColWBuy.DefaultCellStyle = dataGridViewCellStyle1;
            this.ColWBuy.HeaderText = "委买";
            this.ColWBuy.Name = "ColWBuy";
            this.ColWBuy.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColWBuy.Width = 55;
            // 
            // ColMiddle
            // 
            this.ColMiddle.DataPropertyName = "Price";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColMiddle.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColMiddle.HeaderText = "      居中";
            this.ColMiddle.Name = "ColMiddle";
            this.ColMiddle.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColMiddle.Width = 80;
            // 
            // ColWSell
            // 
            this.ColWSell.DataPropertyName = "AskVolume";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColWSell.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColWSell.HeaderText = "委卖";
            this.ColWSell.Name = "ColWSell";
            this.ColWSell.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColWSell.Width = 55;
            // 
            // ColSell
            // 
            this.ColSell.DataPropertyName = "SellOrderNum";
            this.ColSell.HeaderText = "卖";
            this.ColSell.Name = "ColSell";
            this.ColSell.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColSell.Width = 35;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.btnCancleBuyOrder);
            this.panelBottom.Controls.Add(this.btnCancleAllOrder);
            this.panelBottom.Controls.Add(this.btnCancleSellOrder);
            this.panelBottom.Controls.Add(this.lbActualTradePrice);
            this.panelBottom.Controls.Add(this.label1);
            this.panelBottom.Controls.Add(this.txtSellOrderNum);
            this.panelBottom.Controls.Add(this.txtBuyOrderNum);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 445);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(350, 65);
            this.panelBottom.TabIndex = 145;
            // 
            // btnCancleBuyOrder
            // 
            this.btnCancleBuyOrder.Location = new System.Drawing.Point(89, 35);
            this.btnCancleBuyOrder.Name = "btnCancleBuyOrder";
            this.btnCancleBuyOrder.Size = new System.Drawing.Size(64, 25);
            this.btnCancleBuyOrder.TabIndex = 7;
            this.btnCancleBuyOrder.Text = "撤买单";
            this.btnCancleBuyOrder.UseVisualStyleBackColor = true;
            // 
            // btnCancleAllOrder
            // 
            this.btnCancleAllOrder.Location = new System.Drawing.Point(155, 35);
            this.btnCancleAllOrder.Name = "btnCancleAllOrder";
            this.btnCancleAllOrder.Size = new System.Drawing.Size(64, 25);
            this.btnCancleAllOrder.TabIndex = 8;
            this.btnCancleAllOrder.Text = "全撤";
            this.btnCancleAllOrder.UseVisualStyleBackColor = true;
            // 
            // btnCancleSellOrder
            // 
            this.btnCancleSellOrder.Location = new System.Drawing.Point(221, 35);
            this.btnCancleSellOrder.Name = "btnCancleSellOrder";
            this.btnCancleSellOrder.Size = new System.Drawing.Size(64, 25);
            this.btnCancleSellOrder.TabIndex = 9;
            this.btnCancleSellOrder.Text = "撤卖单";
            this.btnCancleSellOrder.UseVisualStyleBackColor = true;
            // 
            // lbActualTradePrice
            // 
            this.lbActualTradePrice.AutoSize = true;
            this.lbActualTradePrice.Location = new System.Drawing.Point(190, 10);
            this.lbActualTradePrice.Name = "lbActualTradePrice";
            this.lbActualTradePrice.Size = new System.Drawing.Size(11, 12);
            this.lbActualTradePrice.TabIndex = 5;
            this.lbActualTradePrice.Text = "0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(120, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "实际成交价";
            // 
            // txtSellOrderNum
            // 
            this.txtSellOrderNum.Location = new System.Drawing.Point(282, 8);
            this.txtSellOrderNum.Name = "txtSellOrderNum";
            this.txtSellOrderNum.Size = new System.Drawing.Size(35, 21);
            this.txtSellOrderNum.TabIndex = 3;
            // 
            // txtBuyOrderNum
            // 
            this.txtBuyOrderNum.Location = new System.Drawing.Point(56, 8);
            this.txtBuyOrderNum.Name = "txtBuyOrderNum";
            this.txtBuyOrderNum.Size = new System.Drawing.Size(35, 21);
            this.txtBuyOrderNum.TabIndex = 1;
            // 
            // panelData
            // 
            this.panelData.Controls.Add(this.dvHandicap);
            this.panelData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelData.Location = new System.Drawing.Point(0, 0);
            this.panelData.Name = "panelData";
            this.panelData.Size = new System.Drawing.Size(350, 445);
            this.panelData.TabIndex = 0;
            // 
            // HandicapUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelData);
            this.Controls.Add(this.panelBottom);
            this.Name = "HandicapUC";
            this.Size = new System.Drawing.Size(350, 510);
            ((System.ComponentModel.ISupportInitialize)(this.dvHandicap)).EndInit();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelData.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dvHandicap;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelData;
        private System.Windows.Forms.Button btnCancleBuyOrder;
        private System.Windows.Forms.Button btnCancleAllOrder;
        private System.Windows.Forms.Button btnCancleSellOrder;
        private System.Windows.Forms.Label lbActualTradePrice;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSellOrderNum;
        private System.Windows.Forms.TextBox txtBuyOrderNum;
        private System.Windows.Forms.DataGridViewTextBoxColumn RowHeight;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColBuy;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColWBuy;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColMiddle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColWSell;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColSell;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
