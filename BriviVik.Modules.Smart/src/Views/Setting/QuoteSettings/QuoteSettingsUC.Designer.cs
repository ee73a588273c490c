namespace BriviVik.Modules.Smart.Views.Setting.QuoteSettings
{
    partial class QuoteSettingsUC
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxTFont = new System.Windows.Forms.GroupBox();
            this.rdBtnFontMinimumT = new System.Windows.Forms.RadioButton();
            this.rdBtnFontLessT = new System.Windows.Forms.RadioButton();
            this.rdBtnFontMiddleT = new System.Windows.Forms.RadioButton();
            this.rdBtnFontMoreT = new System.Windows.Forms.RadioButton();
            this.rdBtnFontMaximumT = new System.Windows.Forms.RadioButton();
            this.chkFontBlodT = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gBoxFontSet = new System.Windows.Forms.GroupBox();
            this.btnColors = new System.Windows.Forms.Button();
            this.rdBtnFontMinimum = new System.Windows.Forms.RadioButton();
            this.rdBtnFontLess = new System.Windows.Forms.RadioButton();
            this.rdBtnFontMiddle = new System.Windows.Forms.RadioButton();
            this.rdBtnFontMore = new System.Windows.Forms.RadioButton();
            this.rdBtnFontMaximum = new System.Windows.Forms.RadioButton();
            this.chkFontBlod = new System.Windows.Forms.CheckBox();
            this.gBoxQuoteSet = new System.Windows.Forms.GroupBox();
            this.chkTimerRefresh = new System.Windows.Forms.CheckBox();
            this.comRefreshInterval = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.chkFilterSmallOpenCapital = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbAmount = new System.Windows.Forms.TextBox();
            this.chkWriteBasicData = new System.Windows.Forms.CheckBox();
            this.chkReadBaseData = new System.Windows.Forms.CheckBox();
            this.chkTickRice = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxTFont.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gBoxFontSet.SuspendLayout();
            this.gBoxQuoteSet.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.groupBoxTFont, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.gBoxFontSet, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.gBoxQuoteSet, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 15);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 9;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(570, 487);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // groupBoxTFont
            // 
            this.groupBoxTFont.Controls.Add(this.rdBtnFontMinimumT);
            this.groupBoxTFont.Controls.Add(this.rdBtnFontLessT);
            this.groupBoxTFont.Controls.Add(this.rdBtnFontMiddleT);
            this.groupBoxTFont.Controls.Add(this.rdBtnFontMoreT);
            this.groupBoxTFont.Controls.Add(this.rdBtnFontMaximumT);
            this.groupBoxTFont.Controls.Add(this.chkFontBlodT);
            this.groupBoxTFont.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxTFont.Location = new System.Drawing.Point(3, 280);
            this.groupBoxTFont.Name = "groupBoxTFont";
            this.groupBoxTFont.Size = new System.Drawing.Size(564, 50);
            this.groupBoxTFont.TabIndex = 5;
            this.groupBoxTFont.TabStop = false;
            this.groupBoxTFont.Text = "T型报价的字体设置";
            // 
            // rdBtnFontMinimumT
            // 
            this.rdBtnFontMinimumT.AutoSize = true;
            this.rdBtnFontMinimumT.Location = new System.Drawing.Point(300, 20);
            this.rdBtnFontMinimumT.Name = "rdBtnFontMinimumT";
            this.rdBtnFontMinimumT.Size = new System.Drawing.Size(47, 16);
            this.rdBtnFontMinimumT.TabIndex = 11;
            this.rdBtnFontMinimumT.TabStop = true;
            this.rdBtnFontMinimumT.Text = "最小";
            this.rdBtnFontMinimumT.UseVisualStyleBackColor = true;
            // 
            // rdBtnFontLessT
            // 
            this.rdBtnFontLessT.AutoSize = true;
            this.rdBtnFontLessT.Location = new System.Drawing.Point(241, 20);
            this.rdBtnFontLessT.Name = "rdBtnFontLessT";
            this.rdBtnFontLessT.Size = new System.Drawing.Size(47, 16);
            this.rdBtnFontLessT.TabIndex = 10;
            this.rdBtnFontLessT.TabStop = true;
            this.rdBtnFontLessT.Text = "较小";
            this.rdBtnFontLessT.UseVisualStyleBackColor = true;
            // 
            // rdBtnFontMiddleT
            // 
            this.rdBtnFontMiddleT.AutoSize = true;
            this.rdBtnFontMiddleT.Location = new System.Drawing.Point(194, 20);
            this.rdBtnFontMiddleT.Name = "rdBtnFontMiddleT";
            this.rdBtnFontMiddleT.Size = new System.Drawing.Size(35, 16);
            this.rdBtnFontMiddleT.TabIndex = 9;
            this.rdBtnFontMiddleT.TabStop = true;
            this.rdBtnFontMiddleT.Text = "中";
            this.rdBtnFontMiddleT.UseVisualStyleBackColor = true;
            // 
            // rdBtnFontMoreT
            // 
            this.rdBtnFontMoreT.AutoSize = true;
            this.rdBtnFontMoreT.Location = new System.Drawing.Point(135, 20);
            this.rdBtnFontMoreT.Name = "rdBtnFontMoreT";
            this.rdBtnFontMoreT.Size = new System.Drawing.Size(47, 16);
            this.rdBtnFontMoreT.TabIndex = 8;
            this.rdBtnFontMoreT.TabStop = true;
            this.rdBtnFontMoreT.Text = "较大";
            this.rdBtnFontMoreT.UseVisualStyleBackColor = true;
            // 
            // rdBtnFontMaximumT
            // 
            this.rdBtnFontMaximumT.AutoSize = true;
            this.rdBtnFontMaximumT.Location = new System.Drawing.Point(76, 20);
            this.rdBtnFontMaximumT.Name = "rdBtnFontMaximumT";
            this.rdBtnFontMaximumT.Size = new System.Drawing.Size(47, 16);
            this.rdBtnFontMaximumT.TabIndex = 7;
            this.rdBtnFontMaximumT.TabStop = true;
            this.rdBtnFontMaximumT.Text = "最大";
            this.rdBtnFontMaximumT.UseVisualStyleBackColor = true;
            // 
            // chkFontBlodT
            // 
            this.chkFontBlodT.AutoSize = true;
            this.chkFontBlodT.Location = new System.Drawing.Point(17, 20);
            this.chkFontBlodT.Name = "chkFontBlodT";
            this.chkFontBlodT.Size = new System.Drawing.Size(48, 16);
            this.chkFontBlodT.TabIndex = 6;
            this.chkFontBlodT.Text = "加粗";
            this.chkFontBlodT.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 455);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(564, 29);
            this.panel1.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(485, 1);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(77, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "关闭(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // gBoxFontSet
            // 
            this.gBoxFontSet.Controls.Add(this.btnColors);
            this.gBoxFontSet.Controls.Add(this.rdBtnFontMinimum);
            this.gBoxFontSet.Controls.Add(this.rdBtnFontLess);
            this.gBoxFontSet.Controls.Add(this.rdBtnFontMiddle);
            this.gBoxFontSet.Controls.Add(this.rdBtnFontMore);
            this.gBoxFontSet.Controls.Add(this.rdBtnFontMaximum);
            this.gBoxFontSet.Controls.Add(this.chkFontBlod);
            this.gBoxFontSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxFontSet.Location = new System.Drawing.Point(3, 189);
            this.gBoxFontSet.Name = "gBoxFontSet";
            this.gBoxFontSet.Size = new System.Drawing.Size(564, 75);
            this.gBoxFontSet.TabIndex = 2;
            this.gBoxFontSet.TabStop = false;
            this.gBoxFontSet.Text = "行情报价的字体颜色设置";
            // 
            // btnColors
            // 
            this.btnColors.Location = new System.Drawing.Point(17, 44);
            this.btnColors.Name = "btnColors";
            this.btnColors.Size = new System.Drawing.Size(271, 25);
            this.btnColors.TabIndex = 6;
            this.btnColors.Text = "颜色设置";
            this.btnColors.UseVisualStyleBackColor = true;
            this.btnColors.Click += new System.EventHandler(this.BtnColors_Click);
            // 
            // rdBtnFontMinimum
            // 
            this.rdBtnFontMinimum.AutoSize = true;
            this.rdBtnFontMinimum.Location = new System.Drawing.Point(300, 20);
            this.rdBtnFontMinimum.Name = "rdBtnFontMinimum";
            this.rdBtnFontMinimum.Size = new System.Drawing.Size(47, 16);
            this.rdBtnFontMinimum.TabIndex = 5;
            this.rdBtnFontMinimum.TabStop = true;
            this.rdBtnFontMinimum.Text = "最小";
            this.rdBtnFontMinimum.UseVisualStyleBackColor = true;
            // 
            // rdBtnFontLess
            // 
            this.rdBtnFontLess.AutoSize = true;
            this.rdBtnFontLess.Location = new System.Drawing.Point(241, 20);
            this.rdBtnFontLess.Name = "rdBtnFontLess";
            this.rdBtnFontLess.Size = new System.Drawing.Size(47, 16);
            this.rdBtnFontLess.TabIndex = 4;
            this.rdBtnFontLess.TabStop = true;
            this.rdBtnFontLess.Text = "较小";
            this.rdBtnFontLess.UseVisualStyleBackColor = true;
            // 
            // rdBtnFontMiddle
            // 
            this.rdBtnFontMiddle.AutoSize = true;
            this.rdBtnFontMiddle.Location = new System.Drawing.Point(194, 20);
            this.rdBtnFontMiddle.Name = "rdBtnFontMiddle";
            this.rdBtnFontMiddle.Size = new System.Drawing.Size(35, 16);
            this.rdBtnFontMiddle.TabIndex = 3;
            this.rdBtnFontMiddle.TabStop = true;
            this.rdBtnFontMiddle.Text = "中";
            this.rdBtnFontMiddle.UseVisualStyleBackColor = true;
            // 
            // rdBtnFontMore
            // 
            this.rdBtnFontMore.AutoSize = true;
            this.rdBtnFontMore.Location = new System.Drawing.Point(135, 20);
            this.rdBtnFontMore.Name = "rdBtnFontMore";
            this.rdBtnFontMore.Size = new System.Drawing.Size(47, 16);
            this.rdBtnFontMore.TabIndex = 2;
            this.rdBtnFontMore.TabStop = true;
            this.rdBtnFontMore.Text = "较大";
            this.rdBtnFontMore.UseVisualStyleBackColor = true;
            // 
            // rdBtnFontMaximum
            // 
            this.rdBtnFontMaximum.AutoSize = true;
            this.rdBtnFontMaximum.Location = new System.Drawing.Point(76, 20);
            this.rdBtnFontMaximum.Name = "rdBtnFontMaximum";
            this.rdBtnFontMaximum.Size = new System.Drawing.Size(47, 16);
            this.rdBtnFontMaximum.TabIndex = 1;
            this.rdBtnFontMaximum.TabStop = true;
            this.rdBtnFontMaximum.Text = "最大";
            this.rdBtnFontMaximum.UseVisualStyleBackColor = true;
            // 
            // chkFontBlod
            // 
            this.chkFontBlod.AutoSize = true;
            this.chkFontBlod.Location = new System.Drawing.Point(17, 20);
            this.chkFontBlod.Name = "chkFontBlod";
            this.chkFontBlod.Size = new System.Drawing.Size(48, 16);
            this.chkFontBlod.TabIndex = 0;
            this.chkFontBlod.Text = "加粗";
            this.chkFontBlod.UseVisualStyleBackColor = true;
            // 
            // gBoxQuoteSet
            // 
            this.gBoxQuoteSet.Controls.Add(this.chkTimerRefresh);
            this.gBoxQuoteSet.Controls.Add(this.comRefreshInterval);
            this.gBoxQuoteSet.Controls.Add(this.tableLayoutPanel2);
            this.gBoxQuoteSet.Controls.Add(this.chkWriteBasicData);
            this.gBoxQuoteSet.Controls.Add(this.chkReadBaseData);
            this.gBoxQuoteSet.Controls.Add(this.chkTickRice);
            this.gBoxQuoteSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBoxQuoteSet.Location = new System.Drawing.Point(3, 3);
            this.gBoxQuoteSet.Name = "gBoxQuoteSet";
            this.gBoxQuoteSet.Size = new System.Drawing.Size(564, 170);
            this.gBoxQuoteSet.TabIndex = 1;
            this.gBoxQuoteSet.TabStop = false;
            this.gBoxQuoteSet.Text = "行情设置";
            // 
            // chkTimerRefresh
            // 
            this.chkTimerRefresh.AutoSize = true;
            this.chkTimerRefresh.Location = new System.Drawing.Point(17, 111);
            this.chkTimerRefresh.Name = "chkTimerRefresh";
            this.chkTimerRefresh.Size = new System.Drawing.Size(156, 16);
            this.chkTimerRefresh.TabIndex = 6;
            this.chkTimerRefresh.Text = "定时刷新排序的间隔时间";
            this.chkTimerRefresh.UseVisualStyleBackColor = true;
            // 
            // comRefreshInterval
            // 
            this.comRefreshInterval.DisplayMember = "Text";
            this.comRefreshInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comRefreshInterval.FormattingEnabled = true;
            this.comRefreshInterval.Location = new System.Drawing.Point(177, 109);
            this.comRefreshInterval.Name = "comRefreshInterval";
            this.comRefreshInterval.Size = new System.Drawing.Size(111, 20);
            this.comRefreshInterval.TabIndex = 5;
            this.comRefreshInterval.ValueMember = "Value";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.chkFilterSmallOpenCapital, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label1, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.tbAmount, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(14, 38);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(544, 25);
            this.tableLayoutPanel2.TabIndex = 3;
            // 
            // chkFilterSmallOpenCapital
            // 
            this.chkFilterSmallOpenCapital.AutoSize = true;
            this.chkFilterSmallOpenCapital.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkFilterSmallOpenCapital.Location = new System.Drawing.Point(3, 3);
            this.chkFilterSmallOpenCapital.Name = "chkFilterSmallOpenCapital";
            this.chkFilterSmallOpenCapital.Size = new System.Drawing.Size(240, 19);
            this.chkFilterSmallOpenCapital.TabIndex = 1;
            this.chkFilterSmallOpenCapital.Text = "主力、指数、连续中不显示持仓资金小于";
            this.chkFilterSmallOpenCapital.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(289, 5);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(252, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "亿的合约";
            // 
            // tbAmount
            // 
            this.tbAmount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbAmount.Location = new System.Drawing.Point(246, 0);
            this.tbAmount.Margin = new System.Windows.Forms.Padding(0);
            this.tbAmount.Name = "tbAmount";
            this.tbAmount.Size = new System.Drawing.Size(40, 21);
            this.tbAmount.TabIndex = 3;
            this.tbAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // chkWriteBasicData
            // 
            this.chkWriteBasicData.AutoSize = true;
            this.chkWriteBasicData.Location = new System.Drawing.Point(17, 65);
            this.chkWriteBasicData.Name = "chkWriteBasicData";
            this.chkWriteBasicData.Size = new System.Drawing.Size(204, 16);
            this.chkWriteBasicData.TabIndex = 2;
            this.chkWriteBasicData.Text = "自定义行情板块自动写入基础数据";
            this.chkWriteBasicData.UseVisualStyleBackColor = true;
            // 
            // chkReadBaseData
            // 
            this.chkReadBaseData.AutoSize = true;
            this.chkReadBaseData.Location = new System.Drawing.Point(17, 88);
            this.chkReadBaseData.Name = "chkReadBaseData";
            this.chkReadBaseData.Size = new System.Drawing.Size(204, 16);
            this.chkReadBaseData.TabIndex = 2;
            this.chkReadBaseData.Text = "启用定时读取自定义行情基础数据";
            this.chkReadBaseData.UseVisualStyleBackColor = true;
            // 
            // chkTickRice
            // 
            this.chkTickRice.AutoSize = true;
            this.chkTickRice.Location = new System.Drawing.Point(17, 20);
            this.chkTickRice.Name = "chkTickRice";
            this.chkTickRice.Size = new System.Drawing.Size(282, 16);
            this.chkTickRice.TabIndex = 0;
            this.chkTickRice.Text = "行情的价格颜色按涨跌显示(不勾选按涨跌S显示)";
            this.chkTickRice.UseVisualStyleBackColor = true;
            // 
            // QuoteSettingsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "QuoteSettingsUC";
            this.Size = new System.Drawing.Size(600, 520);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBoxTFont.ResumeLayout(false);
            this.groupBoxTFont.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.gBoxFontSet.ResumeLayout(false);
            this.gBoxFontSet.PerformLayout();
            this.gBoxQuoteSet.ResumeLayout(false);
            this.gBoxQuoteSet.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox gBoxQuoteSet;
        private System.Windows.Forms.CheckBox chkReadBaseData;
        private System.Windows.Forms.CheckBox chkFilterSmallOpenCapital;
        private System.Windows.Forms.CheckBox chkTickRice;
        private System.Windows.Forms.GroupBox gBoxFontSet;
        private System.Windows.Forms.RadioButton rdBtnFontMore;
        private System.Windows.Forms.RadioButton rdBtnFontMaximum;
        private System.Windows.Forms.CheckBox chkFontBlod;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton rdBtnFontMinimum;
        private System.Windows.Forms.RadioButton rdBtnFontLess;
        private System.Windows.Forms.RadioButton rdBtnFontMiddle;
        private System.Windows.Forms.CheckBox chkWriteBasicData;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbAmount;
        private System.Windows.Forms.ComboBox comRefreshInterval;
        private System.Windows.Forms.Button btnColors;
        private System.Windows.Forms.GroupBox groupBoxTFont;
        private System.Windows.Forms.RadioButton rdBtnFontMinimumT;
        private System.Windows.Forms.RadioButton rdBtnFontLessT;
        private System.Windows.Forms.RadioButton rdBtnFontMiddleT;
        private System.Windows.Forms.RadioButton rdBtnFontMoreT;
        private System.Windows.Forms.RadioButton rdBtnFontMaximumT;
        private System.Windows.Forms.CheckBox chkFontBlodT;
        private System.Windows.Forms.CheckBox chkTimerRefresh;
    }
}
