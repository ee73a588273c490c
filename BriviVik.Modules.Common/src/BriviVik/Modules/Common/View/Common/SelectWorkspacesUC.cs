/*
 * A WinForms user control that lists the view model's trade units in a grid with checkbox row
 * selection, preselecting rows whose strName appears in the opened spaces returned by the module
 * service. Double-clicking a row outside an existing single selection narrows the selection to
 * that row. OK gathers the distinct selected names into ViewModel.HsResult and sets the host
 * form's DialogResult to OK. Cancel sets it to Cancel and leaves HsResult untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;

namespace BriviVik.Modules.Common.View.Common
{
    public class SelectWorkspacesUC : UserControl
    {
		private IContainer components;
		private TableLayoutPanel tableLayoutPanel1;
		private GridControl gcDatas;
		private GridView gvDatas;
		private Button btOK;
		private Button btCancel;
		private GridColumn colName;

		public ViewModel.Common.SelectWorkspacesViewModel ViewModel { get; private set; } = new ViewModel.Common.SelectWorkspacesViewModel();
		public SelectWorkspacesUC()
        {
            InitializeComponent();
            this.Load += UserControl_Load;
			this.ControlAutoSize(false, false, true, true);
			
		}
		private void UserControl_Load(object sender, EventArgs e)
		{
			// Unhooks itself so the grid setup and preselection run at most once.
			Load -= UserControl_Load;
			gvDatas.InitGridViewOptions();
			gvDatas.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			gvDatas.OptionsView.ShowFooter = false;
			gvDatas.OptionsView.ColumnAutoWidth = true;
			gvDatas.OptionsView.ShowIndicator = true;
			gvDatas.OptionsSelection.MultiSelect = true;
			gvDatas.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
			gvDatas.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DevExpress.Utils.DefaultBoolean.True;
			gvDatas.OptionsSelection.CheckBoxSelectorColumnWidth = 40;

			gcDatas.DataSource = ViewModel.TradeUnits;
			gcDatas.MouseDoubleClick += this.GcDatas_MouseDoubleClick;

			var spaceString = ServiceLocator.Current.GetInstance<IModuleService>().GetOpendSpacesWithSystemFlag(false);
			// Batching the clear and selects means the selection-changed notification is raised
			// once at EndSelection.
			gvDatas.BeginSelection();
			gvDatas.ClearSelection();
			// iindex is the row's position in TradeUnits and is used as the row handle; this
			// matches because sorting, grouping and filtering are all turned off in
			// InitializeComponent.
			int iindex = -1;
			foreach (ZenleTec.Modules.Entities.TradeUnit.TradeUnitIDNamePair row in ViewModel.TradeUnits)
			{
				++iindex;
				if (spaceString.Contains(row.strName))
				{
					gvDatas.SelectRow(iindex);
				}
			}

			gvDatas.EndSelection();
		}
		private void GcDatas_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			GridView view = (sender as GridControl).MainView as GridView;
			// A negative handle means no data row is focused.
			if (view.FocusedRowHandle < 0)
			{
				return;
			}
			var hi = view.CalcHitInfo(e.Location);
			if (hi.HitTest == GridHitTest.Row || hi.HitTest == GridHitTest.RowCell)
			{
				//检查当前鼠标所在位置，是否在鼠标选择的区域内，如果在是，则不用重设选中状态
				int[] selrows = view.GetSelectedRows();
				// If the focused row is already the only selected row, nothing changes. With rows
				// 1 and 3 selected, double-clicking row 3 leaves only row 3 selected.
				if (selrows.Length == 1
					&& selrows[0] == view.FocusedRowHandle)
				{
					return;
				}
				view.BeginSelection();
				view.ClearSelection();
				view.SelectRow(view.FocusedRowHandle);
				view.EndSelection();
			}
		}


		private void btOK_Click(object sender, EventArgs e)
		{
			HashSet<string> hs = new HashSet<string>();
			foreach(int rowHandle in gvDatas.GetSelectedRows())
			{
				var model = gvDatas.GetRow(rowHandle) as ZenleTec.Modules.Entities.TradeUnit.TradeUnitIDNamePair;
				// Rows sharing a strName add a single entry, so HsResult holds each name once.
				if(model!=null && hs.Contains(model.strName)==false)
				{
					hs.Add(model.strName);
				}
		    }
			ViewModel.HsResult = hs;
			// Setting DialogResult on a modally shown form closes it.
			FindForm().DialogResult = System.Windows.Forms.DialogResult.OK;
		}
		private void btCancel_Click(object sender, EventArgs e)
		{
			FindForm().DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The grid fills the first row across all three columns; OK and Cancel sit in the second
		/// row under it.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.gcDatas = new GridControl();
			this.gvDatas = new GridView();
			this.colName = new GridColumn();
			this.btOK = new Button();
			this.btCancel = new Button();
			this.tableLayoutPanel1.SuspendLayout();
			((ISupportInitialize)(this.gcDatas)).BeginInit();
			((ISupportInitialize)(this.gvDatas)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Controls.Add(this.gcDatas, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.btOK, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.btCancel, 2, 1);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(278, 309);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// gcDatas
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.gcDatas, 3);
			this.gcDatas.Dock = DockStyle.Fill;
			this.gcDatas.Location = new System.Drawing.Point(3, 3);
			this.gcDatas.MainView = this.gvDatas;
			this.gcDatas.Name = "gcDatas";
			this.gcDatas.Size = new System.Drawing.Size(272, 274);
			this.gcDatas.TabIndex = 0;
			this.gcDatas.ViewCollection.AddRange(new BaseView[] {
				this.gvDatas});
			// 
			// gvDatas
			// 
			this.gvDatas.Columns.AddRange(new GridColumn[] {
				this.colName});
			this.gvDatas.GridControl = this.gcDatas;
			this.gvDatas.Name = "gvDatas";
			this.gvDatas.OptionsBehavior.Editable = false;
			this.gvDatas.OptionsBehavior.ReadOnly = true;
			this.gvDatas.OptionsCustomization.AllowColumnMoving = false;
			this.gvDatas.OptionsCustomization.AllowFilter = false;
			this.gvDatas.OptionsCustomization.AllowGroup = false;
			this.gvDatas.OptionsCustomization.AllowQuickHideColumns = false;
			this.gvDatas.OptionsCustomization.AllowSort = false;
			this.gvDatas.OptionsDetail.EnableMasterViewMode = false;
			this.gvDatas.OptionsView.ShowGroupPanel = false;
			// 
			// colName
			// 
			this.colName.Caption = "工作区";
			this.colName.FieldName = "strName";
			this.colName.Name = "colName";
			this.colName.OptionsColumn.AllowEdit = false;
			this.colName.OptionsColumn.AllowMove = false;
			this.colName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.colName.OptionsFilter.AllowFilter = false;
			this.colName.Visible = true;
			this.colName.VisibleIndex = 0;
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(119, 283);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 4;
			this.btOK.Text = "确定(&O)";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(200, 283);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 5;
			this.btCancel.Text = "取消(&C)";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new EventHandler(this.btCancel_Click);
			// 
			// SelectWorkspacesUC
			// 
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "SelectWorkspacesUC";
			this.Size = new System.Drawing.Size(278, 309);
			this.tableLayoutPanel1.ResumeLayout(false);
			((ISupportInitialize)(this.gcDatas)).EndInit();
			((ISupportInitialize)(this.gvDatas)).EndInit();
			this.ResumeLayout(false);
		}
    }
}
