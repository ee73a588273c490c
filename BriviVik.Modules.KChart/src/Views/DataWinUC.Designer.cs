namespace BriviVik.Modules.KChart.Views
{
    partial class DataWinUC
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
            this.gcDatas = new DevExpress.XtraGrid.GridControl();
            this.gvDatas = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOpen = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHigh = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLow = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colClose = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colVol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOpenint = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pLinqInstantFeedbackSource1 = new DevExpress.Data.PLinq.PLinqInstantFeedbackSource();
            ((System.ComponentModel.ISupportInitialize)(this.gcDatas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDatas)).BeginInit();
            this.SuspendLayout();
            // 
            // gcDatas
            // 
            this.gcDatas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcDatas.Location = new System.Drawing.Point(0, 0);
            this.gcDatas.MainView = this.gvDatas;
            this.gcDatas.Name = "gcDatas";
            this.gcDatas.Size = new System.Drawing.Size(670, 600);
            this.gcDatas.TabIndex = 0;
            this.gcDatas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvDatas});
            // 
            // gvDatas
            // 
            this.gvDatas.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTime,
            this.colOpen,
            this.colHigh,
            this.colLow,
            this.colClose,
            this.colVol,
            this.colOpenint});
            this.gvDatas.GridControl = this.gcDatas;
            this.gvDatas.Name = "gvDatas";
            this.gvDatas.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvDatas.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvDatas.OptionsBehavior.Editable = false;
            this.gvDatas.OptionsBehavior.ReadOnly = true;
            this.gvDatas.OptionsCustomization.AllowColumnMoving = false;
            this.gvDatas.OptionsCustomization.AllowGroup = false;
            this.gvDatas.OptionsDetail.EnableMasterViewMode = false;
            this.gvDatas.OptionsView.ShowGroupPanel = false;
            // 
            // colTime
            // 
            this.colTime.AppearanceHeader.Options.UseTextOptions = true;
            this.colTime.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colTime.Caption = "时间";
            this.colTime.DisplayFormat.FormatString = "d";
            this.colTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colTime.FieldName = "DateTime";
            this.colTime.Name = "colTime";
            this.colTime.OptionsColumn.AllowEdit = false;
            this.colTime.OptionsColumn.AllowFocus = false;
            this.colTime.Visible = true;
            this.colTime.VisibleIndex = 0;
            this.colTime.Width = 160;
            // 
            // colOpen
            // 
            this.colOpen.AppearanceCell.Options.UseTextOptions = true;
            this.colOpen.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colOpen.AppearanceHeader.Options.UseTextOptions = true;
            this.colOpen.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colOpen.Caption = "开盘价";
            this.colOpen.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colOpen.FieldName = "Open";
            this.colOpen.Name = "colOpen";
            this.colOpen.OptionsColumn.AllowEdit = false;
            this.colOpen.OptionsColumn.AllowFocus = false;
            this.colOpen.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colOpen.Visible = true;
            this.colOpen.VisibleIndex = 1;
            this.colOpen.Width = 80;
            // 
            // colHigh
            // 
            this.colHigh.AppearanceCell.Options.UseTextOptions = true;
            this.colHigh.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colHigh.AppearanceHeader.Options.UseTextOptions = true;
            this.colHigh.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colHigh.Caption = "最高价";
            this.colHigh.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colHigh.FieldName = "High";
            this.colHigh.Name = "colHigh";
            this.colHigh.OptionsColumn.AllowEdit = false;
            this.colHigh.OptionsColumn.AllowFocus = false;
            this.colHigh.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colHigh.Visible = true;
            this.colHigh.VisibleIndex = 2;
            this.colHigh.Width = 80;
            // 
            // colLow
            // 
            this.colLow.AppearanceCell.Options.UseTextOptions = true;
            this.colLow.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colLow.AppearanceHeader.Options.UseTextOptions = true;
            this.colLow.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colLow.Caption = "最低价";
            this.colLow.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colLow.FieldName = "Low";
            this.colLow.Name = "colLow";
            this.colLow.OptionsColumn.AllowEdit = false;
            this.colLow.OptionsColumn.AllowFocus = false;
            this.colLow.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colLow.Visible = true;
            this.colLow.VisibleIndex = 3;
            this.colLow.Width = 80;
            // 
            // colClose
            // 
            this.colClose.AppearanceCell.Options.UseTextOptions = true;
            this.colClose.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colClose.AppearanceHeader.Options.UseTextOptions = true;
            this.colClose.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colClose.Caption = "收盘价";
            this.colClose.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colClose.FieldName = "Close";
            this.colClose.Name = "colClose";
            this.colClose.OptionsColumn.AllowEdit = false;
            this.colClose.OptionsColumn.AllowFocus = false;
            this.colClose.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colClose.Visible = true;
            this.colClose.VisibleIndex = 4;
            this.colClose.Width = 80;
            // 
            // colVol
            // 
            this.colVol.AppearanceCell.Options.UseTextOptions = true;
            this.colVol.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colVol.AppearanceHeader.Options.UseTextOptions = true;
            this.colVol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colVol.Caption = "成交量";
            this.colVol.DisplayFormat.FormatString = "N0";
            this.colVol.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colVol.FieldName = "Vol";
            this.colVol.Name = "colVol";
            this.colVol.OptionsColumn.AllowEdit = false;
            this.colVol.OptionsColumn.AllowFocus = false;
            this.colVol.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colVol.Visible = true;
            this.colVol.VisibleIndex = 5;
            this.colVol.Width = 80;
            // 
            // colOpenint
            // 
            this.colOpenint.AppearanceCell.Options.UseTextOptions = true;
            this.colOpenint.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colOpenint.AppearanceHeader.Options.UseTextOptions = true;
            this.colOpenint.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colOpenint.Caption = "持仓量";
            this.colOpenint.DisplayFormat.FormatString = "N0";
            this.colOpenint.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colOpenint.FieldName = "Openint";
            this.colOpenint.Name = "colOpenint";
            this.colOpenint.OptionsColumn.AllowEdit = false;
            this.colOpenint.OptionsColumn.AllowFocus = false;
            this.colOpenint.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colOpenint.Visible = true;
            this.colOpenint.VisibleIndex = 6;
            this.colOpenint.Width = 80;
            // 
            // pLinqInstantFeedbackSource1
            // 
            this.pLinqInstantFeedbackSource1.GetEnumerable += new System.EventHandler<DevExpress.Data.PLinq.GetEnumerableEventArgs>(this.pLinqInstantFeedbackSource1_GetEnumerable);
            // 
            // DataWinUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gcDatas);
            this.Name = "DataWinUC";
            this.Size = new System.Drawing.Size(670, 600);
            ((System.ComponentModel.ISupportInitialize)(this.gcDatas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvDatas)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraGrid.GridControl gcDatas;
        private DevExpress.XtraGrid.Views.Grid.GridView gvDatas;
        private DevExpress.XtraGrid.Columns.GridColumn colTime;
        private DevExpress.XtraGrid.Columns.GridColumn colOpen;
        private DevExpress.XtraGrid.Columns.GridColumn colHigh;
        private DevExpress.XtraGrid.Columns.GridColumn colLow;
        private DevExpress.XtraGrid.Columns.GridColumn colClose;
        private DevExpress.XtraGrid.Columns.GridColumn colVol;
        private DevExpress.XtraGrid.Columns.GridColumn colOpenint;
        private DevExpress.Data.PLinq.PLinqInstantFeedbackSource pLinqInstantFeedbackSource1;
    }
}
