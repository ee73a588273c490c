namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    partial class FutureAccOrderUC
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FutureAccOrderUC));
            this.panel = new System.Windows.Forms.Panel();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.btnBatchAdd = new System.Windows.Forms.Button();
            this.gridAccOrder = new DevExpress.XtraGrid.GridControl();
            this.gridViewAccOrder = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colCheckAll = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColCodeID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnMultipleValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnNetLever = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnNetPosition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnTodayProfit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAccOrder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAccOrder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.btnDel);
            this.panel.Controls.Add(this.btnAdd);
            this.panel.Controls.Add(this.btnBatchAdd);
            this.panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel.Location = new System.Drawing.Point(0, 355);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(1000, 33);
            this.panel.TabIndex = 1;
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(166, 6);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(75, 25);
            this.btnDel.TabIndex = 4;
            this.btnDel.Text = "删除";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.ImageKey = "KeyBoard.png";
            this.btnAdd.ImageList = this.imageList1;
            this.btnAdd.Location = new System.Drawing.Point(0, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(77, 25);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "KeyBoard.png");
            this.imageList1.Images.SetKeyName(1, "ShowInvokeInfo.png");
            this.imageList1.Images.SetKeyName(2, "txtAdd.png");
            // 
            // btnBatchAdd
            // 
            this.btnBatchAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBatchAdd.ImageKey = "ShowInvokeInfo.png";
            this.btnBatchAdd.ImageList = this.imageList1;
            this.btnBatchAdd.Location = new System.Drawing.Point(83, 6);
            this.btnBatchAdd.Name = "btnBatchAdd";
            this.btnBatchAdd.Size = new System.Drawing.Size(77, 25);
            this.btnBatchAdd.TabIndex = 3;
            this.btnBatchAdd.Text = "添加";
            this.btnBatchAdd.UseVisualStyleBackColor = true;
            this.btnBatchAdd.Click += new System.EventHandler(this.btnBatchAdd_Click);
            // 
            // gridAccOrder
            // 
            this.gridAccOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridAccOrder.Location = new System.Drawing.Point(0, 0);
            this.gridAccOrder.MainView = this.gridViewAccOrder;
            this.gridAccOrder.Name = "gridAccOrder";
            this.gridAccOrder.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.gridAccOrder.Size = new System.Drawing.Size(1000, 355);
            this.gridAccOrder.TabIndex = 2;
            this.gridAccOrder.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewAccOrder});
            // 
            // gridViewAccOrder
            // 
            this.gridViewAccOrder.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colCheckAll,
            this.gridColCodeID,
            this.gridColumn3,
            this.columnMultipleValue,
            this.gridColumn5,
            this.gridColumn6,
            this.gridColumn7,
            this.columnNetLever,
            this.columnNetPosition,
            this.gridColumn10,
            this.gridColumn11,
            this.gridColumn12,
            this.columnTodayProfit});
            this.gridViewAccOrder.GridControl = this.gridAccOrder;
            this.gridViewAccOrder.Name = "gridViewAccOrder";
            this.gridViewAccOrder.OptionsView.ColumnAutoWidth = false;
            // 
            // colCheckAll
            // 
            this.colCheckAll.Caption = " ";
            this.colCheckAll.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colCheckAll.FieldName = "IsChecked";
            this.colCheckAll.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
            this.colCheckAll.Name = "colCheckAll";
            this.colCheckAll.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colCheckAll.OptionsColumn.AllowMove = false;
            this.colCheckAll.OptionsColumn.AllowSize = false;
            this.colCheckAll.OptionsFilter.AllowFilter = false;
            this.colCheckAll.Visible = true;
            this.colCheckAll.VisibleIndex = 0;
            this.colCheckAll.Width = 30;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // gridColCodeID
            // 
            this.gridColCodeID.Caption = "商品";
            this.gridColCodeID.FieldName = "Code";
            this.gridColCodeID.Name = "gridColCodeID";
            this.gridColCodeID.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
            this.gridColCodeID.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColCodeID.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gridColCodeID.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gridColCodeID.OptionsColumn.AllowMove = false;
            this.gridColCodeID.OptionsColumn.AllowEdit = false;
            this.gridColCodeID.Visible = true;
            this.gridColCodeID.VisibleIndex = 1;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "资金账户";
            this.gridColumn3.FieldName = "TradeId";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Left;
            this.gridColumn3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn3.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gridColumn3.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gridColumn3.OptionsColumn.AllowMove = false;
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 2;
            // 
            // columnMultipleValue
            // 
            this.columnMultipleValue.Caption = "账户倍数";
            this.columnMultipleValue.FieldName = "MultipleValue";
            this.columnMultipleValue.Name = "columnMultipleValue";
            this.columnMultipleValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.columnMultipleValue.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.columnMultipleValue.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.columnMultipleValue.OptionsColumn.AllowEdit = false;
            this.columnMultipleValue.Visible = true;
            this.columnMultipleValue.VisibleIndex = 3;
            this.columnMultipleValue.Width = 60;
            // 
            // gridColumn5
            // 
            this.gridColumn5.Caption = "下单数量";
            this.gridColumn5.FieldName = "Quantity";
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn5.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gridColumn5.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.gridColumn5.OptionsColumn.AllowEdit = false;
            this.gridColumn5.Visible = true;
            this.gridColumn5.VisibleIndex = 4;
            this.gridColumn5.Width = 60;
            // 
            // gridColumn6
            // 
            this.gridColumn6.Caption = "最大可开";
            this.gridColumn6.FieldName = "MaxOpen";
            this.gridColumn6.Name = "gridColumn6";
            this.gridColumn6.OptionsFilter.AllowFilter = false;
            this.gridColumn6.OptionsColumn.AllowEdit = false;
            this.gridColumn6.Visible = true;
            this.gridColumn6.VisibleIndex = 5;
            this.gridColumn6.Width = 60;
            // 
            // gridColumn7
            // 
            this.gridColumn7.Caption = "可用资金";
            this.gridColumn7.FieldName = "AvailbaleTrade";
            this.gridColumn7.Name = "gridColumn7";
            this.gridColumn7.OptionsFilter.AllowFilter = false;
            this.gridColumn7.OptionsColumn.AllowEdit = false;
            this.gridColumn7.DisplayFormat.FormatString = "N0";
            this.gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn7.Visible = true;
            this.gridColumn7.VisibleIndex = 6;
            this.gridColumn7.Width = 80;
            // 
            // columnNetLever
            // 
            this.columnNetLever.Caption = "净杠杆";
            this.columnNetLever.FieldName = "NetLever";
            this.columnNetLever.Name = "columnNetLever";
            this.columnNetLever.OptionsFilter.AllowFilter = false;
            this.columnNetLever.OptionsColumn.AllowEdit = false;
            this.columnNetLever.Visible = true;
            this.columnNetLever.VisibleIndex = 7;
            this.columnNetLever.Width = 50;
            // 
            // columnNetPosition
            // 
            this.columnNetPosition.Caption = "净持仓";
            this.columnNetPosition.FieldName = "NetPosition";
            this.columnNetPosition.Name = "columnNetPosition";
            this.columnNetPosition.OptionsFilter.AllowFilter = false;
            this.columnNetPosition.OptionsColumn.AllowEdit = false;
            this.columnNetPosition.Visible = true;
            this.columnNetPosition.VisibleIndex = 8;
            this.columnNetPosition.Width = 60;
            // 
            // gridColumn10
            // 
            this.gridColumn10.Caption = "可平多仓";
            this.gridColumn10.FieldName = "LongAvailablePosition";
            this.gridColumn10.Name = "gridColumn10";
            this.gridColumn10.OptionsFilter.AllowFilter = false;
            this.gridColumn10.OptionsColumn.AllowEdit = false;
            this.gridColumn10.Visible = true;
            this.gridColumn10.VisibleIndex = 9;
            this.gridColumn10.Width = 60;
            // 
            // gridColumn11
            // 
            this.gridColumn11.Caption = "可平空仓";
            this.gridColumn11.FieldName = "ShortAvailablePosition";
            this.gridColumn11.Name = "gridColumn11";
            this.gridColumn11.OptionsFilter.AllowFilter = false;
            this.gridColumn11.OptionsColumn.AllowEdit = false;
            this.gridColumn11.Visible = true;
            this.gridColumn11.VisibleIndex = 10;
            this.gridColumn11.Width = 60;
            // 
            // gridColumn12
            // 
            this.gridColumn12.Caption = "净市值";
            this.gridColumn12.FieldName = "NetMarketValue";
            this.gridColumn12.Name = "gridColumn12";
            this.gridColumn12.OptionsFilter.AllowFilter = false;
            this.gridColumn12.OptionsColumn.AllowEdit = false;
            this.gridColumn12.Visible = true;
            this.gridColumn12.VisibleIndex = 11;
            // 
            // columnTodayProfit
            // 
            this.columnTodayProfit.Caption = "当日盈亏";
            this.columnTodayProfit.FieldName = "TodayProfit";
            this.columnTodayProfit.Name = "columnTodayProfit";
            this.columnTodayProfit.OptionsFilter.AllowFilter = false;
            this.columnTodayProfit.OptionsColumn.AllowEdit = false;
            this.columnTodayProfit.Visible = true;
            this.columnTodayProfit.VisibleIndex = 12;
            // 
            // FutureAccOrderUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridAccOrder);
            this.Controls.Add(this.panel);
            this.Name = "FutureAccOrderUC";
            this.Size = new System.Drawing.Size(1000, 400);
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridAccOrder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAccOrder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnBatchAdd;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraGrid.GridControl gridAccOrder;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewAccOrder;
        private DevExpress.XtraGrid.Columns.GridColumn colCheckAll;
        private DevExpress.XtraGrid.Columns.GridColumn gridColCodeID;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn columnMultipleValue;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
        private DevExpress.XtraGrid.Columns.GridColumn columnNetLever;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn columnNetPosition;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
        private DevExpress.XtraGrid.Columns.GridColumn columnTodayProfit;
    }
}
