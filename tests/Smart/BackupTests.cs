using System;
using System.IO;
using System.Threading;
using BriviVik.Common;
using BriviVik.Modules.Smart.Views.Setting.DataSettings;
using ZenleTec.Modules.Services;
using Xunit;

namespace Tests.Smart
{
    /// <summary>
    /// The data-settings page's operators (BROperatorFactory, as BackupProgressUC runs them): a settings
    /// file of the program folder is backed up into a password-protected package, changed, and restored.
    /// </summary>
    public class BackupTests
    {
        [Fact]
        public void RestoreBringsBackTheBackedUpSetting()
        {
            var settingsFile = Path.Combine(AppConfig.Instance.CurrentUserConfigPath, "XLUserDesktop.xml");
            var item = new PathItem { Path = PathConsts.AppRootMark + @"\" + settingsFile.Substring(AppDomain.CurrentDomain.BaseDirectory.Length).TrimStart(Path.DirectorySeparatorChar), Description = "用户配置" };
            var group = new Group { Description = "用户设置", Items = new[] { item } };
            var destDir = Path.Combine(Path.GetTempPath(), "t034_" + Guid.NewGuid().ToString("N"));
            CUserDesktop.Serializer(new CUserDesktop { RecentCount = 4 });

            var backup = BROperatorFactory.Create(new BackupParam { Name = "备份", Groups = new[] { group }, DestDir = destDir, DestPwd = "pw" }, CancellationToken.None, false);
            backup.DoAsync().Wait();
            CUserDesktop.Serializer(new CUserDesktop { RecentCount = 9 });
            BROperatorFactory.Create(new RestoreParam { Name = "还原", ZipPath = backup.ReadZipFile(), ZipPwd = "pw" }, CancellationToken.None, false).DoAsync().Wait();

            Assert.Equal(4, CUserDesktop.Deserialize().RecentCount);
        }
    }
}
