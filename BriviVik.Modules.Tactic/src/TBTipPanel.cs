/*
 * A child panel drawn inside the editor that shows the hover tip for the overload list supplied by
 * TBEditorTipsChanged handlers. ShowTips formats the text the same way as TBTipFuncDeclareForm and
 * sizes the panel to the measured text plus a 3-pixel margin on each side. It then shifts the
 * panel to stay inside the given client rectangle on both axes before making it visible above the
 * editor's other children. HideTips hides the panel and sends it to the back.
 */
namespace ZenleTec.Modules.Tactic.Views
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    internal class TBTipPanel : Panel
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                param.ExStyle |= 0x02000000;     //WS_EX_COMPOSITED
                return param;
            }
        }

        public TBTipPanel()
        {
            this.Font = new Font(config.CUserTacticIDEDesktop.DefaultEditorFontName, config.CUserTacticIDEDesktop.DefaultEditorFontSize);
            this.BackColor = Color.FromKnownColor(KnownColor.Control);
            this.DoubleBuffered = true;
            this.Size = new Size(120, 40);
            this.Visible = false;
        }

        public void SetRowHeight()
        {
        }

        /// <summary>
        /// p and clientRect are in the editor's client coordinates, as supplied by OnMouseMove. An
        /// empty list returns after moving the panel and leaves its visibility as it was.
        /// </summary>
        public void ShowTips(Point p, Rectangle clientRect, List<string> listOverLoad)
        {
            this.Location = p;

            this.TipsList = listOverLoad;

            if (this.TipsList.Count == 0)
            {
                return;
            }

            var peakTips = this.TipsList[0];

            // With several entries, the count of all entries is appended to the first line when
            // the first entry has at most two lines, otherwise to its second-to-last line.
            if (this.TipsList.Count > 1)
            {
                var sb = new StringBuilder(peakTips.Length + 20);
                var lines = peakTips.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                var lineCount = lines.Length;

                if (lineCount <= 2)
                {
                    sb.AppendLine(string.Format("{0} (+ {1}多个重载)", lines[0], this.TipsList.Count));
                    for (var i = 1; i < lineCount - 1; i++)
                    {
                        sb.AppendLine(lines[i]);
                    }
                }
                else
                {
                    for (var i = 0; i < lineCount - 2; i++)
                    {
                        sb.AppendLine(lines[i]);
                    }
                    sb.AppendLine(string.Format("{0} (+ {1}多个重载)", lines[lineCount - 2], this.TipsList.Count));

                }
                if (lineCount > 1)
                {
                    sb.Append(lines[lineCount - 1]);
                }
                this.Content = sb.ToString();
            }
            else
            {
                this.Content = peakTips;
            }
            using (Graphics g = this.CreateGraphics())
            {
                var newSize = g.MeasureString(this.Content, this.Font);
                newSize.Width += 6;
                newSize.Height += 6;
                this.Size = newSize.ToSize();
            }

            // Right overflow moves the panel to 10 pixels inside the client's right edge, but
            // never left of 0; a 200-pixel panel at x 500 in a 600-wide client moves to 390.
            var rightx = p.X + this.Width;
            if (rightx > clientRect.Right)
            {
                rightx = clientRect.Right - this.Width - 10;
                if (rightx < 0)
                {
                    rightx = 0;
                }
                this.Left = rightx;
            }

            // Bottom overflow is handled the same way: a panel 60 pixels high at y 380 in a client
            // 400 high moves to 330.
            var bottomy = p.Y + this.Height;
            if (bottomy > clientRect.Bottom)
            {
                bottomy = clientRect.Bottom - this.Height - 10;
                if (bottomy < 0)
                {
                    bottomy = 0;
                }
                this.Top = bottomy;
            }

            // Invalidate makes OnPaint draw the new text, and BringToFront keeps the panel above
            // the editor's other child controls.
            this.Visible = true;
            this.Invalidate();
            this.BringToFront();
        }

        public void HideTips()
        {
            this.Visible = false;
            this.SendToBack();
        }

        public List<string> TipsList { get; set; }

        public int RowHeight { get; set; }

        protected string Content { get; set; }
        /// <summary>
        /// Draws the formatted text at (3, 3), inside the 6 pixels added to the measured size.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {

            base.OnPaint(e);

            if (string.IsNullOrEmpty(this.Content))
            {
                return;
            }

            e.Graphics.DrawString(this.Content, this.Font, Brushes.Black, new PointF(3, 3));
        }
    }
}
