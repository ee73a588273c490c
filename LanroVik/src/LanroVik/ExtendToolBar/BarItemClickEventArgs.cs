/*
 * Carries the clicked bar item and, when a mouse event was available, the point where it happened;
 * otherwise Location stays (0,0).
 */
using System;
using System.Drawing;

namespace LanroVik.ExtendToolBar
{
	public class BarItemClickEventArgs : EventArgs
	{
		private BarItemBase item;
		private Point location;

		public BarItemBase Item => item;

		public Point Location
		{
			get { return location; }
			set { location = value; }
		}

		public BarItemClickEventArgs(BarItemBase item)
		{
			this.item = item;
		}

		public void SetArgs(Point pt)
		{
			this.location = pt;
		}
	}
}
