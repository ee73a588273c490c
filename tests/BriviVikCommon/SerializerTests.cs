using System.IO;
using BriviVik.Common;
using BriviVik.Updater;
using DumpSender.Args;
using Xunit;

namespace Tests.BriviVikCommon
{
    public class SerializerTests
    {
        [Fact]
        public void UpdateArgumentIsReadBackByUpdater()
        {
            var info = new UpdateInfo { AppName = "DalnoTia", DownloadURL = "http://127.0.0.1/pkg.zip", CurrentVersion = "2.1.3", CheckDataCenterInstace = true };

            var arg = Serializer.XMLSerializeAndCompressToBase64(info);
            var read = UpdaterHelper.XMLDeserializeAndDecompressFromBase64<UpdateInfo>(arg);

            Assert.Equal("DalnoTia", read.AppName);
            Assert.Equal("http://127.0.0.1/pkg.zip", read.DownloadURL);
            Assert.Equal("2.1.3", read.CurrentVersion);
            Assert.True(read.CheckDataCenterInstace);
        }

        [Fact]
        public void MissingSettingsFileGivesNull()
        {
            Assert.Null(Serializer.XmlDeserializerFromFile<UpdateInfo>(Path.Combine(Path.GetTempPath(), "no-such-settings.xml")));
        }

        [Fact]
        public void ServiceConfigArgumentIsAcceptedByCollector()
        {
            var cfg = DumpSenderConfigResult.GetConfigStr(new DumpSenderConfigResult { appid = "id", Appsecuret = "secret", addr = "127.0.0.1", name = "bucket" });

            var setting = new Parser().CreateFromArgs(new[] { "mix", "-u", "\"tester\"", "-sc", cfg, "-d", "\"/tmp\"" });

            Assert.Equal("id", setting.AccessTokenSetting.AccessKeyId);
            Assert.Equal("bucket", setting.AccessTokenSetting.Bucket);
        }
    }
}
