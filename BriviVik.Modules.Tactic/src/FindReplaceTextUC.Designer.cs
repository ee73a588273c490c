namespace ZenleTec.Modules.Tactic.Views
{
    partial class FindReplaceTextUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage pageFind;
        private System.Windows.Forms.TabPage pageReplace;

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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.pageFind = new System.Windows.Forms.TabPage();
            this.pageReplace = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.pageFind);
            this.tabControl1.Controls.Add(this.pageReplace);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(493, 185);
            this.tabControl1.TabIndex = 0;
            // 
            // pageFind
            // 
            this.pageFind.Location = new System.Drawing.Point(4, 25);
            this.pageFind.Name = "pageFind";
            this.pageFind.Padding = new System.Windows.Forms.Padding(3);
            this.pageFind.Size = new System.Drawing.Size(485, 156);
            this.pageFind.TabIndex = 0;
            this.pageFind.Text = "查找";
            this.pageFind.UseVisualStyleBackColor = true;
            // 
            // pageReplace
            // 
            this.pageReplace.Location = new System.Drawing.Point(4, 25);
            this.pageReplace.Name = "pageReplace";
            this.pageReplace.Padding = new System.Windows.Forms.Padding(3);
            this.pageReplace.Size = new System.Drawing.Size(485, 156);
            this.pageReplace.TabIndex = 1;
            this.pageReplace.Text = "替换";
            this.pageReplace.UseVisualStyleBackColor = true;
            // 
            // FindReplaceTextUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl1);
            this.Name = "FindReplaceTextUC";
            this.Size = new System.Drawing.Size(493, 185);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
