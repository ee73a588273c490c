namespace BriviVik.Modules.TradeUnit.Views {
	partial class RealTimeCapitalUserControl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.Bar barRealTime;
		private DevExpress.XtraBars.Bar barStatus;
		private DevExpress.XtraBars.BarButtonItem barIcon;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem barDataSource;
		private DevExpress.XtraBars.BarStaticItem miProcName;
		private DevExpress.XtraBars.BarEditItem miProgress;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
		private System.Windows.Forms.Panel plContent;
		private System.Windows.Forms.SplitContainer scMain;
		private System.Windows.Forms.SplitContainer scFilter;
		private System.Windows.Forms.SplitContainer scContent;
		private DevExpress.XtraGrid.GridControl gcSummary;
		private DevExpress.XtraGrid.Views.Grid.GridView viewSummary;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.barManager = new DevExpress.XtraBars.BarManager();
			this.barRealTime = new DevExpress.XtraBars.Bar();
			this.barIcon = new DevExpress.XtraBars.BarButtonItem();
			this.barDataSource = new DevExpress.XtraBars.BarButtonItem();
			this.barStatus = new DevExpress.XtraBars.Bar();
			this.miProcName = new DevExpress.XtraBars.BarStaticItem();
			this.miProgress = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.plContent = new System.Windows.Forms.Panel();
			this.scMain = new System.Windows.Forms.SplitContainer();
			this.scContent = new System.Windows.Forms.SplitContainer();
			this.gcSummary = new DevExpress.XtraGrid.GridControl();
			this.viewSummary = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.scFilter = new System.Windows.Forms.SplitContainer();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
			this.scMain.Panel1.SuspendLayout();
			this.scMain.Panel2.SuspendLayout();
			this.scMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.scContent)).BeginInit();
			this.scContent.Panel1.SuspendLayout();
			this.scContent.Panel2.SuspendLayout();
			this.scContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gcSummary)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewSummary)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.scFilter)).BeginInit();
			this.scFilter.SuspendLayout();
			this.SuspendLayout();
			// 
			// barManager
			// 
			this.barManager.AllowCustomization = false;
			this.barManager.AllowQuickCustomization = false;
			this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barRealTime,
            this.barStatus});
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barIcon,
            this.barDataSource,
            this.miProcName,
            this.miProgress});
			this.barManager.MaxItemId = 3;
			this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1});
			// 
			// barRealTime
			// 
			this.barRealTime.BarName = "Main menu";
			this.barRealTime.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
			this.barRealTime.DockCol = 0;
			this.barRealTime.DockRow = 0;
			this.barRealTime.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barRealTime.HideWhenMerging = DevExpress.Utils.DefaultBoolean.False;
			this.barRealTime.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barIcon),
            new DevExpress.XtraBars.LinkPersistInfo(this.barDataSource)});
			this.barRealTime.OptionsBar.AllowQuickCustomization = false;
			this.barRealTime.OptionsBar.DisableClose = true;
			this.barRealTime.OptionsBar.DrawBorder = false;
			this.barRealTime.OptionsBar.RotateWhenVertical = false;
			this.barRealTime.Text = "Main menu";
			// 
			// barIcon
			// 
			this.barIcon.Caption = "实时资金曲线";
			this.barIcon.Id = 0;
			this.barIcon.Name = "barIcon";
			this.barIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			// 
			// barDataSource
			// 
			this.barDataSource.Caption = "数据源设置";
			this.barDataSource.Id = 2;
			this.barDataSource.Name = "barDataSource";
			this.barDataSource.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barDataSource_ItemClick);
			// 
			// barStatus
			// 
			this.barStatus.BarName = "barStatus";
			this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.barStatus.DockCol = 0;
			this.barStatus.DockRow = 0;
			this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.miProcName),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.miProgress, "", false, true, true, 256)});
			this.barStatus.OptionsBar.AllowQuickCustomization = false;
			this.barStatus.OptionsBar.DisableClose = true;
			this.barStatus.OptionsBar.DisableCustomization = true;
			this.barStatus.OptionsBar.DrawBorder = false;
			this.barStatus.Text = "barStatus";
			this.barStatus.Visible = false;
			// 
			// miProcName
			// 
			this.miProcName.Caption = "正在加载策略单元";
			this.miProcName.Id = 26;
			this.miProcName.Name = "miProcName";
			// 
			// miProgress
			// 
			this.miProgress.Caption = "任务进度";
			this.miProgress.Edit = this.repositoryItemProgressBar1;
			this.miProgress.Id = 28;
			this.miProgress.Name = "miProgress";
			// 
			// repositoryItemProgressBar1
			// 
			this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
			this.repositoryItemProgressBar1.ShowTitle = true;
			this.repositoryItemProgressBar1.Step = 1;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this.barManager;
			this.barDockControlTop.Size = new System.Drawing.Size(680, 29);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 418);
			this.barDockControlBottom.Manager = this.barManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(680, 29);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
			this.barDockControlLeft.Manager = this.barManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 389);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(680, 29);
			this.barDockControlRight.Manager = this.barManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 389);
			// 
			// plContent
			// 
			this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.plContent.Location = new System.Drawing.Point(0, 0);
			this.plContent.Name = "plContent";
			this.plContent.Size = new System.Drawing.Size(300, 263);
			this.plContent.TabIndex = 4;
			// 
			// scMain
			// 
			this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.scMain.Location = new System.Drawing.Point(0, 29);
			this.scMain.Margin = new System.Windows.Forms.Padding(0);
			this.scMain.Name = "scMain";
			// 
			// scMain.Panel1
			// 
			this.scMain.Panel1.Controls.Add(this.scContent);
			// 
			// scMain.Panel2
			// 
			this.scMain.Panel2.Controls.Add(this.scFilter);
			this.scMain.Size = new System.Drawing.Size(680, 389);
			this.scMain.SplitterDistance = 300;
			this.scMain.TabIndex = 9;
			// 
			// scContent
			// 
			this.scContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scContent.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.scContent.Location = new System.Drawing.Point(0, 0);
			this.scContent.Margin = new System.Windows.Forms.Padding(0);
			this.scContent.Name = "scContent";
			this.scContent.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// scContent.Panel1
			// 
			this.scContent.Panel1.Controls.Add(this.plContent);
			// 
			// scContent.Panel2
			// 
			this.scContent.Panel2.Controls.Add(this.gcSummary);
			this.scContent.Size = new System.Drawing.Size(300, 389);
			this.scContent.SplitterDistance = 150;
			this.scContent.TabIndex = 0;
			// 
			// gcSummary
			// 
			this.gcSummary.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gcSummary.Location = new System.Drawing.Point(0, 0);
			this.gcSummary.MainView = this.viewSummary;
			this.gcSummary.MenuManager = this.barManager;
			this.gcSummary.Name = "gcSummary";
			this.gcSummary.Size = new System.Drawing.Size(300, 122);
			this.gcSummary.TabIndex = 0;
			this.gcSummary.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewSummary});
			// 
			// viewSummary
			// 
			this.viewSummary.GridControl = this.gcSummary;
			this.viewSummary.Name = "viewSummary";
			this.viewSummary.OptionsCustomization.AllowGroup = false;
			this.viewSummary.OptionsView.ShowGroupPanel = false;
			// 
			// scFilter
			// 
			this.scFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scFilter.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.scFilter.Location = new System.Drawing.Point(0, 0);
			this.scFilter.Margin = new System.Windows.Forms.Padding(0);
			this.scFilter.Name = "scFilter";
			this.scFilter.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.scFilter.Size = new System.Drawing.Size(376, 389);
			this.scFilter.SplitterDistance = 150;
			this.scFilter.TabIndex = 0;
			// 
			// RealTimeCapitalUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.scMain);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "RealTimeCapitalUserControl";
			this.Size = new System.Drawing.Size(680, 447);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
			this.scMain.Panel1.ResumeLayout(false);
			this.scMain.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
			this.scMain.ResumeLayout(false);
			this.scContent.Panel1.ResumeLayout(false);
			this.scContent.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.scContent)).EndInit();
			this.scContent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gcSummary)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewSummary)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.scFilter)).EndInit();
			this.scFilter.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
