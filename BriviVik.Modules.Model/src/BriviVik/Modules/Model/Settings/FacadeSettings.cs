/*
 * Holds the chosen system theme, which defaults to Default. The quote theme is always White.
 */
namespace BriviVik.Modules.Model.Settings
{
	using BriviVik.Common;

	public class FacadeSettings
	{
		public FacadeSettings()
		{
			SysThemeType = ThemeType.Default;
		}

		public ThemeType SysThemeType { get; set; }

		public ThemeType QuoteThemeType
		{
			get { return ThemeType.White; }
		}
	}
}
