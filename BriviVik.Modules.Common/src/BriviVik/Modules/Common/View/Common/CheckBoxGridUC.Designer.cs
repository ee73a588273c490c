namespace BriviVik.Modules.Common.View.Common
{
    partial class CheckBoxGridUC<T>
    {
        /// <summary> 
        /// 必须的设计器变量。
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gridAccount = new DevExpress.XtraGrid.GridControl();
            this.viewAccount = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colAccountSelected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.riceAccountSelect = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceAccountSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // gridAccount
            // 
            this.gridAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridAccount.Location = new System.Drawing.Point(0, 0);
            this.gridAccount.MainView = this.viewAccount;
            this.gridAccount.Name = "gridAccount";
            this.gridAccount.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riceAccountSelect});
            this.gridAccount.Size = new System.Drawing.Size(352, 312);
            this.gridAccount.TabIndex = 1;
            this.gridAccount.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewAccount});
            // 
            // viewAccount
            // 
            this.viewAccount.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colAccountSelected});
            this.viewAccount.GridControl = this.gridAccount;
            this.viewAccount.Name = "viewAccount";
            this.viewAccount.OptionsCustomization.AllowGroup = false;
            this.viewAccount.OptionsView.ShowGroupPanel = false;
            // 
            // colAccountSelected
            // 
            this.colAccountSelected.Caption = " ";
            this.colAccountSelected.ColumnEdit = this.riceAccountSelect;
            this.colAccountSelected.FieldName = "IsSelected";
            this.colAccountSelected.Name = "colAccountSelected";
            this.colAccountSelected.OptionsColumn.AllowMove = false;
            this.colAccountSelected.OptionsColumn.AllowSize = false;
            this.colAccountSelected.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colAccountSelected.OptionsColumn.FixedWidth = true;
            this.colAccountSelected.OptionsFilter.AllowFilter = false;
            this.colAccountSelected.Visible = true;
            this.colAccountSelected.VisibleIndex = 0;
            this.colAccountSelected.Width = 28;
            // 
            // riceAccountSelect
            // 
            this.riceAccountSelect.AutoHeight = false;
            this.riceAccountSelect.Name = "riceAccountSelect";
            // 
            // CheckBoxGridUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gridAccount);
            this.Name = "CheckBoxGrid";
            this.Size = new System.Drawing.Size(352, 312);
            ((System.ComponentModel.ISupportInitialize)(this.gridAccount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewAccount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riceAccountSelect)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridAccount;
        private DevExpress.XtraGrid.Views.Grid.GridView viewAccount;
        private DevExpress.XtraGrid.Columns.GridColumn colAccountSelected;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit riceAccountSelect;

    }
}
