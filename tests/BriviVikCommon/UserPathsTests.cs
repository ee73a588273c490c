using System.IO;
using BriviVik.Common;
using BriviVik.Common.Services;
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

        // An old workspace whose files cannot all be backed up at login (its layout file is held open) is left
        // in place, not migrated and deleted with no backup.
        [Fact]
        public void OldWorkspaceIsKeptWhenItsBackupFails()
        {
            var user = SysGlobals.CurrentUser;
            SysGlobals.CurrentUser = new UserEntity { UserName = "migrateTest" };
            var xml = Path.Combine(SystemConfig.CustomPagePath, "wsOld.XML");
            var dat = Path.ChangeExtension(xml, ".DAT");
            try
            {
                File.WriteAllText(xml, "wsOld");
                File.WriteAllText(dat, "wsOld");
                WorkspaceCacheExtensions.Instance.BuildOrReadAsync().Wait();
                using (new FileStream(dat, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    new SignedWorkSpaceService().Migrate();
                }

                Assert.True(File.Exists(xml));
            }
            finally
            {
                File.Delete(xml);
                File.Delete(dat);
                SysGlobals.CurrentUser = user;
            }
        }
    }
}
