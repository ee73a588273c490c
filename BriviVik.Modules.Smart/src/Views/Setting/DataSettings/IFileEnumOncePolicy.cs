/*
 * File search policy that can also list the files of a directory.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    public interface IFileEnumOncePolicy : IFileSearchPolicy
    {
        string[] GetFilesInDirectory(string directory);
    }
}
