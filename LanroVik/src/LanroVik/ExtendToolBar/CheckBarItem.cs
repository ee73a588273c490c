/*
 * Exposes ButtonBarItem's Down flag as Checked. A click toggles it, and CheckedChanged fires just
 * before DownChanged. While checked, the item takes its border and text colours from the owning
 * bar.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanroVik.ExtendToolBar
{
	/// <summary>
	/// CheckBarItem继承ButtonBarItem类,相对家了选中是外边框的颜色改变.为Office2007风格
	/// </summary>
	public class CheckBarItem : ButtonBarItem
	{
		#region Propetry
		public event BarItemClickEventHandler CheckedChanged;

		//子类当前的项是否被选中,判断鼠标的状态
		public bool Checked
		{
			get { return this.Down; }
			set
			{
				this.Down = value;
			}
		}

		public override bool Down
		{
			get { return base.Down; }
			set { base.Down = value; }
		}
		#endregion

		#region Public Function

		protected internal override void RaiseDownChange()
		{
			this.RaiseCheckedChange();
			// Checked listeners run before DownChanged listeners and before the owner repaints.
			base.RaiseDownChange();
		}

		protected internal virtual void RaiseCheckedChange()
		{
			if (this.CheckedChanged != null)
			{
				this.CheckedChanged(this, new BarItemClickEventArgs(this));
			}
		}

		public CheckBarItem(string caption) : base(caption)
		{
		}

		/// <summary>
		/// 重用基类绘制函数
		/// </summary>
		public override void PaintBarItem(PaintEventArgs pe)
		{
			base.PaintBarItem(pe);
			Graphics g = pe.Graphics;
			Color color = this.BorderColor;
			// Reading CheckedBorderColor goes through Owner, so a checked item must be owned when
			// painted.
			if (this.Checked)
			{
				color = Owner.CheckedBorderColor;
			}

			// This border covers the whole Bound, ignoring BorderPadding, and is drawn over the
			// one the base already painted.
			if (BorderWidth > 0)
			{
				//画边框
				var itemRect = new Rectangle(this.Bound.X, this.Bound.Y, this.Bound.Width, this.Bound.Height);
				using (Pen p2 = new Pen(color, (float)BorderWidth))
				{
					g.DrawRectangle(p2, itemRect);
				}
			}
		}

		public override Color GetForeColor()
		{
			if (this.Checked)
			{
				return Owner.CheckedForeColor;
			}

			return base.GetForeColor();
		}
		#endregion
	}
}
