/*
 * Draws a bar item with a small filled triangle at its right edge, pointing up or down according
 * to Direction. PaintBarItem lets the base paint first, then repaints the background, border and
 * caption itself with the state colours, leaving downWidth pixels at the right for the arrow. The
 * caption is single-line, trimmed with an ellipsis and drawn in the owner's font, so Owner must be
 * set. The arrow always uses ForeColor, whatever the State.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LanroVik.ExtendToolBar
{
	/// <summary>
	/// 下来框项
	/// </summary>
	public class DropDownBarItem : BarItemBase
	{
		#region Private Field

		/// <summary>
		/// Arrow geometry in pixels: a directW by directH triangle set offsetX in from the right
		/// edge, with downWidth kept clear of the caption.
		/// </summary>
		private int directW = 7;
		private int directH = 5;
		private int offsetX = 4;
		private int downWidth = 10;

		#endregion

		#region Property
		/// <summary>
		/// 按钮方向
		/// </summary>
		public ButtonDirection Direction { get; set; } = ButtonDirection.Down;

		#endregion

		#region Public Function

		public DropDownBarItem()
		{
		}

		public override void PaintBarItem(PaintEventArgs pe)
		{
			base.PaintBarItem(pe);
			Color foreColor = ForeColor;
			Color backColor = BackColor;
			if (State == BarItemState.Hover)
			{
				foreColor = HoverForeColor;
				backColor = HoverBackColor;
			}
			else if (State == BarItemState.Press)
			{
				foreColor = PressForeColor;
				backColor = PressBackColor;
			}

			Graphics g = pe.Graphics;
			using (SolidBrush backBrush = new SolidBrush(backColor))
			{
				var cellBackRect = new Rectangle(this.Bound.X + BackPadding.Left, this.Bound.Y + BackPadding.Top,
					Bound.Width - BackPadding.Horizontal, Bound.Height - BackPadding.Vertical);
				g.FillRectangle(backBrush, cellBackRect);
				if (BorderWidth > 0)
				{
					var borderRect = new Rectangle(Bound.X + BorderPadding.Left, Bound.Y + BorderPadding.Top,
						Bound.Width - BorderPadding.Horizontal, Bound.Height - BorderPadding.Vertical);
					Pen p2 = new Pen(BorderColor, BorderWidth);
					g.DrawRectangle(p2, borderRect);
					p2.Dispose();
				}

				// The fill brush is reused for the text by switching its colour after the
				// background and border are done.
				backBrush.Color = foreColor;
				using (StringFormat sf = new StringFormat { Alignment = HAlignment, LineAlignment = VAlignment, FormatFlags = StringFormatFlags.NoWrap, Trimming = StringTrimming.EllipsisCharacter })
				{
					RectangleF captionRect = RectangleF.FromLTRB(this.Bound.Left, this.Bound.Top, this.Bound.Right - downWidth, this.Bound.Bottom);
					g.DrawString(Caption, this.Owner.Font, backBrush, captionRect, sf);
				}
			}

			DarwDropDownButton(g, this.Bound);
		}

		protected void DarwDropDownButton(Graphics g, Rectangle cellRect)
		{
			if (Direction == ButtonDirection.Up)
			{
				DrawUpButton(g, cellRect);
			}
			else
			{
				DrawDownButton(g, cellRect);
			}
		}

		private void DrawUpButton(Graphics g, Rectangle cellRect)
		{
			// Centres the arrow on the item's Height, not cellRect's. With Height 20 and directH
			// 5, offsetY is 15 / 2 = 7 by integer division.
			int offsetY = (Height - directH) / 2;
			// The antialias mode is left set on the shared Graphics, so anything drawn later in
			// the same paint is smoothed too.
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (var pen = new Pen(ForeColor))
			using (SolidBrush sb = new SolidBrush(ForeColor))
			using (GraphicsPath gp = new GraphicsPath())
			{
				// With directW 7, halfW is 4. For cellRect.Right 100 and top 0, the base runs from
				// (89, 12) to (96, 12) and the apex sits at (92, 7).
				int halfW = directW / 2 + 1;
				Point pt1 = new Point { X = cellRect.Right - offsetX - this.directW, Y = cellRect.Y + offsetY + this.directH };
				Point pt2 = new Point { X = cellRect.Right - offsetX, Y = cellRect.Y + offsetY + this.directH };
				Point pt3 = new Point { X = cellRect.Right - offsetX - halfW, Y = cellRect.Y + offsetY };
				gp.AddLine(pt1, pt3);
				gp.AddLine(pt3, pt2);
				gp.AddLine(pt2, pt1);
				if (gp != null)
				{
					g.FillPath(sb, gp);
					g.DrawPath(pen, gp);
				}
			}
		}

		private void DrawDownButton(Graphics g, Rectangle cellRect)
		{
			int offsetY = (this.Height - this.directH) / 2;

			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (var pen = new Pen(ForeColor))
			using (var sb = new SolidBrush(ForeColor))
			using (var gp = new GraphicsPath())
			{
				Point pt1 = new Point { X = cellRect.Right - offsetX - this.directW, Y = cellRect.Y + offsetY };
				Point pt2 = new Point { X = cellRect.Right - offsetX, Y = cellRect.Y + offsetY };
				// This mirrors the up arrow: with the same numbers, the base runs along y 7 from x
				// 89 to 96, and the apex points down at (92, 12).
				Point pt3 = new Point { X = cellRect.Right - offsetX - (this.directW / 2 + 1), Y = cellRect.Y + offsetY + this.directH };
				gp.AddLine(pt1, pt3);
				gp.AddLine(pt3, pt2);
				gp.AddLine(pt2, pt1);
				if (gp != null)
				{
					g.FillPath(sb, gp);
					g.DrawPath(pen, gp);
				}
			}
		}
		#endregion
	}
}
