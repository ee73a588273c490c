using System.IO;
using BriviVik.Common;
using BriviVik.Modules.Model;
using Xunit;

namespace Tests.BriviVikCommon
{
    public class UserPathsTests
    {
        // A workspace saved under its name is found by the list of the user's workspace folder, and the
        // custom quote file's folder exists once the file name is asked for.
        [Fact]
        public void SavedWorkspaceIsListedInItsFolderAndCustomQuoteFolderExists()
        {
            var user = SysGlobals.CurrentUser;
            SysGlobals.CurrentUser = new UserEntity { UserName = "pathsTest" };
            var file = SystemConfig.GetWorkspaceFileName("wsPaths", false);
            try
            {
                File.WriteAllText(file, "wsPaths");

                Assert.Contains(Path.GetFullPath(file), Directory.GetFiles(Path.GetFullPath(SystemConfig.CustomPagePath), "*.sws"));
                Assert.True(Directory.Exists(Path.GetDirectoryName(SystemConfig.CustomQuoteFile)));
            }
            finally
            {
                File.Delete(file);
                SysGlobals.CurrentUser = user;
            }
        }
    }
}
