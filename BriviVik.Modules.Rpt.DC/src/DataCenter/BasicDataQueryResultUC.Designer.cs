namespace ZenleTec.Modules.Rpt.Views.DataCenter
{
    partial class BasicDataQueryResultUC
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicDataQueryResultUC));
            this.treeResult = new DevExpress.XtraTreeList.TreeList();
            this.imgMain = new System.Windows.Forms.ImageList();
            this.lblProgress = new System.Windows.Forms.Label();
            this.pbMain = new System.Windows.Forms.ProgressBar();
            this.lblQueue = new System.Windows.Forms.Label();
            this.tlpBottom = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.treeResult)).BeginInit();
            this.tlpBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeResult
            // 
            this.treeResult.ColumnsImageList = this.imgMain;
            this.treeResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeResult.Location = new System.Drawing.Point(0, 0);
            this.treeResult.Name = "treeResult";
            this.treeResult.Size = new System.Drawing.Size(756, 469);
            this.treeResult.TabIndex = 0;
            this.treeResult.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.treeResult_MouseDoubleClick);
            // 
            // imgMain
            // 
            this.imgMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgMain.ImageStream")));
            this.imgMain.TransparentColor = System.Drawing.Color.Transparent;
            this.imgMain.Images.SetKeyName(0, "Collapse.png");
            this.imgMain.Images.SetKeyName(1, "Expand.png");
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(3, 9);
            this.lblProgress.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(41, 12);
            this.lblProgress.TabIndex = 2;
            this.lblProgress.Text = "查询进度:";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pbMain
            // 
            this.pbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbMain.Location = new System.Drawing.Point(3, 3);
            this.pbMain.Name = "pbMain";
            this.pbMain.Size = new System.Drawing.Size(362, 25);
            this.pbMain.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbMain.TabIndex = 1;
            // 
            // lblQueue
            // 
            this.lblQueue.AutoSize = true;
            this.lblQueue.Location = new System.Drawing.Point(712, 9);
            this.lblQueue.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblQueue.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
            this.lblQueue.Name = "lblQueue";
            this.lblQueue.Size = new System.Drawing.Size(41, 12);
            this.lblQueue.TabIndex = 2;
            this.lblQueue.Text = "排队";
            this.lblQueue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tlpBottom
            // 
            this.tlpBottom.ColumnCount = 3;
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBottom.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBottom.Controls.Add(this.lblProgress, 0, 0);
            this.tlpBottom.Controls.Add(this.lblQueue, 2, 0);
            this.tlpBottom.Controls.Add(this.pbMain, 1, 0);
            this.tlpBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tlpBottom.Location = new System.Drawing.Point(0, 438);
            this.tlpBottom.Name = "tlpBottom";
            this.tlpBottom.RowCount = 1;
            this.tlpBottom.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpBottom.Size = new System.Drawing.Size(756, 31);
            this.tlpBottom.TabIndex = 3;
            // 
            // BasicDataQueryResultUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tlpBottom);
            this.Controls.Add(this.treeResult);
            this.Name = "BasicDataQueryResultUC";
            this.Size = new System.Drawing.Size(756, 469);
            ((System.ComponentModel.ISupportInitialize)(this.treeResult)).EndInit();
            this.tlpBottom.ResumeLayout(false);
            this.tlpBottom.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList treeResult;
        private System.Windows.Forms.ImageList imgMain;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.ProgressBar pbMain;
        private System.Windows.Forms.Label lblQueue;
        private System.Windows.Forms.TableLayoutPanel tlpBottom;
    }
}
