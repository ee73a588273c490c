/*
 * Shows one row per trading account and contract from the bound view model's TradeAccPostionList,
 * and sends the user's actions back to that view model. The control binds the grid and hooks its
 * handlers on first load. Check-box clicks, row double-clicks, adds, deletes and row clicks are
 * forwarded to the view model, which is taken from the binding source's DataSource. The
 * isCheckedAll flag is shared by the header click handler, the header painter and the double-click
 * handler. Three numeric columns are painted by hand in red, green or black.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using BriviVik.Modules.Common;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Smart.ViewModels;
using BriviVik.Modules.Services;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.Interface;

namespace BriviVik.Modules.Smart.Views.PlaceOrders
{
    public partial class FutureAccOrderUC : UserControl
    {
        /// <summary>
        /// Makes Init run only once, even if OnLoad is raised again.
        /// </summary>
        private bool isLoaded = false;
        private Font smallFont;
        private BindingSource bindingSource;
        /// <summary>
        /// State of the header check box. It starts true, is flipped by a header click and is
        /// cleared whenever a single row is toggled by double-click.
        /// </summary>
        private bool isCheckedAll = true;
        /// <summary>
        /// Right-aligned and vertically centred format used for every hand-painted cell.
        /// </summary>
        private StringFormat sfRight = new StringFormat() { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };

        /// <summary>
        /// Stays null if the binding source's DataSource is not a FutureModeOrderViewModel, and
        /// every view-model call below is then skipped.
        /// </summary>
        private FutureModeOrderViewModel viewModel;

        public FutureAccOrderUC(BindingSource bindingSource)
        {
            this.InitializeComponent();
            this.Dock = DockStyle.Fill;
            this.bindingSource = bindingSource;
            this.ControlAutoSize(true, false, false, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (this.isLoaded) return;
            this.isLoaded = true;

            Init();
        }

        private void Init()
        {
            // Without a binding source nothing is bound or hooked, so the grid stays empty and
            // inert.
            if (this.bindingSource == null) return;

            this.gridAccOrder.InitGridControl(false, "", "", false, true);

            // The view is made editable so the check-box column can toggle, while the designer
            // sets AllowEdit false on every other column.
            gridViewAccOrder.OptionsBehavior.Editable = true;
            gridViewAccOrder.OptionsBehavior.ReadOnly = false;
            gridViewAccOrder.BorderStyle = BorderStyles.Default;

            gridViewAccOrder.CustomDrawCell += this.GridViewAccOrder_CustomDrawCell;

            gridViewAccOrder.CustomDrawColumnHeader += this.GridViewAccOrder_CustomDrawColumnHeader;
            gridViewAccOrder.Click += this.GridViewAccOrder_Click;
            gridViewAccOrder.RowClick += this.GridViewAccOrder_RowClick;
            this.gridViewAccOrder.DoubleClick += GridViewAccOrder_DoubleClick;

            // Binds the grid to the TradeAccPostionList property of the binding source's current
            // object and refreshes it on property change.
            this.gridAccOrder.DataBindings.Add("DataSource", this.bindingSource, "TradeAccPostionList", false, DataSourceUpdateMode.OnPropertyChanged);

            if (viewModel == null)
            {
                viewModel = bindingSource.DataSource as FutureModeOrderViewModel;
            }

            if (viewModel != null)
            {
                // The account multiple column is shown only when the view model enables rule
                // settings.
                columnMultipleValue.Visible = viewModel.EnablePlaceOrderRuleSetting;
            }

            if (smallFont == null)
            {
                // The 8-point font is created once and used for the long-short totals drawn inside
                // the net position cell.
                smallFont = new Font(gridAccOrder.Font.FontFamily, 8);
            }
        }

        /// <summary>
        /// Disposes the binding source that was passed to the constructor, so it must not be used
        /// after this call.
        /// </summary>
        public void Cleanup()
        {
            BriviVik.Modules.Common.DevWfHelper.ClearEventHandle(this.gridAccOrder);

            if (this.bindingSource != null)
            {
                this.bindingSource.Dispose();
            }
        }


        private void GridViewAccOrder_DoubleClick(object sender, EventArgs e)
        {
            // Converts the mouse position to grid coordinates. Double-clicks on column headers or
            // group-panel columns are ignored.
            GridHitInfo ghInfo = gridViewAccOrder.CalcHitInfo(this.gridAccOrder.PointToClient(MousePosition));
            if (ghInfo.HitTest == GridHitTest.ColumnButton || ghInfo.HitTest == GridHitTest.Column || ghInfo.HitTest == GridHitTest.GroupPanelColumn) return;

            var model = gridViewAccOrder.GetRow(ghInfo.RowHandle) as BriviVik.Modules.Entities.TradeAccPositionEntity;
            viewModel?.CheckOneTradeAccOrder(model);

            // Toggling a single row breaks the all-checked state, and the Invalidate call repaints
            // the header box as unchecked.
            isCheckedAll = false;
            gridViewAccOrder.Invalidate();
        }

        private void GridViewAccOrder_RowClick(object sender, RowClickEventArgs e)
        {
            SelectCodeID(e.RowHandle);
        }

        private void GridViewAccOrder_Click(object sender, EventArgs e)
        {
            // When the helper reports a hit on the IsChecked column's header check box, the flag
            // flips and every row is checked or unchecked to match.
            if (DevWfHelper.ClickGridCheckBox(sender as GridView, this.colCheckAll.FieldName, this.isCheckedAll))
            {
                this.isCheckedAll = !this.isCheckedAll;
                viewModel?.CheckAllTradeAccOrder(this.isCheckedAll);
            }
        }

        private void GridViewAccOrder_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == this.colCheckAll)
            {
                // Draws the normal header first, then the check box over it. Setting Handled stops
                // the default drawing.
                e.Painter.DrawObject(e.Info);
                e.DrawCheckBox(this.isCheckedAll);
                e.Handled = true;
            }
        }

        private void GridViewAccOrder_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column != columnNetLever && e.Column != columnTodayProfit && e.Column != columnNetPosition)
            {
                return;
            }

            var model = gridViewAccOrder.GetRow(e.RowHandle) as BriviVik.Modules.Entities.TradeAccPositionEntity;

            if (model == null) return;

            // Net lever is drawn with two decimals. The column checks below then fail, so the
            // method ends.
            if (e.Column == columnNetLever)
            {
                DrawNumbericCell(e, "{0:F2}");
            }

            if (e.Column == columnTodayProfit)
            {
                DrawNumbericCell(e);
                return;
            }

            if (e.Column == columnNetPosition)
            {
                double netPositionValue = 0;
                // A null or non-numeric value leaves 0, which is drawn in black.
                double.TryParse(string.Format("{0}", e.CellValue), out netPositionValue);

                Brush brush = netPositionValue == 0 ? Brushes.Black : (netPositionValue > 0 ? Brushes.Red : Brushes.Green);

                // For example, LongTotal 5 and ShortTotal 2 give "5-2" in the small font at the
                // right edge. The net value is then right-aligned in a rectangle narrowed by that
                // text's width, so it sits just to its left.
                var strAddtional = string.Format("{0}-{1}", model.LongTotal, model.ShortTotal);
                SizeF szAddtional = e.Graphics.MeasureString(strAddtional, smallFont, e.Bounds.Location, this.sfRight);
                e.Graphics.DrawString(strAddtional, smallFont, Brushes.Black, e.Bounds, this.sfRight);
                e.Graphics.DrawString(string.Format("{0:F0}", netPositionValue), gridAccOrder.Font, brush,
                    new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - Convert.ToInt32(szAddtional.Width), e.Bounds.Height), this.sfRight);

                e.Handled = true;
            }
        }


        /// <summary>
        /// Positive values are red and negative values green. With the default format, 1234.6 is
        /// drawn as "1235" in red and -3 as "-3" in green.
        /// </summary>
        private void DrawNumbericCell(RowCellCustomDrawEventArgs e, string format = "{0:F0}")
        {
            double value = 0;
            double.TryParse(string.Format("{0}", e.CellValue), out value);

            Brush brush = value == 0 ? Brushes.Black : (value > 0 ? Brushes.Red : Brushes.Green);
            e.Graphics.DrawString(string.Format(format, value), gridAccOrder.Font, brush, e.Bounds, this.sfRight);

            e.Handled = true;
        }

        private void InsertGoodsService_Inserted(object sender, ZenleTec.Modules.Interfaces.Insert.InsertedEventArgs e)
        {
            // Only the first inserted item is used, converted to a native code and added as a
            // one-item list.
            if (e.InsertGoodsItems != null
                && e.InsertGoodsItems.Count >= 1)
            {
                torsafen.NativeCodeID nativeCodeID = e.InsertGoodsItems.FirstOrDefault().CodeID.nCodeID.GetCodeID();
                viewModel?.AddCodeIDs(new List<torsafen.NativeCodeID>() { nativeCodeID }, false);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Opens the goods picker. Its result arrives through InsertGoodsService_Inserted.
            ClientHelper.ShowInsertGoodsTactic(
                ZenleTec.Modules.Entities.Insert.ESearchType.UserGoods, InsertGoodsService_Inserted, true, true, false);
        }

        private void btnBatchAdd_Click(object sender, EventArgs e)
        {
            var list = new List<torsafen.NativeCodeID>();
            // The contract tree fills the list through ref, and the codes are added only when the
            // dialog returns OK.
            var dr = ServiceLocator.Current.GetInstance<IModuleService>().ShowContractTree(this, ref list);
            if (dr == DialogResult.OK)
            {
                viewModel?.AddCodeIDs(list, false);
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            // Gathers the code of each selected data row. If none resolve, nothing is removed.
            var rows = gridViewAccOrder.GetSelectedRows();
            List<torsafen.NativeCodeID> list = new List<torsafen.NativeCodeID>();
            foreach (var row in rows)
            {
                var model = gridViewAccOrder.GetRow(row) as BriviVik.Modules.Entities.TradeAccPositionEntity;
                if (model != null)
                {
                    list.Add(model.CodeId);
                }
            }

            if (list.Count == 0) return;

            viewModel?.RemoveCodeIDs(list);
            // After removal, the current contract is refreshed from whichever row now has focus.
            SelectCodeID(gridViewAccOrder.FocusedRowHandle);
        }

        private void SelectCodeID(int rowHandle)
        {
            if (viewModel != null)
            {
                // A row handle that does not map to a position entity leaves the current contract
                // unchanged.
                var model = gridViewAccOrder.GetRow(rowHandle) as BriviVik.Modules.Entities.TradeAccPositionEntity;
                if (model != null)
                {
                    viewModel.CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(model.CodeId.id, true, false);
                }
            }
        }
    }
}
