/*
 * Describes a report table as a list of sections, each with a title band and rows of caption/value
 * items, and paints it onto a Graphics. The table also holds the fonts, colors, string formats and
 * border pen that all sections share. Callers fill sections with ReportSectionData.AddItemInfo,
 * add them through ReportTableInfo.Add, then call the Draw extension. Draw walks sections and
 * items in insertion order and advances a running x/y cursor from Location, using only each item's
 * Row and Size and the table's Padding for layout. Dispose releases the fonts, the title, caption
 * and value formats, and the pen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using CyvaNix.Common;
using ZenleTec.Modules.Rpt.Views.StrategyProfit;

namespace ZenleTec.Modules.Rpt.Models
{
    /// <summary>
    /// 报告中的表格定义
    /// </summary>
    public class ReportTableInfo : IDisposable
    {
        /// <summary>
        /// 报告中表格的位置
        /// </summary>
        public Point Location { get; set; } = new Point(10, 0);
        /// <summary>
        /// 边距
        /// </summary>
        public Padding Padding { get; set; } = new Padding(10);
        /// <summary>
        /// 标题格式
        /// </summary>
        public StringFormat TitleFormat { get; set; } = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        /// <summary>
        /// 数据项的标题格式
        /// </summary>
        public StringFormat CaptionFormat { get; set; } = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };
        /// <summary>
        /// 数据项的值格式
        /// </summary>
        public StringFormat ValueFormat { get; set; } = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
        /// <summary>
        /// 完整格式
        /// </summary>
        public StringFormat AllFormat { get; set; } = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };
        /// <summary>
        /// 报告中表格各个部分的数据
        /// </summary>
        public List<ReportSectionData> SectionDatas { get; private set; } = new List<ReportSectionData>();
        /// <summary>
        /// 边框的大小
        /// </summary>
        public int BorderSize { get; set; } = 2;
        /// <summary>
        /// 标题部分前景色
        /// </summary>
        public Color TitleForeColor { get; set; } = Color.FromArgb(0, 90, 181);
        /// <summary>
        /// 标题部分的背景色
        /// </summary>
        public Color TitleBackColor { get; set; } = Color.FromArgb(221, 221, 221);
        /// <summary>
        /// 标题部分的字体
        /// </summary>
        public Font TitleFont { get; set; }
        /// <summary>
        /// 数据项标题的颜色
        /// </summary>
        public Color CaptionColor { get; set; } = Color.Black;
        /// <summary>
        /// 数据项标题的字体
        /// </summary>
        public Font CaptionFont { get; set; }
        /// <summary>
        /// 是否填满背景
        /// </summary>
        public bool FillBackground { get; set; }

        /// <summary>
        /// Border pen cached on the first GetBorderPen call and released by Dispose.
        /// </summary>
        Pen pen;
        /// <summary>
        /// 添加一个报告区段
        /// </summary>
        /// <param name="reportSectionData">报告区段</param>
        public void Add(ReportSectionData reportSectionData)
        {
            // Sections are drawn in the order added, and the first one also sets the size of the
            // optional background fill.
            SectionDatas.Add(reportSectionData);
        }
        /// <summary>
        /// 取边框笔刷
        /// </summary>
        /// <returns></returns>
        public Pen GetBorderPen()
        {
            // Built once from TitleBackColor and BorderSize, so later changes to either property
            // do not reach the cached pen. Its width is at least 1, so a BorderSize of 0 still
            // yields a usable pen, while Draw skips all border lines when BorderSize is 0 or less.
            return pen ?? (pen = new Pen(TitleBackColor, Math.Max(1, BorderSize)));
        }

        public void Dispose()
        {
            // Fonts assigned to TitleFont and CaptionFont are disposed here, so the table owns
            // them and they must not be shared with objects still in use.
            TitleFont?.Dispose();
            CaptionFont?.Dispose();
            TitleFormat?.Dispose();
            CaptionFormat?.Dispose();
            ValueFormat?.Dispose();
            pen?.Dispose();
        }
    }
    /// <summary>
    /// 报告表格中单个区域的数据
    /// </summary>
    public class ReportSectionData
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 区段的大小
        /// </summary>
        public Size Size { get; set; }
        /// <summary>
        /// 数据项集合
        /// </summary>
        public List<DataItemInfo> ItemInfos { get; private set; } = new List<DataItemInfo>();
        /// <summary>
        /// 添加数据项
        /// </summary>
        /// <param name="caption">标题</param>
        /// <param name="text">文字</param>
        /// <param name="row">行数</param>
        /// <param name="useColor">是否使用颜色</param>
        /// <param name="useEllipsis">是否使用省略号</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        public void AddItemInfo(string caption, string text, int row, bool useColor = false, bool useEllipsis = false, int width = 320, int height = 32)
        {
            // Draw uses Size both as the item's drawing rectangle and as the step down when a new
            // row starts; the default is 320 by 32.
            var info = new DataItemInfo
            {
                Caption = caption,
                ValueText = text,
                Row = row,
                UseEllipsis = useEllipsis,
                Size = new Size(width, height)
            };
            if (useColor)
            {
                double value;
                // A failed parse leaves value at 0, so non-numeric text stays black. "12.5" turns
                // red, "-3" turns dark green and "0" stays black. Parsing follows the current
                // culture.
                double.TryParse(text, out value);
                if (value > 0) info.ValueColor = Color.Red;
                if (value < 0) info.ValueColor = Color.DarkGreen;
            }
            // Items keep insertion order, and Draw lays them out left to right in that order.
            ItemInfos.Add(info);
        }
    }
    /// <summary>
    /// 报告表格数据项信息
    /// </summary>
    public class DataItemInfo
    {
        /// <summary>
        /// 数据项标题
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// 数据项文字
        /// </summary>
        public string ValueText { get; set; }
        /// <summary>
        /// 数据项大小
        /// </summary>
        public Size Size { get; set; }
        /// <summary>
        /// 数据项文字颜色
        /// </summary>
        public Color ValueColor { get; set; } = Color.Black;
        /// <summary>
        /// 是否使用省略号
        /// </summary>
        public bool UseEllipsis { get; set; }
        /// <summary>
        /// 数据项所在的行数
        /// </summary>
        public int Row { get; set; }
    }
    /// <summary>
    /// <see cref="ReportTableInfo"/>的绘制扩展对象
    /// </summary>
    public static class ReportTableInfoExtensions
    {
        /// <summary>
        /// 绘制报告表格项
        /// </summary>
        /// <param name="reportDataInfo">报告表格项信息</param>
        /// <param name="g">绘图对像</param>
        public static void Draw(this ReportTableInfo reportDataInfo, Graphics g)
        {
            // A missing table or Graphics draws nothing and raises no error.
            if (reportDataInfo == null || g == null) return;
            // All layout arithmetic stays in the units of Location, Padding and Size and goes
            // through the Win32Helper Dpi helpers only when a rectangle or point is drawn.
            Rectangle GetRectangle(int left, int top, Size size)
            {
                return Win32Helper.DpiRect(left, top, size.Width, size.Height);
            }
            int x = reportDataInfo.Location.X;
            int y = reportDataInfo.Location.Y;
            var pen = reportDataInfo.GetBorderPen();
            Rectangle rect;
            // The Count check is needed because First() throws on an empty list.
            if (reportDataInfo.FillBackground && reportDataInfo.SectionDatas.Count > 0)
            {
                rect = GetRectangle(x, y, reportDataInfo.SectionDatas.First().Size);
                g.FillRectangle(BrushManager.Instance.ReadBrush(reportDataInfo.TitleBackColor), rect);
            }
            foreach (var data in reportDataInfo.SectionDatas)
            {
                x = reportDataInfo.Location.X;
                // The first section starts at Location.Y. Each later section moves down by its own
                // Size.Height from the top of the previous section's last item row, which clears
                // that row when section and item heights match. If all earlier heights were 0, y
                // still equals Location.Y and no step is added.
                y += y == reportDataInfo.Location.Y ? 0 : data.Size.Height;
                rect = GetRectangle(x, y, data.Size);
                g.FillRectangle(BrushManager.Instance.ReadBrush(reportDataInfo.TitleBackColor), rect);
                // The title is drawn in a rectangle shifted right by Padding.Left but keeping the
                // full section width.
                x = reportDataInfo.Location.X + reportDataInfo.Padding.Left;
                rect = GetRectangle(x, y, data.Size);
                if (!string.IsNullOrWhiteSpace(data.Title))
                    g.DrawString(data.Title, reportDataInfo.TitleFont, BrushManager.Instance.ReadBrush(reportDataInfo.TitleForeColor), rect, reportDataInfo.TitleFormat);
                // Item rows begin directly below the title band.
                y += data.Size.Height;
                // A new line starts whenever an item's Row differs from the previous value, not
                // only when it grows, so rows 0, 1, 0 give three lines. Row-0 items share the
                // first line under the title, and a first item with Row 1 leaves that line empty.
                int row = 0;
                foreach (var item in data.ItemInfos)
                {
                    if (item.Row != row)
                    {
                        x = reportDataInfo.Location.X + reportDataInfo.Padding.Left;
                        y += item.Size.Height;
                        row = item.Row;
                    }
                    rect = GetRectangle(x, y, item.Size);
                    // The item width plus Padding.Left is added as a gap. With Location.X 10 and
                    // Padding.Left 10, two 320-wide items sit at x 20 and 350 and leave x at 680.
                    x += item.Size.Width + reportDataInfo.Padding.Left;
                    if (item.UseEllipsis)
                    {
                        g.DrawString(item.Caption + " " + item.ValueText, reportDataInfo.CaptionFont, BrushManager.Instance.ReadBrush(reportDataInfo.CaptionColor), rect, reportDataInfo.AllFormat);
                    }
                    else
                    {
                        g.DrawString(item.Caption, reportDataInfo.CaptionFont, BrushManager.Instance.ReadBrush(reportDataInfo.CaptionColor), rect, reportDataInfo.CaptionFormat);
                        g.DrawString(item.ValueText, reportDataInfo.CaptionFont, BrushManager.Instance.ReadBrush(item.ValueColor), rect, reportDataInfo.ValueFormat);
                    }
                    if (reportDataInfo.BorderSize > 0)
                    {
                        // The separator sits in the middle of the gap after the item. It is
                        // skipped when within one item width of the section's right edge, where
                        // the outer frame already draws a line. For a section 700 wide, the first
                        // item gives wd 345, and |345-700| = 355 > 320, so the line is drawn. The
                        // second item gives wd 675, and 25 < 320, so it is skipped.
                        var wd = x - reportDataInfo.Padding.Left / 2;
                        if (Math.Abs(wd - data.Size.Width) > item.Size.Width)
                        {
                            g.DrawLine(pen, Win32Helper.DpiPt(wd, y), Win32Helper.DpiPt(wd, y + item.Size.Height));
                        }
                    }
                }
            }
            if (reportDataInfo.BorderSize > 0)
            {
                // y is the top of the last row, so adding the last item's height reaches its
                // bottom. Convert.ToInt32 turns a null from a missing section or item into 0.
                y += Convert.ToInt32(reportDataInfo.SectionDatas.LastOrDefault()?.ItemInfos?.LastOrDefault()?.Size.Height);
                // The width comes from x after the last item, so the frame spans the last row
                // drawn plus its trailing Padding.Left; in the example above it is 680 - 10 = 670.
                rect = Win32Helper.DpiRect(reportDataInfo.Location.X, reportDataInfo.Location.Y, x - reportDataInfo.Location.X, y - reportDataInfo.Location.Y);
                g.DrawRectangle(pen, rect);
            }
        }
    }
}
