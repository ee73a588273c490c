namespace ZenleTec.Modules.Rpt.Views
{
    partial class StrategyDetailUC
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
            this.tlpSettingFirst = new System.Windows.Forms.TableLayoutPanel();
            this.btnTradeReview = new System.Windows.Forms.Button();
            this.edtEndDate = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.edtBeginDate = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tlpSettingSecond = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.rdbCalcType_Geo = new System.Windows.Forms.RadioButton();
            this.rdbCalcType_Sum = new System.Windows.Forms.RadioButton();
            this.btnSetWeight = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnSaveAsDefault = new System.Windows.Forms.Button();
            this.btnCreateReport = new System.Windows.Forms.Button();
            this.edtInitCapital = new System.Windows.Forms.NumericUpDown();
            this.lblStrInitCapital = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.barStatus = new System.Windows.Forms.StatusStrip();
            this.btnExportPdf = new System.Windows.Forms.Button();
            this.tlpSettingFirst.SuspendLayout();
            this.tlpSettingSecond.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtInitCapital)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpSettingFirst
            // 
            this.tlpSettingFirst.ColumnCount = 7;
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSettingFirst.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSettingFirst.Controls.Add(this.btnTradeReview, 5, 0);
            this.tlpSettingFirst.Controls.Add(this.edtEndDate, 3, 0);
            this.tlpSettingFirst.Controls.Add(this.label2, 2, 0);
            this.tlpSettingFirst.Controls.Add(this.edtBeginDate, 1, 0);
            this.tlpSettingFirst.Controls.Add(this.label4, 6, 0);
            this.tlpSettingFirst.Controls.Add(this.label1, 0, 0);
            this.tlpSettingFirst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSettingFirst.Location = new System.Drawing.Point(0, 0);
            this.tlpSettingFirst.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSettingFirst.Name = "tlpSettingFirst";
            this.tlpSettingFirst.RowCount = 1;
            this.tlpSettingFirst.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSettingFirst.Size = new System.Drawing.Size(1246, 30);
            this.tlpSettingFirst.TabIndex = 9;
            // 
            // btnTradeReview
            // 
            this.btnTradeReview.Location = new System.Drawing.Point(465, 3);
            this.btnTradeReview.Name = "btnTradeReview";
            this.btnTradeReview.Size = new System.Drawing.Size(75, 23);
            this.btnTradeReview.TabIndex = 8;
            this.btnTradeReview.Text = "复盘";
            this.btnTradeReview.UseVisualStyleBackColor = true;
            this.btnTradeReview.Click += new System.EventHandler(this.btnTradeReview_Click);
            // 
            // edtEndDate
            // 
            this.edtEndDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.edtEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.edtEndDate.Location = new System.Drawing.Point(269, 3);
            this.edtEndDate.Name = "edtEndDate";
            this.edtEndDate.Size = new System.Drawing.Size(160, 21);
            this.edtEndDate.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(234, 8);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = " 到 ";
            // 
            // edtBeginDate
            // 
            this.edtBeginDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.edtBeginDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.edtBeginDate.Location = new System.Drawing.Point(68, 3);
            this.edtBeginDate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.edtBeginDate.Name = "edtBeginDate";
            this.edtBeginDate.Size = new System.Drawing.Size(160, 21);
            this.edtBeginDate.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(546, 8);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 12);
            this.label4.TabIndex = 9;
            this.label4.Text = "(注:仅信号可供参考)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 8);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "统计时间:";
            // 
            // tlpSettingSecond
            // 
            this.tlpSettingSecond.ColumnCount = 10;
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingSecond.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSettingSecond.Controls.Add(this.flowLayoutPanel1, 3, 0);
            this.tlpSettingSecond.Controls.Add(this.btnClose, 9, 0);
            this.tlpSettingSecond.Controls.Add(this.btnSave, 7, 0);
            this.tlpSettingSecond.Controls.Add(this.btnSaveAsDefault, 6, 0);
            this.tlpSettingSecond.Controls.Add(this.btnCreateReport, 5, 0);
            this.tlpSettingSecond.Controls.Add(this.edtInitCapital, 1, 0);
            this.tlpSettingSecond.Controls.Add(this.lblStrInitCapital, 0, 0);
            this.tlpSettingSecond.Controls.Add(this.btnExportPdf, 8, 0);
            this.tlpSettingSecond.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSettingSecond.Location = new System.Drawing.Point(0, 30);
            this.tlpSettingSecond.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSettingSecond.Name = "tlpSettingSecond";
            this.tlpSettingSecond.RowCount = 1;
            this.tlpSettingSecond.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSettingSecond.Size = new System.Drawing.Size(1246, 30);
            this.tlpSettingSecond.TabIndex = 9;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.label5);
            this.flowLayoutPanel1.Controls.Add(this.rdbCalcType_Geo);
            this.flowLayoutPanel1.Controls.Add(this.rdbCalcType_Sum);
            this.flowLayoutPanel1.Controls.Add(this.btnSetWeight);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(255, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(252, 29);
            this.flowLayoutPanel1.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 8);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "计算方式:";
            // 
            // rdbCalcType_Geo
            // 
            this.rdbCalcType_Geo.AutoSize = true;
            this.rdbCalcType_Geo.Location = new System.Drawing.Point(68, 6);
            this.rdbCalcType_Geo.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.rdbCalcType_Geo.Name = "rdbCalcType_Geo";
            this.rdbCalcType_Geo.Size = new System.Drawing.Size(47, 16);
            this.rdbCalcType_Geo.TabIndex = 1;
            this.rdbCalcType_Geo.TabStop = true;
            this.rdbCalcType_Geo.Text = "几何";
            this.rdbCalcType_Geo.UseVisualStyleBackColor = true;
            this.rdbCalcType_Geo.CheckedChanged += new System.EventHandler(this.rdbCalcType_Geo_CheckedChanged);
            // 
            // rdbCalcType_Sum
            // 
            this.rdbCalcType_Sum.AutoSize = true;
            this.rdbCalcType_Sum.Location = new System.Drawing.Point(121, 6);
            this.rdbCalcType_Sum.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.rdbCalcType_Sum.Name = "rdbCalcType_Sum";
            this.rdbCalcType_Sum.Size = new System.Drawing.Size(47, 16);
            this.rdbCalcType_Sum.TabIndex = 2;
            this.rdbCalcType_Sum.TabStop = true;
            this.rdbCalcType_Sum.Text = "算术";
            this.rdbCalcType_Sum.UseVisualStyleBackColor = true;
            this.rdbCalcType_Sum.CheckedChanged += new System.EventHandler(this.rdbCalcType_Sum_CheckedChanged);
            // 
            // btnSetWeight
            // 
            this.btnSetWeight.Location = new System.Drawing.Point(174, 3);
            this.btnSetWeight.Name = "btnSetWeight";
            this.btnSetWeight.Size = new System.Drawing.Size(75, 23);
            this.btnSetWeight.TabIndex = 3;
            this.btnSetWeight.Text = "报告权重";
            this.btnSetWeight.UseVisualStyleBackColor = true;
            this.btnSetWeight.Click += new System.EventHandler(this.btnSetWeight_Click);
            // 
            // btnExportPdf
            // 
            this.btnExportPdf.Location = new System.Drawing.Point(793, 3);
            this.btnExportPdf.Name = "btnExportPdf";
            this.btnExportPdf.Size = new System.Drawing.Size(75, 23);
            this.btnExportPdf.TabIndex = 17;
            this.btnExportPdf.Text = "打印Pdf";
            this.btnExportPdf.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(874, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 16;
            this.btnClose.Text = "关闭(&X)";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(712, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 15;
            this.btnSave.Text = "保存(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnSaveAsDefault
            // 
            this.btnSaveAsDefault.Location = new System.Drawing.Point(631, 3);
            this.btnSaveAsDefault.Name = "btnSaveAsDefault";
            this.btnSaveAsDefault.Size = new System.Drawing.Size(75, 23);
            this.btnSaveAsDefault.TabIndex = 14;
            this.btnSaveAsDefault.Text = "设为默认";
            this.btnSaveAsDefault.UseVisualStyleBackColor = true;
            this.btnSaveAsDefault.Click += new System.EventHandler(this.btnSaveAsDefault_Click);
            // 
            // btnCreateReport
            // 
            this.btnCreateReport.Location = new System.Drawing.Point(550, 3);
            this.btnCreateReport.Name = "btnCreateReport";
            this.btnCreateReport.Size = new System.Drawing.Size(75, 23);
            this.btnCreateReport.TabIndex = 13;
            this.btnCreateReport.Text = "重新生成";
            this.btnCreateReport.UseVisualStyleBackColor = true;
            this.btnCreateReport.Click += new System.EventHandler(this.btnCreateReport_Click);
            // 
            // edtInitCapital
            // 
            this.edtInitCapital.DecimalPlaces = 2;
            this.edtInitCapital.Location = new System.Drawing.Point(91, 2);
            this.edtInitCapital.Margin = new System.Windows.Forms.Padding(2);
            this.edtInitCapital.Name = "edtInitCapital";
            this.edtInitCapital.Size = new System.Drawing.Size(122, 21);
            this.edtInitCapital.TabIndex = 11;
            // 
            // lblStrInitCapital
            // 
            this.lblStrInitCapital.AutoSize = true;
            this.lblStrInitCapital.Location = new System.Drawing.Point(3, 6);
            this.lblStrInitCapital.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.lblStrInitCapital.Name = "lblStrInitCapital";
            this.lblStrInitCapital.Size = new System.Drawing.Size(83, 12);
            this.lblStrInitCapital.TabIndex = 10;
            this.lblStrInitCapital.Text = "最大投入资金(万):";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tlpSettingFirst, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tlpSettingSecond, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.barStatus, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1246, 457);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // barStatus
            // 
            this.barStatus.Location = new System.Drawing.Point(0, 435);
            this.barStatus.Name = "barStatus";
            this.barStatus.Size = new System.Drawing.Size(1246, 22);
            this.barStatus.TabIndex = 10;
            this.barStatus.Text = "statusStrip1";
            // 
            // StrategyDetailUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "StrategyDetailUC";
            this.Size = new System.Drawing.Size(1246, 457);
            this.tlpSettingFirst.ResumeLayout(false);
            this.tlpSettingFirst.PerformLayout();
            this.tlpSettingSecond.ResumeLayout(false);
            this.tlpSettingSecond.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edtInitCapital)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker edtBeginDate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker edtEndDate;
        private System.Windows.Forms.Button btnTradeReview;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblStrInitCapital;
        private System.Windows.Forms.NumericUpDown edtInitCapital;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton rdbCalcType_Geo;
        private System.Windows.Forms.RadioButton rdbCalcType_Sum;
        private System.Windows.Forms.Button btnSetWeight;
        private System.Windows.Forms.Button btnCreateReport;
        private System.Windows.Forms.Button btnSaveAsDefault;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TableLayoutPanel tlpSettingFirst;
        private System.Windows.Forms.TableLayoutPanel tlpSettingSecond;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.StatusStrip barStatus;
        private System.Windows.Forms.Button btnExportPdf;
    }
}
