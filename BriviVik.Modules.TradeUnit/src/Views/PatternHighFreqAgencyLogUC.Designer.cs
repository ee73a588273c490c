namespace BriviVik.Modules.TradeUnit.Views
{
    partial class PatternHighFreqAgencyLogUC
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

        #region Windows Form Designer generated code

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.plRight = new System.Windows.Forms.Panel();
            this.gcEventLog = new DevExpress.XtraGrid.GridControl();
            this.gvEventLog = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnCreateTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnOpSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnContent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.toolEventDock = new DevExpress.XtraBars.StandaloneBarDockControl();
            this.barManager = new DevExpress.XtraBars.BarManager();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.biRefreshEDetails = new DevExpress.XtraBars.BarButtonItem();
            this.biClearEDetails = new DevExpress.XtraBars.BarButtonItem();
            this.miFirst = new DevExpress.XtraBars.BarButtonItem();
            this.miPre = new DevExpress.XtraBars.BarButtonItem();
            this.miNext = new DevExpress.XtraBars.BarButtonItem();
            this.miLast = new DevExpress.XtraBars.BarButtonItem();
            this.miSearchDays = new DevExpress.XtraBars.BarEditItem();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.miGoPage = new DevExpress.XtraBars.BarButtonItem();
            this.miPageInfo = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.pLinqInstantFeedbackSource = new DevExpress.Data.PLinq.PLinqInstantFeedbackSource();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            this.plRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcEventLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvEventLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = "N0";
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // plRight
            // 
            this.plRight.Controls.Add(this.gcEventLog);
            this.plRight.Controls.Add(this.toolEventDock);
            this.plRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plRight.Location = new System.Drawing.Point(0, 0);
            this.plRight.Name = "plRight";
            this.plRight.Size = new System.Drawing.Size(525, 544);
            this.plRight.TabIndex = 6;
            // 
            // gcEventLog
            // 
            this.gcEventLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcEventLog.Location = new System.Drawing.Point(0, 29);
            this.gcEventLog.MainView = this.gvEventLog;
            this.gcEventLog.Name = "gcEventLog";
            this.gcEventLog.Size = new System.Drawing.Size(525, 515);
            this.gcEventLog.TabIndex = 1;
            this.gcEventLog.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvEventLog});
            // 
            // gvEventLog
            // 
            this.gvEventLog.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnCreateTime,
            this.gridColumnOpSource,
            this.gridColumnContent});
            this.gvEventLog.GridControl = this.gcEventLog;
            this.gvEventLog.Name = "gvEventLog";
            this.gvEventLog.OptionsBehavior.Editable = false;
            this.gvEventLog.OptionsBehavior.ReadOnly = true;
            this.gvEventLog.OptionsView.ShowGroupPanel = false;
            // 
            // gridColumnCreateTime
            // 
            this.gridColumnCreateTime.Caption = "时间";
            this.gridColumnCreateTime.FieldName = "CreateTime";
            this.gridColumnCreateTime.Name = "gridColumnCreateTime";
            this.gridColumnCreateTime.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnCreateTime.Visible = true;
            this.gridColumnCreateTime.VisibleIndex = 0;
            this.gridColumnCreateTime.Width = 130;
            // 
            // gridColumnOpSource
            // 
            this.gridColumnOpSource.Caption = "操作源";
            this.gridColumnOpSource.FieldName = "OpSource";
            this.gridColumnOpSource.Name = "gridColumnOpSource";
            this.gridColumnOpSource.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnOpSource.Visible = true;
            this.gridColumnOpSource.VisibleIndex = 1;
            this.gridColumnOpSource.Width = 170;
            // 
            // gridColumnContent
            // 
            this.gridColumnContent.Caption = "内容";
            this.gridColumnContent.FieldName = "Content";
            this.gridColumnContent.Name = "gridColumnContent";
            this.gridColumnContent.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumnContent.Visible = true;
            this.gridColumnContent.VisibleIndex = 2;
            this.gridColumnContent.Width = 200;
            // 
            // toolEventDock
            // 
            this.toolEventDock.AutoSize = true;
            this.toolEventDock.CausesValidation = false;
            this.toolEventDock.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolEventDock.Location = new System.Drawing.Point(0, 0);
            this.toolEventDock.Manager = this.barManager;
            this.toolEventDock.Name = "toolEventDock";
            this.toolEventDock.Size = new System.Drawing.Size(525, 29);
            this.toolEventDock.Text = "standaloneBarDockControl1";
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockControls.Add(this.toolEventDock);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.biRefreshEDetails,
            this.biClearEDetails,
            this.miSearchDays,
            this.miFirst,
            this.miPre,
            this.miNext,
            this.miLast,
            this.barStaticItem1,
            this.miGoPage,
            this.miPageInfo});
            this.barManager.MaxItemId = 45;
            // 
            // bar1
            // 
            this.bar1.BarName = "barEventLog";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.biRefreshEDetails),
            new DevExpress.XtraBars.LinkPersistInfo(this.biClearEDetails),
            new DevExpress.XtraBars.LinkPersistInfo(this.miFirst),
            new DevExpress.XtraBars.LinkPersistInfo(this.miPre),
            new DevExpress.XtraBars.LinkPersistInfo(this.miNext),
            new DevExpress.XtraBars.LinkPersistInfo(this.miLast),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.miSearchDays, "", false, true, true, 50),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.miGoPage),
            new DevExpress.XtraBars.LinkPersistInfo(this.miPageInfo)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.AllowRename = true;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DrawBorder = false;
            this.bar1.OptionsBar.RotateWhenVertical = false;
            this.bar1.StandaloneBarDockControl = this.toolEventDock;
            this.bar1.Text = "barEventLog";
            // 
            // biRefreshEDetails
            // 
            this.biRefreshEDetails.Caption = "刷新";
            this.biRefreshEDetails.Id = 33;
            this.biRefreshEDetails.Name = "biRefreshEDetails";
            this.biRefreshEDetails.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biRefreshEDetails_ItemClick);
            // 
            // biClearEDetails
            // 
            this.biClearEDetails.Caption = "清理";
            this.biClearEDetails.Id = 34;
            this.biClearEDetails.Name = "biClearEDetails";
            this.biClearEDetails.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.biClearEDetails_ItemClick);
            // 
            // miFirst
            // 
            this.miFirst.Caption = "首页";
            this.miFirst.Id = 37;
            this.miFirst.Name = "miFirst";
            this.miFirst.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miFirst_ItemClick);
            // 
            // miPre
            // 
            this.miPre.Caption = "上页";
            this.miPre.Id = 38;
            this.miPre.Name = "miPre";
            this.miPre.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miPre_ItemClick);
            // 
            // miNext
            // 
            this.miNext.Caption = "下页";
            this.miNext.Id = 39;
            this.miNext.Name = "miNext";
            this.miNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miNext_ItemClick);
            // 
            // miLast
            // 
            this.miLast.Caption = "末页";
            this.miLast.Id = 40;
            this.miLast.Name = "miLast";
            this.miLast.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miLast_ItemClick);
            // 
            // miSearchDays
            // 
            this.miSearchDays.Caption = "第:";
            this.miSearchDays.Edit = this.repositoryItemSpinEdit1;
            this.miSearchDays.EditValue = "1";
            this.miSearchDays.Id = 36;
            this.miSearchDays.Name = "miSearchDays";
            this.miSearchDays.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Caption = "页";
            this.barStaticItem1.Id = 41;
            this.barStaticItem1.Name = "barStaticItem1";
            // 
            // miGoPage
            // 
            this.miGoPage.Caption = "跳转";
            this.miGoPage.Id = 42;
            this.miGoPage.Name = "miGoPage";
            this.miGoPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.miGoPage_ItemClick);
            // 
            // miPageInfo
            // 
            this.miPageInfo.Caption = "1/0, 共0行, 每页200行";
            this.miPageInfo.Id = 43;
            this.miPageInfo.Name = "miPageInfo";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(525, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 544);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(525, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 544);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(525, 0);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 544);
            // 
            // pLinqInstantFeedbackSource
            // 
            this.pLinqInstantFeedbackSource.GetEnumerable += new System.EventHandler<DevExpress.Data.PLinq.GetEnumerableEventArgs>(this.pLinqInstantFeedbackSource_GetEnumerable);
            // 
            // PatternHighFreqAgencyLogUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.plRight);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PatternHighFreqAgencyLogUC";
            this.Size = new System.Drawing.Size(525, 544);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            this.plRight.ResumeLayout(false);
            this.plRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcEventLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvEventLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel plRight;
        private DevExpress.XtraGrid.GridControl gcEventLog;
        private DevExpress.XtraGrid.Views.Grid.GridView gvEventLog;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnCreateTime;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnOpSource;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnContent;
        private DevExpress.XtraBars.StandaloneBarDockControl toolEventDock;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem biRefreshEDetails;
        private DevExpress.XtraBars.BarButtonItem biClearEDetails;
        private DevExpress.XtraBars.BarButtonItem miFirst;
        private DevExpress.XtraBars.BarButtonItem miPre;
        private DevExpress.XtraBars.BarButtonItem miNext;
        private DevExpress.XtraBars.BarButtonItem miLast;
        private DevExpress.XtraBars.BarEditItem miSearchDays;
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        private DevExpress.XtraBars.BarButtonItem miGoPage;
        private DevExpress.XtraBars.BarStaticItem miPageInfo;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.Data.PLinq.PLinqInstantFeedbackSource pLinqInstantFeedbackSource;
    }
}
