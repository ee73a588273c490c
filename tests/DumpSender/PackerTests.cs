using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using DumpSender.Args;
using DumpSender.Create;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.DumpSender
{
    public class PackerTests
    {
        [Fact]
        public void CollectArgsPackDumpsLogsAndMetadata()
        {
            var dir = Path.Combine(Path.GetTempPath(), "dumpsender-test-" + Guid.NewGuid().ToString("N"));
            var dumps = Directory.CreateDirectory(Path.Combine(dir, "dumps")).FullName;
            File.WriteAllText(Path.Combine(dumps, "a.dmp"), "dump a");
            File.WriteAllText(Path.Combine(dumps, "b.dmp"), "dump b");
            var log = Path.Combine(dir, "client.log");
            File.WriteAllText(log, "log line");
            try
            {
                var setting = new Parser().CreateFromArgs(new[] { "collect", "-u", "tester", "-v", "2.1", "-f", "JC", "-d", "\"" + dumps + "\"" });
                var info = new DumpInfo
                {
                    Dumps = Directory.GetFiles(setting.ArgCollectSetting.Main, "*.dmp").Select(x => new DumpOne(x)).ToArray(),
                    Logs = new[] { new LogOne("main/client.log", log) },
                    Mark = "note",
                    Metadata = new Metadata { LoginUser = setting.User, SoftwareVersion = setting.Version, Platform = setting.Platform },
                };
                var zipPath = Path.Combine(dir, info.Metadata.GetNewDumpZipName());
                var metaPath = Path.Combine(dir, "meta.txt");

                new Packer(zipPath, metaPath, info, CancellationToken.None).Run().Wait();

                Assert.StartsWith("JCV2.1-", Path.GetFileName(zipPath));
                using (var zip = ZipFile.OpenRead(zipPath))
                {
                    var names = zip.Entries.Select(x => x.FullName.Replace('\\', '/')).OrderBy(x => x).ToArray();
                    Assert.Equal(new[] { "a.dmp", "b.dmp", "logs/main/client.log", "metadata" }, names);
                    using (var reader = new StreamReader(zip.GetEntry("metadata").Open()))
                    {
                        var metadata = JObject.Parse(reader.ReadToEnd());
                        Assert.Equal("note", (string)metadata["Mark"]);
                        Assert.Equal("tester", (string)metadata["Metadata"]["LoginUser"]);
                        Assert.Equal(new[] { "a.dmp", "b.dmp" }, metadata["Dumps"].Select(x => (string)x["DumpName"]).OrderBy(x => x));
                        Assert.Null(metadata["Logs"]);
                    }
                }
                Assert.True(File.Exists(metaPath));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // 打包 with its run already cancelled (取消 before the packing thread starts): the run ends as failed, not waiting forever.
        [Fact]
        public void RunWithACancelledTokenEnds()
        {
            var dir = Path.Combine(Path.GetTempPath(), "dumpsender-test-" + Guid.NewGuid().ToString("N"));
            var run = new Packer(Path.Combine(dir, "a.zip"), Path.Combine(dir, "a.txt"), new DumpInfo { Metadata = new Metadata() }, new CancellationToken(true)).Run();

            Assert.True(((IAsyncResult)run).AsyncWaitHandle.WaitOne(10000));
            Assert.True(run.IsFaulted);
            Assert.False(File.Exists(Path.Combine(dir, "a.zip")));
        }

        [Theory]
        [InlineData("Init", "不识别的子命令参数")]
        [InlineData("collect -d x -x y", "非法参数：-x")]
        [InlineData("collect -d", "缺少-d参数")]
        public void ParserRejectsUnknownSubCommandAndFlag(string args, string message)
        {
            var e = Assert.Throws<ArgParseException>(() => new Parser().CreateFromArgs(args.Split(' ')));
            Assert.Equal(message, e.Message);
        }
    }
}
