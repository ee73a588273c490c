using System.Drawing;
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
    }
}
