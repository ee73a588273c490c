/*
 * Policy that decides whether a path under a root counts as a match.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    public interface IFileSearchPolicy
    {
        bool IsMatch(string root, string path);
    }
}
