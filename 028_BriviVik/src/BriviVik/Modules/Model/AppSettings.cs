namespace BriviVik.Modules.Model {
    public enum ThemeType {
        Default,
        Dark,
        Tint,
    }
}

namespace BriviVik.Modules.Model.Settings {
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
