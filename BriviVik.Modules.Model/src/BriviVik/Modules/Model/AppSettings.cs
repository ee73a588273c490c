namespace BriviVik.Modules.Model.Settings {
    // ThemeType is BriviVik.Common's (Default, Dark, White); this part kept a second copy of it
    // with White named Tint.
    using BriviVik.Common;

    public class ThemeSettings {
        /// <summary>
        /// A new settings object always starts on the Default theme.
        /// </summary>
        public ThemeSettings() {
            this.SysThemeType = ThemeType.Default;
        }

        public ThemeType SysThemeType { get; set; }
    }
}
