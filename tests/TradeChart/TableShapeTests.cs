using SELREREX.TradeChart;
using SELREREX.TradeChart.Common;
using System.Collections.Generic;
using Xunit;

namespace Tests.TradeChart
{
    public class TableShapeTests
    {
        [Fact]
        public void SetTableValue_MergesRowWithSameKey()
        {
            var chart = new SELREREX.TradeChart.TradeChart();
            chart.AddChartDiv(0, true);
            var table = chart.AddTable("T", 0);
            table.AddTableColunn("Code", true);
            table.AddTableColunn("Price");

            chart.SetTableValue("T", new TableDataRow { DataRowItem = new List<object> { "A", 1.0 } }, 0);
            chart.SetTableValue("T", new TableDataRow { DataRowItem = new List<object> { "A", 2.0 } }, 1);

            Assert.Equal(2.0, table.GetDataRowByKey("A").DataRowItem[1]);
            Assert.Equal(1, chart.DataSource.Default.RowCount);
        }
    }
}
