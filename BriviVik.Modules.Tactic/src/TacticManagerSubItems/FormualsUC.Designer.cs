using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data.PLinq;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Tactic.Properties;

namespace ZenleTec.Modules.Tactic.Views.TacticManagerSubItems
{
    partial class FormualsUC
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.gcFormuals = new DevExpress.XtraGrid.GridControl();
            this.gdView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repTextCodeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStrIsCompile = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTypeDescEx = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStrIsEncry = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCreateTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifiedTimeDesc = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGroupName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAuthor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcGroup = new DevExpress.XtraGrid.GridControl();
            this.gvGroup = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colCategorySelect = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.splitter1 = new DevExpress.XtraEditors.SplitterControl();
            this.pLinqInstantFeedbackSource = new DevExpress.Data.PLinq.PLinqInstantFeedbackSource();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gcFormuals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTextCodeEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gcFormuals
            // 
            this.gcFormuals.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcFormuals.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            this.gcFormuals.Location = new System.Drawing.Point(211, 0);
            this.gcFormuals.MainView = this.gdView;
            this.gcFormuals.Margin = new System.Windows.Forms.Padding(2);
            this.gcFormuals.Name = "gcFormuals";
            this.gcFormuals.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repTextCodeEdit});
            this.gcFormuals.Size = new System.Drawing.Size(449, 332);
            this.gcFormuals.TabIndex = 1;
            this.gcFormuals.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gdView});
            this.gcFormuals.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gcFormuals_KeyDown);
            this.gcFormuals.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gcFormuals_MouseDoubleClick);
            // 
            // gdView
            // 
            this.gdView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gdView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colCode,
            this.colName,
            this.colStrIsCompile,
            this.colTypeDescEx,
            this.colStrIsEncry,
            this.colCreateTime,
            this.colModifiedTimeDesc,
            this.colGroupName,
            this.colAuthor});
            this.gdView.GridControl = this.gcFormuals;
            this.gdView.Name = "gdView";
            this.gdView.OptionsBehavior.Editable = false;
            this.gdView.OptionsBehavior.ReadOnly = true;
            this.gdView.OptionsDetail.EnableMasterViewMode = false;
            this.gdView.OptionsFind.AlwaysVisible = true;
            this.gdView.OptionsFind.FindDelay = 500;
            this.gdView.OptionsFind.FindNullPrompt = "输入关键字搜索";
            this.gdView.OptionsFind.ShowCloseButton = false;
            this.gdView.OptionsFind.ShowFindButton = false;
            this.gdView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gdView.OptionsSelection.MultiSelect = true;
            this.gdView.OptionsView.ShowGroupPanel = false;
            this.gdView.OptionsView.ShowIndicator = false;
            this.gdView.EndSorting += new System.EventHandler(this.gdView_EndSorting);
            this.gdView.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.gdView_CustomRowFilter);
            // 
            // colCode
            // 
            this.colCode.AppearanceHeader.Options.UseTextOptions = true;
            this.colCode.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCode.Caption = "简称";
            this.colCode.ColumnEdit = this.repTextCodeEdit;
            this.colCode.FieldName = "Code";
            this.colCode.Name = "colCode";
            this.colCode.OptionsColumn.AllowEdit = false;
            this.colCode.OptionsColumn.AllowMove = false;
            this.colCode.OptionsColumn.ReadOnly = true;
            this.colCode.OptionsFilter.AllowAutoFilter = false;
            this.colCode.OptionsFilter.AllowFilter = false;
            this.colCode.Visible = true;
            this.colCode.VisibleIndex = 0;
            this.colCode.Width = 130;
            // 
            // repTextCodeEdit
            // 
            this.repTextCodeEdit.AutoHeight = false;
            this.repTextCodeEdit.ContextImageOptions.Image = global::ZenleTec.Modules.Tactic.Properties.Resources.FormularLogo;
            this.repTextCodeEdit.Name = "repTextCodeEdit";
            // 
            // colName
            // 
            this.colName.AppearanceHeader.Options.UseTextOptions = true;
            this.colName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colName.Caption = "名称";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.AllowMove = false;
            this.colName.OptionsColumn.ReadOnly = true;
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            this.colName.Width = 130;
            // 
            // colStrIsCompile
            // 
            this.colStrIsCompile.AppearanceCell.Options.UseTextOptions = true;
            this.colStrIsCompile.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colStrIsCompile.AppearanceHeader.Options.UseTextOptions = true;
            this.colStrIsCompile.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colStrIsCompile.Caption = "编译";
            this.colStrIsCompile.FieldName = "strIsCompile";
            this.colStrIsCompile.Name = "colStrIsCompile";
            this.colStrIsCompile.OptionsColumn.AllowEdit = false;
            this.colStrIsCompile.OptionsColumn.AllowMove = false;
            this.colStrIsCompile.OptionsColumn.ReadOnly = true;
            this.colStrIsCompile.Visible = true;
            this.colStrIsCompile.VisibleIndex = 2;
            this.colStrIsCompile.Width = 36;
            // 
            // colTypeDescEx
            // 
            this.colTypeDescEx.AppearanceCell.Options.UseTextOptions = true;
            this.colTypeDescEx.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colTypeDescEx.AppearanceHeader.Options.UseTextOptions = true;
            this.colTypeDescEx.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colTypeDescEx.Caption = "类型";
            this.colTypeDescEx.FieldName = "TypeDescEx";
            this.colTypeDescEx.Name = "colTypeDescEx";
            this.colTypeDescEx.OptionsColumn.AllowEdit = false;
            this.colTypeDescEx.OptionsColumn.AllowMove = false;
            this.colTypeDescEx.OptionsColumn.ReadOnly = true;
            this.colTypeDescEx.Visible = true;
            this.colTypeDescEx.VisibleIndex = 3;
            this.colTypeDescEx.Width = 36;
            // 
            // colStrIsEncry
            // 
            this.colStrIsEncry.AppearanceCell.Options.UseTextOptions = true;
            this.colStrIsEncry.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colStrIsEncry.AppearanceHeader.Options.UseTextOptions = true;
            this.colStrIsEncry.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colStrIsEncry.Caption = "加锁";
            this.colStrIsEncry.FieldName = "strIsEncry";
            this.colStrIsEncry.Name = "colStrIsEncry";
            this.colStrIsEncry.OptionsColumn.AllowEdit = false;
            this.colStrIsEncry.OptionsColumn.AllowMove = false;
            this.colStrIsEncry.OptionsColumn.ReadOnly = true;
            this.colStrIsEncry.Visible = true;
            this.colStrIsEncry.VisibleIndex = 4;
            this.colStrIsEncry.Width = 36;
            // 
            // colCreateTime
            // 
            this.colCreateTime.AppearanceHeader.Options.UseTextOptions = true;
            this.colCreateTime.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCreateTime.Caption = "创建时间";
            this.colCreateTime.FieldName = "CreateTimeDesc";
            this.colCreateTime.Name = "colCreateTime";
            this.colCreateTime.OptionsColumn.AllowEdit = false;
            this.colCreateTime.OptionsColumn.AllowMove = false;
            this.colCreateTime.OptionsColumn.ReadOnly = true;
            this.colCreateTime.Visible = true;
            this.colCreateTime.VisibleIndex = 5;
            this.colCreateTime.Width = 110;
            // 
            // colModifiedTimeDesc
            // 
            this.colModifiedTimeDesc.AppearanceHeader.Options.UseTextOptions = true;
            this.colModifiedTimeDesc.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colModifiedTimeDesc.Caption = "修改时间";
            this.colModifiedTimeDesc.FieldName = "ModifiedTimeDesc";
            this.colModifiedTimeDesc.Name = "colModifiedTimeDesc";
            this.colModifiedTimeDesc.OptionsColumn.AllowEdit = false;
            this.colModifiedTimeDesc.OptionsColumn.AllowMove = false;
            this.colModifiedTimeDesc.OptionsColumn.ReadOnly = true;
            this.colModifiedTimeDesc.Visible = true;
            this.colModifiedTimeDesc.VisibleIndex = 6;
            this.colModifiedTimeDesc.Width = 110;
            // 
            // colGroupName
            // 
            this.colGroupName.AppearanceHeader.Options.UseTextOptions = true;
            this.colGroupName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colGroupName.Caption = "分组";
            this.colGroupName.FieldName = "GroupName";
            this.colGroupName.Name = "colGroupName";
            this.colGroupName.OptionsColumn.AllowEdit = false;
            this.colGroupName.OptionsColumn.AllowMove = false;
            this.colGroupName.OptionsColumn.ReadOnly = true;
            this.colGroupName.Visible = true;
            this.colGroupName.VisibleIndex = 7;
            this.colGroupName.Width = 72;
            // 
            // colAuthor
            // 
            this.colAuthor.Caption = "来源";
            this.colAuthor.FieldName = "AuthorDesc";
            this.colAuthor.Name = "colAuthor";
            this.colAuthor.OptionsColumn.AllowEdit = false;
            this.colAuthor.OptionsColumn.AllowMove = false;
            this.colAuthor.OptionsColumn.ReadOnly = true;
            this.colAuthor.Visible = true;
            this.colAuthor.VisibleIndex = 8;
            // 
            // gcGroup
            // 
            this.gcGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcGroup.Location = new System.Drawing.Point(0, 0);
            this.gcGroup.MainView = this.gvGroup;
            this.gcGroup.Name = "gcGroup";
            this.gcGroup.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.gcGroup.Size = new System.Drawing.Size(208, 332);
            this.gcGroup.TabIndex = 3;
            this.gcGroup.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvGroup});
            // 
            // gvGroup
            // 
            this.gvGroup.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colCategorySelect,
            this.colCategory});
            this.gvGroup.GridControl = this.gcGroup;
            this.gvGroup.Name = "gvGroup";
            this.gvGroup.OptionsCustomization.AllowColumnMoving = false;
            this.gvGroup.OptionsCustomization.AllowColumnResizing = false;
            this.gvGroup.OptionsCustomization.AllowFilter = false;
            this.gvGroup.OptionsCustomization.AllowGroup = false;
            this.gvGroup.OptionsDetail.EnableMasterViewMode = false;
            this.gvGroup.OptionsView.ShowGroupPanel = false;
            // 
            // colCategorySelect
            // 
            this.colCategorySelect.Caption = " ";
            this.colCategorySelect.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colCategorySelect.FieldName = "IsSelected";
            this.colCategorySelect.Name = "colCategorySelect";
            this.colCategorySelect.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colCategorySelect.OptionsColumn.FixedWidth = true;
            this.colCategorySelect.OptionsFilter.AllowFilter = false;
            this.colCategorySelect.Visible = true;
            this.colCategorySelect.VisibleIndex = 0;
            this.colCategorySelect.Width = 28;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // colCategory
            // 
            this.colCategory.AppearanceCell.Options.UseTextOptions = true;
            this.colCategory.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCategory.AppearanceHeader.Options.UseTextOptions = true;
            this.colCategory.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCategory.Caption = "分组";
            this.colCategory.FieldName = "Code";
            this.colCategory.Name = "colCategory";
            this.colCategory.OptionsColumn.AllowEdit = false;
            this.colCategory.OptionsColumn.ReadOnly = true;
            this.colCategory.OptionsFilter.AllowFilter = false;
            this.colCategory.Visible = true;
            this.colCategory.VisibleIndex = 1;
            this.colCategory.Width = 148;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(208, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 332);
            this.splitter1.TabIndex = 4;
            this.splitter1.TabStop = false;
            // 
            // pLinqInstantFeedbackSource
            // 
            this.pLinqInstantFeedbackSource.GetEnumerable += new System.EventHandler<DevExpress.Data.PLinq.GetEnumerableEventArgs>(this.pLinqInstantFeedbackSource_GetEnumerable);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gcGroup);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(208, 332);
            this.panel1.TabIndex = 5;
            // 
            // FormualsUC
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.gcFormuals);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormualsUC";
            this.Size = new System.Drawing.Size(660, 332);
            ((System.ComponentModel.ISupportInitialize)(this.gcFormuals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTextCodeEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GridControl gcFormuals;
        private GridView gdView;
        private GridColumn colCode;
        private GridColumn colName;
        private GridColumn colStrIsCompile;
        private GridColumn colTypeDescEx;
        private GridColumn colStrIsEncry;
        private GridColumn colModifiedTimeDesc;
        private GridColumn colGroupName;
        private GridColumn colCreateTime;
        private RepositoryItemTextEdit repTextCodeEdit;
        private GridControl gcGroup;
        private GridView gvGroup;
        private GridColumn colCategorySelect;
        private GridColumn colCategory;
        private SplitterControl splitter1;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private PLinqInstantFeedbackSource pLinqInstantFeedbackSource;
        private Panel panel1;
        private GridColumn colAuthor;
    }
}
