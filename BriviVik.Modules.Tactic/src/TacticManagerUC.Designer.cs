namespace ZenleTec.Modules.Tactic.Views
{
    partial class TacticManagerUC
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tabTacticsManager = new DevExpress.XtraTab.XtraTabControl();
            this.pageFormulars = new DevExpress.XtraTab.XtraTabPage();
            this.pageFuncs = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.tabTacticsManager)).BeginInit();
            this.tabTacticsManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabTacticsManager
            // 
            this.tabTacticsManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabTacticsManager.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Bottom;
            this.tabTacticsManager.Location = new System.Drawing.Point(0, 0);
            this.tabTacticsManager.Name = "tabTacticsManager";
            this.tabTacticsManager.SelectedTabPage = this.pageFormulars;
            this.tabTacticsManager.Size = new System.Drawing.Size(708, 361);
            this.tabTacticsManager.TabIndex = 0;
            this.tabTacticsManager.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.pageFuncs,
            this.pageFormulars});
            this.tabTacticsManager.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabTacticsManager_SelectedPageChanged);
            // 
            // pageFormulars
            // 
            this.pageFormulars.Name = "pageFormulars";
            this.pageFormulars.Size = new System.Drawing.Size(702, 332);
            this.pageFormulars.Text = "公式应用";
            // 
            // pageFuncs
            // 
            this.pageFuncs.Name = "pageFuncs";
            this.pageFuncs.Size = new System.Drawing.Size(702, 332);
            this.pageFuncs.Text = "内建函数";
            // 
            // TacticManagerUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabTacticsManager);
            this.Name = "TacticManagerUC";
            this.Size = new System.Drawing.Size(708, 361);
            ((System.ComponentModel.ISupportInitialize)(this.tabTacticsManager)).EndInit();
            this.tabTacticsManager.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer refreshTimer;
        private TacticManagerSubItems.FuncsUC funcsUC;
        private TacticManagerSubItems.FormualsUC formualsUC;
        private DevExpress.XtraTab.XtraTabControl tabTacticsManager;
        private DevExpress.XtraTab.XtraTabPage pageFormulars;
        private DevExpress.XtraTab.XtraTabPage pageFuncs;
    }
}
