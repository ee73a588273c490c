/*
 * Defines a toolbar item's shared state and behaviour: appearance, layout box, state-based
 * colours, child items and click handling. The owning bar sets Bound and Owner and forwards mouse
 * input through FireEvent. FireEvent moves State between Normal, Hover and Press and repaints the
 * owner. PaintBarItem then fills, borders, writes the caption and places the image, using the
 * colours for the current State. The Caption, Image and Visible setters flag the owner's
 * ReCalcLayout. A click raises ItemClick and then, if a DropDownControl is set and PopupBefore
 * does not cancel, asks the owner to show the drop-down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyvaNix.Common;

namespace LanroVik.ExtendToolBar
{
	public class BarItemBase
	{
		private Color foreColor = Color.Black;
		private Color backColor = Color.White;
		private Color hoverBackColor = Color.Gray;
		private Color hoverForeColor = Color.Black;
		private Color pressBackColor = Color.White;
		private Color pressForeColor = Color.Black;

		protected BarBase owner;

		private string hint;
		private string caption;
		private Image image;
		private Font font;

		private bool visible = true;

		private bool isExpand;

		///<summary>弹出前显示的位置。</summary>
		private Point dropDownLocation;

		private Control dropDownControl;

		private BarItemCollection items;

		public event CancelEventHandler PopupBefore;

		public event BarItemClickEventHandler ItemClick;

		public event BarItemClickEventHandler ItemDoubleClick;

		#region 属性

		internal BarBase Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		public int BorderWidth { get; set; } = 1;

		public Color BorderColor { get; set; } = Color.Black;

		public string Name { get; set; }

		public object Tag { get; set; }

		public Padding BorderPadding { get; set; }

		public Padding BackPadding { get; set; }

		public string Hint
		{
			get { return hint; }
			set { hint = value; }
		}

		public string Caption
		{
			get { return caption; }
			set
			{
				if (caption == value)
				{
					return;
				}

				// Only the character count is compared: changing "Open" to "Save" leaves
				// widthChaned false, while null to "Go" makes it true because null?.Length is
				// null.
				bool widthChaned = caption?.Length != value?.Length;
				caption = value;

				if (Owner != null)
				{
					// When the owner's MoreBarItems mirrors this item in InnerBarItems, the
					// mirrored entry's Text is updated only while its drop-down is shown, and no
					// relayout is requested.
					if (Owner.MoreBarItems != null && Owner.MoreBarItems.InnerBarItems.ContainsKey(this))
					{
						if (Owner.MoreBarItems.IsShowDropDown)
						{
							Owner.MoreBarItems.InnerBarItems[this].Text = value;
						}
					}
					else
					{
						// Only a width change asks for a layout; a request already pending on the
						// owner is kept.
						if (widthChaned)
						{
							Owner.ReCalcLayout = true;
						}
					}
					// The owner repaints on every real caption change, even when no relayout was
					// asked for.
					Owner.Invalidate();
				}
			}
		}

		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				if (Owner != null)
				{
					// Relayout is flagged on every assignment, even when the same image is set
					// again.
					Owner.ReCalcLayout = true;
				}
			}
		}

		public string ShortcutKeyDisplayString { get; set; }

		public bool HasImage => Image != null;

		public bool BeginGroup { get; set; }

		public BarItemDrawStype PaintStyle { get; set; }

		public StringAlignment HAlignment { get; set; } = StringAlignment.Center;

		public StringAlignment VAlignment { get; set; } = StringAlignment.Center;

		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		public Color HoverBackColor
		{
			get { return hoverBackColor; }
			set { hoverBackColor = value; }
		}

		public Color HoverForeColor
		{
			get { return hoverForeColor; }
			set { hoverForeColor = value; }
		}

		public Color PressBackColor
		{
			get { return pressBackColor; }
			set { pressBackColor = value; }
		}

		public Color PressForeColor
		{
			get { return pressForeColor; }
			set { pressForeColor = value; }
		}

		public Font Font => GetFont();

		public bool IsExpand
		{
			get { return isExpand; }
			set
			{
				if (value == isExpand)
				{
					return;
				}

				isExpand = value;

				// Each child's Visible setter also resets its IsDisplay and flags its own owner
				// for relayout.
				ExpandChildItems(value);
			}
		}

		private void ExpandChildItems(bool expand)
		{
			if (items != null)
			{
				foreach (var item in items)
				{
					item.Visible = expand;
				}
			}
		}

		public int Width { get; set; }

		public int Height { get; set; }

		public Rectangle Bound { get; set; }

		public BarItemState State { get; set; }

		public Padding Margin { get; set; }

		public Padding Padding { get; set; } = Win32Helper.DpiPadding(5, 1, 5, 1);

		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible == value)
				{
					return;
				}

				visible = value;
				// IsDisplay is reset to match Visible on each change; setting IsDisplay false
				// afterwards keeps an item from being painted while it stays Visible.
				IsDisplay = value;

				if (Owner != null)
				{
					Owner.ReCalcLayout = true;
					Owner.Invalidate();
				}
			}
		}

		public bool IsDisplay { get; set; } = true;

		public Point DropDownLocation
		{
			get
			{
				// The backing field is overwritten on every read. With Bound at (10, 0, 50, 20),
				// BorderPadding left 2 and bottom 3, and BorderWidth 1, the result is (12, 24).
				dropDownLocation.X = Bound.Left + BorderPadding.Left;
				dropDownLocation.Y = Bound.Bottom + BorderPadding.Bottom + BorderWidth;
				return dropDownLocation;
			}
		}

		public Control DropDownControl
		{
			get { return dropDownControl; }
			set { dropDownControl = value; }
		}

		/// <summary>
		/// 子项
		/// </summary>
		public BarItemCollection Items => items ?? (items = new BarItemCollection(owner));

		/// <summary>
		/// Builds a new array on each read, and reading it creates Items if it does not exist yet.
		/// </summary>
		public BarItemBase[] VisibleItems => Items.Where(x => x.Visible).ToArray();

		#endregion

		#region Construct function

		public BarItemBase()
		{
			// Only Height is preset, DPI-scaled from 20; Width stays 0 until the bar or caller
			// sets it.
			Height = Win32Helper.DpiW(20d);
		}

		public BarItemBase(string caption) : this()
		{
			Caption = caption;
		}

		#endregion

		#region Public Function

		public virtual void PerformItemClick()
		{
			// Passes no mouse arguments, so ItemClick handlers receive Location (0,0).
			OnItemClick(null);
		}

		protected internal virtual void OnItemClick(MouseEventArgs e)
		{
			if (ItemClick != null)
			{
				BarItemClickEventArgs args = new BarItemClickEventArgs(this);
				if (e != null)
				{
					args.SetArgs(e.Location);
				}
				ItemClick(this, args);
			}

			if (DropDownControl != null)
			{
				// Handlers may set Cancel to keep the drop-down closed;
				// Owner must not be null here.
				CancelEventArgs popupArgs = new CancelEventArgs();
				PopupBefore?.Invoke(this, popupArgs);
				if (!popupArgs.Cancel)
				{
					Owner.ShowDropDown(this);
				}
			}
		}

		protected internal virtual void OnItemDoubleClick(MouseEventArgs e)
		{
			if (ItemDoubleClick != null)
			{
				BarItemClickEventArgs args = new BarItemClickEventArgs(this);
				if (e != null)
				{
					args.SetArgs(e.Location);
				}
				ItemDoubleClick(this, args);
			}
		}

		//事件响应函数
		#region Event Hanlder

		private void HandleMouseDown(MouseEventArgs e)
		{
			// Each of these handlers calls Owner.Invalidate, so the item must be owned before
			// input is forwarded to it.
			State = BarItemState.Press;
			Owner.Invalidate();
		}

		private void HandleMouseUp(MouseEventArgs e)
		{
			State = BarItemState.Normal;
			// MouseUp alone triggers the click; MouseDown only changes how the item is drawn.
			OnItemClick(e);
			Owner.Invalidate();
		}

		private void HandleDoubleClick(MouseEventArgs e)
		{
			State = BarItemState.Normal;
			OnItemDoubleClick(e);
			Owner.Invalidate();
		}

		private void HandleMouseEnter(EventArgs e)
		{
			State = BarItemState.Hover;
			Owner.Invalidate();
		}

		private void HandleMouseLeave(EventArgs e)
		{
			State = BarItemState.Normal;
			Owner.Invalidate();
		}

		internal void FireEvent(EventArgs e, BarItemEventType barEventType)
		{
			// Other event types are ignored. The as casts yield null for non-mouse arguments, and
			// the click path accepts null.
			switch (barEventType)
			{
				case BarItemEventType.MouseEnter:
					HandleMouseEnter(e);
					break;
				case BarItemEventType.MouseLeave:
					HandleMouseLeave(e);
					break;
				case BarItemEventType.MouseDown:
					HandleMouseDown(e as MouseEventArgs);
					break;
				case BarItemEventType.MouseUp:
					HandleMouseUp(e as MouseEventArgs);
					break;
				case BarItemEventType.DoubleClick:
					HandleDoubleClick(e as MouseEventArgs);
					break;
			}
		}

		#endregion

		public virtual void PaintBarItem(PaintEventArgs pe)
		{
			// Layers are painted in order (background, border, caption, image), so each later
			// layer draws over the earlier ones.
			var backColor = GetBackColor();
			var g = pe.Graphics;

			// BackColor
			var cellBackRect = new Rectangle(Bound.X + BackPadding.Left, Bound.Y + BackPadding.Top,
				Bound.Width - BackPadding.Horizontal, Bound.Height - BackPadding.Vertical);

			using (SolidBrush sb = new SolidBrush(backColor))
			{
				g.FillRectangle(sb, cellBackRect);
			}


			// BackPadding insets the fill and BorderPadding insets the border, each independently
			// within Bound.
			if (BorderWidth > 0)
			{
				// draw border
				var borderRect = new Rectangle(Bound.X + BorderPadding.Left, Bound.Y + BorderPadding.Top,
					Bound.Width - BorderPadding.Horizontal, Bound.Height - BorderPadding.Vertical);

				using (var pen = new Pen(BorderColor, BorderWidth))
				{
					g.DrawRectangle(pen, borderRect);
				}
			}

			DrawContent(g);

			if (HasImage)
			{
				// Caption not 图片替代
				if (PaintStyle == BarItemDrawStype.Image || PaintStyle == BarItemDrawStype.CaptionImage)
				{
					Rectangle imageRect = new Rectangle();
					// The image is right-aligned inside Padding.Right and centred vertically. With
					// Bound.Right 100, a 16x16 image, Padding.Right 5, Bound.Top 0 and height 20,
					// it lands at (79, 2).
					imageRect.X = Bound.Right - Image.Width - Padding.Right;
					imageRect.Y = Bound.Top + (Bound.Height - Image.Height) / 2;
					imageRect.Width = Image.Width;
					imageRect.Height = Image.Height;

					g.DrawImage(Image, imageRect);
				}
			}
		}

		public virtual Color GetForeColor()
		{
			Color result = ForeColor;
			// Hover and Press pick their own colours; any other State falls back to ForeColor.
			if (State == BarItemState.Hover)
			{
				result = HoverForeColor;
			}
			else if (State == BarItemState.Press)
			{
				result = PressForeColor;
			}

			return result;
		}

		public virtual Color GetBackColor()
		{
			Color result = BackColor;
			if (State == BarItemState.Hover)
			{
				result = HoverBackColor;
			}
			else if (State == BarItemState.Press)
			{
				result = PressBackColor;
			}

			return result;
		}

		public virtual Font GetFont()
		{
			// Precedence is a font given to SetFont, then the owner's font, then
			// SystemFonts.DefaultFont.
			Font font = SystemFonts.DefaultFont;
			if (this.font != null)
			{
				font = this.font;
			}
			else if (Owner != null)
			{
				font = Owner.Font;
			}

			return font;
		}

		public void SetFont(Font font)
		{
			// Passing null restores the fallback to the owner's font or the system font.
			this.font = font;
		}

		#endregion

		public void DrawContent(Graphics g)
		{
			// imageWidth stays 0 when no image is drawn, so the caption then spans the whole
			// Bound.
			int imageWidth = 0;
			Color foreColor = GetForeColor();
			if (HasImage)
			{
				// Caption not 图片替代
				if (PaintStyle == BarItemDrawStype.Image || PaintStyle == BarItemDrawStype.CaptionImage)
				{
					imageWidth = Image.Width;
				}
			}

			if (PaintStyle == BarItemDrawStype.Standard || PaintStyle == BarItemDrawStype.Caption || PaintStyle == BarItemDrawStype.CaptionImage)
			{
				using (SolidBrush sb = new SolidBrush(foreColor))
				using (StringFormat sf = new StringFormat() { Alignment = HAlignment, LineAlignment = VAlignment })
				{
					// With Bound spanning x 0 to 100 and a 16-pixel-wide image, the caption box
					// runs from 0 to 84, and the text is placed inside it by HAlignment and
					// VAlignment.
					RectangleF captionRect = RectangleF.FromLTRB(Bound.Left, Bound.Top, Bound.Right - imageWidth, Bound.Bottom);
					g.DrawString(Caption, Font, sb, captionRect, sf);
				}
			}
		}
	}
}
