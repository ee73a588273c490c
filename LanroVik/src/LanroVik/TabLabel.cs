/*
 * Paints a vertical column of tab headers for an attached TabControl, one per page, stacked top to
 * bottom. Each paint rebuilds tabButtons from the control's pages, with their rectangles,
 * selection and hover flags. The mouse handlers hit-test against the rectangles from the last
 * paint, select a page or set HoverTabIndex, and then invalidate. The next paint takes the new
 * state from SelectedTab and HoverTabIndex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using CyvaNix.Common;

namespace LanroVik;

public class TabLabel : PanelEx
{
    private TabControl tabControl;

    public TabControl TabControl
    {
        get => tabControl;
        set
        {
            // Setting a control forces its own headers to the left with a fixed size. Setting null
            // only clears the reference, after which OnPaint draws no tabs.
            tabControl = value;
            if (tabControl != null)
            {
                tabControl.Alignment = TabAlignment.Left;
                tabControl.SizeMode = TabSizeMode.Fixed;
            }

            if (IsHandleCreated)
            {
                Invalidate();
            }
        }
    }

    public int TabOffset { get; set; }

    public int HoverTabIndex { get; set; } = -1;
    /// <summary>
    /// Gap above the first tab, in scaled pixels; it is also the length of the optional top line
    /// drawn at the right edge.
    /// </summary>
    public int TabSpace { get; set; } = Win32Helper.GetDpiAwareX(1);
    public int BorderWidth = 1;
    /// <summary>
    /// Wrap width used to measure and draw tab text, so long captions wrap and make their tab
    /// taller.
    /// </summary>
    public int TextWidth = Win32Helper.GetDpiAwareX(20);
    public bool ShowTopSpaceLine;

    public Color TabColor { get; set; } = Color.FromArgb(240, 240, 240);
    public Color SelectedTabColor { get; set; } = Color.FromArgb(96, 96, 96);
    public Color SelectedForeColor = Color.White;
    public Color HoverTabColor { get; set; } = Color.FromArgb(210, 210, 210);
    public Color BorderColor { get; set; } = Color.FromArgb(220, 220, 220);

    /// <summary>
    /// Only its Vertical sum (top plus bottom) is used here, added to each tab's measured text
    /// height.
    /// </summary>
    public Padding TabPadding { get; set; } = Win32Helper.DpiPadding(2, 20, 2, 20);

    private Pen pen = new Pen(Color.Black);
    /// <summary>
    /// Keyed by page index 0 to n-1 and rebuilt on every paint; HandleMouseEvents looks it up by 0
    /// to Count-1, so the keys must stay contiguous.
    /// </summary>
    private Dictionary<int, TabButton> tabButtons = new Dictionary<int, TabButton>();
    private StringFormat stringFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (tabControl == null)
        {
            return;
        }

        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        if (ShowTopSpaceLine)
        {
            pen.Color = SelectedTabColor;
            e.Graphics.DrawLine(pen, ClientRectangle.Width - this.BorderWidth, ClientRectangle.Y, ClientRectangle.Width - this.BorderWidth, ClientRectangle.Y + TabSpace);
        }

        tabButtons.Clear();
        // TabOffset shifts the whole column; a negative value moves the tabs up.
        var y = TabSpace + TabOffset;
        for (var i = 0; i < tabControl.TabPages.Count; i++)
        {
            var tabPage = tabControl.TabPages[i];

            // Height comes from the text wrapped at TextWidth. For example, 30 px of text plus a
            // padding sum of 40 gives a 70 px tab, and the next tab starts 70 px lower.
            var itemHeight = e.Graphics.MeasureString(tabPage.Text, tabControl.Font, TextWidth, stringFormat);
            var tabRect = new Rectangle(ClientRectangle.X, y, ClientRectangle.Width, (int)itemHeight.Height + TabPadding.Vertical);

            var tabButton = new TabButton
            {
                Text = tabPage.Text,
                ClientRect = tabRect,
                IsSelected = tabPage == tabControl.SelectedTab,
                IsHover = i == HoverTabIndex
            };

            tabButtons[i] = tabButton;
            y += tabRect.Height;
        }

        // OrderBy puts false before true, so the selected tab is drawn last and its outline lies
        // over its neighbours.
        var ordered = tabButtons.Values.OrderBy(it => it.IsSelected);

        var borderWidth = Win32Helper.GetDpiAwareX(2 * BorderWidth);
        var angle = Win32Helper.GetDpiAwareX(5);
        // With Width 100 and angle 5, lineHeight is 90, so each tab's lower edge slopes up by
        // about Width to a point 90 px above its bottom, giving a bevelled shape.
        var lineHeight = Width - angle * 2;
        pen.Color = BorderColor;
        foreach (var tabButton in ordered)
        {
            using (var path = new GraphicsPath())
            {
                // Top edge, then the right side running angle px below the tab's bottom, the
                // slanted edge back to the left border, up the left side, and a quarter arc from
                // 180 to 270 degrees that rounds the top-left corner. ClientRect.Width serves as
                // the right x, which matches the right edge because X is the client left.
                path.AddLine(tabButton.ClientRect.X + borderWidth + angle, tabButton.ClientRect.Y, tabButton.ClientRect.Width, tabButton.ClientRect.Y);
                path.AddLine(tabButton.ClientRect.Width, tabButton.ClientRect.Y, tabButton.ClientRect.Width, tabButton.ClientRect.Bottom + angle);
                path.AddLine(tabButton.ClientRect.Width, tabButton.ClientRect.Bottom + angle, tabButton.ClientRect.X + borderWidth, tabButton.ClientRect.Bottom - lineHeight);
                path.AddLine(tabButton.ClientRect.X + borderWidth, tabButton.ClientRect.Bottom - lineHeight, tabButton.ClientRect.X + borderWidth, tabButton.ClientRect.Y + angle);
                path.AddArc(tabButton.ClientRect.X + borderWidth, tabButton.ClientRect.Y, angle * 2, angle * 2, 180, 90);

                using (var brush = new SolidBrush(tabButton.IsSelected ? SelectedTabColor : tabButton.IsHover ? HoverTabColor : TabColor))
                {
                    e.Graphics.FillPath(brush, path);
                    e.Graphics.DrawPath(pen, path);
                
                    brush.Color = tabButton.IsSelected ? SelectedForeColor : ForeColor;
                    // The text box is moved right past the corner and border, and up by angle to
                    // sit above the slanted lower edge.
                    var textRect = new Rectangle(tabButton.ClientRect.X + angle + borderWidth, tabButton.ClientRect.Y - angle, TextWidth, tabButton.ClientRect.Height);
                    e.Graphics.DrawString(tabButton.Text, Font, brush, textRect, stringFormat);
                }
            }
        }

        pen.Color = SelectedTabColor;
        // A line down the right edge, in the selected colour, joins the strip to the page area.
        e.Graphics.DrawLine(pen, ClientRectangle.Width - 1, ClientRectangle.Y, ClientRectangle.Width - 1, e.ClipRectangle.Bottom);
    }

    protected void HandleMouseEvents(MouseEventArgs e, bool isMouseDown)
    {
        // Uses the rectangles from the last paint; before the first paint the dictionary is empty
        // and nothing happens.
        for (var i = 0; i < tabButtons.Count; i++)
        {
            var isContains = tabButtons[i].ClientRect.Contains(e.Location);
            SetProperties(i, isContains);
        }

        Invalidate();

        void SetProperties(int i, bool isContains)
        {
            if (isMouseDown)
            {
                // Checking against the page count keeps a stale rectangle from selecting a page
                // that has since been removed.
                if (isContains && i < tabControl.TabPages.Count)
                {
                    tabControl.SelectTab(i);
                }

                // These flags only last until the next paint, which rebuilds every button from
                // SelectedTab and HoverTabIndex.
                tabButtons[i].IsSelected = isContains;
            }
            else
            {
                // When the pointer is over no tab, HoverTabIndex keeps its last value until the
                // mouse leaves the control.
                if (isContains)
                {
                    HoverTabIndex = i;
                }

                tabButtons[i].IsHover = isContains;
            }
        }
    }

    private void ClearHoverStatus()
    {
        // -1 matches no page index, so no tab is drawn as hovered.
        HoverTabIndex = -1;
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        HandleMouseEvents(e, true);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        HandleMouseEvents(e, false);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        ClearHoverStatus();
    }
}
