namespace BriviVik.Modules.Common.Forms
{
    partial class UCGangedGroup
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            tsGroupList = new LanroVik.ToolStripEx();
            btnCancelAll = new System.Windows.Forms.Button();
            btn_Close = new System.Windows.Forms.Button();
            SuspendLayout();
            //
            // tsGroupList
            //
            tsGroupList.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            tsGroupList.Location = new System.Drawing.Point(0, 0);
            tsGroupList.Name = "tsGroupList";
            tsGroupList.Size = new System.Drawing.Size(256, 0);
            tsGroupList.TabIndex = 0;
            tsGroupList.Text = "toolStrip1";
            //
            // btnCancelAll
            //
            btnCancelAll.Location = new System.Drawing.Point(50, 100);
            btnCancelAll.Name = "btnCancelAll";
            btnCancelAll.Size = new System.Drawing.Size(77, 25);
            btnCancelAll.TabIndex = 1;
            btnCancelAll.Text = "取消分组";
            btnCancelAll.UseVisualStyleBackColor = true;
            btnCancelAll.Click += new System.EventHandler(btnCancelAll_Click);
            //
            // btn_Close
            //
            btn_Close.Location = new System.Drawing.Point(135, 100);
            btn_Close.Name = "btn_Close";
            btn_Close.Size = new System.Drawing.Size(77, 25);
            btn_Close.TabIndex = 2;
            btn_Close.Text = "关闭";
            btn_Close.UseVisualStyleBackColor = true;
            btn_Close.Click += new System.EventHandler(btn_Close_Click);
            //
            // UCGangedGroup
            //
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Font = new System.Drawing.Font("微软雅黑", 9F);
            Controls.Add(btnCancelAll);
            Controls.Add(tsGroupList);
            Controls.Add(btn_Close);
            Name = "UCGangedGroup";
            Size = new System.Drawing.Size(247, 140);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private LanroVik.ToolStripEx tsGroupList;
        private System.Windows.Forms.Button btnCancelAll;
        private System.Windows.Forms.Button btn_Close;
    }
}
