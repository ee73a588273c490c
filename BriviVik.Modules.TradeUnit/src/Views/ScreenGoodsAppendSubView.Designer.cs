using System.ComponentModel;
using System.Windows.Forms;

namespace BriviVik.Modules.TradeUnit.Views
{
    partial class ScreenGoodsAppendSubView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.flpType = new System.Windows.Forms.FlowLayoutPanel();
			this.rbMainGoods = new System.Windows.Forms.RadioButton();
			this.rbMain000Goods = new System.Windows.Forms.RadioButton();
			this.rbMain999Goods = new System.Windows.Forms.RadioButton();
			this.rbDesignGoods = new System.Windows.Forms.RadioButton();
			this.rbDesignPlate = new System.Windows.Forms.RadioButton();
			this.flpAdd = new System.Windows.Forms.FlowLayoutPanel();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnCustomQuote = new System.Windows.Forms.Button();
			this.btnTree = new System.Windows.Forms.Button();
			this.btnPlate = new System.Windows.Forms.Button();
			this.txtDesignGoods = new System.Windows.Forms.TextBox();
			this.txtDesignPlate = new System.Windows.Forms.TextBox();
			this.flpTerms = new System.Windows.Forms.FlowLayoutPanel();
			this.chkTermM1 = new System.Windows.Forms.CheckBox();
			this.chkTermM5 = new System.Windows.Forms.CheckBox();
			this.chkTermM15 = new System.Windows.Forms.CheckBox();
			this.chkTermM30 = new System.Windows.Forms.CheckBox();
			this.chkTermH1 = new System.Windows.Forms.CheckBox();
			this.chkTermH4 = new System.Windows.Forms.CheckBox();
			this.chkTermD1 = new System.Windows.Forms.CheckBox();
			this.chkTermW1 = new System.Windows.Forms.CheckBox();
			this.chkTerm1M = new System.Windows.Forms.CheckBox();
			this.chkCustomTerm = new System.Windows.Forms.CheckBox();
			this.goodsTermSettingUC = new BriviVik.Modules.Common.View.GoodsTermSettingUC();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.tableLayoutPanel1.SuspendLayout();
			this.flpType.SuspendLayout();
			this.flpAdd.SuspendLayout();
			this.flpTerms.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.flpType, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.flpAdd, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.txtDesignGoods, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.txtDesignPlate, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.label5, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.flpTerms, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 5);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 6;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(520, 300);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "添加方式：";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 36);
			this.label2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "选择商品：";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 66);
			this.label3.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(65, 12);
			this.label3.TabIndex = 3;
			this.label3.Text = "指定商品：";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 93);
			this.label4.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(65, 12);
			this.label4.TabIndex = 4;
			this.label4.Text = "指定板块：";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(3, 120);
			this.label5.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(65, 12);
			this.label5.TabIndex = 5;
			this.label5.Text = "周期：";
			// 
			// flpType
			// 
			this.flpType.Controls.Add(this.rbMainGoods);
			this.flpType.Controls.Add(this.rbMain000Goods);
			this.flpType.Controls.Add(this.rbMain999Goods);
			this.flpType.Controls.Add(this.rbDesignGoods);
			this.flpType.Controls.Add(this.rbDesignPlate);
			this.flpType.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flpType.Location = new System.Drawing.Point(74, 0);
			this.flpType.Margin = new System.Windows.Forms.Padding(0);
			this.flpType.Name = "flpType";
			this.flpType.Size = new System.Drawing.Size(446, 28);
			this.flpType.TabIndex = 10;
			// 
			// rbMainGoods
			// 
			this.rbMainGoods.AutoSize = true;
			this.rbMainGoods.Checked = true;
			this.rbMainGoods.Location = new System.Drawing.Point(3, 6);
			this.rbMainGoods.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.rbMainGoods.Name = "rbMainGoods";
			this.rbMainGoods.Size = new System.Drawing.Size(71, 16);
			this.rbMainGoods.TabIndex = 0;
			this.rbMainGoods.TabStop = true;
			this.rbMainGoods.Tag = ZenleTec.Modules.Entities.TradeUnit.EScreenGoodsAppendSubType.MainGoods;
			this.rbMainGoods.Text = "主商品";
			this.rbMainGoods.UseVisualStyleBackColor = true;
			this.rbMainGoods.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
			// 
			// rbMain000Goods
			// 
			this.rbMain000Goods.AutoSize = true;
			this.rbMain000Goods.Location = new System.Drawing.Point(80, 6);
			this.rbMain000Goods.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.rbMain000Goods.Name = "rbMain000Goods";
			this.rbMain000Goods.Size = new System.Drawing.Size(71, 16);
			this.rbMain000Goods.TabIndex = 1;
			this.rbMain000Goods.TabStop = true;
			this.rbMain000Goods.Tag = ZenleTec.Modules.Entities.TradeUnit.EScreenGoodsAppendSubType.Main000Goods;
			this.rbMain000Goods.Text = "000合约";
			this.rbMain000Goods.UseVisualStyleBackColor = true;
			this.rbMain000Goods.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
			// 
			// rbMain999Goods
			// 
			this.rbMain999Goods.AutoSize = true;
			this.rbMain999Goods.Location = new System.Drawing.Point(157, 6);
			this.rbMain999Goods.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.rbMain999Goods.Name = "rbMain999Goods";
			this.rbMain999Goods.Size = new System.Drawing.Size(71, 16);
			this.rbMain999Goods.TabIndex = 2;
			this.rbMain999Goods.TabStop = true;
			this.rbMain999Goods.Tag = ZenleTec.Modules.Entities.TradeUnit.EScreenGoodsAppendSubType.Main999Goods;
			this.rbMain999Goods.Text = "999合约";
			this.rbMain999Goods.UseVisualStyleBackColor = true;
			this.rbMain999Goods.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
			// 
			// rbDesignGoods
			// 
			this.rbDesignGoods.AutoSize = true;
			this.rbDesignGoods.Location = new System.Drawing.Point(234, 6);
			this.rbDesignGoods.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.rbDesignGoods.Name = "rbDesignGoods";
			this.rbDesignGoods.Size = new System.Drawing.Size(71, 16);
			this.rbDesignGoods.TabIndex = 3;
			this.rbDesignGoods.TabStop = true;
			this.rbDesignGoods.Tag = ZenleTec.Modules.Entities.TradeUnit.EScreenGoodsAppendSubType.DesignGoods;
			this.rbDesignGoods.Text = "指定商品";
			this.rbDesignGoods.UseVisualStyleBackColor = true;
			this.rbDesignGoods.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
			// 
			// rbDesignPlate
			// 
			this.rbDesignPlate.AutoSize = true;
			this.rbDesignPlate.Location = new System.Drawing.Point(311, 6);
			this.rbDesignPlate.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.rbDesignPlate.Name = "rbDesignPlate";
			this.rbDesignPlate.Size = new System.Drawing.Size(71, 16);
			this.rbDesignPlate.TabIndex = 4;
			this.rbDesignPlate.TabStop = true;
			this.rbDesignPlate.Tag = ZenleTec.Modules.Entities.TradeUnit.EScreenGoodsAppendSubType.DesignPlate;
			this.rbDesignPlate.Text = "指定板块";
			this.rbDesignPlate.UseVisualStyleBackColor = true;
			this.rbDesignPlate.CheckedChanged += new System.EventHandler(this.rbType_CheckedChanged);
			// 
			// flpAdd
			// 
			this.flpAdd.Controls.Add(this.btnAdd);
			this.flpAdd.Controls.Add(this.btnCustomQuote);
			this.flpAdd.Controls.Add(this.btnTree);
			this.flpAdd.Controls.Add(this.btnPlate);
			this.flpAdd.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flpAdd.Location = new System.Drawing.Point(74, 28);
			this.flpAdd.Margin = new System.Windows.Forms.Padding(0);
			this.flpAdd.Name = "flpAdd";
			this.flpAdd.Size = new System.Drawing.Size(446, 30);
			this.flpAdd.TabIndex = 11;
			// 
			// btnAdd
			// 
			this.btnAdd.AutoSize = true;
			this.btnAdd.Location = new System.Drawing.Point(3, 3);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(77, 24);
			this.btnAdd.TabIndex = 0;
			this.btnAdd.Text = "我的键盘";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnCustomQuote
			// 
			this.btnCustomQuote.AutoSize = true;
			this.btnCustomQuote.Location = new System.Drawing.Point(86, 3);
			this.btnCustomQuote.Name = "btnCustomQuote";
			this.btnCustomQuote.Size = new System.Drawing.Size(77, 24);
			this.btnCustomQuote.TabIndex = 1;
			this.btnCustomQuote.Text = "自定义行情";
			this.btnCustomQuote.UseVisualStyleBackColor = true;
			this.btnCustomQuote.Click += new System.EventHandler(this.btnCustomQuote_Click);
			// 
			// btnTree
			// 
			this.btnTree.AutoSize = true;
			this.btnTree.Location = new System.Drawing.Point(169, 3);
			this.btnTree.Name = "btnTree";
			this.btnTree.Size = new System.Drawing.Size(77, 24);
			this.btnTree.TabIndex = 2;
			this.btnTree.Text = "商品树";
			this.btnTree.UseVisualStyleBackColor = true;
			this.btnTree.Click += new System.EventHandler(this.btnTree_Click);
			// 
			// btnPlate
			// 
			this.btnPlate.AutoSize = true;
			this.btnPlate.Location = new System.Drawing.Point(252, 3);
			this.btnPlate.Name = "btnPlate";
			this.btnPlate.Size = new System.Drawing.Size(77, 24);
			this.btnPlate.TabIndex = 3;
			this.btnPlate.Text = "板块";
			this.btnPlate.UseVisualStyleBackColor = true;
			this.btnPlate.Click += new System.EventHandler(this.btnPlate_Click);
			// 
			// txtDesignGoods
			// 
			this.txtDesignGoods.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtDesignGoods.Location = new System.Drawing.Point(77, 61);
			this.txtDesignGoods.Name = "txtDesignGoods";
			this.txtDesignGoods.ReadOnly = true;
			this.txtDesignGoods.Size = new System.Drawing.Size(440, 21);
			this.txtDesignGoods.TabIndex = 12;
			// 
			// txtDesignPlate
			// 
			this.txtDesignPlate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtDesignPlate.Location = new System.Drawing.Point(77, 88);
			this.txtDesignPlate.Name = "txtDesignPlate";
			this.txtDesignPlate.ReadOnly = true;
			this.txtDesignPlate.Size = new System.Drawing.Size(440, 21);
			this.txtDesignPlate.TabIndex = 13;
			// 
			// flpTerms
			// 
			this.flpTerms.Controls.Add(this.chkTermM1);
			this.flpTerms.Controls.Add(this.chkTermM5);
			this.flpTerms.Controls.Add(this.chkTermM15);
			this.flpTerms.Controls.Add(this.chkTermM30);
			this.flpTerms.Controls.Add(this.chkTermH1);
			this.flpTerms.Controls.Add(this.chkTermH4);
			this.flpTerms.Controls.Add(this.chkTermD1);
			this.flpTerms.Controls.Add(this.chkTermW1);
			this.flpTerms.Controls.Add(this.chkTerm1M);
			this.flpTerms.Controls.Add(this.chkCustomTerm);
			this.flpTerms.Controls.Add(this.goodsTermSettingUC);
			this.flpTerms.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flpTerms.Location = new System.Drawing.Point(74, 112);
			this.flpTerms.Margin = new System.Windows.Forms.Padding(0);
			this.flpTerms.Name = "flpTerms";
			this.flpTerms.Size = new System.Drawing.Size(446, 150);
			this.flpTerms.TabIndex = 14;
			// 
			// chkTermM1
			// 
			this.chkTermM1.AutoSize = true;
			this.chkTermM1.Location = new System.Drawing.Point(3, 3);
			this.chkTermM1.Name = "chkTermM1";
			this.chkTermM1.Size = new System.Drawing.Size(60, 16);
			this.chkTermM1.TabIndex = 0;
			this.chkTermM1.Tag = "EnableTermM1";
			this.chkTermM1.Text = "1分钟";
			this.chkTermM1.UseVisualStyleBackColor = true;
			// 
			// chkTermM5
			// 
			this.chkTermM5.AutoSize = true;
			this.chkTermM5.Location = new System.Drawing.Point(69, 3);
			this.chkTermM5.Name = "chkTermM5";
			this.chkTermM5.Size = new System.Drawing.Size(60, 16);
			this.chkTermM5.TabIndex = 1;
			this.chkTermM5.Tag = "EnableTermM5";
			this.chkTermM5.Text = "5分钟";
			this.chkTermM5.UseVisualStyleBackColor = true;
			// 
			// chkTermM15
			// 
			this.chkTermM15.AutoSize = true;
			this.chkTermM15.Location = new System.Drawing.Point(135, 3);
			this.chkTermM15.Name = "chkTermM15";
			this.chkTermM15.Size = new System.Drawing.Size(60, 16);
			this.chkTermM15.TabIndex = 2;
			this.chkTermM15.Tag = "EnableTermM15";
			this.chkTermM15.Text = "15分钟";
			this.chkTermM15.UseVisualStyleBackColor = true;
			// 
			// chkTermM30
			// 
			this.chkTermM30.AutoSize = true;
			this.chkTermM30.Location = new System.Drawing.Point(201, 3);
			this.chkTermM30.Name = "chkTermM30";
			this.chkTermM30.Size = new System.Drawing.Size(60, 16);
			this.chkTermM30.TabIndex = 3;
			this.chkTermM30.Tag = "EnableTermM30";
			this.chkTermM30.Text = "30分钟";
			this.chkTermM30.UseVisualStyleBackColor = true;
			// 
			// chkTermH1
			// 
			this.chkTermH1.AutoSize = true;
			this.chkTermH1.Location = new System.Drawing.Point(267, 3);
			this.chkTermH1.Name = "chkTermH1";
			this.chkTermH1.Size = new System.Drawing.Size(60, 16);
			this.chkTermH1.TabIndex = 4;
			this.chkTermH1.Tag = "EnableTermH1";
			this.chkTermH1.Text = "1小时";
			this.chkTermH1.UseVisualStyleBackColor = true;
			// 
			// chkTermH4
			// 
			this.chkTermH4.AutoSize = true;
			this.chkTermH4.Location = new System.Drawing.Point(333, 3);
			this.chkTermH4.Name = "chkTermH4";
			this.chkTermH4.Size = new System.Drawing.Size(60, 16);
			this.chkTermH4.TabIndex = 5;
			this.chkTermH4.Tag = "EnableTermH4";
			this.chkTermH4.Text = "4小时";
			this.chkTermH4.UseVisualStyleBackColor = true;
			// 
			// chkTermD1
			// 
			this.chkTermD1.AutoSize = true;
			this.chkTermD1.Location = new System.Drawing.Point(399, 3);
			this.chkTermD1.Name = "chkTermD1";
			this.chkTermD1.Size = new System.Drawing.Size(60, 16);
			this.chkTermD1.TabIndex = 6;
			this.chkTermD1.Tag = "EnableTermD1";
			this.chkTermD1.Text = "日线";
			this.chkTermD1.UseVisualStyleBackColor = true;
			// 
			// chkTermW1
			// 
			this.chkTermW1.AutoSize = true;
			this.chkTermW1.Location = new System.Drawing.Point(3, 25);
			this.chkTermW1.Name = "chkTermW1";
			this.chkTermW1.Size = new System.Drawing.Size(60, 16);
			this.chkTermW1.TabIndex = 7;
			this.chkTermW1.Tag = "EnableTermW1";
			this.chkTermW1.Text = "周线";
			this.chkTermW1.UseVisualStyleBackColor = true;
			// 
			// chkTerm1M
			// 
			this.chkTerm1M.AutoSize = true;
			this.chkTerm1M.Location = new System.Drawing.Point(69, 25);
			this.chkTerm1M.Name = "chkTerm1M";
			this.chkTerm1M.Size = new System.Drawing.Size(60, 16);
			this.chkTerm1M.TabIndex = 8;
			this.chkTerm1M.Tag = "EnableTerm1M";
			this.chkTerm1M.Text = "月线";
			this.chkTerm1M.UseVisualStyleBackColor = true;
			// 
			// chkCustomTerm
			// 
			this.chkCustomTerm.AutoSize = true;
			this.chkCustomTerm.Location = new System.Drawing.Point(135, 25);
			this.chkCustomTerm.Name = "chkCustomTerm";
			this.chkCustomTerm.Size = new System.Drawing.Size(60, 16);
			this.chkCustomTerm.TabIndex = 9;
			this.chkCustomTerm.Tag = "EnableCustomTerm";
			this.chkCustomTerm.Text = "自定义";
			this.chkCustomTerm.UseVisualStyleBackColor = true;
			// 
			// goodsTermSettingUC
			// 
			this.goodsTermSettingUC.Location = new System.Drawing.Point(3, 69);
			this.goodsTermSettingUC.Name = "goodsTermSettingUC";
			this.goodsTermSettingUC.Size = new System.Drawing.Size(239, 29);
			this.goodsTermSettingUC.TabIndex = 10;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.Controls.Add(this.btOK);
			this.flowLayoutPanel1.Controls.Add(this.btCancel);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(351, 266);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(166, 31);
			this.flowLayoutPanel1.TabIndex = 15;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(3, 3);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(77, 25);
			this.btOK.TabIndex = 1;
			this.btOK.Text = "确定(&O)";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(86, 3);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(77, 25);
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "取消(&C)";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// ScreenGoodsAppendSubView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "ScreenGoodsAppendSubView";
			this.Size = new System.Drawing.Size(520, 300);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flpType.ResumeLayout(false);
			this.flpType.PerformLayout();
			this.flpAdd.ResumeLayout(false);
			this.flpAdd.PerformLayout();
			this.flpTerms.ResumeLayout(false);
			this.flpTerms.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

        }

        #endregion
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private FlowLayoutPanel flpType;
        private RadioButton rbMainGoods;
        private RadioButton rbMain000Goods;
        private RadioButton rbMain999Goods;
        private RadioButton rbDesignGoods;
        private RadioButton rbDesignPlate;
        private FlowLayoutPanel flpAdd;
        private Button btnAdd;
        private Button btnCustomQuote;
        private Button btnTree;
        private Button btnPlate;
        private TextBox txtDesignGoods;
        private TextBox txtDesignPlate;
        private FlowLayoutPanel flpTerms;
        private CheckBox chkTermM1;
        private CheckBox chkTermM5;
        private CheckBox chkTermM15;
        private CheckBox chkTermM30;
        private CheckBox chkTermH1;
        private CheckBox chkTermH4;
        private CheckBox chkTermD1;
        private CheckBox chkTermW1;
        private CheckBox chkTerm1M;
        private CheckBox chkCustomTerm;
        private BriviVik.Modules.Common.View.GoodsTermSettingUC goodsTermSettingUC;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btOK;
        private Button btCancel;
    }
}
