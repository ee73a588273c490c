/*
 * Bundles the drawing resources and layout state shared by the chart's painters: one pen and one
 * brush, fonts, string formats, colours and fixed metrics, plus the current tick, the deal list
 * and a Top cursor. Painters set Brush.Color before each string and advance Top past whatever they
 * draw, so the next painter starts below. Dispose releases the pen, brush, fonts and formats;
 * colours are values and need no release.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using CyvaNix.Common;
using BriviVik.Modules.KChart.Services;

namespace BriviVik.Modules.KChart.Views.Chart
{
    internal class DealDetailsHelper : IDisposable
    {
        /// <summary>
        /// Read by BidAskElementPainter.BidAskCount; it may be null, and that count is then 0.
        /// </summary>
        public TickDeepLevelEntity TickEntity;

        public bool IsDarkText { get; set; }

        public int Height { get; set; }

        public Pen Pen { get; } = new Pen(Color.FromArgb(78, 78, 78), 1);
        /// <summary>
        /// One brush is reused for all text, so its colour is whatever the last caller set.
        /// </summary>
        public SolidBrush Brush { get; } = new SolidBrush(Color.White);

        public Font LastPriceFont { get; } = new Font(NormalCommon.AppFontFamily, 12f, FontStyle.Bold, GraphicsUnit.Point);
        public Font CodeFont { get; } = new Font(NormalCommon.AppFontFamily, 11f, GraphicsUnit.Point);
        public Font DataFont { get; } = new Font(NormalCommon.AppFontFamily, 10.5f, GraphicsUnit.Point);
        public Font DataFontB { get; } = new Font(NormalCommon.AppFontFamily, 11f, FontStyle.Bold, GraphicsUnit.Point);
        public Font DataSmallFont { get; } = new Font(NormalCommon.AppFontFamily, 9f, GraphicsUnit.Point);

        public StringFormat FmtCenter { get; } = new StringFormat()
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Near
        };
        public StringFormat FmtFar { get; } = new StringFormat()
        {
            Alignment = StringAlignment.Far
        };
        public StringFormat FmtTrim { get; } = new StringFormat()
        {
            Trimming = StringTrimming.EllipsisCharacter
        };

        public StringFormat FmtFarTrim { get; } = new StringFormat()
        {
            Alignment = StringAlignment.Far,
            Trimming = StringTrimming.EllipsisCharacter,
        };

        public Color LineColor { get; set; } = Color.FromArgb(60, 60, 60);
        public Color TitleColor { get; set; } = Color.FromArgb(165, 165, 165);
        public Color TextColor { get; set; } = Color.White;
        public Color ColorRed { get; set; } = Color.Red;
        public Color ColorRed2 { get; set; } = Color.FromArgb(0xFF, 0xFF, 0x3C, 0x3C);
        public Color ColorGreen { get; set; } = Color.FromArgb(255, 0, 255, 0);
        public Color ColorYellow { get; set; } = Color.Yellow;
        public Color ColorCyan { get; set; } = Color.Cyan;

        /// <summary>
        /// Computed once through Win32Helper when the helper is built, so later changes there are
        /// not picked up.
        /// </summary>
        public int RowHeight { get; } = Win32Helper.DpiH(18d);
        public int HeadWidth { get; } = Win32Helper.DpiW(260);
        public int Offset1 { get; } = Win32Helper.DpiW(1);
        public int Offset2 { get; } = Win32Helper.DpiW(2);

        public List<DealEntity> DealList { get; set; }
        /// <summary>
        /// 0 when DealList is null.
        /// </summary>
        public int DealsCount => DealList == null ? 0 : DealList.Count;
        public Point DealsLocation { get; set; }
        public int RowCount { get; set; }
        public bool NormalOrder { get; set; }
        public int OffsetRows { get; set; }
        /// <summary>
        /// Running y position: BidAskElementPainter reads it as the first row's top and writes back
        /// the y just below its last row.
        /// </summary>
        public int Top { get; set; }

        /// <summary>
        /// Painting with the helper after this call uses disposed objects.
        /// </summary>
        public void Dispose()
        {
            Pen.Dispose();
            Brush.Dispose();
            LastPriceFont.Dispose();
            CodeFont.Dispose();
            DataFont.Dispose();
            DataFontB.Dispose();
            DataSmallFont.Dispose();

            FmtCenter.Dispose();
            FmtFar.Dispose();
            FmtTrim.Dispose();
            FmtFarTrim.Dispose();
        }
    }
}
