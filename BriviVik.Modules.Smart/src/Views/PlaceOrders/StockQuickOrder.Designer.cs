using System.Collections.Generic;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.Interface;
using DalnoTia.Modules.Trader.Interface;
using DalnoTia.Modules.Trader.ViewModel;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    partial class StockQuickOrder
    {
        private static float scaleX = Win32Helper.ScaleX;
        private static float scaleY = Win32Helper.ScaleY;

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
            this.contractPropertyInput1 = new BriviVik.Modules.Common.View.Common.SearchItemInput();
            this.comboBoxTradeAccList = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.pictureBoxLock = new System.Windows.Forms.PictureBox();
            this.pictureBoxAccPositions = new System.Windows.Forms.PictureBox();
            this.numericUpDownD = new System.Windows.Forms.NumericUpDown();
            this.comboBoxPriceType = new System.Windows.Forms.ComboBox();
            this.numericUpDownPrice = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPY = new System.Windows.Forms.NumericUpDown();
            this.btnSell = new System.Windows.Forms.Button();
            this.btnBuy = new System.Windows.Forms.Button();
            this.checkBoxOrderDlg = new System.Windows.Forms.CheckBox();
            this.checkBoxTradeRule = new System.Windows.Forms.CheckBox();
            this.checkBoxTemplate = new System.Windows.Forms.CheckBox();
            this.buttonMBSZ = new System.Windows.Forms.Button();
            this.labelPY = new System.Windows.Forms.Label();
            this.labelT = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxOrderRule = new System.Windows.Forms.ComboBox();
            this.labelDM = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelG = new System.Windows.Forms.Label();
            this.buttonCang = new System.Windows.Forms.Button();
            this.panelMain = new LanroVik.PanelEx();
            this.txtDisable = new System.Windows.Forms.NumericUpDown();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.panelAccSetting = new LanroVik.PanelEx();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // contractPropertyInput1
            // 
            this.contractPropertyInput1.Location = new System.Drawing.Point(91, 10);
            this.contractPropertyInput1.Name = "contractPropertyInput1";
            this.contractPropertyInput1.Size = new System.Drawing.Size(200, 23);
            this.contractPropertyInput1.TextBoxWidth = 80;
            this.contractPropertyInput1.TabIndex = 115;
            // 
            // comboBoxTradeAccList
            // 
            this.comboBoxTradeAccList.Location = new System.Drawing.Point(57, 39);
            this.comboBoxTradeAccList.Name = "comboBoxTradeAccList";
            this.comboBoxTradeAccList.Properties.PopupFormMinSize = new System.Drawing.Size(0, 400);
            this.comboBoxTradeAccList.Properties.DisplayMember = "TradeId";
            this.comboBoxTradeAccList.Properties.EditValueType = DevExpress.XtraEditors.Repository.EditValueTypeCollection.List;
            this.comboBoxTradeAccList.Properties.SelectAllItemCaption = "全部";
            this.comboBoxTradeAccList.Properties.ShowButtons = false;
            this.comboBoxTradeAccList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxTradeAccList.Properties.ShowPopupCloseButton = false;
            this.comboBoxTradeAccList.Size = new System.Drawing.Size(298, 20);
            this.comboBoxTradeAccList.TabIndex = 103;
            // 
            // pictureBoxLock
            // 
            this.pictureBoxLock.Location = new System.Drawing.Point(361, 13);
            this.pictureBoxLock.Name = "pictureBoxLock";
            this.pictureBoxLock.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxLock.TabIndex = 116;
            this.pictureBoxLock.TabStop = false;
            // 
            // pictureBoxAccPositions
            // 
            this.pictureBoxAccPositions.Location = new System.Drawing.Point(361, 39);
            this.pictureBoxAccPositions.Name = "pictureBoxAccPositions";
            this.pictureBoxAccPositions.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxAccPositions.TabIndex = 117;
            this.pictureBoxAccPositions.TabStop = false;
            // 
            // popupMenu1
            // 
            this.popupMenu1.Manager = this.barManager1;
            this.popupMenu1.Name = "popupMenu1";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1350, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 680);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1350, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 680);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1350, 0);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 680);
            // 
            // numericUpDownD
            // 
            this.numericUpDownD.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDownD.Location = new System.Drawing.Point(201, 68);
            this.numericUpDownD.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numericUpDownD.Minimum = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
            this.numericUpDownD.Name = "numericUpDownD";
            this.numericUpDownD.Size = new System.Drawing.Size(154, 21);
            this.numericUpDownD.TabIndex = 104;
            this.numericUpDownD.Tag = true;
            this.numericUpDownD.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // comboBoxPriceType
            // 
            this.comboBoxPriceType.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBoxPriceType.DisplayMember = "Description";
            this.comboBoxPriceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPriceType.FormattingEnabled = true;
            this.comboBoxPriceType.Location = new System.Drawing.Point(57, 160);
            this.comboBoxPriceType.Name = "comboBoxPriceType";
            this.comboBoxPriceType.Size = new System.Drawing.Size(140, 20);
            this.comboBoxPriceType.TabIndex = 105;
            this.comboBoxPriceType.ValueMember = "value";
            this.comboBoxPriceType.DropDownWidth = 240;
            // 
            // numericUpDownPrice
            // 
            this.numericUpDownPrice.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDownPrice.Location = new System.Drawing.Point(236, 160);
            this.numericUpDownPrice.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.numericUpDownPrice.Minimum = new decimal(new int[] {
            0,
            -2147483648,
            0,
            -2147483648});
            this.numericUpDownPrice.Name = "numericUpDownPrice";
            this.numericUpDownPrice.Size = new System.Drawing.Size(119, 21);
            this.numericUpDownPrice.TabIndex = 106;
            this.numericUpDownPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // numericUpDownPY
            // 
            this.numericUpDownPY.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numericUpDownPY.Location = new System.Drawing.Point(236, 160);
            this.numericUpDownPY.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPY.Name = "numericUpDownPY";
            this.numericUpDownPY.Size = new System.Drawing.Size(119, 21);
            this.numericUpDownPY.TabIndex = 107;
            this.numericUpDownPY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnSell
            // 
            this.btnSell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(177)))), ((int)(((byte)(99)))));
            this.btnSell.FlatAppearance.BorderSize = 0;
            this.btnSell.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(108)))), ((int)(((byte)(20)))));
            this.btnSell.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(95)))), ((int)(((byte)(137)))), ((int)(((byte)(95)))));
            this.btnSell.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSell.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSell.ForeColor = System.Drawing.Color.White;
            this.btnSell.Location = new System.Drawing.Point(203, 200);
            this.btnSell.Name = "btnSell";
            this.btnSell.Size = new System.Drawing.Size(185, 40);
            this.btnSell.TabIndex = 110;
            this.btnSell.Tag = false;
            this.btnSell.Text = "卖出";
            this.btnSell.UseVisualStyleBackColor = false;
            // 
            // btnBuy
            // 
            this.btnBuy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(61)))), ((int)(((byte)(61)))));
            this.btnBuy.FlatAppearance.BorderSize = 0;
            this.btnBuy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(8)))), ((int)(((byte)(8)))));
            this.btnBuy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(29)))), ((int)(((byte)(29)))));
            this.btnBuy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBuy.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnBuy.ForeColor = System.Drawing.Color.White;
            this.btnBuy.Location = new System.Drawing.Point(12, 200);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Size = new System.Drawing.Size(185, 40);
            this.btnBuy.TabIndex = 109;
            this.btnBuy.Tag = true;
            this.btnBuy.Text = "买入";
            this.btnBuy.UseVisualStyleBackColor = false;
            // 
            // checkBoxOrderDlg
            // 
            this.checkBoxOrderDlg.AutoSize = true;
            this.checkBoxOrderDlg.Location = new System.Drawing.Point(12, 251);
            this.checkBoxOrderDlg.Name = "checkBoxOrderDlg";
            this.checkBoxOrderDlg.Size = new System.Drawing.Size(84, 16);
            this.checkBoxOrderDlg.TabIndex = 111;
            this.checkBoxOrderDlg.Text = "下单需确认";
            this.checkBoxOrderDlg.UseVisualStyleBackColor = true;
            // 
            // checkBoxTradeRule
            // 
            this.checkBoxTradeRule.AutoSize = true;
            this.checkBoxTradeRule.Location = new System.Drawing.Point(102, 251);
            this.checkBoxTradeRule.Name = "checkBoxTradeRule";
            this.checkBoxTradeRule.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTradeRule.TabIndex = 112;
            this.checkBoxTradeRule.Text = "启用交易规则";
            this.checkBoxTradeRule.UseVisualStyleBackColor = true;
            this.checkBoxTradeRule.Visible = false;
            // 
            // checkBoxTemplate
            // 
            this.checkBoxTemplate.AutoSize = true;
            this.checkBoxTemplate.Location = new System.Drawing.Point(204, 251);
            this.checkBoxTemplate.Name = "checkBoxTemplate";
            this.checkBoxTemplate.Size = new System.Drawing.Size(96, 16);
            this.checkBoxTemplate.TabIndex = 113;
            this.checkBoxTemplate.Text = "启用算法交易";
            this.checkBoxTemplate.UseVisualStyleBackColor = true;
            // 
            // buttonMBSZ
            // 
            this.buttonMBSZ.Location = new System.Drawing.Point(313, 246);
            this.buttonMBSZ.Name = "buttonMBSZ";
            this.buttonMBSZ.Size = new System.Drawing.Size(77, 25);
            this.buttonMBSZ.TabIndex = 114;
            this.buttonMBSZ.Text = "模板设置";
            this.buttonMBSZ.UseVisualStyleBackColor = true;
            // 
            // labelPY
            // 
            this.labelPY.AutoSize = true;
            this.labelPY.Location = new System.Drawing.Point(203, 165);
            this.labelPY.Name = "labelPY";
            this.labelPY.Size = new System.Drawing.Size(29, 12);
            this.labelPY.TabIndex = 118;
            this.labelPY.Text = "偏移";
            // 
            // labelT
            // 
            this.labelT.AutoSize = true;
            this.labelT.Location = new System.Drawing.Point(359, 165);
            this.labelT.Name = "labelT";
            this.labelT.Size = new System.Drawing.Size(17, 12);
            this.labelT.TabIndex = 118;
            this.labelT.Text = "跳";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 165);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 118;
            this.label1.Text = "价格:";
            // 
            // comboBoxOrderRule
            // 
            this.comboBoxOrderRule.DisplayMember = "Description";
            this.comboBoxOrderRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOrderRule.FormattingEnabled = true;
            this.comboBoxOrderRule.Location = new System.Drawing.Point(57, 68);
            this.comboBoxOrderRule.Name = "comboBoxOrderRule";
            this.comboBoxOrderRule.Size = new System.Drawing.Size(138, 20);
            this.comboBoxOrderRule.TabIndex = 119;
            this.comboBoxOrderRule.ValueMember = "value";
            // 
            // labelDM
            // 
            this.labelDM.AutoSize = true;
            this.labelDM.Location = new System.Drawing.Point(16, 14);
            this.labelDM.Name = "labelDM";
            this.labelDM.Size = new System.Drawing.Size(35, 12);
            this.labelDM.TabIndex = 0;
            this.labelDM.Text = "代码:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 42);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 120;
            this.label3.Text = "账户:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 71);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 12);
            this.label4.TabIndex = 120;
            this.label4.Text = "数量:";
            // 
            // labelG
            // 
            this.labelG.AutoSize = true;
            this.labelG.Location = new System.Drawing.Point(359, 71);
            this.labelG.Name = "labelG";
            this.labelG.Size = new System.Drawing.Size(17, 12);
            this.labelG.TabIndex = 118;
            this.labelG.Text = "股";
            // 
            // buttonCang
            // 
            this.buttonCang.Location = new System.Drawing.Point(57, 8);
            this.buttonCang.Name = "buttonCang";
            this.buttonCang.Size = new System.Drawing.Size(28, 25);
            this.buttonCang.TabIndex = 122;
            this.buttonCang.Text = "仓";
            this.buttonCang.UseVisualStyleBackColor = true;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.buttonCang);
            this.panelMain.Controls.Add(this.txtDisable);
            this.panelMain.Controls.Add(this.numericUpDownPrice);
            this.panelMain.Controls.Add(this.numericUpDownPY);
            this.panelMain.Controls.Add(this.buttonMBSZ);
            this.panelMain.Controls.Add(this.checkBoxTemplate);
            this.panelMain.Controls.Add(this.checkBoxTradeRule);
            this.panelMain.Controls.Add(this.checkBoxOrderDlg);
            this.panelMain.Controls.Add(this.btnBuy);
            this.panelMain.Controls.Add(this.label4);
            this.panelMain.Controls.Add(this.btnSell);
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Controls.Add(this.comboBoxPriceType);
            this.panelMain.Controls.Add(this.labelDM);
            this.panelMain.Controls.Add(this.numericUpDownD);
            this.panelMain.Controls.Add(this.comboBoxOrderRule);
            this.panelMain.Controls.Add(this.pictureBoxAccPositions);
            this.panelMain.Controls.Add(this.labelG);
            this.panelMain.Controls.Add(this.pictureBoxLock);
            this.panelMain.Controls.Add(this.labelT);
            this.panelMain.Controls.Add(this.comboBoxTradeAccList);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Controls.Add(this.contractPropertyInput1);
            this.panelMain.Controls.Add(this.labelPY);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(402, 295);
            this.panelMain.TabIndex = 0;
            // 
            // txtDisable
            // 
            this.txtDisable.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtDisable.Location = new System.Drawing.Point(236, 160);
            this.txtDisable.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.txtDisable.Name = "txtDisable";
            this.txtDisable.Size = new System.Drawing.Size(119, 21);
            this.txtDisable.TabIndex = 123;
            this.txtDisable.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDisable.Enabled = false;
            // 
            // panelAccSetting
            // 
            this.panelAccSetting.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelAccSetting.Location = new System.Drawing.Point(402, 0);
            this.panelAccSetting.Name = "panelAccSetting";
            this.panelAccSetting.Size = new System.Drawing.Size(600, 295);
            this.panelAccSetting.TabIndex = 1;
            this.panelAccSetting.Visible = false;
            // 
            // StockQuickOrder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelAccSetting);
            this.Controls.Add(this.panelMain);
            this.Name = "StockQuickOrder";
            this.Size = new System.Drawing.Size(804, 295);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxTradeAccList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccPositions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDisable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
        }

        private BriviVik.Modules.Common.View.Common.SearchItemInput contractPropertyInput1;
        private DevExpress.XtraEditors.CheckedComboBoxEdit comboBoxTradeAccList;
        private System.Windows.Forms.PictureBox pictureBoxLock;
        private System.Windows.Forms.PictureBox pictureBoxAccPositions;
        private System.Windows.Forms.NumericUpDown numericUpDownD;
        private System.Windows.Forms.ComboBox comboBoxPriceType;
        private System.Windows.Forms.NumericUpDown numericUpDownPrice;
        private System.Windows.Forms.NumericUpDown numericUpDownPY;
        private System.Windows.Forms.Button btnSell;
        private System.Windows.Forms.Button btnBuy;
        private System.Windows.Forms.CheckBox checkBoxOrderDlg;
        private System.Windows.Forms.CheckBox checkBoxTradeRule;
        private System.Windows.Forms.CheckBox checkBoxTemplate;
        private System.Windows.Forms.Button buttonMBSZ;
        private System.Windows.Forms.Label labelPY;
        private System.Windows.Forms.Label labelT;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxOrderRule;
        private System.Windows.Forms.Label labelDM;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelG;
        private System.Windows.Forms.Button buttonCang;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelAccSetting;
        private System.Windows.Forms.NumericUpDown txtDisable;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
    }
}
