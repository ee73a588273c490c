using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LanroVik.TableControl;
using LanroVik.TableControl.Element;
using LanroVik.TableControl.Utils;
using Xunit;

namespace Tests.LanroVik
{
    public class TableControlTests
    {
        public class Item
        {
            public string Code { get; set; }
            public double Price { get; set; }
        }

        private static TableControl CreateTable(BindingList<Item> items)
        {
            var table = new TableControl();
            table.Columns.Add(new TableColumn("Code") { FieldName = "Code" });
            table.Columns.Add(new TableColumn("Price") { FieldName = "Price" });
            table.DataSource = items;
            table.CustomSort += (s, e) => e.SortedList = items.AsQueryable().OrderBy(table.SortInfo.Cast<TableColumnSortInfo>()
                .Select(i => new CustomColumnSortInfo<Item> { Column = i.Column }).ToList()).ToList();
            return table;
        }

        [Fact]
        public void SortingAColumnOrdersTheRowsBySourceIndex()
        {
            var items = new BindingList<Item> { new Item { Code = "a", Price = 3 }, new Item { Code = "b", Price = 1 }, new Item { Code = "c", Price = 2 } };
            var table = CreateTable(items);

            table.Columns[1].SortOrder = SortOrder.Descending;

            Assert.Equal(new[] { 0, 2, 1 }, table.Rows.Select(r => r.ListSourceIndex).ToArray());
        }

        [Fact]
        public void RowsFollowItemsAddedAndRemovedInTheSource()
        {
            var items = new BindingList<Item> { new Item { Code = "a" }, new Item { Code = "b" } };
            var table = CreateTable(items);

            items.Add(new Item { Code = "c" });
            items.RemoveAt(0);

            Assert.Equal(2, table.RowCount);
            Assert.Equal(new[] { 0, 1 }, table.Rows.Select(r => r.RowHandle).ToArray());
            Assert.Equal(-1, table.Rows.GetNextRow(1));
            Assert.Equal(-1, table.Rows.GetPreViousRow(0));
        }

        [Fact]
        public void SortedRowsFollowItemsInsertedAndRemovedInTheSource()
        {
            var items = new BindingList<Item> { new Item { Code = "a", Price = 3 }, new Item { Code = "b", Price = 1 }, new Item { Code = "c", Price = 2 } };
            var table = CreateTable(items);
            table.Columns[1].SortOrder = SortOrder.Descending;

            items.Insert(0, new Item { Code = "d", Price = 4 });
            items.RemoveAt(2);

            Assert.Equal(new[] { "a", "c", "d" }, table.Rows.Select(r => items[r.ListSourceIndex].Code).ToArray());
        }

        [Fact]
        public void APlainListSourceShowsItsRows()
        {
            var table = new TableControl();
            table.Columns.Add(new TableColumn("Code") { FieldName = "Code" });
            table.DataSource = new List<Item> { new Item { Code = "a" }, new Item { Code = "b" } };

            Assert.Equal(2, table.RowCount);
            Assert.Equal("b", ((Item)table.GetRow(1)).Code);
        }
    }
}
