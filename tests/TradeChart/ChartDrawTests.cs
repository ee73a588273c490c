using System.Collections.Generic;
using System.Drawing;
using BriviVik.Entities;
using BriviVik.Entities.Enums;
using Xunit;

namespace Tests.TradeChart
{
    public class ChartDrawTests
    {
        [Fact]
        public void NewChart_DrawsCandlesFromValues()
        {
            var chart = new SELREREX.TradeChart.TradeChart { Size = new Size(600, 400) };
            chart.SetXScaleField("X", SELREREX.TradeChart.Enums.XScaleType.Date);
            chart.AddChartDiv(0, true);
            chart.AddCandle("K", "O", "H", "L", "C", 0);
            for (int i = 0; i < 30; i++)
            {
                double x = 20240101 + i, c = 100 + i % 7 * 3;
                chart.SetValue("O", c - 1, x);
                chart.SetValue("H", c + 2, x);
                chart.SetValue("L", c - 3, x);
                chart.SetValue("C", c, x);
            }
            chart.ResetVisibleRecord();
            chart.RefreshGraph();

            bool hasUpCandle = false;
            using (var bmp = new Bitmap(600, 400))
            {
                chart.DrawToBitmap(bmp, new Rectangle(0, 0, 600, 400));
                for (int x = 0; x < bmp.Width && !hasUpCandle; x++)
                    for (int y = 0; y < bmp.Height && !hasUpCandle; y++)
                        hasUpCandle = bmp.GetPixel(x, y).ToArgb() == chart.UpColor.ToArgb();
            }
            Assert.Equal(30, chart.DataSource.Default.RowCount);
            Assert.True(hasUpCandle);
        }

        // A short open is marked above its bar, pointing down at it, inside the box a click selects.
        [Fact]
        public void ShortOpenMark_SitsAboveTheBarWhereAClickSelectsIt()
        {
            var chart = new SELREREX.TradeChart.TradeChart { Size = new Size(600, 400) };
            chart.SetXScaleField("X", SELREREX.TradeChart.Enums.XScaleType.Date);
            var div = chart.AddChartDiv(0, true);
            chart.AddCandle("K", "O", "H", "L", "C", 0);
            var shape = chart.AddBsOpenCover("S", 0);
            shape.HighField = "H";
            shape.LowField = "L";
            for (int i = 0; i < 30; i++)
            {
                chart.SetValue("O", 100.0, 20240101 + i);
                chart.SetValue("C", 101.0, 20240101 + i);
                chart.SetValue("H", 110.0, 20240101 + i);
                chart.SetValue("L", 90.0, 20240101 + i);
            }
            var signal = new ChartTradeSignal(new torsafen.NativeTradeSignal { barTime = 20240115, showPrice = 90, nTradeSize = 1 }) { Direct = EDirect.Sell, PsType = EPositionType.Open };
            chart.SetValue("S", new List<ChartTradeSignal> { signal }, 20240115.0);
            chart.ResetVisibleRecord();
            chart.RefreshGraph();

            int row = chart.GetRecordByXValue(20240115) - 1, x = chart.GetX(row), y = chart.GetY(0, 110.0) - 5;
            using (var bmp = new Bitmap(600, 400))
            {
                chart.DrawToBitmap(bmp, new Rectangle(0, 0, 600, 400));
                Assert.Equal(Color.FromArgb(255, 0, 255).ToArgb(), bmp.GetPixel(x, y).ToArgb());
            }
            Assert.True(shape.HitSelectShape(div, row, y));
        }
    }
}
