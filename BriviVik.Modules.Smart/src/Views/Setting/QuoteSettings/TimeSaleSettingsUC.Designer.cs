using BriviVik.Common.Interface;

namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    partial class TimeSaleSettingsUC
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

        #region Component Designer generated code

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.rdBtnReverseOrder = new System.Windows.Forms.RadioButton();
            this.rdBtnNormalOrder = new System.Windows.Forms.RadioButton();
            this.gBoxTimeSaleSet = new System.Windows.Forms.GroupBox();
            this.chkFix = new System.Windows.Forms.CheckBox();
            this.rdBtnOpenPrice = new System.Windows.Forms.RadioButton();
            this.rdBtnSettlePrice = new System.Windows.Forms.RadioButton();
            this.rdBtnClosePrice = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numDCoordinatePercent = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.gBoxOrder = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1.SuspendLayout();
            this.gBoxTimeSaleSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDCoordinatePercent)).BeginInit();
            this.gBoxOrder.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 455);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(565, 29);
            this.panel1.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(485, 1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "关闭(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // rdBtnReverseOrder
            // 
            this.rdBtnReverseOrder.AutoSize = true;
            this.rdBtnReverseOrder.Location = new System.Drawing.Point(17, 44);
            this.rdBtnReverseOrder.Name = "rdBtnReverseOrder";
            this.rdBtnReverseOrder.Size = new System.Drawing.Size(47, 16);
            this.rdBtnReverseOrder.TabIndex = 1;
            this.rdBtnReverseOrder.TabStop = true;
            this.rdBtnReverseOrder.Text = "倒序";
            this.rdBtnReverseOrder.UseVisualStyleBackColor = true;
            // 
            // rdBtnNormalOrder
            // 
            this.rdBtnNormalOrder.AutoSize = true;
            this.rdBtnNormalOrder.Location = new System.Drawing.Point(17, 21);
            this.rdBtnNormalOrder.Name = "rdBtnNormalOrder";
            this.rdBtnNormalOrder.Size = new System.Drawing.Size(47, 16);
            this.rdBtnNormalOrder.TabIndex = 0;
            this.rdBtnNormalOrder.TabStop = true;
            this.rdBtnNormalOrder.Text = "正序";
            this.rdBtnNormalOrder.UseVisualStyleBackColor = true;
            // 
            // gBoxTimeSaleSet
            // 
            this.gBoxTimeSaleSet.Controls.Add(this.chkFix);
            this.gBoxTimeSaleSet.Controls.Add(this.rdBtnOpenPrice);
            this.gBoxTimeSaleSet.Controls.Add(this.rdBtnSettlePrice);
            this.gBoxTimeSaleSet.Controls.Add(this.rdBtnClosePrice);
            this.gBoxTimeSaleSet.Controls.Add(this.label3);
            this.gBoxTimeSaleSet.Controls.Add(this.label2);
            this.gBoxTimeSaleSet.Controls.Add(this.numDCoordinatePercent);
            this.gBoxTimeSaleSet.Controls.Add(this.label1);
            this.gBoxTimeSaleSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxTimeSaleSet.Location = new System.Drawing.Point(3, 3);
            this.gBoxTimeSaleSet.Name = "gBoxTimeSaleSet";
            this.gBoxTimeSaleSet.Size = new System.Drawing.Size(565, 150);
            this.gBoxTimeSaleSet.TabIndex = 0;
            this.gBoxTimeSaleSet.TabStop = false;
            this.gBoxTimeSaleSet.Text = "分时图设置";
            // 
            // chkFix
            // 
            this.chkFix.AutoSize = true;
            this.chkFix.Location = new System.Drawing.Point(16, 23);
            this.chkFix.Name = "chkFix";
            this.chkFix.Size = new System.Drawing.Size(72, 16);
            this.chkFix.TabIndex = 8;
            this.chkFix.Text = "固定坐标";
            this.chkFix.UseVisualStyleBackColor = true;
            // 
            // rdBtnOpenPrice
            // 
            this.rdBtnOpenPrice.AutoSize = true;
            this.rdBtnOpenPrice.Enabled = false;
            this.rdBtnOpenPrice.Location = new System.Drawing.Point(77, 120);
            this.rdBtnOpenPrice.Name = "rdBtnOpenPrice";
            this.rdBtnOpenPrice.Size = new System.Drawing.Size(59, 16);
            this.rdBtnOpenPrice.TabIndex = 7;
            this.rdBtnOpenPrice.TabStop = true;
            this.rdBtnOpenPrice.Text = "开盘价";
            this.rdBtnOpenPrice.UseVisualStyleBackColor = true;
            // 
            // rdBtnSettlePrice
            // 
            this.rdBtnSettlePrice.AutoSize = true;
            this.rdBtnSettlePrice.Enabled = false;
            this.rdBtnSettlePrice.Location = new System.Drawing.Point(77, 96);
            this.rdBtnSettlePrice.Name = "rdBtnSettlePrice";
            this.rdBtnSettlePrice.Size = new System.Drawing.Size(83, 16);
            this.rdBtnSettlePrice.TabIndex = 6;
            this.rdBtnSettlePrice.TabStop = true;
            this.rdBtnSettlePrice.Text = "昨日结算价";
            this.rdBtnSettlePrice.UseVisualStyleBackColor = true;
            // 
            // rdBtnClosePrice
            // 
            this.rdBtnClosePrice.AutoSize = true;
            this.rdBtnClosePrice.Location = new System.Drawing.Point(77, 72);
            this.rdBtnClosePrice.Name = "rdBtnClosePrice";
            this.rdBtnClosePrice.Size = new System.Drawing.Size(83, 16);
            this.rdBtnClosePrice.TabIndex = 5;
            this.rdBtnClosePrice.TabStop = true;
            this.rdBtnClosePrice.Text = "昨日收盘价";
            this.rdBtnClosePrice.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "参考值类型:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(242, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(227, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "% (显示范围为昨结价|昨收价|开盘价+N%)";
            // 
            // numDCoordinatePercent
            // 
            this.numDCoordinatePercent.DecimalPlaces = 1;
            this.numDCoordinatePercent.Location = new System.Drawing.Point(160, 22);
            this.numDCoordinatePercent.Maximum = new decimal(new int[] {
            -1,
            2147483647,
            0,
            0});
            this.numDCoordinatePercent.Name = "numDCoordinatePercent";
            this.numDCoordinatePercent.Size = new System.Drawing.Size(80, 21);
            this.numDCoordinatePercent.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(90, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "，坐标范围";
            // 
            // gBoxOrder
            // 
            this.gBoxOrder.Controls.Add(this.rdBtnReverseOrder);
            this.gBoxOrder.Controls.Add(this.rdBtnNormalOrder);
            this.gBoxOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxOrder.Location = new System.Drawing.Point(3, 169);
            this.gBoxOrder.Name = "gBoxOrder";
            this.gBoxOrder.Size = new System.Drawing.Size(565, 72);
            this.gBoxOrder.TabIndex = 1;
            this.gBoxOrder.TabStop = false;
            this.gBoxOrder.Text = "分笔成交顺序";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.gBoxTimeSaleSet, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gBoxOrder, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 4);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 15);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(571, 487);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // TimeSaleSettingsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TimeSaleSettingsUC";
            this.Size = new System.Drawing.Size(600, 520);
            this.panel1.ResumeLayout(false);
            this.gBoxTimeSaleSet.ResumeLayout(false);
            this.gBoxTimeSaleSet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDCoordinatePercent)).EndInit();
            this.gBoxOrder.ResumeLayout(false);
            this.gBoxOrder.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton rdBtnReverseOrder;
        private System.Windows.Forms.RadioButton rdBtnNormalOrder;
        private System.Windows.Forms.GroupBox gBoxTimeSaleSet;
        private System.Windows.Forms.GroupBox gBoxOrder;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numDCoordinatePercent;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rdBtnClosePrice;
        private System.Windows.Forms.RadioButton rdBtnSettlePrice;
        private System.Windows.Forms.RadioButton rdBtnOpenPrice;
        private System.Windows.Forms.CheckBox chkFix;
    }
}
