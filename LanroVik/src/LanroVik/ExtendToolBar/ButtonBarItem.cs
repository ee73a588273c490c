/*
 * Makes a bar item that flips a Down flag on every click before the base click logic runs, raising
 * DownChanged and repainting the owner whenever the flag actually changes.
 */
using System.Windows.Forms;

namespace LanroVik.ExtendToolBar
{
	/// <summary>
	/// Button类型的BarItem
	/// <remarks>处理Down</remarks>
	/// </summary>
	public class ButtonBarItem : BarItemBase
	{
		private bool down;

		#region Property

		public event BarItemClickEventHandler DownChanged;

		public virtual bool Down
		{
			get { return down; }
			set
			{
				// Assigning the current value raises nothing, so DownChanged fires only on a real
				// change.
				if (down == value)
				{
					return;
				}

				down = value;
				this.RaiseDownChange();
			}
		}
		#endregion

		public ButtonBarItem()
		{
		}

		public ButtonBarItem(string caption) : base(caption)
		{
		}

		#region Public Function

		/// <summary>
		/// 激发Down事件.
		/// </summary>
		protected internal virtual void RaiseDownChange()
		{
			if (this.DownChanged != null)
			{
				this.DownChanged(this, new BarItemClickEventArgs(this));
			}
			Owner?.Invalidate();
		}

		protected internal override void OnItemClick(MouseEventArgs e)
		{
			// Toggling first means ItemClick handlers already see the new Down value.
			Down = !Down;
			base.OnItemClick(e);
		}

		public override void PaintBarItem(PaintEventArgs pe)
		{
			base.PaintBarItem(pe);
		}
		#endregion
	}
}
