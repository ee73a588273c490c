/*
 * Replaces the tabbed MDI manager's tab painter with a skin painter that lays out vertical tab
 * captions differently, and paints the non-client tab strip itself. On the first paint,
 * SetPainterEx uses reflection to write a BaseTabPainterEx into the base class's private painter
 * field. DrawNC then draws with that painter or, while a tab is dragged, with the painter and view
 * info of the base class's private drag-drop control. Drawing goes into a buffered graphics
 * object, so the background and the tabs appear in one render.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Text;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Drawing;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTabbedMdi {
    /// <summary>
    /// 对DevExpress.XtraTabbedMdi.XtraTabbedMdiManager类的扩展方法。
    /// 主要是暴露DevExpress.XtraTab.Drawing.SkinTabPainter对象，并提供一个能绘制竖起来TAB页的的SkinTabPainter对象。
    /// </summary>
    public class XtraTabbedMdiManagerEx : XtraTabbedMdiManager {
        /// <summary>
        /// Cached reflection handle for the base class's private drag-drop field; the lookup is
        /// retried on each read while the field is not found.
        /// </summary>
        FieldInfo _dragDropDrawTabControl;
        DragDropDrawTabControl _dragDropPainterOverride;

        DragDropDrawTabControl dragDropPainterOverride {
            get {
                // The field handle is looked up once; the value is read on each call, as the base
                // class sets and clears the field while a tab is dragged.
                if (_dragDropDrawTabControl == null)
                    _dragDropDrawTabControl = typeof(XtraTabbedMdiManager).GetField("dragDropPainterOverride", BindingFlags.Instance | BindingFlags.NonPublic);
                // If the field is not found, the last cached value (initially null) is returned,
                // so drawing falls back to the normal painter.
                if (_dragDropDrawTabControl != null)
                    _dragDropPainterOverride = (DragDropDrawTabControl)_dragDropDrawTabControl.GetValue(this);
                return _dragDropPainterOverride;
            }
        }

        public XtraTabbedMdiManagerEx(IContainer container) : base(container) {
        }

        // 绘制：方法。
        protected override void DrawNC(DXPaintEventArgs e) {
            // Returns early for an empty clip area, before any painter swap or buffer allocation.
            if (e.ClipRectangle.Height <= 0 || e.ClipRectangle.Width <= 0) return;
            this.ViewInfo.FillPageClient = this.GetDrawEmptyPageClient();
            BaseTabControlViewInfo viewInfo = this.ViewInfo;
            // Must run before this.Painter is read, so that even the first paint uses the
            // replacement painter.
            SetPainterEx();
            BaseTabPainter tabPainter = this.Painter;

            // While a tab is dragged, the base class holds a drag-drop control. Its view info and
            // a painter created from its view replace the normal ones, so the drag layout is what
            // gets drawn.
            if (dragDropPainterOverride != null) {
                viewInfo = dragDropPainterOverride.ViewInfo;
                tabPainter = dragDropPainterOverride.View.CreatePainter(dragDropPainterOverride);
            }

            using (XtraBufferedGraphics graphics = XtraBufferedGraphicsManager.Current.Allocate(e.Graphics, e.ClipRectangle)) {
                using (GraphicsCache cache = new GraphicsCache(graphics.Graphics)) {
                    TabDrawArgs args = new TabDrawArgs(cache, viewInfo, this.Bounds);
                    DrawTabBackground(args);
                    tabPainter.Draw(args);
                }
                // When the page client is filled, the whole buffer is rendered; otherwise
                // RenderFrame receives the page client bounds.
                if (this.ViewInfo.FillPageClient) graphics.Render();
                else graphics.RenderFrame(this.ViewInfo.PageClientBounds);
            }
        }

        // 设置绘图对象（用于绘制文本竖起来的TAB页）：方法。
        void SetPainterEx() {
            // usePainterEx is set even when the field is missing, so the reflection swap is
            // attempted at most once per manager.
            if (!usePainterEx) {
                FieldInfo field = typeof(XtraTabbedMdiManager).GetField("painter", BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null) {
                    // The new painter is built from the current painter's tab control only; no
                    // other state of the old painter carries over.
                    BaseTabPainterEx value = new BaseTabPainterEx(this.Painter);
                    field.SetValue(this, value);
                }
                usePainterEx = true;
            }
        }

        bool usePainterEx = false;
    }
}

namespace DevExpress.XtraTab.Drawing {
    /// <summary>
    /// 用于BaseTabPainterEx.DrawHeaderPageText()方法进行绘制文本的扩展。
    /// </summary>
    public class BaseTabPainterEx : SkinTabPainter {
        public BaseTabPainterEx(BaseTabPainter baseTabPainter)
            : base(baseTabPainter.TabControl) {
        }

        protected override void DrawHeaderPageText(TabDrawArgs e, DevExpress.XtraTab.ViewInfo.BaseTabPageViewInfo pInfo) {
            int rotateAngle = 0;
            // Horizontal headers keep angle 0. Vertical ones get 90, or 270 when the header strip
            // sits on the left or top.
            if (e.ViewInfo.HeaderInfo.RealPageOrientation == TabOrientation.Vertical) {
                rotateAngle = 90;
                if (e.ViewInfo.HeaderInfo.IsLeftLocation || e.ViewInfo.HeaderInfo.IsTopLocation) rotateAngle = 270;
            }

            AppearanceObject app = pInfo.PaintAppearance;
            // The page's hotkey draw mode applies only when the appearance leaves HotkeyPrefix at
            // Default; otherwise null keeps the format's own setting.
            HotkeyPrefix? hotkeyPrefix = (app.TextOptions.HotkeyPrefix == HKeyPrefix.Default && pInfo.UseHotkeyPrefixDrawModeOverride
                ? new HotkeyPrefix?(pInfo.HotkeyPrefixDrawModeOverride) : null);

            // With HTML drawing enabled, the text goes through StringPainter using a frozen copy
            // of the appearance, and rotateAngle is not used.
            if (e.ViewInfo.PropertiesEx.AllowHtmlDraw) {
                FrozenAppearance f = new FrozenAppearance(app);
                f.ForeColor = CheckHeaderPageForeColor(e, pInfo);
                if (hotkeyPrefix != null)
                    f.TextOptions.HotkeyPrefix = GetHKeyPrefix(hotkeyPrefix.Value);
                StringPainter.Default.DrawString(e.Cache, f, pInfo.Page.Text, pInfo.Text, f.TextOptions, this);
            }
            else DrawVString(e.Cache,
                pInfo.Page.Text,
                app.GetFont(),
                e.Cache.GetSolidBrush(CheckHeaderPageForeColor(e, pInfo)),
                app.GetStringFormat(),
                pInfo.Text,
                rotateAngle,
                hotkeyPrefix);
        }

        // 绘制竖起来的文本：方法。
        private void DrawVString(GraphicsCache cache, string text, Font font, Brush foreBrush, StringFormat format, Rectangle bounds, int angle, HotkeyPrefix? hotkeyDrawModeOverride) {
            // The appearance's StringFormat is cloned so that alignment and hotkey changes stay
            // local; the using block disposes the clone.
            using (StringFormat stringFormat = format.Clone() as StringFormat) {
                if (hotkeyDrawModeOverride != null) stringFormat.HotkeyPrefix = hotkeyDrawModeOverride.Value;
                // Any nonzero angle takes the else branch, which does not rotate. The text is
                // drawn far-aligned with each space turned into a line break, so "Order Book"
                // becomes two stacked lines.
                if (angle == 0) cache.DrawVString(text, font, foreBrush, bounds, stringFormat, angle);
                else {
                    stringFormat.Alignment = StringAlignment.Far;
                    cache.Graphics.DrawString(text.Replace(" ", "\r\n"), font, foreBrush, bounds, stringFormat);
                }
            }
        }
    }
}
