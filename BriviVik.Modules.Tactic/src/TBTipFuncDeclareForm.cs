/*
 * A borderless, non-activating top-level window that shows a function declaration tip through one
 * shared instance. ShowTips formats the first entry of the overload list with an overload count,
 * sizes the window to the measured text and keeps it inside the screen horizontally before showing
 * it. OnPaint draws the text with a 3-pixel margin, which the 6 pixels added to the measured size
 * leave room for.
 */
namespace ZenleTec.Modules.Tactic.Views
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    internal class TBTipFuncDeclareForm : Form
    {
        public static TBTipFuncDeclareForm Instance { get { return instance; } }

        /// <summary>
        /// Created with the private constructor when the class is first used, so every caller
        /// shares this window.
        /// </summary>
        public static TBTipFuncDeclareForm instance = new TBTipFuncDeclareForm();

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                param.ExStyle |= 0x02000000;     //WS_EX_COMPOSITED
                return param;
            }
        }

        private TBTipFuncDeclareForm()
        {
            // Uses the editor's default font settings so the tip matches the editor text.
            this.Font = new Font(config.CUserTacticIDEDesktop.DefaultEditorFontName, config.CUserTacticIDEDesktop.DefaultEditorFontSize);

            this.FormBorderStyle = FormBorderStyle.None;
            this.DoubleBuffered = true;
            this.Size = new Size(120, 40);
            this.ShowInTaskbar = false;
            this.Visible = false;
        }

        /// <summary>
        /// An empty list returns after only moving the window. A single entry is shown as it is.
        /// With more entries, the first is split into non-empty lines and the count of all entries
        /// is appended to one of them: the first line when there are at most two lines, otherwise
        /// the second-to-last. With three entries and the text "int F(int a)" plus a newline plus
        /// "summary", the content is "int F(int a) (+ 3多个重载)" followed by "summary".
        /// </summary>
        public void ShowTips(Point p, List<string> listOverLoad)
        {
            Console.WriteLine("ShowTips:{0}", p);

            this.Location = p;

            this.TipsList = listOverLoad;

            if (this.TipsList.Count == 0)
            {
                return;
            }

            var peakTips = this.TipsList[0];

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
                    // With four lines, the first two are copied, the third gets the count and the
                    // fourth is appended without a trailing newline.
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
            // When the right edge would pass the screen's right bound, the window moves to 10
            // pixels inside it, but never left of 0. A 300-pixel window at x 1800 on a screen
            // whose right bound is 1920 moves to 1610. The screen is taken from the owner when
            // there is one, and the vertical position is not adjusted.
            var rightx = p.X + this.Width;
            var sc = Screen.FromControl(this);
            if (this.Owner != null)
            {
                sc = Screen.FromControl(this.Owner);
            }

            if (rightx > sc.Bounds.Right)
            {
                rightx = sc.Bounds.Right - this.Width - 10;
                if (rightx < 0)
                {
                    rightx = 0;
                }
                this.Left = rightx;
            }

            // Content is checked only after location and size have been updated, so an empty entry
            // leaves the window moved and resized but not shown.
            if (string.IsNullOrEmpty(this.Content))
            {
                return;
            }

            base.Show();
        }

        public void HideTips()
        {
            this.Hide();
        }

        public List<string> TipsList { get; set; }

        public int RowHeight { get; set; }

        /// <summary>
        /// Showing the window does not activate it, so focus stays with the window that had it.
        /// </summary>
        protected override bool ShowWithoutActivation { get { return true; } }

        protected string Content { get; set; }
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
