namespace BriviVik.Modules.KChart.Views.Chart
{
    partial class KLineIndexBarUC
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
            this.extendBar = new LanroVik.ExtendToolBar.ExtendBar();
            this.SuspendLayout();
            // 
            // extendBar
            // 
            this.extendBar.Location = new System.Drawing.Point(0, 0);
            this.extendBar.Name = "extendBar";
            this.extendBar.TabIndex = 0;
            this.extendBar.Text = "extendBar";
            // 
            // KLineIndexBarUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.DimGray;
            this.Controls.Add(this.extendBar);
            this.Name = "KLineIndexBarUC";
            this.Size = new System.Drawing.Size(1000, 22);
            this.Visible = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion        

        private LanroVik.ExtendToolBar.ExtendBar extendBar;
    }
}
