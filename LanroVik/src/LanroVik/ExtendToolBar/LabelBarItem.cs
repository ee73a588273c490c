/*
 * Makes an item whose hover and press colours copy its normal colours as set at construction.
 */
namespace LanroVik.ExtendToolBar
{
	public class LabelBarItem : BarItemBase
	{
		public LabelBarItem()
		{
			HoverBackColor = BackColor;
			HoverForeColor = ForeColor;
			PressBackColor = BackColor;
			PressForeColor = ForeColor;
		}
	}
}
