namespace BriviVik.Modules.TradeUnit.Views
{
    partial class TradeUnitTimeApplyHistoryUC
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TradeUnitTimeApplyHistoryUC));
            this.plContent = new System.Windows.Forms.Panel();
            this.tlSpace = new DevExpress.XtraTreeList.TreeList();
            this.imgMain = new System.Windows.Forms.ImageList(this.components);
            this.plContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).BeginInit();
            this.SuspendLayout();
            // 
            // plContent
            // 
            this.plContent.Controls.Add(this.tlSpace);
            this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plContent.Location = new System.Drawing.Point(0, 0);
            this.plContent.Name = "plContent";
            this.plContent.Size = new System.Drawing.Size(1469, 449);
            this.plContent.TabIndex = 4;
            // 
            // tlSpace
            // 
            this.tlSpace.ColumnsImageList = this.imgMain;
            this.tlSpace.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlSpace.Location = new System.Drawing.Point(0, 0);
            this.tlSpace.Name = "tlSpace";
            this.tlSpace.OptionsBehavior.PopulateServiceColumns = true;
            this.tlSpace.OptionsLayout.AddNewColumns = false;
            this.tlSpace.OptionsLayout.LayoutVersion = "1.0";
            this.tlSpace.RowHeight = 24;
            this.tlSpace.Size = new System.Drawing.Size(1469, 449);
            this.tlSpace.TabIndex = 0;
            // 
            // imgMain
            // 
            this.imgMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgMain.ImageStream")));
            this.imgMain.TransparentColor = System.Drawing.Color.Transparent;
            this.imgMain.Images.SetKeyName(0, "Collapse.png");
            this.imgMain.Images.SetKeyName(1, "Expand.png");
            // 
            // TradeUnitTimeApplyHistoryUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plContent);
            this.Name = "TradeUnitTimeApplyHistoryUC";
            this.Size = new System.Drawing.Size(1469, 449);
            this.plContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel plContent;
        private DevExpress.XtraTreeList.TreeList tlSpace;
        private System.Windows.Forms.ImageList imgMain;
    }
}
