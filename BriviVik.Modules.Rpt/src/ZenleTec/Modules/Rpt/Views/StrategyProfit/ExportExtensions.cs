/*
 * Renders WinForms controls and DevExpress grids into a rich-edit Document, either as pictures or
 * as HTML. For control exports, DrawWithChildren captures a bitmap of the control and its
 * children. The bitmap is optionally cut into horizontal strips by GetCropHeights and
 * CropInHeight, and each piece goes through ExportToCoreAsync, which appends it as an image scaled
 * to the current section's content width. Each piece after the first gets a newly appended
 * section. Grid export prints the grid to per-page HTML files in a temporary directory, then on a
 * separate thread normalizes each file with regexes and appends it as HTML. The only shared static
 * state is the lazily created PDF options and the lazily built regexes.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraRichEdit.API.Native;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Base;
using CyvaNix.Log;
using static System.IO.IOExtensions;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
    public static class ExportExtensions
    {
        private const float PageMaxHeightExtra = 100;

        /// <summary>
        /// Captures the whole client area as a single image with no splitting, so a tall control
        /// becomes one picture scaled to the page width.
        /// </summary>
        public static async Task ExportToAsync(this Control control, Document document,CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            var bm = new Bitmap(control.ClientSize.Width, control.ClientSize.Height);
            control.DrawWithChildren(bm, control.ClientRectangle);
            await ExportToCoreAsync(bm, document,token);
        }

        /// <summary>
        /// maxHeight caps the pixel height of each strip. For example, height 2500 with maxHeight
        /// 1000 gives strips of 1000, 1000 and 500, each placed in its own section.
        /// </summary>
        public static async Task ExportToAsync(this Control control, Document document,int maxHeight, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            var height = control.ClientSize.Height;
            var bm = new Bitmap(control.ClientSize.Width, height);
            control.DrawWithChildren(bm, control.ClientRectangle);
            var heights = GetCropHeights(height, maxHeight);
            var bms = bm.CropInHeight(heights);
            for (int i = 0; i < bms.Length; i++)
            {
                token.ThrowIfCancellationRequested();

                // The first strip goes into whichever section is current on entry; every later
                // strip starts a freshly appended section.
                if (i > 0)
                {
                    document.AppendAndSetSection();
                }
                await ExportToCoreAsync(bms[i], document, token);
            }
        }

        /// <summary>
        /// Splits the capture at specialY into two images in two sections. The first rectangle is
        /// specialY+1 rows tall, so row specialY appears in both parts. For example, specialY 300
        /// on an 800-pixel capture gives rows 0–300 and 300–799. specialY must keep both rectangles
        /// inside the bitmap for Clone to succeed.
        /// </summary>
        public static async Task CustomExportToAsync(this Control control, Document document,int specialY, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();

            var bm = new Bitmap(control.ClientSize.Width, control.ClientSize.Height);
            control.DrawWithChildren(bm, control.ClientRectangle);
            var rect1 = new Rectangle(0, 0, bm.Width, specialY+1);
            await apt(rect1);
            
            document.AppendAndSetSection();

            var rect2 = new Rectangle(0, specialY, bm.Width, bm.Height- specialY);
            await apt(rect2);

            // Local helper that closes over bm, document and token. It copies one region and
            // exports the copy, checking for cancellation before and after the copy.
            async Task apt(Rectangle rect)
            {
                token.ThrowIfCancellationRequested();
                var partBitmap = bm.Clone(rect, bm.PixelFormat);
                token.ThrowIfCancellationRequested();
                await ExportToCoreAsync(partBitmap, document, token);
            }
        }

        /// <summary>
        /// The control's picture as Windows' DrawToBitmap takes it. Mono's paints the control alone: its child controls
        /// are drawn over it at their places (a child of a control on a hidden page reads hidden too, so it is drawn
        /// then). And while a dialog is modal Mono disables the other forms (Windows leaves their Enabled as it is), so
        /// that a chart, which paints nothing while disabled, would print blank: the picture is taken with those forms
        /// (the window and the forms docked in it) enabled.
        /// </summary>
        private static void DrawWithChildren(this Control control, Bitmap bm, Rectangle rect)
        {
            var disabledForms = new List<Control>();
            var ancestors = new List<Control>();
            // Parents are inserted at the front, so the list runs from the top-level window down
            // to the direct parent.
            for (var parent = control.Parent; parent != null; parent = parent.Parent)
                ancestors.Insert(0, parent);
            // From the window down, so that a form found disabled is disabled itself, not through its parent.
            foreach (var form in ancestors.OfType<Form>().Where(f => !f.Enabled))
            {
                form.Enabled = true;
                disabledForms.Add(form);
            }
            // The finally block disables again only the forms this method enabled, even if drawing
            // throws.
            try
            {
                Draw(control, bm, rect);
            }
            finally
            {
                foreach (var form in disabledForms)
                    form.Enabled = false;
            }

            // Draws a control and then each child into its own bitmap at the child's size,
            // recursing into grandchildren. The child's bitmap is composited at the parent
            // rectangle's origin plus the child's Left and Top. Children are visited from the last
            // index to index 0, so the front-most child in WinForms z-order is drawn last, on top
            // of its siblings.
            void Draw(Control parent, Bitmap parentBm, Rectangle parentRect)
            {
                parent.DrawToBitmap(parentBm, parentRect);
                for (int i = parent.Controls.Count - 1; i >= 0; i--)
                {
                    var child = parent.Controls[i];
                    // Zero or negative sizes are skipped because a Bitmap cannot be created with
                    // them.
                    if ((!child.Visible && parent.Visible) || child.Width <= 0 || child.Height <= 0) continue;
                    using (var childBm = new Bitmap(child.Width, child.Height))
                    using (var g = Graphics.FromImage(parentBm))
                    {
                        Draw(child, childBm, new Rectangle(0, 0, child.Width, child.Height));
                        g.DrawImage(childBm, parentRect.X + child.Left, parentRect.Y + child.Top);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the document edit on a pool thread. The image is appended inside
        /// BeginUpdate/EndUpdate and scaled to the section that is current at that moment, so
        /// callers must append a new section before calling if the image belongs on a new page.
        /// </summary>
        private static async Task ExportToCoreAsync(Bitmap bm, Document document,CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            await Task.Run(() =>
            {
                token.ThrowIfCancellationRequested();
                document.BeginUpdate();
                var padImage = document.Images.Append(bm);

                var section = document.GetCurrentSection();

                token.ThrowIfCancellationRequested();
                padImage.ResizeToSection(section);
                document.EndUpdate();
            });
        }

        private static void ResizeToSection(this DocumentImage image, Section section)
        {
            // Uses the same factor for both axes to keep the aspect ratio. For example, content
            // width 600 and image width 1200 give a factor of 0.5; a narrower image is enlarged
            // instead.
            float factor = section.GetPageContentMaxWidth() / image.Size.Width;
            image.ScaleX *= factor;
            image.ScaleY *= factor;
        }

        /// <summary>
        /// Created on first access, and the same instance is returned afterwards; images are kept
        /// out of JPEG conversion.
        /// </summary>
        private static PdfExportOptions pdfExportOptions;
        public static PdfExportOptions PdfExportOptions
        {
            get
            {
                if (pdfExportOptions == null)
                {
                    pdfExportOptions = new PdfExportOptions() { ConvertImagesToJpeg = false };
                    pdfExportOptions.DocumentOptions.Title = "投资分析报告";
                    pdfExportOptions.DocumentOptions.Subject = "投资分析报告";
                    pdfExportOptions.DocumentOptions.Keywords = "投资分析报告";
                    pdfExportOptions.DocumentOptions.Author = "Example Co.";
                }
                return pdfExportOptions;
            }
        }

        private static IEnumerable<int> GetCropHeights(int totalHeight, int maxHeightPerCrop)
        {
            return GetCropHeights(totalHeight, maxHeightPerCrop, 0, 1);
        }

        /// <summary>
        /// Yields strip heights until totalHeight is used up. Each full strip is rounded down to
        /// whole rows; the first is firstOffset plus as many rows as fit in the rest. With offset
        /// 30, max 1000 and row 40, the first strip is 30 + 960 = 990. A remainder exactly equal to
        /// the maximum is taken as a full strip, after which 0 is left and the loop ends. A
        /// totalHeight of 0 yields nothing.
        /// </summary>
        private static IEnumerable<int> GetCropHeights(int totalHeight, int maxHeightPerCrop, int firstOffset, int rowHeight)
        {
            int croppedHeight = 0;
            while (true)
            {
                int leftHeight = totalHeight - croppedHeight;
                if (leftHeight < maxHeightPerCrop)
                {
                    if (leftHeight <= 0)
                    {
                        break;
                    }
                    croppedHeight += leftHeight;
                    yield return leftHeight;
                    break;
                }
                int height = croppedHeight == 0 ?
                    firstOffset + (maxHeightPerCrop - firstOffset) / rowHeight * rowHeight :
                    maxHeightPerCrop / rowHeight * rowHeight;

                croppedHeight += height;
                yield return height;
            }
        }

        /// <summary>
        /// Enumerates heights twice: once to size the array and once to cut the strips. Strips are
        /// stacked from the top by a running offset, so the heights must sum to no more than the
        /// source height.
        /// </summary>
        private static Bitmap[] CropInHeight(this Bitmap source, IEnumerable<int> heights)
        {
            Bitmap[] bitmaps = new Bitmap[heights.Count()];
            int offset = 0;
            int i = 0;
            foreach (var height in heights)
            {
                var rect = new Rectangle(0, offset, source.Width, height);
                bitmaps[i++] = source.Clone(rect, source.PixelFormat);
                offset += height;
            }
            return bitmaps;
        }

        /// <summary>
        /// Owns a freshly emptied temporary directory for its lifetime. FakePath is the base file
        /// name handed to the HTML export, and Dispose deletes the directory together with every
        /// exported file.
        /// </summary>
        private class GridExportHelper : IDisposable
        {
            private readonly string dir;
            private const string HtmlFilePath = "fake";

            public string FakePath { get; }

            public GridExportHelper()
            {
                dir = GetNewHtmlDir();
                dir.EnsureEmptyDirectoryExists();
                FakePath = CombineHtmlFakePath(dir);
            }

            public string[] GetOrderedHtmlFiles()
            {
                return GetOrderedHtmlFiles(dir);
            }

            public void Dispose()
            {
                dir.EnsureDirectoryDeleted();
            }

            private static string GetNewHtmlDir()
            {
                // The random file name makes each helper's directory distinct.
                return Path.Combine(Path.GetTempPath(), $"tbq_{Path.GetRandomFileName()}_dir");
            }

            private static string CombineHtmlFakePath(string dir)
            {
                return Path.Combine(dir, HtmlFilePath);
            }

            /// <summary>
            /// Each file name matching the base name must continue with an integer, or int.Parse
            /// throws. Files are sorted by that number, so page 10 follows page 9 rather than page
            /// 1.
            /// </summary>
            private static string[] GetOrderedHtmlFiles(string dir)
            {
                return Directory.EnumerateFiles(dir, $"{HtmlFilePath}*", SearchOption.TopDirectoryOnly)
                    .Select(x => new { p = x, id = int.Parse(Path.GetFileNameWithoutExtension(x).Substring(HtmlFilePath.Length)) })
                    .OrderBy(x => x.id)
                    .Select(x => x.p)
                    .ToArray();
            }
        }

        /// <summary>
        /// Removes every div tag, forces every positive pixel font size to 6px, and then fixes each
        /// table's inline width and height at 650 by 500 pixels.
        /// </summary>
        private static string NormalizeHtml(string html)
        {
            html = removeDivRegex.Value.Replace(html, string.Empty);
            html = fontSizeRegex.Value.Replace(html, "font-size:6px;");
            return widthHeightRegex.Value.Replace(html, "$1width:650px;height:500px;");
        }

        private static readonly Lazy<Regex> fontSizeRegex = new Lazy<Regex>(() => new Regex(@"font-size:[1-9]\d*px;", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled));
        private static readonly Lazy<Regex> removeDivRegex = new Lazy<Regex>(() => new Regex(@"(<div .*?>)|(</div>)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled));
        /// <summary>
        /// Without Singleline, .* stays on one line and runs greedily to the last semicolon before
        /// the width. That prefix is kept through $1 in the replacement.
        /// </summary>
        private static readonly Lazy<Regex> widthHeightRegex = new Lazy<Regex>(() => new Regex(@"(<table.*;)width:\d+px;height:\d+px;", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled));

        private const int MaxTableItemCount = 10000;
        /// <summary>
        /// Returns at most 10000 items. With reverse, it takes the last 10000 in reverse order: for
        /// 12000 items, indices 11999 down to 2000. Otherwise, it takes the first 10000 in their
        /// original order.
        /// </summary>
        public static List<T> Limit<T>(this List<T> source, bool reverse = false)
        {
            var ret = new List<T>(Math.Min(source.Count, MaxTableItemCount));
            if (reverse)
            {
                ret.AddRange(Enumerable.Range(Math.Max(0, source.Count() - MaxTableItemCount), Math.Min(source.Count, MaxTableItemCount)).Select(x => source[x]).Reverse());
            }
            else
            {
                ret.AddRange(source.Take(MaxTableItemCount));
            }

            return ret;
        }

        public static async Task ExportToAsync(this GridControl control, Document document, ProgressHelper progressHelper
            , string currentStage, double percent
            , CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            // MainView must be a GridView or the cast throws. The print settings stay changed on
            // the view after the export.
            GridView gridView() => (GridView)control.MainView;
            void set()
            {
                var options = gridView().OptionsPrint;
                options.ShowPrintExportProgress = false;
                options.AutoWidth = true;
            }

            set();

            // PaperKind.Custom makes the link use CustomPaperSize, and zero margins let the grid
            // fill each page.
            PrintableComponentLink link = new PrintableComponentLink(new PrintingSystem())
            {
                Component = control,
                PaperKind = PaperKind.Custom,
                CustomPaperSize = new Size(1650, 850),
                Margins = new Margins(0, 0, 0, 0),
                MinMargins = new Margins(0, 0, 0, 0)
            };

            try
            {
                token.ThrowIfCancellationRequested();
                // Pages are built on the calling thread before the worker starts.
                link.CreateDocument();
                var tcs = new TaskCompletionSource<bool>();
                // The worker reports its outcome through tcs. An abort becomes a cancelled task
                // and any other exception is rethrown at the await, so the caller sees
                // cancellation or failure like any async call.
                var thread = new Thread(() =>
                {
                    try
                    {
                        using (var h = new GridExportHelper())
                        {
                            var printingSystem = link.PrintingSystem;
                            // DifferentFiles writes one HTML file per page, named after FakePath
                            // inside the helper's directory.
                            printingSystem.ExportToHtml(h.FakePath, new HtmlExportOptions() { PageBorderWidth = 0, ExportMode = HtmlExportMode.DifferentFiles });

                            document.BeginUpdate();

                            var files = h.GetOrderedHtmlFiles();
                            var pr = new CountProgressor(files.Length, percent);
                            for (int i = 0; i < files.Length; i++)
                            {
                                // Progress is reported before and after each file, scaled by
                                // percent across all files.
                                progressHelper.CompletePayload(currentStage, pr.Trigger(0));

                                var file = files[i];
                                // Each page after the first starts a new section, matching the
                                // control exports.
                                if (i != 0)
                                {
                                    document.AppendAndSetSection();
                                }
                                Logger.Debug($"正在填充表格文件{file}");
                                var html = NormalizeHtml(File.ReadAllText(file));
                                document.AppendHtmlText(html);
                                progressHelper.CompletePayload(currentStage, pr.Trigger(1));
                            }

                            document.EndUpdate();

                            tcs.TrySetResult(true);
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        tcs.TrySetCanceled();
                    }
                    catch (Exception ex)
                    {
                        tcs.TrySetException(ex);
                    }
                });
                // Cancelling the token aborts the worker thread, which the ThreadAbortException
                // handler turns into a cancelled result.
                token.Register(() => thread.Abort());
                thread.Start();
                await tcs.Task;
            }
            finally
            {
                // The link is disposed only after the worker has finished, failed or been
                // cancelled.
                link?.Dispose();
            }
        }
    }
}
