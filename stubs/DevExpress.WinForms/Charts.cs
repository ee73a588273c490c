// Stand-in for DevExpress WinForms (DevExpress.XtraCharts): a chart that draws the rows of its data source,
// one series per SeriesDataMember value, as lines, areas or bars; no vendor code, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    public enum ViewType { Bar, Line, Area, Point, Pie, StackedBar, Spline }

    public class ChartTitle
    {
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color TextColor { get; set; }
    }

    public class Legend
    {
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class ValueDataMemberCollection : List<string>
    {
        public void AddRange(string[] members) { base.AddRange(members); }
    }

    public class SeriesBase
    {
        public ViewType View { get; private set; } = ViewType.Bar;
        public string ArgumentDataMember { get; set; }
        public ValueDataMemberCollection ValueDataMembers { get; } = new ValueDataMemberCollection();
        public void ChangeView(ViewType viewType) { View = viewType; Changed?.Invoke(this, EventArgs.Empty); }
        internal event EventHandler Changed;
    }

    public class Series : SeriesBase
    {
        public Series() { }
        public Series(string name, ViewType viewType) { Name = name; ChangeView(viewType); }
        public string Name { get; set; }
        public List<KeyValuePair<string, double>> Points { get; } = new List<KeyValuePair<string, double>>();
    }

    /// <summary>Draws its series in the client area.</summary>
    public class ChartControl : Control, ISupportInitialize
    {
        private static readonly Color[] Palette = { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.DarkOrange, Color.MediumPurple, Color.Teal, Color.Goldenrod };

        public ChartControl() { DoubleBuffered = true; SetStyle(ControlStyles.ResizeRedraw, true); SeriesTemplate.Changed += (s, e) => Invalidate(); }
        public object DataSource { get; set; }
        public string SeriesDataMember { get; set; }
        public SeriesBase SeriesTemplate { get; } = new SeriesBase();
        public List<Series> Series { get; } = new List<Series>();
        public Series[] SeriesSerializable { get { return Series.ToArray(); } set { Series.Clear(); if (value != null) Series.AddRange(value); } }
        public List<ChartTitle> Titles { get; } = new List<ChartTitle>();
        public Legend Legend { get; } = new Legend();
        public new object DataBindings { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public void RefreshData() { Invalidate(); }

        private static object Member(object row, string name)
        {
            var p = string.IsNullOrEmpty(name) ? null : TypeDescriptor.GetProperties(row)[name];
            return p?.GetValue(row);
        }

        /// <summary>The series to draw: the fixed ones, then one per SeriesDataMember value of the data source rows.</summary>
        private List<Series> Collect()
        {
            var all = Series.ToList();
            var rows = (DataSource as IEnumerable ?? (DataSource as IListSource)?.GetList())?.Cast<object>().ToList();
            if (rows == null || SeriesTemplate.ValueDataMembers.Count == 0) return all;
            foreach (var g in rows.GroupBy(r => Convert.ToString(Member(r, SeriesDataMember))))
            {
                var s = new Series(g.Key, SeriesTemplate.View);
                foreach (var r in g) s.Points.Add(new KeyValuePair<string, double>(Convert.ToString(Member(r, SeriesTemplate.ArgumentDataMember)), Convert.ToDouble(Member(r, SeriesTemplate.ValueDataMembers[0]) ?? 0)));
                all.Add(s);
            }
            return all;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            int top = 4;
            foreach (var t in Titles.Where(t => !string.IsNullOrEmpty(t.Text)))
            {
                var f = t.Font ?? Font;
                g.DrawString(t.Text, f, Brushes.Black, new RectangleF(0, top, Width, f.Height + 4), new StringFormat { Alignment = StringAlignment.Center });
                top += f.Height + 4;
            }
            var series = Collect();
            var args = series.SelectMany(s => s.Points.Select(p => p.Key)).Distinct().ToList();
            if (args.Count == 0) return;
            double max = Math.Max(0, series.SelectMany(s => s.Points).Max(p => p.Value)), min = Math.Min(0, series.SelectMany(s => s.Points).Min(p => p.Value));
            if (max == min) max = min + 1;
            var area = new Rectangle(40, top + 10, Width - 60, Height - top - 40);
            if (area.Width <= 0 || area.Height <= 0) return;
            Func<double, float> y = v => (float)(area.Bottom - (v - min) / (max - min) * area.Height);
            float step = area.Width / (float)args.Count;
            g.DrawLine(Pens.Gray, area.Left, y(0), area.Right, y(0));
            for (int i = 0; i < args.Count; i++) g.DrawString(args[i], Font, Brushes.Black, area.Left + i * step, area.Bottom + 4);
            for (int si = 0; si < series.Count; si++)
            {
                var s = series[si];
                var color = Palette[si % Palette.Length];
                var pts = s.Points.Select(p => new PointF(area.Left + (args.IndexOf(p.Key) + 0.5f) * step, y(p.Value))).ToArray();
                if (s.View == ViewType.Bar || s.View == ViewType.StackedBar)
                {
                    float w = step / (series.Count + 1);
                    using (var b = new SolidBrush(color))
                        foreach (var p in pts) g.FillRectangle(b, p.X - step / 2 + w * (si + 0.5f), Math.Min(p.Y, y(0)), w, Math.Abs(y(0) - p.Y));
                }
                else if (pts.Length > 1)
                {
                    if (s.View == ViewType.Area)
                        using (var b = new SolidBrush(Color.FromArgb(90, color)))
                            g.FillPolygon(b, pts.Concat(new[] { new PointF(pts.Last().X, y(0)), new PointF(pts[0].X, y(0)) }).ToArray());
                    using (var pen = new Pen(color, 2)) g.DrawLines(pen, pts);
                }
                if (Legend.Visible) using (var b = new SolidBrush(color)) g.DrawString(s.Name ?? "", Font, b, area.Right - 100, area.Top + si * (Font.Height + 2));
            }
        }
    }
}

namespace DevExpress.XtraCharts.Native { public static class ChartDataHelper { } }
