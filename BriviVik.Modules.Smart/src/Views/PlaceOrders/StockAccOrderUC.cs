/*
 * Shows a grid of trading-account position rows with a tick column and a header checkbox, plus
 * buttons to add codes one at a time, add a batch picked from a contract tree, and remove the
 * selected rows. Rows come from the TradeAccPostionList property of the binding source handed to
 * the constructor, but grid setup, handler wiring and the view-model lookup wait until the first
 * Load. User actions go to a StockModeOrderViewModel cast from the binding source's DataSource,
 * and each call on it is skipped when that cast fails. The header checkbox state sits in a local
 * flag that header clicks flip and row double-clicks clear.
 */
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel; 
using System.Drawing;
using System.Windows.Forms;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using Newtonsoft.Json.Linq;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public class StockAccOrderUC: UserControl
    {
        /// <summary>
        /// The header checkbox state lives only in this flag and is never derived from the rows. It
        /// starts true, so the header is painted ticked before any click.
        /// </summary>
        private bool isCheckedAll = true;
        /// <summary>
        /// Guards Init so that it runs at most once per control instance, even though Load may fire
        /// again.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Supplied by the caller and disposed by Cleanup, not by Dispose.
        /// </summary>
        private BindingSource bindingSource;
        /// <summary>
        /// Null until Init runs, and stays null when the binding source has no DataSource of the
        /// expected type, so every handler reaches it through a null check.
        /// </summary>
        private StockModeOrderViewModel viewModel;

        private IContainer components;
        private Panel panel;
        private Button btnDel;
        private Button btnAdd;
        private Button btnBatchAdd;
        private ImageList imageList1;
        private DevExpress.XtraGrid.GridControl gridAccOrder;
        private GridView gridViewAccOrder;
        private GridColumn colCheckAll;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private GridColumn gridColCodeID;
        private GridColumn gridColumn3;
        private GridColumn columnMultipleValue;
        private GridColumn gridColumn5;
        private GridColumn gridColumn7;
        private GridColumn columnNetLever;
        private GridColumn columnNetPosition;
        private GridColumn gridColumn10;
        private GridColumn gridColumn11;
        private GridColumn gridColumn9;

        /// <summary>
        /// Only stores the binding source. Nothing is bound here, so a control that never loads
        /// never touches the binding source.
        /// </summary>
        public StockAccOrderUC(BindingSource bindingSource)
        {
            this.InitializeComponent();

            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bindingSource = bindingSource;

            ControlAppearance.ControlAutoSize(this, true, false, false, true);
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Load can fire more than once. Running Init twice would subscribe every grid handler
            // again, and it would add a second "DataSource" binding, which the bindings collection
            // rejects.
            if (this.isLoaded)
            {
                return;
            }
            this.isLoaded = true;
            this.Init();
        }

        private void Init()
        {
            // With no binding source, the grid stays unbound and has no handlers. isLoaded is
            // already set, so Init is never retried.
            if (bindingSource == null)
            {
                return;
            }
            DevWfHelper.InitGridControl(this.gridAccOrder, false, "", "", false, true, null, null);
            // Editable is needed so that the IsChecked column can toggle. The designer sets
            // AllowEdit to false on every other column, so the tick column is the only editable
            // cell.
            this.gridViewAccOrder.OptionsBehavior.Editable = true;
            this.gridViewAccOrder.OptionsBehavior.ReadOnly = false;
            this.gridViewAccOrder.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.gridViewAccOrder.CustomDrawColumnHeader += new ColumnHeaderCustomDrawEventHandler(this.GridViewAccOrder_CustomDrawColumnHeader);
            this.gridViewAccOrder.Click += new EventHandler(this.GridViewAccOrder_Click);
            this.gridViewAccOrder.RowClick += new RowClickEventHandler(this.GridViewAccOrder_RowClick);
            this.gridViewAccOrder.DoubleClick += new EventHandler(this.GridViewAccOrder_DoubleClick);
            // The grid's DataSource follows the TradeAccPostionList property of the binding
            // source's current item, so the rows are whatever that list holds.
            this.gridAccOrder.DataBindings.Add("DataSource", this.bindingSource, "TradeAccPostionList", false, DataSourceUpdateMode.OnPropertyChanged);
            // If DataSource is not a StockModeOrderViewModel, the multiple column keeps its
            // designer visibility and all view-model calls below do nothing.
            this.viewModel = this.bindingSource.DataSource as StockModeOrderViewModel;

            if (this.viewModel != null)
            {
                // Read once at Init. A later change to EnablePlaceOrderRuleSetting does not show
                // or hide the column.
                this.columnMultipleValue.Visible = this.viewModel.EnablePlaceOrderRuleSetting;
            }
        }

        /// <summary>
        /// Disposes the binding source passed into the constructor, so the caller must not use it
        /// after cleanup.
        /// </summary>
        public void Cleanup()
        {
            DevWfHelper.ClearEventHandle(this.gridAccOrder);
            if (bindingSource != null)
            {
                bindingSource.Dispose();
            }
        }

        private void GridViewAccOrder_DoubleClick(object Sender, EventArgs e)
        {
            GridHitInfo gridHitInfo = new GridHitInfo();
            // The point is made relative to this control, not the grid. The grid is docked at
            // (0,0), so both coordinate systems line up only while it stays at the top-left.
            Point pt = PointToClient(MousePosition);
            gridHitInfo = gridViewAccOrder.CalcHitInfo(pt);
            // Only footer, column-button and filter-button hits stop here. Any other hit,
            // including a column header, goes on to the row lookup below.
            if (gridHitInfo.HitTest == GridHitTest.Footer || gridHitInfo.HitTest == GridHitTest.ColumnButton || gridHitInfo.HitTest == GridHitTest.ColumnFilterButton)
            {
                return;
            }
            TradeAccPositionEntity accPositionEntity = this.gridViewAccOrder.GetRow(gridHitInfo.RowHandle) as TradeAccPositionEntity;
            this.viewModel?.CheckOneTradeAccOrder(accPositionEntity);
            // Any single-row toggle clears the header tick, even if every row ends up checked.
            this.isCheckedAll = false;
            // Repaints the view so that the header checkbox is redrawn from the cleared flag.
            gridViewAccOrder.Invalidate();
        }

        private void GridViewAccOrder_RowClick(object sender, RowClickEventArgs e)
        {
            if (this.viewModel != null)
            {
                TradeAccPositionEntity accPositionEntity = this.gridViewAccOrder.GetRow(e.RowHandle) as TradeAccPositionEntity;
                if (accPositionEntity != null)
                {
                    // The row's contract id is looked up in the shared data centre, and the result
                    // becomes the view model's current entity on each click of a position row.
                    this.viewModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(accPositionEntity.CodeId.id, true, false);
                }
            }
        }

        private void GridViewAccOrder_Click(object sender, EventArgs e)
        {
            // Gets the current flag so that the helper can tell whether the click landed on the
            // header checkbox of the IsChecked column. A false result leaves the flag and the rows
            // unchanged.
            if (DevWfHelper.ClickGridCheckBox(sender as GridView, this.colCheckAll.FieldName, isCheckedAll))
            {
                // The flag is flipped before the view model is called, so the view model receives
                // the new state.
                this.isCheckedAll = !isCheckedAll;
                viewModel?.CheckAllTradeAccOrder(isCheckedAll);
            }
        }

        private void GridViewAccOrder_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == colCheckAll)
            {
                // The default header is painted first and the checkbox is drawn over it. Setting
                // Handled keeps the grid from repainting the header on top of the checkbox.
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, this.isCheckedAll);
                e.Handled = true;
            }
        }

        private void InsertGoodsService_Inserted(object sender, ZenleTec.Modules.Interfaces.Insert.InsertedEventArgs e)
        {
            // The count check comes before FirstOrDefault, so the first item is never null from an
            // empty list here.
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count >= 1)
            {
                // Only the first inserted item is added; any further items are ignored.
                NativeCodeID newCodeID = e.InsertGoodsItems.FirstOrDefault().CodeID.nCodeID.GetCodeID();
                // The single code is wrapped in a list so that it uses the same view-model entry
                // point as the batch add.
                viewModel?.AddCodeIDs(new List<NativeCodeID>{ newCodeID }, false);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Opens the goods search. Results come back asynchronously through
            // InsertGoodsService_Inserted, not through a return value.
            ClientHelper.ShowInsertGoodsTactic(ZenleTec.Modules.Entities.Insert.ESearchType.ValidGoods, InsertGoodsService_Inserted, true, true, false);
        }
        private void btnBatchAdd_Click(object sender, EventArgs e)
        {
            List<NativeCodeID> list = new List<NativeCodeID>();
            // The dialog fills the list by reference, and nothing is added unless it returns OK.
            if (ServiceLocator.Current.GetInstance<IModuleService>().ShowContractTree(this, ref list) == DialogResult.OK)
            {
                // Called even when the dialog returns OK with an empty list.
                viewModel?.AddCodeIDs(list, false);
            }
        }
        private void btnDel_Click(object sender, EventArgs e)
        {
            // Selected rows follow grid row selection, not the IsChecked tick column. Handles that
            // yield no entity are skipped by the null check below.
            int[] selectIndexes = this.gridViewAccOrder.GetSelectedRows();
            List<NativeCodeID> ids = new List<NativeCodeID>();
            foreach (var item in selectIndexes)
            {
                TradeAccPositionEntity accPositionEntity = this.gridViewAccOrder.GetRow(item) as TradeAccPositionEntity;
                if (accPositionEntity != null)
                {
                    // One id is added per selected row, so two selected rows that share a code add
                    // that code twice.
                    ids.Add(accPositionEntity.CodeId);
                }
            }
            // Nothing is sent to the view model when no selected row resolves to an entity.
            if (ids.Count == 0)
            {
                return;
            }
            viewModel?.RemoveCodeIDs(ids);
        }

        /// <summary>
        /// Disposes designer components and child controls only. The binding source is released by
        /// Cleanup, which callers must call on their own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is added before the panel, so the bottom-docked button panel is laid out first
        /// and the grid fills the rest of the control. Both add buttons share the same caption and
        /// differ only by their image keys. The columns are listed with gridColumn9 before
        /// gridColumn10 and gridColumn11, but its VisibleIndex of 10 places it last on screen.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StockAccOrderUC));
            this.panel = new Panel();
            this.btnDel = new Button();
            this.btnAdd = new Button();
            this.imageList1 = new ImageList();
            this.btnBatchAdd = new Button();
            this.gridAccOrder = new DevExpress.XtraGrid.GridControl();
            this.gridViewAccOrder = new GridView();
            this.colCheckAll = new GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gridColCodeID = new GridColumn();
            this.gridColumn3 = new GridColumn();
            this.columnMultipleValue = new GridColumn();
            this.gridColumn5 = new GridColumn();
            this.gridColumn7 = new GridColumn();
            this.columnNetLever = new GridColumn();
            this.columnNetPosition = new GridColumn();
            this.gridColumn10 = new GridColumn();
            this.gridColumn11 = new GridColumn();
            this.gridColumn9 = new GridColumn();
            this.panel.SuspendLayout();
            ((ISupportInitialize)this.gridAccOrder).BeginInit();
            ((ISupportInitialize)this.gridViewAccOrder).BeginInit();
            ((ISupportInitialize)this.repositoryItemCheckEdit1).BeginInit();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.btnDel);
            this.panel.Controls.Add(this.btnAdd);
            this.panel.Controls.Add(this.btnBatchAdd);
            this.panel.Dock = DockStyle.Bottom;
            this.panel.Location = new Point(0, 286);
            this.panel.Name = "panel";
            this.panel.Size = new Size(1000, 33);
            this.panel.TabIndex = 2;
            // 
            // btnDel
            // 
            this.btnDel.Location = new Point(166, 6);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new Size(75, 25);
            this.btnDel.TabIndex = 3;
            this.btnDel.Text = "删除";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new EventHandler(this.btnDel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnAdd.ImageKey = "KeyBoard.png";
            this.btnAdd.ImageList = this.imageList1;
            this.btnAdd.Location = new Point(0, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(77, 25);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "KeyBoard.png");
            this.imageList1.Images.SetKeyName(1, "ShowInvokeInfo.png");
            this.imageList1.Images.SetKeyName(2, "txtAdd.png");
            // 
            // btnBatchAdd
            // 
            this.btnBatchAdd.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnBatchAdd.ImageKey = "ShowInvokeInfo.png";
            this.btnBatchAdd.ImageList = this.imageList1;
            this.btnBatchAdd.Location = new Point(83, 6);
            this.btnBatchAdd.Name = "btnBatchAdd";
            this.btnBatchAdd.Size = new Size(77, 25);
            this.btnBatchAdd.TabIndex = 2;
            this.btnBatchAdd.Text = "添加";
            this.btnBatchAdd.UseVisualStyleBackColor = true;
            this.btnBatchAdd.Click += new EventHandler(this.btnBatchAdd_Click);
            // 
            // gridAccOrder
            // 
            this.gridAccOrder.Dock = DockStyle.Fill;
            this.gridAccOrder.Location = new Point(0, 0);
            this.gridAccOrder.MainView = this.gridViewAccOrder;
            this.gridAccOrder.Name = "gridAccOrder";
            this.gridAccOrder.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { this.repositoryItemCheckEdit1 });
            this.gridAccOrder.Size = new Size(1000, 286);
            this.gridAccOrder.TabIndex = 3;
            this.gridAccOrder.ViewCollection.AddRange(new BaseView[] { this.gridViewAccOrder });
            // 
            // gridViewAccOrder
            // 
            this.gridViewAccOrder.Columns.AddRange(new GridColumn[] {
                this.colCheckAll,
                this.gridColCodeID,
                this.gridColumn3,
                this.columnMultipleValue,
                this.gridColumn5,
                this.gridColumn7,
                this.columnNetLever,
                this.columnNetPosition,
                this.gridColumn9,
                this.gridColumn10,
                this.gridColumn11});
            this.gridViewAccOrder.GridControl = this.gridAccOrder;
            this.gridViewAccOrder.Name = "gridViewAccOrder";
            this.gridViewAccOrder.OptionsView.ColumnAutoWidth = false;
            // 
            // colCheckAll
            // 
            this.colCheckAll.Caption = " ";
            this.colCheckAll.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colCheckAll.FieldName = "IsChecked";
            this.colCheckAll.Fixed = FixedStyle.Left;
            this.colCheckAll.Name = "colCheckAll";
            this.colCheckAll.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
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
            this.gridColCodeID.Fixed = FixedStyle.Left;
            this.gridColCodeID.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColCodeID.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            this.gridColCodeID.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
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
            this.gridColumn3.Fixed = FixedStyle.Left;
            this.gridColumn3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn3.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            this.gridColumn3.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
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
            this.columnMultipleValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.columnMultipleValue.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            this.columnMultipleValue.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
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
            this.gridColumn5.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.gridColumn5.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
            this.gridColumn5.OptionsFilter.FilterPopupMode = FilterPopupMode.CheckedList;
            this.gridColumn5.OptionsColumn.AllowEdit = false;
            this.gridColumn5.Visible = true;
            this.gridColumn5.VisibleIndex = 4;
            this.gridColumn5.Width = 60;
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
            this.gridColumn7.VisibleIndex = 5;
            this.gridColumn7.Width = 100;
            // 
            // columnNetLever
            // 
            this.columnNetLever.Caption = "待还资金";
            this.columnNetLever.FieldName = "ReturnedFunds";
            this.columnNetLever.Name = "columnNetLever";
            this.columnNetLever.OptionsFilter.AllowFilter = false;
            this.columnNetLever.OptionsColumn.AllowEdit = false;
            this.columnNetLever.Visible = true;
            this.columnNetLever.VisibleIndex = 6;
            this.columnNetLever.Width = 75;
            // 
            // columnNetPosition
            // 
            this.columnNetPosition.Caption = "待还数量";
            this.columnNetPosition.FieldName = "ReturnedQuantity";
            this.columnNetPosition.Name = "columnNetPosition";
            this.columnNetPosition.OptionsFilter.AllowFilter = false;
            this.columnNetPosition.OptionsColumn.AllowEdit = false;
            this.columnNetPosition.Visible = true;
            this.columnNetPosition.VisibleIndex = 7;
            this.columnNetPosition.Width = 75;
            // 
            // gridColumn10
            // 
            this.gridColumn10.Caption = "可买数量";
            this.gridColumn10.FieldName = "BuyQuantity";
            this.gridColumn10.Name = "gridColumn10";
            this.gridColumn10.OptionsFilter.AllowFilter = false;
            this.gridColumn10.OptionsColumn.AllowEdit = false;
            this.gridColumn10.Visible = true;
            this.gridColumn10.VisibleIndex = 8;
            this.gridColumn10.Width = 75;
            // 
            // gridColumn11
            // 
            this.gridColumn11.Caption = "可卖数量";
            this.gridColumn11.FieldName = "SellQuantity";
            this.gridColumn11.Name = "gridColumn11";
            this.gridColumn11.OptionsFilter.AllowFilter = false;
            this.gridColumn11.OptionsColumn.AllowEdit = false;
            this.gridColumn11.Visible = true;
            this.gridColumn11.VisibleIndex = 9;
            this.gridColumn11.Width = 60;
            // 
            // gridColumn9
            // 
            this.gridColumn9.Caption = "持仓数量";
            this.gridColumn9.FieldName = "SecuritiesQuantity";
            this.gridColumn9.Name = "gridColumn9";
            this.gridColumn9.OptionsFilter.AllowFilter = false;
            this.gridColumn9.OptionsColumn.AllowEdit = false;
            this.gridColumn9.Visible = true;
            this.gridColumn9.VisibleIndex = 10;
            this.gridColumn9.Width = 60;
            // 
            // StockAccOrderUC
            // 
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.gridAccOrder);
            this.Controls.Add(this.panel);
            this.Name = "StockAccOrderUC1";
            this.Size = new Size(1000, 331);
            this.panel.ResumeLayout(false);
            ((ISupportInitialize)this.gridAccOrder).EndInit();
            ((ISupportInitialize)this.gridViewAccOrder).EndInit();
            ((ISupportInitialize)this.repositoryItemCheckEdit1).EndInit();
            this.ResumeLayout(false);
        }

    }
}
