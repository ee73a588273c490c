/*
 * Makes a toggle item that, after the normal click handling, asks its ExtendBar to expand it when
 * it is not already expanded; it must be owned by an ExtendBar.
 */
using System.Windows.Forms;

namespace LanroVik.ExtendToolBar
{
	/// <summary>
	/// 可展开项
	/// </summary>
	public class ExtendButtonBarItem : ButtonBarItem
	{
		public ExtendButtonBarItem(string caption) : base(caption)
		{
		}

		public override void PaintBarItem(PaintEventArgs pe)
		{
			base.PaintBarItem(pe);
		}

		protected internal override void OnItemClick(MouseEventArgs e)
		{
			base.OnItemClick(e);
			if (!this.IsExpand)
			{
				(this.owner as ExtendBar).ExPandChildItems(this);
			}
		}
	}
}
