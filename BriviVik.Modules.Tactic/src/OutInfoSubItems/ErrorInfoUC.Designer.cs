namespace ZenleTec.Modules.Tactic.Views.OutInfoSubItems
{
    partial class ErrorInfoUC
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
            this.gridErrors = new DevExpress.XtraGrid.GridControl();
            this.viewMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            ((System.ComponentModel.ISupportInitialize)(this.gridErrors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewMain)).BeginInit();
            this.SuspendLayout();
            // 
            // gridErrors
            // 
            this.gridErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridErrors.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.gridErrors.Location = new System.Drawing.Point(0, 0);
            this.gridErrors.MainView = this.viewMain;
            this.gridErrors.Margin = new System.Windows.Forms.Padding(0);
            this.gridErrors.Name = "gridErrors";
            this.gridErrors.Size = new System.Drawing.Size(400, 200);
            this.gridErrors.TabIndex = 0;
            this.gridErrors.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewMain});
            this.gridErrors.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gridErrors_MouseDoubleClick);
            // 
            // viewMain
            // 
            this.viewMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.viewMain.GridControl = this.gridErrors;
            this.viewMain.Name = "viewMain";
            this.viewMain.OptionsView.ShowGroupPanel = false;
            // 
            // ErrorInfoUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridErrors);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ErrorInfoUC";
            this.Size = new System.Drawing.Size(400, 200);
            ((System.ComponentModel.ISupportInitialize)(this.gridErrors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridErrors;
        private DevExpress.XtraGrid.Views.Grid.GridView viewMain;
    }
}
