namespace ZenleTec.Modules.Tactic.Views.OutInfoSubItems
{
    partial class SearchInfoUC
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
            this.gridSearchs = new DevExpress.XtraGrid.GridControl();
            this.viewMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridSearchs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewMain)).BeginInit();
            this.SuspendLayout();
            // 
            // gridSearchs
            // 
            this.gridSearchs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridSearchs.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.gridSearchs.Location = new System.Drawing.Point(0, 0);
            this.gridSearchs.MainView = this.viewMain;
            this.gridSearchs.Margin = new System.Windows.Forms.Padding(0);
            this.gridSearchs.Name = "gridSearchs";
            this.gridSearchs.Size = new System.Drawing.Size(400, 200);
            this.gridSearchs.TabIndex = 0;
            this.gridSearchs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewMain});
            this.gridSearchs.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gridSearchs_MouseDoubleClick);
            // 
            // viewMain
            // 
            this.viewMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.viewMain.GridControl = this.gridSearchs;
            this.viewMain.Name = "viewMain";
            this.viewMain.OptionsView.ShowGroupPanel = false;
            // 
            // SearchInfoUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridSearchs);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SearchInfoUC";
            this.Size = new System.Drawing.Size(400, 200);
            ((System.ComponentModel.ISupportInitialize)(this.gridSearchs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridSearchs;
        private DevExpress.XtraGrid.Views.Grid.GridView viewMain;
    }
}
