namespace BriviVik.Modules.Rpt.Views
{
	partial class SlidingOptimizeResultUC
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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SlidingOptimizeResultUC));
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barRealTime = new DevExpress.XtraBars.Bar();
			this.barIcon = new DevExpress.XtraBars.BarButtonItem();
			this.barBtnOpen = new DevExpress.XtraBars.BarButtonItem();
			this.barBtnClose = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.repositoryItemDateEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
			this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemRadioGroup1 = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
			this.barStatus = new DevExpress.XtraBars.Bar();
			this.barStatusItem = new DevExpress.XtraBars.BarStaticItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barButtonItem7 = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
			this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.plContent = new System.Windows.Forms.Panel();
			this.tlSpace = new DevExpress.XtraTreeList.TreeList();
			this.imgMain = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			this.plContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tlSpace)).BeginInit();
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
			this.barStatusItem,
			this.barBtnOpen,
			this.barBtnClose,
			this.barButtonItem7,
			this.barStaticItem1,
			this.barStaticItem2,
			this.barEditItem1,
			this.barButtonItem1});
			this.barManager.MaxItemId = 27;
			this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEdit1,
			this.repositoryItemDateEdit1,
			this.repositoryItemDateEdit2,
			this.repositoryItemSpinEdit1,
			this.repositoryItemRadioGroup1,
			this.repositoryItemCheckEdit1,
			this.repositoryItemSpinEdit2});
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
			new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.barIcon, false),
			new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barBtnOpen, DevExpress.XtraBars.BarItemPaintStyle.Standard),
			new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barBtnClose, DevExpress.XtraBars.BarItemPaintStyle.Standard)});
			this.barRealTime.Offset = 1;
			this.barRealTime.OptionsBar.AllowQuickCustomization = false;
			this.barRealTime.OptionsBar.DisableClose = true;
			this.barRealTime.OptionsBar.DrawBorder = false;
			this.barRealTime.OptionsBar.RotateWhenVertical = false;
			this.barRealTime.Text = "Main menu";
			// 
			// barIcon
			// 
			this.barIcon.Caption = "递进优化结果";
			this.barIcon.Id = 0;
			this.barIcon.Name = "barIcon";
			this.barIcon.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barIcon.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// barBtnOpen
			// 
			this.barBtnOpen.Caption = "打开K线";
			this.barBtnOpen.Hint = "打开";
			this.barBtnOpen.Id = 7;
			this.barBtnOpen.Name = "barBtnOpen";
			this.barBtnOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnOpen_ItemClick);
			// 
			// barBtnClose
			// 
			this.barBtnClose.Caption = "关闭";
			this.barBtnClose.Hint = "关闭";
			this.barBtnClose.Id = 10;
			this.barBtnClose.Name = "barBtnClose";
			this.barBtnClose.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnClose_ItemClick);
			// 
			// repositoryItemDateEdit1
			// 
			this.repositoryItemDateEdit1.AutoHeight = false;
			this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemDateEdit1.Mask.EditMask = "yyyy/MM/dd";
			this.repositoryItemDateEdit1.Mask.UseMaskAsDisplayFormat = true;
			this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
			// 
			// repositoryItemDateEdit2
			// 
			this.repositoryItemDateEdit2.AutoHeight = false;
			this.repositoryItemDateEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemDateEdit2.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemDateEdit2.Mask.EditMask = "yyyy/MM/dd";
			this.repositoryItemDateEdit2.Mask.UseMaskAsDisplayFormat = true;
			this.repositoryItemDateEdit2.Name = "repositoryItemDateEdit2";
			// 
			// repositoryItemSpinEdit1
			// 
			this.repositoryItemSpinEdit1.AutoHeight = false;
			this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemSpinEdit1.Mask.EditMask = "N2";
			this.repositoryItemSpinEdit1.Mask.UseMaskAsDisplayFormat = true;
			this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
			// 
			// repositoryItemSpinEdit2
			// 
			this.repositoryItemSpinEdit2.AutoHeight = false;
			this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemSpinEdit2.Mask.EditMask = "N2";
			this.repositoryItemSpinEdit2.Mask.UseMaskAsDisplayFormat = true;
			this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
			// 
			// repositoryItemRadioGroup1
			// 
			this.repositoryItemRadioGroup1.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
			new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "几何"),
			new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "算术")});
			this.repositoryItemRadioGroup1.Name = "repositoryItemRadioGroup1";
			// 
			// barStatus
			// 
			this.barStatus.BarName = "Status";
			this.barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.barStatus.DockCol = 0;
			this.barStatus.DockRow = 0;
			this.barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barStatusItem)});
			this.barStatus.OptionsBar.AllowQuickCustomization = false;
			this.barStatus.OptionsBar.DisableClose = true;
			this.barStatus.OptionsBar.DisableCustomization = true;
			this.barStatus.OptionsBar.DrawBorder = false;
			this.barStatus.OptionsBar.RotateWhenVertical = false;
			this.barStatus.Text = "Status";
			// 
			// barStatusItem
			// 
			this.barStatusItem.AutoSize = DevExpress.XtraBars.BarStaticItemSize.None;
			this.barStatusItem.Caption = "正在查询...";
			this.barStatusItem.Id = 3;
			this.barStatusItem.Name = "barStatusItem";
			this.barStatusItem.Size = new System.Drawing.Size(120, 0);
			this.barStatusItem.Width = 120;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this.barManager;
			this.barDockControlTop.Size = new System.Drawing.Size(1469, 29);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 420);
			this.barDockControlBottom.Manager = this.barManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(1469, 29);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
			this.barDockControlLeft.Manager = this.barManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 391);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(1469, 29);
			this.barDockControlRight.Manager = this.barManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 391);
			// 
			// barButtonItem7
			// 
			this.barButtonItem7.Caption = "barButtonItem7";
			this.barButtonItem7.Id = 11;
			this.barButtonItem7.Name = "barButtonItem7";
			// 
			// barStaticItem1
			// 
			this.barStaticItem1.Caption = "barStaticItem1";
			this.barStaticItem1.Id = 12;
			this.barStaticItem1.LeftIndent = 30;
			this.barStaticItem1.Name = "barStaticItem1";
			// 
			// barStaticItem2
			// 
			this.barStaticItem2.Caption = "barStaticItem2";
			this.barStaticItem2.Id = 13;
			this.barStaticItem2.Name = "barStaticItem2";
			// 
			// barEditItem1
			// 
			this.barEditItem1.Caption = "barEditItem1";
			this.barEditItem1.Edit = this.repositoryItemTextEdit1;
			this.barEditItem1.Id = 14;
			this.barEditItem1.Name = "barEditItem1";
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// barButtonItem1
			// 
			this.barButtonItem1.Caption = "barButtonItem1";
			this.barButtonItem1.Id = 23;
			this.barButtonItem1.Name = "barButtonItem1";
			// 
			// repositoryItemCheckEdit1
			// 
			this.repositoryItemCheckEdit1.AutoHeight = false;
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// plContent
			// 
			this.plContent.Controls.Add(this.tlSpace);
			this.plContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.plContent.Location = new System.Drawing.Point(0, 29);
			this.plContent.Name = "plContent";
			this.plContent.Size = new System.Drawing.Size(1469, 391);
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
			this.tlSpace.OptionsView.ShowSummaryFooter = true;
			this.tlSpace.RowHeight = 24;
			this.tlSpace.Size = new System.Drawing.Size(1469, 391);
			this.tlSpace.TabIndex = 0;
			// 
			// imgMain
			// 
			this.imgMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgMain.ImageStream")));
			this.imgMain.TransparentColor = System.Drawing.Color.Transparent;
			this.imgMain.Images.SetKeyName(0, "Collapse.png");
			this.imgMain.Images.SetKeyName(1, "Expand.png");
			// 
			// SlidingOptimizeResultUC
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.plContent);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "SlidingOptimizeResultUC";
			this.Size = new System.Drawing.Size(1469, 449);
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2.CalendarTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemRadioGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			this.plContent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tlSpace)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DevExpress.XtraBars.BarManager barManager;
		private DevExpress.XtraBars.Bar barRealTime;
		private DevExpress.XtraBars.BarButtonItem barIcon;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private System.Windows.Forms.Panel plContent;
		private DevExpress.XtraBars.Bar barStatus;
		private DevExpress.XtraBars.BarStaticItem barStatusItem;
		private DevExpress.XtraTreeList.TreeList tlSpace;
		private DevExpress.XtraBars.BarButtonItem barBtnOpen;
		private DevExpress.XtraBars.BarButtonItem barBtnClose;
		private DevExpress.XtraBars.BarButtonItem barButtonItem7;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit2;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup repositoryItemRadioGroup1;
		private DevExpress.XtraBars.BarStaticItem barStaticItem1;
		private DevExpress.XtraBars.BarStaticItem barStaticItem2;
		private DevExpress.XtraBars.BarEditItem barEditItem1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private System.Windows.Forms.ImageList imgMain;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
	}
}
