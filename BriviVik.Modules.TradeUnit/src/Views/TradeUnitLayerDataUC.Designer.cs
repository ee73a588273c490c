namespace BriviVik.Modules.TradeUnit.Views
{
    partial class TradeUnitLayerDataUC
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tlSpace = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn7 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn8 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn9 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn10 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn11 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn6 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn12 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).BeginInit();
            this.SuspendLayout();
            // 
            // tlSpace
            // 
            this.tlSpace.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2,
            this.treeListColumn4,
            this.treeListColumn5,
            this.treeListColumn7,
            this.treeListColumn8,
            this.treeListColumn9,
            this.treeListColumn12,
            this.treeListColumn10,
            this.treeListColumn3,
            this.treeListColumn11,
            this.treeListColumn6});
            this.tlSpace.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlSpace.Location = new System.Drawing.Point(0, 0);
            this.tlSpace.Name = "tlSpace";
            this.tlSpace.OptionsBehavior.PopulateServiceColumns = true;
            this.tlSpace.OptionsLayout.AddNewColumns = false;
            this.tlSpace.OptionsLayout.LayoutVersion = "1.0";
            this.tlSpace.OptionsView.ShowSummaryFooter = true;
            this.tlSpace.Size = new System.Drawing.Size(1082, 536);
            this.tlSpace.TabIndex = 1;
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "序号";
            this.treeListColumn1.FieldName = "Seq";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 40;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "组名";
            this.treeListColumn2.FieldName = "GroupName";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowEdit = false;
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 1;
            this.treeListColumn2.Width = 70;
            // 
            // treeListColumn4
            // 
            this.treeListColumn4.Caption = "单元名";
            this.treeListColumn4.FieldName = "UnitName";
            this.treeListColumn4.Name = "treeListColumn4";
            this.treeListColumn4.OptionsColumn.AllowEdit = false;
            this.treeListColumn4.Visible = true;
            this.treeListColumn4.VisibleIndex = 2;
            this.treeListColumn4.Width = 80;
            // 
            // treeListColumn5
            // 
            this.treeListColumn5.Caption = "商品代码";
            this.treeListColumn5.FieldName = "GoodsCode";
            this.treeListColumn5.Name = "treeListColumn5";
            this.treeListColumn5.OptionsColumn.AllowEdit = false;
            this.treeListColumn5.Visible = true;
            this.treeListColumn5.VisibleIndex = 3;
            this.treeListColumn5.Width = 70;
            // 
            // treeListColumn7
            // 
            this.treeListColumn7.Caption = "商品名称";
            this.treeListColumn7.FieldName = "GoodsAbbr";
            this.treeListColumn7.Name = "treeListColumn7";
            this.treeListColumn7.OptionsColumn.AllowEdit = false;
            this.treeListColumn7.Visible = true;
            this.treeListColumn7.VisibleIndex = 4;
            this.treeListColumn7.Width = 90;
            // 
            // treeListColumn8
            // 
            this.treeListColumn8.Caption = "周期";
            this.treeListColumn8.FieldName = "TermDesc";
            this.treeListColumn8.Name = "treeListColumn8";
            this.treeListColumn8.OptionsColumn.AllowEdit = false;
            this.treeListColumn8.Visible = true;
            this.treeListColumn8.VisibleIndex = 5;
            this.treeListColumn8.Width = 50;
            // 
            // treeListColumn9
            // 
            this.treeListColumn9.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumn9.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.treeListColumn9.Caption = "多头市值";
            this.treeListColumn9.FieldName = "BaseAccountTotalLong";
            this.treeListColumn9.Name = "treeListColumn9";
            this.treeListColumn9.OptionsColumn.AllowEdit = false;
            this.treeListColumn9.Visible = true;
            this.treeListColumn9.VisibleIndex = 6;
            this.treeListColumn9.Width = 80;
            // 
            // treeListColumn10
            // 
            this.treeListColumn10.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumn10.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.treeListColumn10.Caption = "杠杆";
            this.treeListColumn10.FieldName = "BaseAccountRatio";
            this.treeListColumn10.Format.FormatString = "N3";
            this.treeListColumn10.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.treeListColumn10.Name = "treeListColumn10";
            this.treeListColumn10.OptionsColumn.AllowEdit = false;
            this.treeListColumn10.Visible = true;
            this.treeListColumn10.VisibleIndex = 8;
            this.treeListColumn10.Width = 60;
            // 
            // treeListColumn3
            // 
            this.treeListColumn3.AllNodesSummary = true;
            this.treeListColumn3.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumn3.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.treeListColumn3.Caption = "当日盈亏";
            this.treeListColumn3.FieldName = "TodayProfit";
            this.treeListColumn3.Format.FormatString = "N2";
            this.treeListColumn3.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.OptionsColumn.AllowEdit = false;
            this.treeListColumn3.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Sum;
            this.treeListColumn3.SummaryFooterStrFormat = "{0:N2}";
            this.treeListColumn3.Visible = true;
            this.treeListColumn3.VisibleIndex = 9;
            this.treeListColumn3.Width = 70;
            // 
            // treeListColumn11
            // 
            this.treeListColumn11.AllNodesSummary = true;
            this.treeListColumn11.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumn11.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.treeListColumn11.Caption = "持仓盈亏";
            this.treeListColumn11.FieldName = "PositionProfit";
            this.treeListColumn11.Format.FormatString = "N2";
            this.treeListColumn11.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.treeListColumn11.Name = "treeListColumn11";
            this.treeListColumn11.OptionsColumn.AllowEdit = false;
            this.treeListColumn11.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Sum;
            this.treeListColumn11.SummaryFooterStrFormat = "{0:N2}";
            this.treeListColumn11.Visible = true;
            this.treeListColumn11.VisibleIndex = 10;
            this.treeListColumn11.Width = 70;
            // 
            // treeListColumn6
            // 
            this.treeListColumn6.AllNodesSummary = true;
            this.treeListColumn6.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumn6.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.treeListColumn6.Caption = "累计盈亏";
            this.treeListColumn6.FieldName = "TotalProfit";
            this.treeListColumn6.Format.FormatString = "P2";
            this.treeListColumn6.Format.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.treeListColumn6.Name = "treeListColumn6";
            this.treeListColumn6.OptionsColumn.AllowEdit = false;
            this.treeListColumn6.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Sum;
            this.treeListColumn6.SummaryFooterStrFormat = "{0:P2}";
            this.treeListColumn6.Visible = true;
            this.treeListColumn6.VisibleIndex = 11;
            this.treeListColumn6.Width = 70;
            // 
            // treeListColumn12
            // 
            this.treeListColumn12.AppearanceCell.Options.UseTextOptions = true;
            this.treeListColumn12.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.treeListColumn12.Caption = "空头市值";
            this.treeListColumn12.FieldName = "BaseAccountTotalShort";
            this.treeListColumn12.Name = "treeListColumn12";
            this.treeListColumn12.OptionsColumn.AllowEdit = false;
            this.treeListColumn12.Visible = true;
            this.treeListColumn12.VisibleIndex = 7;
            this.treeListColumn12.Width = 80;
            // 
            // TradeUnitLayerDataUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tlSpace);
            this.Name = "TradeUnitLayerDataUC";
            this.Size = new System.Drawing.Size(1082, 536);
            ((System.ComponentModel.ISupportInitialize)(this.tlSpace)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList tlSpace;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn11;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn6;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn7;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn8;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn9;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn10;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn12;
    }
}
