using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DumpSender.Args;
using DumpSender.Create;
using DumpSender.Settings;
using DumpSender.Views;
using log4net;

namespace DumpSender
{
    static class Program
    {
        static readonly ILog logger = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// init: records the metadata and watches the client until it exits; mix: writes dumps of
        /// the -pid processes, then lets the user pick dumps; collect: lets the user pick dumps;
        /// log: sends the log files.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            log4net.Config.BasicConfigurator.Configure();

            ProgramArgSetting setting;
            try
            {
                setting = new Parser().CreateFromArgs(args);
            }
            catch (ArgParseException e)
            {
                logger.Error(e.Message);
                return 1;
            }

            MetadataManager.Refresh(setting).Wait();

            switch (setting.Mode)
            {
                case RunMode.Init:
                    if (setting.ArgManualSetting != null && ProcessExtensions.TryLookupProcess(setting.ArgManualSetting.Main, out var main))
                    {
                        // Polled: under Mono WaitForExit returns at once for a process it did not start.
                        while (!main.HasExited) Thread.Sleep(1000);
                    }
                    return 0;
                case RunMode.Mix:
                    CreateDumps(setting);
                    break;
            }

            Application.EnableVisualStyles();
            Application.Run(new MainForm(setting));
            return 0;
        }

        /// <summary>
        /// Dumps go into the first -d folder, where the dump list then finds them.
        /// </summary>
        static void CreateDumps(ProgramArgSetting setting)
        {
            var dir = setting.ArgCollectSetting?.Main ?? ProcessExtensions.Root;
            var metadata = MetadataManager.GetMetadata();
            foreach (var key in new[] { setting.ArgManualSetting?.Main, setting.ArgManualSetting?.Second })
            {
                if (string.IsNullOrWhiteSpace(key) || !ProcessExtensions.TryLookupProcess(key, out var proc)) continue;
                try
                {
                    new Creator(proc, Path.Combine(dir, metadata.GetNewDumpName(proc)), CancellationToken.None).RunAsync().Wait();
                }
                catch (Exception e)
                {
                    logger.Error("创建转储文件失败：" + e.GetBaseException().Message);
                }
            }
        }
    }
}
