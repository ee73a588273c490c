namespace ZenleTec.Modules.Trade.Views
{
    partial class TradeAssistantSubOrderUC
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
            this.ckbEnabledStart = new System.Windows.Forms.CheckBox();
            this.ckbWatchOtherbill = new System.Windows.Forms.CheckBox();
            this.ckbEnableRetryNum = new System.Windows.Forms.CheckBox();
            this.nudRetryNum = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.rbAfterOneSecCancel = new System.Windows.Forms.RadioButton();
            this.rbConditionCancel = new System.Windows.Forms.RadioButton();
            this.tlpConditionCancel = new System.Windows.Forms.TableLayoutPanel();
            this.ckbDelayCancelOrder = new System.Windows.Forms.CheckBox();
            this.nudDelayCancelOrderSec = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudPriceCancelOrderJumpNum = new System.Windows.Forms.NumericUpDown();
            this.ckbPriceCancelOrder = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tlpAfterCancelReOrder = new System.Windows.Forms.TableLayoutPanel();
            this.rbAfterCancelNewPriceOne = new System.Windows.Forms.RadioButton();
            this.rbAfterCancelNewPriceTwo = new System.Windows.Forms.RadioButton();
            this.radioButton7 = new System.Windows.Forms.RadioButton();
            this.nudAfterCancelNewPriceTwoJumpNum = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.tlpAfterCancelNewPriceOne = new System.Windows.Forms.TableLayoutPanel();
            this.ckbAfterCancelNewPriceOneOffset = new System.Windows.Forms.CheckBox();
            this.nudAfterCancelNewPriceOneJumpNum = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.rbAfterCancelDoNothing = new System.Windows.Forms.RadioButton();
            this.rbAfterCancelReOrder = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tlAccounts = new DevExpress.XtraTreeList.TreeList();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.btClearGoods = new System.Windows.Forms.Button();
            this.btDeleteGoods = new System.Windows.Forms.Button();
            this.rbWatchGoodsInclude = new System.Windows.Forms.RadioButton();
            this.radioButton9 = new System.Windows.Forms.RadioButton();
            this.ckbFilterbyGoodsCategory = new System.Windows.Forms.CheckBox();
            this.btAddGoods = new System.Windows.Forms.Button();
            this.gcWatchGoods = new DevExpress.XtraGrid.GridControl();
            this.gvWatchGoods = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.label5 = new System.Windows.Forms.Label();
            this.ckbWatchPatternOrder = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRetryNum)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tlpConditionCancel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayCancelOrderSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriceCancelOrderJumpNum)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tlpAfterCancelReOrder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAfterCancelNewPriceTwoJumpNum)).BeginInit();
            this.tlpAfterCancelNewPriceOne.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAfterCancelNewPriceOneJumpNum)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlAccounts)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcWatchGoods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvWatchGoods)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.ckbEnabledStart, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.ckbWatchOtherbill, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.ckbEnableRetryNum, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.nudRetryNum, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox3, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBox4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label5, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.ckbWatchPatternOrder, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(645, 478);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // ckbEnabledStart
            // 
            this.ckbEnabledStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbEnabledStart.AutoSize = true;
            this.ckbEnabledStart.Location = new System.Drawing.Point(3, 3);
            this.ckbEnabledStart.Margin = new System.Windows.Forms.Padding(3, 3, 2, 3);
            this.ckbEnabledStart.Name = "ckbEnabledStart";
            this.ckbEnabledStart.Size = new System.Drawing.Size(72, 21);
            this.ckbEnabledStart.TabIndex = 0;
            this.ckbEnabledStart.Text = "启用设置";
            this.ckbEnabledStart.UseVisualStyleBackColor = true;
            // 
            // ckbWatchOtherbill
            // 
            this.ckbWatchOtherbill.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbWatchOtherbill.AutoSize = true;
            this.ckbWatchOtherbill.Location = new System.Drawing.Point(79, 3);
            this.ckbWatchOtherbill.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ckbWatchOtherbill.Name = "ckbWatchOtherbill";
            this.ckbWatchOtherbill.Size = new System.Drawing.Size(84, 21);
            this.ckbWatchOtherbill.TabIndex = 1;
            this.ckbWatchOtherbill.Text = "监控非TB单";
            this.ckbWatchOtherbill.UseVisualStyleBackColor = true;
            // 
            // ckbEnableRetryNum
            // 
            this.ckbEnableRetryNum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbEnableRetryNum.AutoSize = true;
            this.ckbEnableRetryNum.Location = new System.Drawing.Point(255, 3);
            this.ckbEnableRetryNum.Margin = new System.Windows.Forms.Padding(2, 3, 1, 3);
            this.ckbEnableRetryNum.Name = "ckbEnableRetryNum";
            this.ckbEnableRetryNum.Size = new System.Drawing.Size(72, 21);
            this.ckbEnableRetryNum.TabIndex = 3;
            this.ckbEnableRetryNum.Text = "重发次数";
            this.ckbEnableRetryNum.UseVisualStyleBackColor = true;
            // 
            // nudRetryNum
            // 
            this.nudRetryNum.Location = new System.Drawing.Point(329, 3);
            this.nudRetryNum.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.nudRetryNum.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.nudRetryNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRetryNum.Name = "nudRetryNum";
            this.nudRetryNum.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.nudRetryNum.Size = new System.Drawing.Size(52, 21);
            this.nudRetryNum.TabIndex = 4;
            this.nudRetryNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudRetryNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox1, 5);
            this.groupBox1.Controls.Add(this.tableLayoutPanel2);
            this.groupBox1.Location = new System.Drawing.Point(3, 30);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(389, 134);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "撤单设置";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Controls.Add(this.rbAfterOneSecCancel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.rbConditionCancel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.tlpConditionCancel, 0, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(383, 114);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // rbAfterOneSecCancel
            // 
            this.rbAfterOneSecCancel.AutoSize = true;
            this.rbAfterOneSecCancel.Location = new System.Drawing.Point(3, 3);
            this.rbAfterOneSecCancel.Name = "rbAfterOneSecCancel";
            this.rbAfterOneSecCancel.Size = new System.Drawing.Size(305, 16);
            this.rbAfterOneSecCancel.TabIndex = 0;
            this.rbAfterOneSecCancel.Text = "不成交即撤单：委托成功后1秒不成交即发送撤单指令";
            this.rbAfterOneSecCancel.UseVisualStyleBackColor = true;
            // 
            // rbConditionCancel
            // 
            this.rbConditionCancel.AutoSize = true;
            this.rbConditionCancel.Checked = true;
            this.rbConditionCancel.Location = new System.Drawing.Point(3, 25);
            this.rbConditionCancel.Name = "rbConditionCancel";
            this.rbConditionCancel.Size = new System.Drawing.Size(71, 16);
            this.rbConditionCancel.TabIndex = 1;
            this.rbConditionCancel.TabStop = true;
            this.rbConditionCancel.Text = "条件撤单";
            this.rbConditionCancel.UseVisualStyleBackColor = true;
            // 
            // tlpConditionCancel
            // 
            this.tlpConditionCancel.ColumnCount = 3;
            this.tlpConditionCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConditionCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpConditionCancel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpConditionCancel.Controls.Add(this.ckbDelayCancelOrder, 0, 0);
            this.tlpConditionCancel.Controls.Add(this.nudDelayCancelOrderSec, 1, 0);
            this.tlpConditionCancel.Controls.Add(this.label2, 2, 1);
            this.tlpConditionCancel.Controls.Add(this.nudPriceCancelOrderJumpNum, 1, 1);
            this.tlpConditionCancel.Controls.Add(this.ckbPriceCancelOrder, 0, 1);
            this.tlpConditionCancel.Controls.Add(this.label1, 2, 0);
            this.tlpConditionCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpConditionCancel.Location = new System.Drawing.Point(14, 44);
            this.tlpConditionCancel.Margin = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.tlpConditionCancel.Name = "tlpConditionCancel";
            this.tlpConditionCancel.RowCount = 3;
            this.tlpConditionCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConditionCancel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpConditionCancel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpConditionCancel.Size = new System.Drawing.Size(369, 70);
            this.tlpConditionCancel.TabIndex = 8;
            // 
            // ckbDelayCancelOrder
            // 
            this.ckbDelayCancelOrder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbDelayCancelOrder.AutoSize = true;
            this.ckbDelayCancelOrder.Location = new System.Drawing.Point(3, 3);
            this.ckbDelayCancelOrder.Name = "ckbDelayCancelOrder";
            this.ckbDelayCancelOrder.Size = new System.Drawing.Size(144, 21);
            this.ckbDelayCancelOrder.TabIndex = 2;
            this.ckbDelayCancelOrder.Text = "延时撤单：委托成功后";
            this.ckbDelayCancelOrder.UseVisualStyleBackColor = true;
            // 
            // nudDelayCancelOrderSec
            // 
            this.nudDelayCancelOrderSec.Location = new System.Drawing.Point(153, 3);
            this.nudDelayCancelOrderSec.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.nudDelayCancelOrderSec.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudDelayCancelOrderSec.Name = "nudDelayCancelOrderSec";
            this.nudDelayCancelOrderSec.Size = new System.Drawing.Size(70, 21);
            this.nudDelayCancelOrderSec.TabIndex = 3;
            this.nudDelayCancelOrderSec.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudDelayCancelOrderSec.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(229, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 27);
            this.label2.TabIndex = 7;
            this.label2.Text = "跳即撤单";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudPriceCancelOrderJumpNum
            // 
            this.nudPriceCancelOrderJumpNum.Location = new System.Drawing.Point(153, 30);
            this.nudPriceCancelOrderJumpNum.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.nudPriceCancelOrderJumpNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudPriceCancelOrderJumpNum.Name = "nudPriceCancelOrderJumpNum";
            this.nudPriceCancelOrderJumpNum.Size = new System.Drawing.Size(70, 21);
            this.nudPriceCancelOrderJumpNum.TabIndex = 5;
            this.nudPriceCancelOrderJumpNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudPriceCancelOrderJumpNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // ckbPriceCancelOrder
            // 
            this.ckbPriceCancelOrder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbPriceCancelOrder.AutoSize = true;
            this.ckbPriceCancelOrder.Location = new System.Drawing.Point(3, 30);
            this.ckbPriceCancelOrder.Name = "ckbPriceCancelOrder";
            this.ckbPriceCancelOrder.Size = new System.Drawing.Size(144, 21);
            this.ckbPriceCancelOrder.TabIndex = 4;
            this.ckbPriceCancelOrder.Text = "价位撤单：成交价偏离";
            this.ckbPriceCancelOrder.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(229, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 27);
            this.label1.TabIndex = 4;
            this.label1.Text = "秒不成交即撤单";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox2, 5);
            this.groupBox2.Controls.Add(this.tableLayoutPanel3);
            this.groupBox2.Location = new System.Drawing.Point(3, 170);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(389, 163);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "撤单成功后续处理设置";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.tlpAfterCancelReOrder, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.rbAfterCancelDoNothing, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.rbAfterCancelReOrder, 0, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(383, 143);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // tlpAfterCancelReOrder
            // 
            this.tlpAfterCancelReOrder.ColumnCount = 3;
            this.tlpAfterCancelReOrder.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpAfterCancelReOrder.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpAfterCancelReOrder.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAfterCancelReOrder.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpAfterCancelReOrder.Controls.Add(this.rbAfterCancelNewPriceOne, 0, 0);
            this.tlpAfterCancelReOrder.Controls.Add(this.rbAfterCancelNewPriceTwo, 0, 1);
            this.tlpAfterCancelReOrder.Controls.Add(this.radioButton7, 0, 2);
            this.tlpAfterCancelReOrder.Controls.Add(this.nudAfterCancelNewPriceTwoJumpNum, 1, 1);
            this.tlpAfterCancelReOrder.Controls.Add(this.label4, 2, 1);
            this.tlpAfterCancelReOrder.Controls.Add(this.tlpAfterCancelNewPriceOne, 1, 0);
            this.tlpAfterCancelReOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAfterCancelReOrder.Location = new System.Drawing.Point(14, 44);
            this.tlpAfterCancelReOrder.Margin = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.tlpAfterCancelReOrder.Name = "tlpAfterCancelReOrder";
            this.tlpAfterCancelReOrder.RowCount = 4;
            this.tlpAfterCancelReOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAfterCancelReOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAfterCancelReOrder.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAfterCancelReOrder.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAfterCancelReOrder.Size = new System.Drawing.Size(369, 99);
            this.tlpAfterCancelReOrder.TabIndex = 0;
            // 
            // rbAfterCancelNewPriceOne
            // 
            this.rbAfterCancelNewPriceOne.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.rbAfterCancelNewPriceOne.AutoSize = true;
            this.rbAfterCancelNewPriceOne.Location = new System.Drawing.Point(3, 3);
            this.rbAfterCancelNewPriceOne.Name = "rbAfterCancelNewPriceOne";
            this.rbAfterCancelNewPriceOne.Size = new System.Drawing.Size(119, 23);
            this.rbAfterCancelNewPriceOne.TabIndex = 0;
            this.rbAfterCancelNewPriceOne.Text = "按最新买卖盘价格";
            this.rbAfterCancelNewPriceOne.UseVisualStyleBackColor = true;
            // 
            // rbAfterCancelNewPriceTwo
            // 
            this.rbAfterCancelNewPriceTwo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.rbAfterCancelNewPriceTwo.AutoSize = true;
            this.rbAfterCancelNewPriceTwo.Location = new System.Drawing.Point(3, 32);
            this.rbAfterCancelNewPriceTwo.Name = "rbAfterCancelNewPriceTwo";
            this.rbAfterCancelNewPriceTwo.Size = new System.Drawing.Size(119, 21);
            this.rbAfterCancelNewPriceTwo.TabIndex = 3;
            this.rbAfterCancelNewPriceTwo.Text = "按原委托价格偏移";
            this.rbAfterCancelNewPriceTwo.UseVisualStyleBackColor = true;
            // 
            // radioButton7
            // 
            this.radioButton7.AutoSize = true;
            this.radioButton7.Checked = true;
            this.tlpAfterCancelReOrder.SetColumnSpan(this.radioButton7, 3);
            this.radioButton7.Location = new System.Drawing.Point(3, 60);
            this.radioButton7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.radioButton7.Name = "radioButton7";
            this.radioButton7.Size = new System.Drawing.Size(221, 16);
            this.radioButton7.TabIndex = 5;
            this.radioButton7.TabStop = true;
            this.radioButton7.Text = "按当日涨跌停价格,以保证成交(慎用)";
            this.radioButton7.UseVisualStyleBackColor = true;
            // 
            // nudAfterCancelNewPriceTwoJumpNum
            // 
            this.nudAfterCancelNewPriceTwoJumpNum.Location = new System.Drawing.Point(128, 32);
            this.nudAfterCancelNewPriceTwoJumpNum.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.nudAfterCancelNewPriceTwoJumpNum.Minimum = new decimal(new int[] {
            99999999,
            0,
            0,
            -2147483648});
            this.nudAfterCancelNewPriceTwoJumpNum.Name = "nudAfterCancelNewPriceTwoJumpNum";
            this.nudAfterCancelNewPriceTwoJumpNum.Size = new System.Drawing.Size(70, 21);
            this.nudAfterCancelNewPriceTwoJumpNum.TabIndex = 4;
            this.nudAfterCancelNewPriceTwoJumpNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(204, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 27);
            this.label4.TabIndex = 7;
            this.label4.Text = "跳";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpAfterCancelNewPriceOne
            // 
            this.tlpAfterCancelNewPriceOne.ColumnCount = 3;
            this.tlpAfterCancelReOrder.SetColumnSpan(this.tlpAfterCancelNewPriceOne, 2);
            this.tlpAfterCancelNewPriceOne.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpAfterCancelNewPriceOne.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpAfterCancelNewPriceOne.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAfterCancelNewPriceOne.Controls.Add(this.ckbAfterCancelNewPriceOneOffset, 0, 0);
            this.tlpAfterCancelNewPriceOne.Controls.Add(this.nudAfterCancelNewPriceOneJumpNum, 1, 0);
            this.tlpAfterCancelNewPriceOne.Controls.Add(this.label3, 2, 0);
            this.tlpAfterCancelNewPriceOne.Location = new System.Drawing.Point(125, 0);
            this.tlpAfterCancelNewPriceOne.Margin = new System.Windows.Forms.Padding(0);
            this.tlpAfterCancelNewPriceOne.Name = "tlpAfterCancelNewPriceOne";
            this.tlpAfterCancelNewPriceOne.RowCount = 1;
            this.tlpAfterCancelNewPriceOne.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAfterCancelNewPriceOne.Size = new System.Drawing.Size(215, 29);
            this.tlpAfterCancelNewPriceOne.TabIndex = 8;
            // 
            // ckbAfterCancelNewPriceOneOffset
            // 
            this.ckbAfterCancelNewPriceOneOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckbAfterCancelNewPriceOneOffset.AutoSize = true;
            this.ckbAfterCancelNewPriceOneOffset.Location = new System.Drawing.Point(3, 3);
            this.ckbAfterCancelNewPriceOneOffset.Name = "ckbAfterCancelNewPriceOneOffset";
            this.ckbAfterCancelNewPriceOneOffset.Size = new System.Drawing.Size(60, 23);
            this.ckbAfterCancelNewPriceOneOffset.TabIndex = 1;
            this.ckbAfterCancelNewPriceOneOffset.Text = "并偏移";
            this.ckbAfterCancelNewPriceOneOffset.UseVisualStyleBackColor = true;
            // 
            // nudAfterCancelNewPriceOneJumpNum
            // 
            this.nudAfterCancelNewPriceOneJumpNum.Location = new System.Drawing.Point(69, 3);
            this.nudAfterCancelNewPriceOneJumpNum.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.nudAfterCancelNewPriceOneJumpNum.Minimum = new decimal(new int[] {
            99999999,
            0,
            0,
            -2147483648});
            this.nudAfterCancelNewPriceOneJumpNum.Name = "nudAfterCancelNewPriceOneJumpNum";
            this.nudAfterCancelNewPriceOneJumpNum.Size = new System.Drawing.Size(70, 21);
            this.nudAfterCancelNewPriceOneJumpNum.TabIndex = 2;
            this.nudAfterCancelNewPriceOneJumpNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(145, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 29);
            this.label3.TabIndex = 6;
            this.label3.Text = "跳";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbAfterCancelDoNothing
            // 
            this.rbAfterCancelDoNothing.AutoSize = true;
            this.rbAfterCancelDoNothing.Location = new System.Drawing.Point(3, 3);
            this.rbAfterCancelDoNothing.Name = "rbAfterCancelDoNothing";
            this.rbAfterCancelDoNothing.Size = new System.Drawing.Size(59, 16);
            this.rbAfterCancelDoNothing.TabIndex = 0;
            this.rbAfterCancelDoNothing.Text = "无操作";
            this.rbAfterCancelDoNothing.UseVisualStyleBackColor = true;
            // 
            // rbAfterCancelReOrder
            // 
            this.rbAfterCancelReOrder.AutoSize = true;
            this.rbAfterCancelReOrder.Checked = true;
            this.rbAfterCancelReOrder.Location = new System.Drawing.Point(3, 25);
            this.rbAfterCancelReOrder.Name = "rbAfterCancelReOrder";
            this.rbAfterCancelReOrder.Size = new System.Drawing.Size(221, 16);
            this.rbAfterCancelReOrder.TabIndex = 1;
            this.rbAfterCancelReOrder.TabStop = true;
            this.rbAfterCancelReOrder.Text = "重发委托,重发价格按以下选项设置：";
            this.rbAfterCancelReOrder.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tlAccounts);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(398, 30);
            this.groupBox3.Name = "groupBox3";
            this.tableLayoutPanel1.SetRowSpan(this.groupBox3, 2);
            this.groupBox3.Size = new System.Drawing.Size(244, 330);
            this.groupBox3.TabIndex = 6;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "监控账户";
            // 
            // tlAccounts
            // 
            this.tlAccounts.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tlAccounts.CheckBoxFieldName = "Checked";
            this.tlAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlAccounts.KeyFieldName = "UID";
            this.tlAccounts.Location = new System.Drawing.Point(3, 17);
            this.tlAccounts.Name = "tlAccounts";
            this.tlAccounts.OptionsBehavior.AllowRecursiveNodeChecking = true;
            this.tlAccounts.OptionsBehavior.Editable = false;
            this.tlAccounts.OptionsView.ShowCheckBoxes = true;
            this.tlAccounts.OptionsView.ShowColumns = false;
            this.tlAccounts.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.tlAccounts.OptionsView.ShowHorzLines = false;
            this.tlAccounts.OptionsView.ShowIndicator = false;
            this.tlAccounts.OptionsView.ShowVertLines = false;
            this.tlAccounts.Size = new System.Drawing.Size(238, 310);
            this.tlAccounts.TabIndex = 0;
            // 
            // groupBox4
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox4, 6);
            this.groupBox4.Controls.Add(this.tableLayoutPanel4);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Location = new System.Drawing.Point(3, 366);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(639, 109);
            this.groupBox4.TabIndex = 7;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "监控范围";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 4;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.btClearGoods, 3, 3);
            this.tableLayoutPanel4.Controls.Add(this.btDeleteGoods, 3, 2);
            this.tableLayoutPanel4.Controls.Add(this.rbWatchGoodsInclude, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.radioButton9, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.ckbFilterbyGoodsCategory, 2, 0);
            this.tableLayoutPanel4.Controls.Add(this.btAddGoods, 3, 1);
            this.tableLayoutPanel4.Controls.Add(this.gcWatchGoods, 0, 1);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 17);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 5;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(633, 89);
            this.tableLayoutPanel4.TabIndex = 1;
            // 
            // btClearGoods
            // 
            this.btClearGoods.Location = new System.Drawing.Point(546, 83);
            this.btClearGoods.Name = "btClearGoods";
            this.btClearGoods.Size = new System.Drawing.Size(84, 23);
            this.btClearGoods.TabIndex = 6;
            this.btClearGoods.Text = "清空(&C)";
            this.btClearGoods.UseVisualStyleBackColor = true;
            this.btClearGoods.Click += new System.EventHandler(this.btClearGoods_Click);
            // 
            // btDeleteGoods
            // 
            this.btDeleteGoods.Location = new System.Drawing.Point(546, 54);
            this.btDeleteGoods.Name = "btDeleteGoods";
            this.btDeleteGoods.Size = new System.Drawing.Size(84, 23);
            this.btDeleteGoods.TabIndex = 5;
            this.btDeleteGoods.Text = "删除(&D)";
            this.btDeleteGoods.UseVisualStyleBackColor = true;
            this.btDeleteGoods.Click += new System.EventHandler(this.btDeleteGoods_Click);
            // 
            // rbWatchGoodsInclude
            // 
            this.rbWatchGoodsInclude.AutoSize = true;
            this.rbWatchGoodsInclude.Location = new System.Drawing.Point(3, 3);
            this.rbWatchGoodsInclude.Name = "rbWatchGoodsInclude";
            this.rbWatchGoodsInclude.Size = new System.Drawing.Size(155, 16);
            this.rbWatchGoodsInclude.TabIndex = 0;
            this.rbWatchGoodsInclude.Text = "仅对以下范围内商品有效";
            this.rbWatchGoodsInclude.UseVisualStyleBackColor = true;
            // 
            // radioButton9
            // 
            this.radioButton9.AutoSize = true;
            this.radioButton9.Checked = true;
            this.radioButton9.Location = new System.Drawing.Point(164, 3);
            this.radioButton9.Name = "radioButton9";
            this.radioButton9.Size = new System.Drawing.Size(143, 16);
            this.radioButton9.TabIndex = 1;
            this.radioButton9.TabStop = true;
            this.radioButton9.Text = "排除以下范围内的商品";
            this.radioButton9.UseVisualStyleBackColor = true;
            // 
            // ckbFilterbyGoodsCategory
            // 
            this.ckbFilterbyGoodsCategory.AutoSize = true;
            this.tableLayoutPanel4.SetColumnSpan(this.ckbFilterbyGoodsCategory, 2);
            this.ckbFilterbyGoodsCategory.Location = new System.Drawing.Point(313, 3);
            this.ckbFilterbyGoodsCategory.Name = "ckbFilterbyGoodsCategory";
            this.ckbFilterbyGoodsCategory.Size = new System.Drawing.Size(114, 16);
            this.ckbFilterbyGoodsCategory.TabIndex = 2;
            this.ckbFilterbyGoodsCategory.Text = "按品种/标的过滤";
            this.ckbFilterbyGoodsCategory.UseVisualStyleBackColor = true;
            // 
            // btAddGoods
            // 
            this.btAddGoods.Location = new System.Drawing.Point(546, 25);
            this.btAddGoods.Name = "btAddGoods";
            this.btAddGoods.Size = new System.Drawing.Size(84, 23);
            this.btAddGoods.TabIndex = 4;
            this.btAddGoods.Text = "添加(&A)";
            this.btAddGoods.UseVisualStyleBackColor = true;
            this.btAddGoods.Click += new System.EventHandler(this.btAddGoods_Click);
            // 
            // gcWatchGoods
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.gcWatchGoods, 3);
            this.gcWatchGoods.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcWatchGoods.Location = new System.Drawing.Point(3, 25);
            this.gcWatchGoods.MainView = this.gvWatchGoods;
            this.gcWatchGoods.Name = "gcWatchGoods";
            this.tableLayoutPanel4.SetRowSpan(this.gcWatchGoods, 4);
            this.gcWatchGoods.Size = new System.Drawing.Size(537, 61);
            this.gcWatchGoods.TabIndex = 7;
            this.gcWatchGoods.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvWatchGoods});
            // 
            // gvWatchGoods
            // 
            this.gvWatchGoods.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1});
            this.gvWatchGoods.GridControl = this.gcWatchGoods;
            this.gvWatchGoods.Name = "gvWatchGoods";
            this.gvWatchGoods.OptionsCustomization.AllowColumnMoving = false;
            this.gvWatchGoods.OptionsCustomization.AllowColumnResizing = false;
            this.gvWatchGoods.OptionsCustomization.AllowFilter = false;
            this.gvWatchGoods.OptionsCustomization.AllowGroup = false;
            this.gvWatchGoods.OptionsCustomization.AllowSort = false;
            this.gvWatchGoods.OptionsDetail.EnableMasterViewMode = false;
            this.gvWatchGoods.OptionsView.ShowColumnHeaders = false;
            this.gvWatchGoods.OptionsView.ShowGroupPanel = false;
            this.gvWatchGoods.OptionsView.ShowIndicator = false;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = " ";
            this.gridColumn1.FieldName = "RDesc";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.OptionsFilter.AllowFilter = false;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(398, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(149, 27);
            this.label5.TabIndex = 8;
            this.label5.Text = "有程序化下单权限的账户：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ckbWatchPatternOrder
            // 
            this.ckbWatchPatternOrder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ckbWatchPatternOrder.AutoSize = true;
            this.ckbWatchPatternOrder.Location = new System.Drawing.Point(167, 3);
            this.ckbWatchPatternOrder.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ckbWatchPatternOrder.Name = "ckbWatchPatternOrder";
            this.ckbWatchPatternOrder.Size = new System.Drawing.Size(84, 21);
            this.ckbWatchPatternOrder.TabIndex = 2;
            this.ckbWatchPatternOrder.Text = "监控模式单";
            this.ckbWatchPatternOrder.UseVisualStyleBackColor = true;
            // 
            // TradeAssistantSubOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TradeAssistantSubOrderUC";
            this.Size = new System.Drawing.Size(645, 478);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRetryNum)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tlpConditionCancel.ResumeLayout(false);
            this.tlpConditionCancel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelayCancelOrderSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPriceCancelOrderJumpNum)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tlpAfterCancelReOrder.ResumeLayout(false);
            this.tlpAfterCancelReOrder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAfterCancelNewPriceTwoJumpNum)).EndInit();
            this.tlpAfterCancelNewPriceOne.ResumeLayout(false);
            this.tlpAfterCancelNewPriceOne.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAfterCancelNewPriceOneJumpNum)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlAccounts)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcWatchGoods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvWatchGoods)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox ckbEnabledStart;
        private System.Windows.Forms.CheckBox ckbWatchOtherbill;
        private System.Windows.Forms.CheckBox ckbEnableRetryNum;
        private System.Windows.Forms.NumericUpDown nudRetryNum;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.RadioButton rbAfterOneSecCancel;
        private System.Windows.Forms.RadioButton rbConditionCancel;
        private System.Windows.Forms.CheckBox ckbDelayCancelOrder;
        private System.Windows.Forms.NumericUpDown nudDelayCancelOrderSec;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ckbPriceCancelOrder;
        private System.Windows.Forms.NumericUpDown nudPriceCancelOrderJumpNum;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraTreeList.TreeList tlAccounts;
        private System.Windows.Forms.TableLayoutPanel tlpAfterCancelReOrder;
        private System.Windows.Forms.RadioButton rbAfterCancelNewPriceOne;
        private System.Windows.Forms.RadioButton rbAfterCancelNewPriceTwo;
        private System.Windows.Forms.RadioButton radioButton7;
        private System.Windows.Forms.CheckBox ckbAfterCancelNewPriceOneOffset;
        private System.Windows.Forms.NumericUpDown nudAfterCancelNewPriceOneJumpNum;
        private System.Windows.Forms.NumericUpDown nudAfterCancelNewPriceTwoJumpNum;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton rbAfterCancelDoNothing;
        private System.Windows.Forms.RadioButton rbAfterCancelReOrder;
        private System.Windows.Forms.RadioButton rbWatchGoodsInclude;
        private System.Windows.Forms.RadioButton radioButton9;
        private System.Windows.Forms.CheckBox ckbFilterbyGoodsCategory;
        private System.Windows.Forms.Button btClearGoods;
        private System.Windows.Forms.Button btDeleteGoods;
        private System.Windows.Forms.Button btAddGoods;
        private DevExpress.XtraGrid.GridControl gcWatchGoods;
        private DevExpress.XtraGrid.Views.Grid.GridView gvWatchGoods;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private System.Windows.Forms.TableLayoutPanel tlpConditionCancel;
        private System.Windows.Forms.TableLayoutPanel tlpAfterCancelNewPriceOne;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox ckbWatchPatternOrder;
    }
}
