/*
 * Distinguishes a Windows Forms user interface source from a WPF one.
 */
namespace BriviVik.Modules.KChart.Views
{
	public enum eUISource
	{
		UISource_Winform=0,
		UISource_WPF=1,
	}
}
