using System;
using System.Drawing;
using BriviVik.Entities.Enums;
using SELREREX.TradeChart.Enums;
using Xunit;

namespace Tests.TradeChart
{
    public class ChartScaleTests
    {
        // 300 daily bars on a 600x400 chart: the first 10 spike to 1000, the rest close at 100..109
        // (high close+2, low close-3); only the last bars fit, so the spike is scrolled out of view.
        static SELREREX.TradeChart.TradeChart MakeChart()
        {
            var chart = new SELREREX.TradeChart.TradeChart { Size = new Size(600, 400) };
            chart.SetXScaleField("X", XScaleType.Date);
            chart.AddChartDiv(0, true);
            chart.AddCandle("K", "O", "H", "L", "C", 0);
            for (int i = 0; i < 300; i++)
            {
                double x = 20240101 + i, c = i < 10 ? 1000 : 100 + i % 10;
                chart.SetValue("O", c - 1, x);
                chart.SetValue("H", c + 2, x);
                chart.SetValue("L", c - 3, x);
                chart.SetValue("C", c, x);
            }
            chart.ResetVisibleRecord();
            chart.RefreshGraph();
            return chart;
        }

        [Fact]
        public void PriceAxis_SpansVisibleBarsPlusThirtyPixelMargin()
        {
            var chart = MakeChart();
            var div = chart.GetChartDiv(0);

            Assert.Equal(300, chart.LastVisibleRecord);
            Assert.True(chart.FirstVisibleRecord > 10);
            // Main pane: 10% of its 400 px height, capped at 30 px, turned into price.
            double margin = (111 - 97) * 30.0 / chart.GetWorkSpaceY(0);
            Assert.Equal(111 + margin, div.GetMaxValue(0), 6);
            Assert.Equal(97 - margin, div.GetMinValue(0), 6);
        }

        [Fact]
        public void GetY_MapsAxisRangeOntoWorkArea()
        {
            var chart = MakeChart();
            var div = chart.GetChartDiv(0);
            double max = div.GetMaxValue(0), min = div.GetMinValue(0);
            int top = chart.GetY(0, max, 0), bottom = chart.GetY(0, min, 0);

            Assert.Equal((int)chart.GetWorkSpaceY(0), bottom - top);
            Assert.InRange(chart.GetY(0, (max + min) / 2, 0), (top + bottom) / 2 - 1, (top + bottom) / 2 + 1);

            // Half-log axis: the geometric mean sits halfway, the arithmetic mean above it.
            chart.AxisType = EAxisType.HalfLog;
            int geoMid = chart.GetY(0, Math.Sqrt(max * min), 0);
            Assert.InRange(geoMid, (top + bottom) / 2 - 1, (top + bottom) / 2 + 1);
            Assert.True(chart.GetY(0, (max + min) / 2, 0) < geoMid);
        }

        [Fact]
        public void LineShape_DrawsSeriesInItsColor()
        {
            var chart = new SELREREX.TradeChart.TradeChart { Size = new Size(600, 400) };
            chart.SetXScaleField("X", XScaleType.Date);
            chart.AddChartDiv(0, true);
            chart.AddLine("MA", 0).LineColor = Color.Lime;
            for (int i = 0; i < 30; i++)
                chart.SetValue("MA", 100.0 + i, 20240101.0 + i);
            chart.ResetVisibleRecord();
            chart.RefreshGraph();

            int limePixels = 0;
            using (var bmp = new Bitmap(600, 400))
            {
                chart.DrawToBitmap(bmp, new Rectangle(0, 0, 600, 400));
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).ToArgb() == Color.Lime.ToArgb())
                            limePixels++;
            }
            Assert.True(limePixels > 100);
        }

        [Fact]
        public void LineShape_HitTestAtOnePixelPerBar_SkipsBarWithoutValue()
        {
            var chart = new SELREREX.TradeChart.TradeChart { Size = new Size(600, 400) };
            chart.SetXScaleField("X", XScaleType.Date);
            chart.AddChartDiv(0, true);
            var line = chart.AddLine("MA", 0);
            chart.AddLine("VOL", 0);
            for (int i = 0; i < 30; i++)
            {
                chart.SetValue("VOL", 10.0 + i, 20240101.0 + i);
                if (i % 2 == 0)
                    chart.SetValue("MA", 100.0 + i, 20240101.0 + i);
            }
            chart.ResetVisibleRecord();
            chart.RefreshGraph();
            chart.XScalePixel = 1;

            Assert.False(line.HitSelectShape(chart.GetChartDiv(0), 1, 100));
        }
    }
}
