namespace BriviVik.Modules.KChart.Views
{
    partial class TacticParamItemsUC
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
            this.tlTactics = new DevExpress.XtraTreeList.TreeList();
            this.colStrategyEnable = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.itemCheckEditStrategyEnable = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colSelected = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.itemCheckEditSelected = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.itemTextEditParamValue = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.tlTactics)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemCheckEditStrategyEnable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemCheckEditSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemTextEditParamValue)).BeginInit();
            this.SuspendLayout();
            // 
            // tlTactics
            // 
            this.tlTactics.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colStrategyEnable,
            this.treeListColumn1,
            this.colSelected,
            this.treeListColumn3,
            this.treeListColumn2,
            this.treeListColumn5,
            this.treeListColumn4});
            this.tlTactics.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlTactics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlTactics.Location = new System.Drawing.Point(0, 0);
            this.tlTactics.Name = "tlTactics";
            this.tlTactics.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.False;
            this.tlTactics.OptionsFilter.AllowColumnMRUFilterList = false;
            this.tlTactics.OptionsFilter.AllowFilterEditor = false;
            this.tlTactics.OptionsFilter.AllowMRUFilterList = false;
            this.tlTactics.OptionsSelection.MultiSelect = true;
            this.tlTactics.OptionsView.AutoWidth = false;
            this.tlTactics.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.itemCheckEditSelected,
            this.itemTextEditParamValue,
            this.itemCheckEditStrategyEnable});
            this.tlTactics.Size = new System.Drawing.Size(574, 437);
            this.tlTactics.TabIndex = 0;
            // 
            // colStrategyEnable
            // 
            this.colStrategyEnable.Caption = " ";
            this.colStrategyEnable.ColumnEdit = this.itemCheckEditStrategyEnable;
            this.colStrategyEnable.FieldName = "StrategyEnable";
            this.colStrategyEnable.Name = "colStrategyEnable";
            this.colStrategyEnable.OptionsColumn.AllowMove = false;
            this.colStrategyEnable.OptionsColumn.AllowSize = false;
            this.colStrategyEnable.OptionsColumn.AllowSort = false;
            this.colStrategyEnable.OptionsColumn.FixedWidth = true;
            this.colStrategyEnable.Visible = true;
            this.colStrategyEnable.VisibleIndex = 0;
            this.colStrategyEnable.Width = 40;
            // 
            // itemCheckEditStrategyEnable
            // 
            this.itemCheckEditStrategyEnable.AutoHeight = false;
            this.itemCheckEditStrategyEnable.Name = "itemCheckEditStrategyEnable";
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "公式名称";
            this.treeListColumn1.FieldName = "Desc";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.OptionsColumn.AllowMove = false;
            this.treeListColumn1.OptionsColumn.ReadOnly = true;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 1;
            this.treeListColumn1.Width = 100;
            // 
            // colSelected
            // 
            this.colSelected.Caption = "  ";
            this.colSelected.ColumnEdit = this.itemCheckEditSelected;
            this.colSelected.FieldName = "Selected";
            this.colSelected.Name = "colSelected";
            this.colSelected.OptionsColumn.AllowMove = false;
            this.colSelected.OptionsColumn.AllowSize = false;
            this.colSelected.OptionsColumn.AllowSort = false;
            this.colSelected.OptionsColumn.FixedWidth = true;
            this.colSelected.Visible = true;
            this.colSelected.VisibleIndex = 2;
            this.colSelected.Width = 28;
            // 
            // itemCheckEditSelected
            // 
            this.itemCheckEditSelected.AutoHeight = false;
            this.itemCheckEditSelected.Name = "itemCheckEditSelected";
            // 
            // treeListColumn3
            // 
            this.treeListColumn3.Caption = "参数名称";
            this.treeListColumn3.FieldName = "ParamName";
            this.treeListColumn3.Name = "treeListColumn3";
            this.treeListColumn3.OptionsColumn.AllowEdit = false;
            this.treeListColumn3.OptionsColumn.AllowMove = false;
            this.treeListColumn3.OptionsColumn.ReadOnly = true;
            this.treeListColumn3.Visible = true;
            this.treeListColumn3.VisibleIndex = 3;
            this.treeListColumn3.Width = 100;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "参数说明";
            this.treeListColumn2.FieldName = "ParamNotes";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowEdit = false;
            this.treeListColumn2.OptionsColumn.AllowMove = false;
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 4;
            this.treeListColumn2.Width = 170;
            // 
            // treeListColumn4
            // 
            this.treeListColumn4.Caption = "参数值";
            this.treeListColumn4.ColumnEdit = this.itemTextEditParamValue;
            this.treeListColumn4.FieldName = "ParamValue";
            this.treeListColumn4.Name = "treeListColumn4";
            this.treeListColumn4.OptionsColumn.AllowMove = false;
            this.treeListColumn4.OptionsColumn.AllowSort = false;
            this.treeListColumn4.Visible = true;
            this.treeListColumn4.VisibleIndex = 6;
            this.treeListColumn4.Width = 60;
            // 
            // itemTextEditParamValue
            // 
            this.itemTextEditParamValue.AutoHeight = false;
            this.itemTextEditParamValue.Name = "itemTextEditParamValue";
            // 
            // treeListColumn5
            // 
            this.treeListColumn5.Caption = "类型";
            this.treeListColumn5.FieldName = "ParamType";
            this.treeListColumn5.Name = "treeListColumn5";
            this.treeListColumn5.OptionsColumn.AllowEdit = false;
            this.treeListColumn5.OptionsColumn.AllowMove = false;
            this.treeListColumn5.Visible = true;
            this.treeListColumn5.VisibleIndex = 5;
            this.treeListColumn5.Width = 70;
            // 
            // TacticParamItemsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tlTactics);
            this.Name = "TacticParamItemsUC";
            this.Size = new System.Drawing.Size(574, 437);
            ((System.ComponentModel.ISupportInitialize)(this.tlTactics)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemCheckEditStrategyEnable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemCheckEditSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.itemTextEditParamValue)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraTreeList.TreeList tlTactics;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colSelected;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit itemCheckEditSelected;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit itemTextEditParamValue;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colStrategyEnable;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit itemCheckEditStrategyEnable;
    }
}
