using System.ComponentModel;
using System.Windows.Forms;

namespace BriviVik.Modules.TradeUnit.Views.ScreenGoodsSubItems
{
    partial class ScreenGoodsTimeSettingUC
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
			this.chkPushMobile = new System.Windows.Forms.CheckBox();
			this.panelCustomQuote = new System.Windows.Forms.FlowLayoutPanel();
			this.textBoxTargetQuotesType = new System.Windows.Forms.TextBox();
			this.btnCustomBlocks = new System.Windows.Forms.Button();
			this.radioBtnAppend = new System.Windows.Forms.RadioButton();
			this.radioBtnReplace = new System.Windows.Forms.RadioButton();
			this.cmbMark = new System.Windows.Forms.ComboBox();
			this.txtMark = new System.Windows.Forms.TextBox();
			this.tplTimeSetting = new System.Windows.Forms.TableLayoutPanel();
			this.label3 = new System.Windows.Forms.Label();
			this.edtTerm = new System.Windows.Forms.NumericUpDown();
			this.edtStartTime = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.timeradioBtn2 = new System.Windows.Forms.RadioButton();
			this.timeradioBtn1 = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.enableTimeCheckBox = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.label5 = new System.Windows.Forms.Label();
			this.timeradioBtn3 = new System.Windows.Forms.RadioButton();
			this.label6 = new System.Windows.Forms.Label();
			this.flpMark = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.panelCustomQuote.SuspendLayout();
			this.tplTimeSetting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.edtTerm)).BeginInit();
			this.tableLayoutPanel3.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.flpMark.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.tplTimeSetting, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.enableTimeCheckBox, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 4);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(460, 380);
			this.tableLayoutPanel1.TabIndex = 18;
			// 
			// chkPushMobile
			// 
			this.chkPushMobile.AutoSize = true;
			this.tplTimeSetting.SetColumnSpan(this.chkPushMobile, 2);
			this.chkPushMobile.Location = new System.Drawing.Point(8, 205);
			this.chkPushMobile.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
			this.chkPushMobile.Name = "chkPushMobile";
			this.chkPushMobile.Size = new System.Drawing.Size(108, 16);
			this.chkPushMobile.TabIndex = 18;
			this.chkPushMobile.Text = "是否推送移动端";
			this.chkPushMobile.UseVisualStyleBackColor = true;
			// 
			// panelCustomQuote
			// 
			this.tplTimeSetting.SetColumnSpan(this.panelCustomQuote, 2);
			this.panelCustomQuote.Controls.Add(this.textBoxTargetQuotesType);
			this.panelCustomQuote.Controls.Add(this.btnCustomBlocks);
			this.panelCustomQuote.Controls.Add(this.radioBtnAppend);
			this.panelCustomQuote.Controls.Add(this.radioBtnReplace);
			this.panelCustomQuote.Location = new System.Drawing.Point(83, 174);
			this.panelCustomQuote.Margin = new System.Windows.Forms.Padding(0);
			this.panelCustomQuote.Name = "panelCustomQuote";
			this.panelCustomQuote.Size = new System.Drawing.Size(482, 28);
			this.panelCustomQuote.TabIndex = 11;
			// 
			// textBoxTargetQuotesType
			// 
			this.textBoxTargetQuotesType.Location = new System.Drawing.Point(3, 3);
			this.textBoxTargetQuotesType.Name = "textBoxTargetQuotesType";
			this.textBoxTargetQuotesType.ReadOnly = true;
			this.textBoxTargetQuotesType.Size = new System.Drawing.Size(153, 21);
			this.textBoxTargetQuotesType.TabIndex = 8;
			// 
			// btnCustomBlocks
			// 
			this.btnCustomBlocks.AutoSize = true;
			this.btnCustomBlocks.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnCustomBlocks.ImageKey = "ShowInvokeInfo.png";
			this.btnCustomBlocks.Location = new System.Drawing.Point(162, 0);
			this.btnCustomBlocks.Name = "btnCustomBlocks";
			this.btnCustomBlocks.Size = new System.Drawing.Size(77, 21);
			this.btnCustomBlocks.TabIndex = 9;
			this.btnCustomBlocks.Text = "选择";
			this.btnCustomBlocks.UseVisualStyleBackColor = true;
			this.btnCustomBlocks.Click += new System.EventHandler(this.btnCustomBlocks_Click);
			// 
			// radioBtnAppend
			// 
			this.radioBtnAppend.AutoSize = true;
			this.radioBtnAppend.Checked = true;
			this.radioBtnAppend.Location = new System.Drawing.Point(245, 6);
			this.radioBtnAppend.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.radioBtnAppend.Name = "radioBtnAppend";
			this.radioBtnAppend.Size = new System.Drawing.Size(47, 16);
			this.radioBtnAppend.TabIndex = 12;
			this.radioBtnAppend.TabStop = true;
			this.radioBtnAppend.Text = "追加";
			this.radioBtnAppend.UseVisualStyleBackColor = true;
			this.radioBtnAppend.CheckedChanged += new System.EventHandler(this.radioBtnAppend_CheckedChanged);
			// 
			// radioBtnReplace
			// 
			this.radioBtnReplace.AutoSize = true;
			this.radioBtnReplace.Location = new System.Drawing.Point(298, 6);
			this.radioBtnReplace.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.radioBtnReplace.Name = "radioBtnReplace";
			this.radioBtnReplace.Size = new System.Drawing.Size(47, 16);
			this.radioBtnReplace.TabIndex = 13;
			this.radioBtnReplace.TabStop = true;
			this.radioBtnReplace.Text = "覆盖";
			this.radioBtnReplace.UseVisualStyleBackColor = true;
			this.radioBtnReplace.CheckedChanged += new System.EventHandler(this.radioBtnReplace_CheckedChanged);
			// 
			// cmbMark
			// 
			this.cmbMark.FormattingEnabled = true;
			this.cmbMark.Location = new System.Drawing.Point(3, 3);
			this.cmbMark.Name = "cmbMark";
			this.cmbMark.Size = new System.Drawing.Size(153, 20);
			this.cmbMark.TabIndex = 2;
			// 
			// txtMark
			// 
			this.txtMark.Location = new System.Drawing.Point(162, 3);
			this.txtMark.Name = "txtMark";
			this.txtMark.Size = new System.Drawing.Size(175, 21);
			this.txtMark.TabIndex = 1;
			// 
			// tplTimeSetting
			// 
			this.tplTimeSetting.AutoSize = true;
			this.tplTimeSetting.ColumnCount = 3;
			this.tplTimeSetting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tplTimeSetting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tplTimeSetting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tplTimeSetting.Controls.Add(this.chkPushMobile, 0, 6);
			this.tplTimeSetting.Controls.Add(this.panelCustomQuote, 1, 5);
			this.tplTimeSetting.Controls.Add(this.label3, 2, 1);
			this.tplTimeSetting.Controls.Add(this.edtTerm, 1, 1);
			this.tplTimeSetting.Controls.Add(this.edtStartTime, 1, 0);
			this.tplTimeSetting.Controls.Add(this.label5, 0, 4);
			this.tplTimeSetting.Controls.Add(this.tableLayoutPanel3, 1, 3);
			this.tplTimeSetting.Controls.Add(this.label4, 0, 2);
			this.tplTimeSetting.Controls.Add(this.label2, 0, 1);
			this.tplTimeSetting.Controls.Add(this.label1, 0, 0);
			this.tplTimeSetting.Controls.Add(this.label6, 0, 5);
			this.tplTimeSetting.Controls.Add(this.flpMark, 1, 4);
			this.tplTimeSetting.Location = new System.Drawing.Point(3, 30);
			this.tplTimeSetting.Name = "tplTimeSetting";
			this.tplTimeSetting.RowCount = 7;
			this.tplTimeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tplTimeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tplTimeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tplTimeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tplTimeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tplTimeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tplTimeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tplTimeSetting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tplTimeSetting.Size = new System.Drawing.Size(454, 224);
			this.tplTimeSetting.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(244, 32);
			this.label3.Margin = new System.Windows.Forms.Padding(5, 5, 3, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 12);
			this.label3.TabIndex = 5;
			this.label3.Text = "分钟";
			// 
			// edtTerm
			// 
			this.edtTerm.Location = new System.Drawing.Point(86, 30);
			this.edtTerm.Name = "edtTerm";
			this.edtTerm.Size = new System.Drawing.Size(180, 21);
			this.edtTerm.TabIndex = 4;
			// 
			// edtStartTime
			// 
			this.tplTimeSetting.SetColumnSpan(this.edtStartTime, 2);
			this.edtStartTime.Location = new System.Drawing.Point(86, 3);
			this.edtStartTime.Name = "edtStartTime";
			this.edtStartTime.Size = new System.Drawing.Size(180, 21);
			this.edtStartTime.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 33);
			this.label2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "执行周期：";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "启动时间：";
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.ColumnCount = 1;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Controls.Add(this.timeradioBtn3, 0, 2);
			this.tableLayoutPanel3.Controls.Add(this.timeradioBtn2, 0, 1);
			this.tableLayoutPanel3.Controls.Add(this.timeradioBtn1, 0, 0);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(86, 78);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 3;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.Size = new System.Drawing.Size(113, 66);
			this.tableLayoutPanel3.TabIndex = 2;
			// 
			// timeradioBtn2
			// 
			this.timeradioBtn2.AutoSize = true;
			this.timeradioBtn2.Location = new System.Drawing.Point(3, 25);
			this.timeradioBtn2.Name = "timeradioBtn2";
			this.timeradioBtn2.Size = new System.Drawing.Size(107, 16);
			this.timeradioBtn2.TabIndex = 8;
			this.timeradioBtn2.TabStop = true;
			this.timeradioBtn2.Text = "最近的整点时间";
			this.timeradioBtn2.UseVisualStyleBackColor = true;
			this.timeradioBtn2.CheckedChanged += new System.EventHandler(this.timeradioBtn2_CheckedChanged);
			// 
			// timeradioBtn1
			// 
			this.timeradioBtn1.AutoSize = true;
			this.timeradioBtn1.Checked = true;
			this.timeradioBtn1.Location = new System.Drawing.Point(3, 3);
			this.timeradioBtn1.Name = "timeradioBtn1";
			this.timeradioBtn1.Size = new System.Drawing.Size(71, 16);
			this.timeradioBtn1.TabIndex = 7;
			this.timeradioBtn1.TabStop = true;
			this.timeradioBtn1.Text = "执行时间";
			this.timeradioBtn1.UseVisualStyleBackColor = true;
			this.timeradioBtn1.CheckedChanged += new System.EventHandler(this.timeradioBtn1_CheckedChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.tplTimeSetting.SetColumnSpan(this.label4, 2);
			this.label4.Location = new System.Drawing.Point(3, 60);
			this.label4.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(101, 12);
			this.label4.TabIndex = 6;
			this.label4.Text = "数据的截至时间：";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(86, 3);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(77, 24);
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "取消(&C)";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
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
			// enableTimeCheckBox
			// 
			this.enableTimeCheckBox.AutoSize = true;
			this.enableTimeCheckBox.Location = new System.Drawing.Point(8, 8);
			this.enableTimeCheckBox.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
			this.enableTimeCheckBox.Name = "enableTimeCheckBox";
			this.enableTimeCheckBox.Size = new System.Drawing.Size(96, 16);
			this.enableTimeCheckBox.TabIndex = 20;
			this.enableTimeCheckBox.Text = "启动定时选股";
			this.enableTimeCheckBox.UseVisualStyleBackColor = true;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.Controls.Add(this.btOK);
			this.flowLayoutPanel1.Controls.Add(this.btCancel);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(291, 346);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(166, 31);
			this.flowLayoutPanel1.TabIndex = 21;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(3, 153);
			this.label5.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(41, 12);
			this.label5.TabIndex = 12;
			this.label5.Text = "标记：";
			// 
			// timeradioBtn3
			// 
			this.timeradioBtn3.AutoSize = true;
			this.timeradioBtn3.Location = new System.Drawing.Point(3, 47);
			this.timeradioBtn3.Name = "timeradioBtn3";
			this.timeradioBtn3.Size = new System.Drawing.Size(107, 16);
			this.timeradioBtn3.TabIndex = 9;
			this.timeradioBtn3.TabStop = true;
			this.timeradioBtn3.Text = "最近的半点时间";
			this.timeradioBtn3.UseVisualStyleBackColor = true;
			this.timeradioBtn3.CheckedChanged += new System.EventHandler(this.timeradioBtn3_CheckedChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(3, 180);
			this.label6.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(77, 12);
			this.label6.TabIndex = 13;
			this.label6.Text = "自定义行情：";
			// 
			// flpMark
			// 
			this.flpMark.AutoSize = true;
			this.tplTimeSetting.SetColumnSpan(this.flpMark, 2);
			this.flpMark.Controls.Add(this.cmbMark);
			this.flpMark.Controls.Add(this.txtMark);
			this.flpMark.Location = new System.Drawing.Point(83, 147);
			this.flpMark.Margin = new System.Windows.Forms.Padding(0);
			this.flpMark.Name = "flpMark";
			this.flpMark.Size = new System.Drawing.Size(340, 27);
			this.flpMark.TabIndex = 19;
			// 
			// ScreenGoodsTimeSettingUC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "ScreenGoodsTimeSettingUC";
			this.Size = new System.Drawing.Size(460, 370);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panelCustomQuote.ResumeLayout(false);
			this.panelCustomQuote.PerformLayout();
			this.tplTimeSetting.ResumeLayout(false);
			this.tplTimeSetting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.edtTerm)).EndInit();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flpMark.ResumeLayout(false);
			this.flpMark.PerformLayout();
			this.ResumeLayout(false);

        }

        #endregion
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tplTimeSetting;
        private Label label3;
        private NumericUpDown edtTerm;
        private DateTimePicker edtStartTime;
        private Label label2;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel3;
        private Label label4;
        private RadioButton timeradioBtn1;
        private RadioButton timeradioBtn2;
        private FlowLayoutPanel panelCustomQuote;
        private TextBox textBoxTargetQuotesType;
        private Button btnCustomBlocks;
        private RadioButton radioBtnAppend;
        private RadioButton radioBtnReplace;
        private ComboBox cmbMark;
        private TextBox txtMark;
        private CheckBox chkPushMobile;
        private Button btOK;
        private Button btCancel;
        private CheckBox enableTimeCheckBox;
        private Label label5;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton timeradioBtn3;
        private Label label6;
		private FlowLayoutPanel flpMark;
    }
}
