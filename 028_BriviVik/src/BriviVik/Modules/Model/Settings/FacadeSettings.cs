using BriviVik.Common;

namespace BriviVik.Modules.Model.Settings
{
	public class FacadeSettings
	{
		public FacadeSettings()
		{
			SysThemeType = ThemeType.BlackRed;
		}

		public ThemeType SysThemeType { get; set; }

		/// <summary>
		/// Always White, whatever SysThemeType holds; it has no setter, so it is never saved.
		/// </summary>
		public ThemeType QuoteThemeType
		{
			get { return ThemeType.White; }
		}
	}
}
