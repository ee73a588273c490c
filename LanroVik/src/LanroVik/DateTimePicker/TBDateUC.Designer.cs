using LanroVik.DateTimePicker;

namespace LanroVik.DateTimePicker
{
    public partial class TBDateUC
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.plDTopButtons = new System.Windows.Forms.Panel();
            this.lblTopYear = new System.Windows.Forms.Label();
            this.btnYInc = new LanroVik.DateTimePicker.TBDateButton();
            this.btnMInc = new LanroVik.DateTimePicker.TBDateButton();
            this.btnMRe = new LanroVik.DateTimePicker.TBDateButton();
            this.btnYRe = new LanroVik.DateTimePicker.TBDateButton();
            this.plSwichContainer = new System.Windows.Forms.Panel();
            this.plDTopButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // plDTopButtons
            // 
            this.plDTopButtons.Controls.Add(this.lblTopYear);
            this.plDTopButtons.Controls.Add(this.btnYInc);
            this.plDTopButtons.Controls.Add(this.btnMInc);
            this.plDTopButtons.Controls.Add(this.btnMRe);
            this.plDTopButtons.Controls.Add(this.btnYRe);
            this.plDTopButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.plDTopButtons.Location = new System.Drawing.Point(0, 0);
            this.plDTopButtons.Name = "plDTopButtons";
            this.plDTopButtons.Size = new System.Drawing.Size(296, 31);
            this.plDTopButtons.TabIndex = 3;
            // 
            // lblTopYear
            // 
            this.lblTopYear.Location = new System.Drawing.Point(74, 3);
            this.lblTopYear.Name = "lblTopYear";
            this.lblTopYear.Size = new System.Drawing.Size(133, 24);
            this.lblTopYear.TabIndex = 21;
            this.lblTopYear.Text = "2021-07-05";
            this.lblTopYear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTopYear.Click += new System.EventHandler(this.lblTopYear_Click);
            // 
            // btnYInc
            // 
            this.btnYInc.FlatAppearance.BorderSize = 0;
            this.btnYInc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnYInc.Location = new System.Drawing.Point(249, 3);
            this.btnYInc.Name = "btnYInc";
            this.btnYInc.Size = new System.Drawing.Size(35, 24);
            this.btnYInc.TabIndex = 20;
            this.btnYInc.Text = ">>";
            this.btnYInc.UseVisualStyleBackColor = false;
            this.btnYInc.Click += new System.EventHandler(this.btnYInc_Click);
            // 
            // btnMInc
            // 
            this.btnMInc.FlatAppearance.BorderSize = 0;
            this.btnMInc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMInc.Location = new System.Drawing.Point(215, 3);
            this.btnMInc.Name = "btnMInc";
            this.btnMInc.Size = new System.Drawing.Size(30, 24);
            this.btnMInc.TabIndex = 19;
            this.btnMInc.Text = ">";
            this.btnMInc.UseVisualStyleBackColor = false;
            this.btnMInc.Click += new System.EventHandler(this.btnMInc_Click);
            // 
            // btnMRe
            // 
            this.btnMRe.FlatAppearance.BorderSize = 0;
            this.btnMRe.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMRe.Location = new System.Drawing.Point(38, 3);
            this.btnMRe.Name = "btnMRe";
            this.btnMRe.Size = new System.Drawing.Size(30, 24);
            this.btnMRe.TabIndex = 18;
            this.btnMRe.Text = "<";
            this.btnMRe.UseVisualStyleBackColor = false;
            this.btnMRe.Click += new System.EventHandler(this.btnMRe_Click);
            // 
            // btnYRe
            // 
            this.btnYRe.FlatAppearance.BorderSize = 0;
            this.btnYRe.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnYRe.Location = new System.Drawing.Point(4, 3);
            this.btnYRe.Name = "btnYRe";
            this.btnYRe.Size = new System.Drawing.Size(35, 24);
            this.btnYRe.TabIndex = 17;
            this.btnYRe.Text = "<<";
            this.btnYRe.UseVisualStyleBackColor = false;
            this.btnYRe.Click += new System.EventHandler(this.btnYRe_Click);
            // 
            // plSwichContainer
            // 
            this.plSwichContainer.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.plSwichContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plSwichContainer.Location = new System.Drawing.Point(0, 31);
            this.plSwichContainer.Name = "plSwichContainer";
            this.plSwichContainer.Size = new System.Drawing.Size(296, 156);
            this.plSwichContainer.TabIndex = 4;
            // 
            // TBDateUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.plSwichContainer);
            this.Controls.Add(this.plDTopButtons);
            this.Name = "TBDateUC";
            this.Size = new System.Drawing.Size(296, 187);
            this.plDTopButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel plDTopButtons;
        private System.Windows.Forms.Label lblTopYear;
        private TBDateButton btnYInc;
        private TBDateButton btnMInc;
        private TBDateButton btnMRe;
        private TBDateButton btnYRe;
        private System.Windows.Forms.Panel plSwichContainer;
    }
}
