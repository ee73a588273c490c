/*
 * Match targets for files, directories or both, plus two backup modes.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    public enum RegexMode
    {
        File,
        Directory,
        Both
    }

    internal enum BackupMode
    {
        Normal,
        BeforeUpgrade
    }
}
