namespace DumpSender.Views
{
    partial class LogUC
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

        #region Windows 窗体设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.lbNotice = new System.Windows.Forms.Label();
            this.btnNoCreateUpload = new System.Windows.Forms.Button();
            this.tableLayoutPanel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.AutoSize = true;
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel7.Controls.Add(this.lbNotice, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.btnNoCreateUpload, 1, 0);
            this.tableLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel7.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(388, 30);
            this.tableLayoutPanel7.TabIndex = 4;
            // 
            // lbNotice
            // 
            this.lbNotice.AutoSize = true;
            this.lbNotice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbNotice.ForeColor = System.Drawing.Color.Red;
            this.lbNotice.Location = new System.Drawing.Point(3, 0);
            this.lbNotice.Name = "lbNotice";
            this.lbNotice.Size = new System.Drawing.Size(304, 30);
            this.lbNotice.TabIndex = 1;
            this.lbNotice.Text = "lbNotice";
            this.lbNotice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbNotice.Visible = false;
            // 
            // btnNoCreateUpload
            // 
            this.btnNoCreateUpload.Location = new System.Drawing.Point(313, 3);
            this.btnNoCreateUpload.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.btnNoCreateUpload.Name = "btnNoCreateUpload";
            this.btnNoCreateUpload.Size = new System.Drawing.Size(75, 23);
            this.btnNoCreateUpload.TabIndex = 2;
            this.btnNoCreateUpload.Text = "发送";
            this.btnNoCreateUpload.UseVisualStyleBackColor = true;
            // 
            // LogUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel7);
            this.Name = "LogUC";
            this.Size = new System.Drawing.Size(388, 30);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel7.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.Label lbNotice;
        private System.Windows.Forms.Button btnNoCreateUpload;
    }
}
