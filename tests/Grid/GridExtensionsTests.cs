using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.DevExpressEx;
using DalnoTia.Modules.Entities.Account;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;
using ZenleTec.Modules.Entities.TradeUnit;

namespace Tests.Grid
{
    public class GridExtensionsTests
    {
        public class Row { public double Price { get; set; } }

        // 大于 and 小于 on a numeric cell keep the rows above and below the focused cell's value.
        [Fact]
        public void GreaterAndLessThanKeepTheRowsAboveAndBelowTheFocusedValue()
        {
            var view = new GridView();
            var grid = new GridControl { MainView = view, Dock = DockStyle.Fill };
            var form = new Form();
            form.Controls.Add(grid);
            form.Show();
            Application.DoEvents();
            var column = new GridColumn { FieldName = "Price", Visible = true, Tag = new TBColumnFilterCondition { FilterType = ETBFilterColumnType.Numberic } };
            view.Columns.Add(column);
            grid.DataSource = new List<Row> { new Row { Price = 1 }, new Row { Price = 2 }, new Row { Price = 3 } };
            Func<double[]> shown = () => Enumerable.Range(0, view.RowCount).Select(r => ((Row)view.GetRow(r)).Price).ToArray();
            view.FocusedColumn = column;
            view.FocusedRowHandle = 1;
            view.HandleFocusedColumnFilterConditionGt(false, ECellFilterOpearateObject.All);
            Assert.Equal(new[] { 3.0 }, shown());
            view.ClearCellFilter();
            view.FocusedRowHandle = 1;
            view.HandleFocusedColumnFilterConditionLt(false, ECellFilterOpearateObject.All);
            Assert.Equal(new[] { 1.0 }, shown());
            form.Close();
        }

        // Two columns on one field that the saved layout lacks: the field is added once, from the shown column, so saving again works.
        [Fact]
        public void ColumnsSharingAFieldAreAddedToTheLayoutOnce()
        {
            var view = new GridView();
            view.Columns.Add(new GridColumn { FieldName = "Price", Visible = true });
            view.Columns.Add(new GridColumn { FieldName = "Price" });
            var layout = new TBLayoutConfig();
            view.UpdateColumn(layout);
            view.UpdateColumn(layout);
            Assert.True(Assert.Single(layout.Metadatas).Visible);
        }
    }
}
