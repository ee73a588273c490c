namespace BelriVia.Core.View.Common
{
    partial class QueryHistoryMsgUC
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
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgMsgType = new DevExpress.XtraGrid.GridControl();
            this.gvMsgType = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcSelectMsg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gcMsgTypeDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.dgHistoryMsg = new DevExpress.XtraGrid.GridControl();
            this.gvHistoryMsg = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcMsgTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcMsgTypeText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcMsgLevel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcMsgContent = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnFirstPage = new System.Windows.Forms.Button();
            this.btnPrePage = new System.Windows.Forms.Button();
            this.btnNextPage = new System.Windows.Forms.Button();
            this.btnLastPage = new System.Windows.Forms.Button();
            this.btnMsgSet = new System.Windows.Forms.Button();
            this.btnClearMsg = new System.Windows.Forms.Button();
            this.btnDeleteMsg = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnbtnClose = new System.Windows.Forms.Button();
            this.popupMenu1 = new DevExpress.XtraBars.PopupMenu();
            this.barManager1 = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMsgType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMsgType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgHistoryMsg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvHistoryMsg)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 135F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.dgMsgType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgHistoryMsg, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 54);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(910, 520);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dgMsgType
            // 
            this.dgMsgType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgMsgType.Location = new System.Drawing.Point(10, 10);
            this.dgMsgType.MainView = this.gvMsgType;
            this.dgMsgType.Margin = new System.Windows.Forms.Padding(10);
            this.dgMsgType.Name = "dgMsgType";
            this.dgMsgType.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.tableLayoutPanel1.SetRowSpan(this.dgMsgType, 2);
            this.dgMsgType.Size = new System.Drawing.Size(115, 500);
            this.dgMsgType.TabIndex = 0;
            this.dgMsgType.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMsgType});
            // 
            // gvMsgType
            // 
            this.gvMsgType.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcSelectMsg,
            this.gcMsgTypeDesc});
            this.gvMsgType.GridControl = this.dgMsgType;
            this.gvMsgType.Name = "gvMsgType";
            // 
            // gcSelectMsg
            // 
            this.gcSelectMsg.ColumnEdit = this.repositoryItemCheckEdit1;
            this.gcSelectMsg.FieldName = "Selected";
            this.gcSelectMsg.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
            this.gcSelectMsg.Name = "gcSelectMsg";
            this.gcSelectMsg.OptionsColumn.AllowMove = false;
            this.gcSelectMsg.OptionsColumn.AllowShowHide = false;
            this.gcSelectMsg.OptionsColumn.AllowSize = false;
            this.gcSelectMsg.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcSelectMsg.OptionsColumn.ShowCaption = false;
            this.gcSelectMsg.OptionsFilter.AllowFilter = false;
            this.gcSelectMsg.Visible = true;
            this.gcSelectMsg.VisibleIndex = 0;
            this.gcSelectMsg.Width = 25;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // gcMsgTypeDesc
            // 
            this.gcMsgTypeDesc.Caption = "消息类型";
            this.gcMsgTypeDesc.FieldName = "MsgTypeDesc";
            this.gcMsgTypeDesc.Name = "gcMsgTypeDesc";
            this.gcMsgTypeDesc.OptionsColumn.AllowEdit = false;
            this.gcMsgTypeDesc.OptionsColumn.ReadOnly = true;
            this.gcMsgTypeDesc.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcMsgTypeDesc.Visible = true;
            this.gcMsgTypeDesc.VisibleIndex = 1;
            this.gcMsgTypeDesc.Width = 80;
            // 
            // dgHistoryMsg
            // 
            this.dgHistoryMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgHistoryMsg.Location = new System.Drawing.Point(138, 10);
            this.dgHistoryMsg.MainView = this.gvHistoryMsg;
            this.dgHistoryMsg.Margin = new System.Windows.Forms.Padding(3, 10, 10, 8);
            this.dgHistoryMsg.Name = "dgHistoryMsg";
            this.dgHistoryMsg.Size = new System.Drawing.Size(762, 467);
            this.dgHistoryMsg.TabIndex = 1;
            this.dgHistoryMsg.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvHistoryMsg});
            // 
            // gvHistoryMsg
            // 
            this.gvHistoryMsg.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcMsgTime,
            this.gcMsgTypeText,
            this.gcMsgLevel,
            this.gcMsgContent});
            this.gvHistoryMsg.GridControl = this.dgHistoryMsg;
            this.gvHistoryMsg.Name = "gvHistoryMsg";
            // 
            // gcMsgTime
            // 
            this.gcMsgTime.Caption = "时间";
            this.gcMsgTime.FieldName = "MsgTime";
            this.gcMsgTime.Name = "gcMsgTime";
            this.gcMsgTime.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcMsgTime.Visible = true;
            this.gcMsgTime.VisibleIndex = 0;
            this.gcMsgTime.Width = 160;
            // 
            // gcMsgTypeText
            // 
            this.gcMsgTypeText.Caption = "消息类型";
            this.gcMsgTypeText.FieldName = "MsgTypeText";
            this.gcMsgTypeText.Name = "gcMsgTypeText";
            this.gcMsgTypeText.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcMsgTypeText.Visible = true;
            this.gcMsgTypeText.VisibleIndex = 1;
            this.gcMsgTypeText.Width = 65;
            // 
            // gcMsgLevel
            // 
            this.gcMsgLevel.Caption = "消息级别";
            this.gcMsgLevel.FieldName = "MsgLevel";
            this.gcMsgLevel.Name = "gcMsgLevel";
            this.gcMsgLevel.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gcMsgLevel.Visible = true;
            this.gcMsgLevel.VisibleIndex = 2;
            this.gcMsgLevel.Width = 65;
            // 
            // gcMsgContent
            // 
            this.gcMsgContent.Caption = "内容";
            this.gcMsgContent.FieldName = "MsgContent";
            this.gcMsgContent.Name = "gcMsgContent";
            this.gcMsgContent.OptionsFilter.AllowFilter = false;
            this.gcMsgContent.Visible = true;
            this.gcMsgContent.VisibleIndex = 3;
            this.gcMsgContent.Width = 435;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 10;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.btnFirstPage, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnPrePage, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnNextPage, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnLastPage, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnMsgSet, 5, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnClearMsg, 6, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnDeleteMsg, 7, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnRefresh, 8, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnbtnClose, 9, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(138, 488);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(769, 29);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // btnFirstPage
            // 
            this.btnFirstPage.Location = new System.Drawing.Point(3, 3);
            this.btnFirstPage.Name = "btnFirstPage";
            this.btnFirstPage.Size = new System.Drawing.Size(77, 23);
            this.btnFirstPage.TabIndex = 0;
            this.btnFirstPage.Text = "首页";
            this.btnFirstPage.UseVisualStyleBackColor = true;
            // 
            // btnPrePage
            // 
            this.btnPrePage.Location = new System.Drawing.Point(86, 3);
            this.btnPrePage.Name = "btnPrePage";
            this.btnPrePage.Size = new System.Drawing.Size(77, 23);
            this.btnPrePage.TabIndex = 1;
            this.btnPrePage.Text = "上页";
            this.btnPrePage.UseVisualStyleBackColor = true;
            // 
            // btnNextPage
            // 
            this.btnNextPage.Location = new System.Drawing.Point(169, 3);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Size = new System.Drawing.Size(77, 23);
            this.btnNextPage.TabIndex = 2;
            this.btnNextPage.Text = "下页";
            this.btnNextPage.UseVisualStyleBackColor = true;
            // 
            // btnLastPage
            // 
            this.btnLastPage.Location = new System.Drawing.Point(252, 3);
            this.btnLastPage.Name = "btnLastPage";
            this.btnLastPage.Size = new System.Drawing.Size(77, 23);
            this.btnLastPage.TabIndex = 3;
            this.btnLastPage.Text = "尾页";
            this.btnLastPage.UseVisualStyleBackColor = true;
            // 
            // btnMsgSet
            // 
            this.btnMsgSet.Location = new System.Drawing.Point(357, 3);
            this.btnMsgSet.Name = "btnMsgSet";
            this.btnMsgSet.Size = new System.Drawing.Size(77, 23);
            this.btnMsgSet.TabIndex = 4;
            this.btnMsgSet.Text = "消息设置";
            this.btnMsgSet.UseVisualStyleBackColor = true;
            // 
            // btnClearMsg
            // 
            this.btnClearMsg.Location = new System.Drawing.Point(440, 3);
            this.btnClearMsg.Name = "btnClearMsg";
            this.btnClearMsg.Size = new System.Drawing.Size(77, 23);
            this.btnClearMsg.TabIndex = 5;
            this.btnClearMsg.Text = "全部删除";
            this.btnClearMsg.UseVisualStyleBackColor = true;
            // 
            // btnDeleteMsg
            // 
            this.btnDeleteMsg.Location = new System.Drawing.Point(523, 3);
            this.btnDeleteMsg.Name = "btnDeleteMsg";
            this.btnDeleteMsg.Size = new System.Drawing.Size(77, 23);
            this.btnDeleteMsg.TabIndex = 6;
            this.btnDeleteMsg.Text = "删除(&D)";
            this.btnDeleteMsg.UseVisualStyleBackColor = true;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(606, 3);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(77, 23);
            this.btnRefresh.TabIndex = 7;
            this.btnRefresh.Text = "刷新(&R)";
            this.btnRefresh.UseVisualStyleBackColor = true;
            // 
            // btnbtnClose
            // 
            this.btnbtnClose.Location = new System.Drawing.Point(689, 3);
            this.btnbtnClose.Name = "btnbtnClose";
            this.btnbtnClose.Size = new System.Drawing.Size(77, 23);
            this.btnbtnClose.TabIndex = 8;
            this.btnbtnClose.Text = "关闭(&C)";
            this.btnbtnClose.UseVisualStyleBackColor = true;
            // 
            // popupMenu1
            // 
            this.popupMenu1.Name = "popupMenu1";
            // 
            // barManager1
            // 
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(910, 54);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 574);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(910, 26);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 54);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 520);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(910, 54);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 520);
            // 
            // QueryHistoryMsgUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "QueryHistoryMsgUC";
            this.Size = new System.Drawing.Size(910, 600);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgMsgType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMsgType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgHistoryMsg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvHistoryMsg)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraGrid.GridControl dgMsgType;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMsgType;
        private DevExpress.XtraGrid.GridControl dgHistoryMsg;
        private DevExpress.XtraGrid.Views.Grid.GridView gvHistoryMsg;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button btnFirstPage;
        private System.Windows.Forms.Button btnPrePage;
        private System.Windows.Forms.Button btnNextPage;
        private System.Windows.Forms.Button btnLastPage;
        private System.Windows.Forms.Button btnMsgSet;
        private System.Windows.Forms.Button btnClearMsg;
        private System.Windows.Forms.Button btnDeleteMsg;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnbtnClose;
        private DevExpress.XtraGrid.Columns.GridColumn gcMsgTime;
        private DevExpress.XtraGrid.Columns.GridColumn gcMsgTypeText;
        private DevExpress.XtraGrid.Columns.GridColumn gcMsgLevel;
        private DevExpress.XtraGrid.Columns.GridColumn gcMsgContent;
        private DevExpress.XtraGrid.Columns.GridColumn gcSelectMsg;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gcMsgTypeDesc;
        private DevExpress.XtraBars.PopupMenu popupMenu1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
    }
}
