/*
 * Contract for components that accept a theme change through SetTheme.
 */
namespace BriviVik.Common
{
    public interface ITheme
    {
        void SetTheme(ThemeType themeType);
    }
}
