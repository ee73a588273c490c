namespace BriviVik.Modules.Common.View
{
	partial class GoodsRangeSettingUC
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

		private void InitializeComponent()
		{
			this.tlpEnableRange = new System.Windows.Forms.TableLayoutPanel();
			this.ckbEnableEnd = new System.Windows.Forms.CheckBox();
			this.rbSample = new System.Windows.Forms.RadioButton();
			this.rbDate = new System.Windows.Forms.RadioButton();
			this.nudSample = new System.Windows.Forms.NumericUpDown();
			this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
			this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
			this.rbSince = new System.Windows.Forms.RadioButton();
			this.nudSampleUnitValue = new System.Windows.Forms.NumericUpDown();
			this.cmbSampleRangeUnit = new System.Windows.Forms.ComboBox();
			this.tlpEnableRange.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSample)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSampleUnitValue)).BeginInit();
			this.SuspendLayout();
			// 
			// tlpEnableRange
			// 
			this.tlpEnableRange.ColumnCount = 4;
			this.tlpEnableRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpEnableRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpEnableRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpEnableRange.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpEnableRange.Controls.Add(this.ckbEnableEnd, 0, 3);
			this.tlpEnableRange.Controls.Add(this.rbSample, 0, 0);
			this.tlpEnableRange.Controls.Add(this.rbDate, 0, 2);
			this.tlpEnableRange.Controls.Add(this.nudSample, 1, 0);
			this.tlpEnableRange.Controls.Add(this.dtpStartDate, 1, 2);
			this.tlpEnableRange.Controls.Add(this.dtpEndDate, 1, 4);
			this.tlpEnableRange.Controls.Add(this.rbSince, 0, 1);
			this.tlpEnableRange.Controls.Add(this.nudSampleUnitValue, 1, 1);
			this.tlpEnableRange.Controls.Add(this.cmbSampleRangeUnit, 2, 1);
			this.tlpEnableRange.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpEnableRange.Location = new System.Drawing.Point(0, 0);
			this.tlpEnableRange.Margin = new System.Windows.Forms.Padding(0);
			this.tlpEnableRange.Name = "tlpEnableRange";
			this.tlpEnableRange.RowCount = 6;
			this.tlpEnableRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpEnableRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpEnableRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpEnableRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpEnableRange.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpEnableRange.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpEnableRange.Size = new System.Drawing.Size(246, 143);
			this.tlpEnableRange.TabIndex = 14;
			// 
			// ckbEnableEnd
			// 
			this.ckbEnableEnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.ckbEnableEnd.AutoSize = true;
			this.tlpEnableRange.SetColumnSpan(this.ckbEnableEnd, 3);
			this.ckbEnableEnd.Location = new System.Drawing.Point(23, 84);
			this.ckbEnableEnd.Margin = new System.Windows.Forms.Padding(23, 3, 3, 3);
			this.ckbEnableEnd.Name = "ckbEnableEnd";
			this.ckbEnableEnd.Size = new System.Drawing.Size(144, 16);
			this.ckbEnableEnd.TabIndex = 7;
			this.ckbEnableEnd.Text = "结束日期(不更新行情)";
			this.ckbEnableEnd.UseVisualStyleBackColor = true;
			// 
			// rbSample
			// 
			this.rbSample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.rbSample.AutoSize = true;
			this.rbSample.Checked = true;
			this.rbSample.Location = new System.Drawing.Point(3, 3);
			this.rbSample.Name = "rbSample";
			this.rbSample.Size = new System.Drawing.Size(59, 21);
			this.rbSample.TabIndex = 0;
			this.rbSample.TabStop = true;
			this.rbSample.Text = "样本数";
			this.rbSample.UseVisualStyleBackColor = true;
			this.rbSample.CheckedChanged += new System.EventHandler(this.rbRanges_CheckedChanged);
			// 
			// rbDate
			// 
			this.rbDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.rbDate.AutoSize = true;
			this.rbDate.Location = new System.Drawing.Point(3, 57);
			this.rbDate.Name = "rbDate";
			this.rbDate.Size = new System.Drawing.Size(71, 21);
			this.rbDate.TabIndex = 5;
			this.rbDate.Text = "起始日期";
			this.rbDate.UseVisualStyleBackColor = true;
			this.rbDate.CheckedChanged += new System.EventHandler(this.rbRanges_CheckedChanged);
			// 
			// nudSample
			// 
			this.tlpEnableRange.SetColumnSpan(this.nudSample, 2);
			this.nudSample.Location = new System.Drawing.Point(80, 3);
			this.nudSample.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
			this.nudSample.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudSample.Name = "nudSample";
			this.nudSample.Size = new System.Drawing.Size(160, 21);
			this.nudSample.TabIndex = 1;
			this.nudSample.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudSample.Value = new decimal(new int[] { 1000, 0, 0, 0 });
			// 
			// dtpStartDate
			// 
			this.tlpEnableRange.SetColumnSpan(this.dtpStartDate, 2);
			this.dtpStartDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
			this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStartDate.Location = new System.Drawing.Point(80, 57);
			this.dtpStartDate.Name = "dtpStartDate";
			this.dtpStartDate.Size = new System.Drawing.Size(160, 21);
			this.dtpStartDate.TabIndex = 6;
			// 
			// dtpEndDate
			// 
			this.tlpEnableRange.SetColumnSpan(this.dtpEndDate, 2);
			this.dtpEndDate.CustomFormat = "yyyy/MM/dd HH:mm:ss";
			this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpEndDate.Location = new System.Drawing.Point(80, 106);
			this.dtpEndDate.Name = "dtpEndDate";
			this.dtpEndDate.Size = new System.Drawing.Size(160, 21);
			this.dtpEndDate.TabIndex = 8;
			// 
			// rbSince
			// 
			this.rbSince.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.rbSince.AutoSize = true;
			this.rbSince.Location = new System.Drawing.Point(3, 30);
			this.rbSince.Name = "rbSince";
			this.rbSince.Size = new System.Drawing.Size(71, 21);
			this.rbSince.TabIndex = 2;
			this.rbSince.Text = "时间以来";
			this.rbSince.UseVisualStyleBackColor = true;
			this.rbSince.CheckedChanged += new System.EventHandler(this.rbRanges_CheckedChanged);
			// 
			// nudSampleUnitValue
			// 
			this.nudSampleUnitValue.Location = new System.Drawing.Point(80, 30);
			this.nudSampleUnitValue.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
			this.nudSampleUnitValue.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudSampleUnitValue.Name = "nudSampleUnitValue";
			this.nudSampleUnitValue.Size = new System.Drawing.Size(64, 21);
			this.nudSampleUnitValue.TabIndex = 3;
			this.nudSampleUnitValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudSampleUnitValue.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// cmbSampleRangeUnit
			// 
			this.cmbSampleRangeUnit.DisplayMember = "Value";
			this.cmbSampleRangeUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSampleRangeUnit.FormattingEnabled = true;
			this.cmbSampleRangeUnit.Location = new System.Drawing.Point(150, 30);
			this.cmbSampleRangeUnit.Name = "cmbSampleRangeUnit";
			this.cmbSampleRangeUnit.Size = new System.Drawing.Size(72, 20);
			this.cmbSampleRangeUnit.TabIndex = 4;
			this.cmbSampleRangeUnit.ValueMember = "Key";
			// 
			// GoodsRangeSettingUC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.tlpEnableRange);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "GoodsRangeSettingUC";
			this.Size = new System.Drawing.Size(246, 143);
			this.tlpEnableRange.ResumeLayout(false);
			this.tlpEnableRange.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSample)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSampleUnitValue)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TableLayoutPanel tlpEnableRange;
		private System.Windows.Forms.CheckBox ckbEnableEnd;
		private System.Windows.Forms.RadioButton rbSample;
		private System.Windows.Forms.RadioButton rbDate;
		private System.Windows.Forms.NumericUpDown nudSample;
		private System.Windows.Forms.DateTimePicker dtpStartDate;
		private System.Windows.Forms.DateTimePicker dtpEndDate;
		private System.Windows.Forms.RadioButton rbSince;
		private System.Windows.Forms.NumericUpDown nudSampleUnitValue;
		private System.Windows.Forms.ComboBox cmbSampleRangeUnit;
	}
}
