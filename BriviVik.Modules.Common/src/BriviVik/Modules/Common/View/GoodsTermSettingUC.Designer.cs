namespace BriviVik.Modules.Common.View
{
	partial class GoodsTermSettingUC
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
			this.tlpEnableTerm = new System.Windows.Forms.TableLayoutPanel();
			this.nudNValue = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.cmbTerm = new System.Windows.Forms.ComboBox();
			this.tlpEnableTerm.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudNValue)).BeginInit();
			this.SuspendLayout();
			// 
			// tlpEnableTerm
			// 
			this.tlpEnableTerm.ColumnCount = 4;
			this.tlpEnableTerm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpEnableTerm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpEnableTerm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpEnableTerm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpEnableTerm.Controls.Add(this.nudNValue, 0, 0);
			this.tlpEnableTerm.Controls.Add(this.label8, 0, 0);
			this.tlpEnableTerm.Controls.Add(this.cmbTerm, 0, 0);
			this.tlpEnableTerm.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpEnableTerm.Location = new System.Drawing.Point(0, 0);
			this.tlpEnableTerm.Margin = new System.Windows.Forms.Padding(0);
			this.tlpEnableTerm.Name = "tlpEnableTerm";
			this.tlpEnableTerm.RowCount = 2;
			this.tlpEnableTerm.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpEnableTerm.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpEnableTerm.Size = new System.Drawing.Size(239, 29);
			this.tlpEnableTerm.TabIndex = 10;
			// 
			// nudNValue
			// 
			this.nudNValue.Location = new System.Drawing.Point(156, 3);
			this.nudNValue.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
			this.nudNValue.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudNValue.Name = "nudNValue";
			this.nudNValue.Size = new System.Drawing.Size(64, 21);
			this.nudNValue.TabIndex = 1;
			this.nudNValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudNValue.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// label8
			// 
			this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(106, 0);
			this.label8.Margin = new System.Windows.Forms.Padding(0);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(47, 27);
			this.label8.TabIndex = 7;
			this.label8.Text = "  N值：";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbTerm
			// 
			this.cmbTerm.DisplayMember = "Value";
			this.cmbTerm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTerm.FormattingEnabled = true;
			this.cmbTerm.Location = new System.Drawing.Point(3, 3);
			this.cmbTerm.Name = "cmbTerm";
			this.cmbTerm.Size = new System.Drawing.Size(100, 20);
			this.cmbTerm.TabIndex = 0;
			this.cmbTerm.ValueMember = "Key";
			// 
			// GoodsTermSettingUC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.tlpEnableTerm);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "GoodsTermSettingUC";
			this.Size = new System.Drawing.Size(239, 29);
			this.tlpEnableTerm.ResumeLayout(false);
			this.tlpEnableTerm.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudNValue)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TableLayoutPanel tlpEnableTerm;
		private System.Windows.Forms.NumericUpDown nudNValue;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cmbTerm;
	}
}
