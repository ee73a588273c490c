/*
 * Lays out and paints a bar in which one item at a time can be expanded to show its children
 * inline. CalcLayout splits the top-level items at the first expanded one. Items up to it go left
 * to right, its visible children follow from BarItemOffset onward, the more button sits at
 * minLeftNextBar, and the remaining items go to its right. ExPandChildItems toggles an item,
 * collapses other expanded items when it opens, and records the last one opened, which
 * ScrollBarItem and CheckBarItemOffset use to move and clamp the child offset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LanroVik.ExtendToolBar
{
	public class ExtendBar : BarBase
	{
		#region Private field

		private ExtendButtonBarItem lasExtendButtonBarItem;

		#endregion

		#region Component Designer generated code 

		private IContainer components = null;

		public ExtendBar()
		{
			InitializeComponent();

			SetStyle(
				ControlStyles.UserPaint |
				ControlStyles.Opaque |
				ControlStyles.ResizeRedraw |
				ControlStyles.UserMouse |
				ControlStyles.OptimizedDoubleBuffer,
				true);

			this.Dock = DockStyle.Fill;
		}
		#endregion

		public void ExPandChildItems(BarItemBase barItem)
		{
			// Resets scrolling so a newly toggled item shows its children from the first one.
			BarItemOffset = 0;
			barItem.IsExpand = !barItem.IsExpand;
			var extendItem = barItem as ExtendButtonBarItem;//是否为展开项

			if (extendItem != null)
			{
				foreach (var item in Items)
				{
					// When the clicked item opens, every other expanded item is set to false; when
					// it closes, others that are still expanded stay true.
					if (item.IsExpand && item != extendItem)
					{
						item.IsExpand = !extendItem.IsExpand;//设置为至
					}
				}

				CalcLayout();
				if (extendItem.IsExpand)
				{
					lasExtendButtonBarItem = extendItem;//最后一次展开对象的子项
				}
			}

			Invalidate();
		}

		#region Public Function
		protected override void CalcLayout()
		{
			base.CalcLayout();

			if (items == null)
			{
				return;
			}

			// iss turns true at the first expanded item, so that item ends items1 and everything
			// after it goes to items2.
			var iss = false;
			var items1 = new System.Collections.Generic.List<BarItemBase>();
			var items2 = new System.Collections.Generic.List<BarItemBase>();
			for (int i = 0; i < this.items.Count; i++)
			{
				var item = items[i];
				if (!iss)
				{
					items1.Add(item);
					if (item.IsExpand)
					{
						iss = true;
					}
				}
				else
				{
					items2.Add(item);
				}
			}

			//计算Bar项各个项的位置
			int left;
			int top;
			//x按照列表正序
			left = 0;
			top = 0;
			left += BorderWidth;

			// Trailing items and the more button are packed against the right edge. With client
			// right 500, a more button of width 30 and trailing widths 60 and 40, minLeftNextBar
			// is 370.
			minLeftNextBar = this.ClientRectangle.Right - GetBarItemWidth(MoreBarItems) - items2.Sum(it => GetBarItemWidth(it));
			for (int i = 0; i < items1.Count; i++)
			{
				var childItem = items1[i];
				// Items are vertically centred: with Height 30, item Height 20 and BorderWidth 1,
				// top is 1 + 5 = 6.
				top = BorderWidth + ((Height - childItem.Height) / 2);//纵坐标依据上报点偏移来确定
				childItem.Bound = new Rectangle(left, top, GetBarItemWidth(childItem), childItem.Height);
				left += childItem.Bound.Width;
				if (childItem.IsExpand) //递归计算展开项，子项是以上面来排列的
				{
					CalcChildBarItem(childItem, ref left);
				}
			}

			// When the more button is visible, trailing items start just after it; otherwise they
			// start after the last laid-out item plus the button's horizontal margin. Their top
			// reuses the last value from the first loop.
			left = MoreBarItems.Visible ? minLeftNextBar + MoreBarItems.Width : left + MoreBarItems.Margin.Horizontal;

			//x按照列表正序
			for (int i = 0; i < items2.Count; i++)
			{
				var barItem = items2[i];
				var tempW = GetBarItemWidth(barItem);
				barItem.Bound = new Rectangle(left, top, tempW, barItem.Height);
				left += tempW;
			}

			ReCalcLayout = false;
		}

		private void CalcChildBarItem(BarItemBase parent, ref int x)
		{
			MoreBarItems.Clear();
			CheckUpdateStatus(parent);

			//计算子项
			var childItems = parent.VisibleItems;
			for (int i = 0; i < childItems.Length; i++)
			{
				var barItem = childItems[i];
				barItem.Bound = new Rectangle(x, parent.Bound.Top, GetBarItemWidth(barItem), barItem.Height);
				// Children before BarItemOffset still get a Bound but do not advance x. With
				// offset 2, children 0, 1 and 2 share the same start x, and only child 2 onward
				// moves x along.
				if (i >= BarItemOffset)
				{
					x = x + barItem.Bound.Width;
					CheckUpdateStatus(barItem);
				}
			}

			//计算“继续”按钮位置
			var nextRestBarItemBound = new Rectangle(minLeftNextBar, parent.Bound.Top, GetBarItemWidth(MoreBarItems), MoreBarItems.Height);
			MoreBarItems.Bound = nextRestBarItemBound;
		}

		protected override void ScrollBarItem(int isLeft)
		{
			if (isLeft > 0)
			{
				// Scrolling forward stops once the last child already ends left of the "more"
				// button; an expanded item without children does not scroll.
				var lastChild = lasExtendButtonBarItem.Items.LastOrDefault();
				if (lastChild == null || lastChild.Bound.Right < MoreBarItems.Bound.Left)
				{
					return;
				}
			}

			this.BarItemOffset += isLeft;
			BarItemOffset = this.CheckBarItemOffset(BarItemOffset);

			this.CalcLayout();
			this.Invalidate();
		}

		protected override int CheckBarItemOffset(int orgOffset)
		{
			if (lasExtendButtonBarItem != null)
			{
				var count = lasExtendButtonBarItem.Items.Count;
				// Clamps the stored offset to the range 0 to count-1, so 7 with 5 children becomes
				// 4, and -1 becomes 0. With no children the result is 0.
				return System.Math.Max(0, System.Math.Min(this.BarItemOffset, count - 1));
			}
			return orgOffset;
		}

		#endregion

		#region Override Event
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			// Layout is redone lazily at paint time whenever a setter or collection change has
			// flagged it.
			if (this.ReCalcLayout)
			{
				this.CalcLayout();
			}

			var g = pe.Graphics;
			// Shrinking by BorderWidth keeps the border drawn by DrawRectangle inside the client
			// area.
			Rectangle backRect = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y, this.ClientRectangle.Width - this.BorderWidth, this.ClientRectangle.Height - this.BorderWidth);
			using (SolidBrush sb = new SolidBrush(this.BackColor))
			{
				g.FillRectangle(sb, backRect);
			}

			if (BorderWidth > 0)
			{
				var borderRect = backRect;
				Pen p2 = new Pen(BorderColor, BorderWidth);
				g.DrawRectangle(p2, borderRect);
				p2.Dispose();
			}

			foreach (var item in this.Items)
			{
				if (item.Visible && item.IsDisplay)
				{
					item.PaintBarItem(pe);
					if (item.IsExpand)
					{
						DrawChildItems(item, pe);
					}
				}
			}
		}

		private void DrawChildItems(BarItemBase item, PaintEventArgs pe)
		{
			// Starts at BarItemOffset to match the children skipped during layout.
			for (int i = this.BarItemOffset; i < item.Items.Count; i++)
			{
				var childItem = item.Items[i];
				if (childItem.Visible && childItem.IsDisplay)
				{
					childItem.PaintBarItem(pe);
				}
			}

			// The more button is painted only as part of an expanded item's children.
			if (MoreBarItems.Visible)
			{
				MoreBarItems.PaintBarItem(pe);
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
		}
	}
}
