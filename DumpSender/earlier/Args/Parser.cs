/*
 * Turns a command-line array into a ProgramArgSetting. The first element must be one of the three
 * subcommand words and picks the RunMode, and every later element is read as a header followed by
 * exactly one value. Local functions share the loop's index and the setting being filled, so
 * reading a value moves the cursor forward. An unknown subcommand or header, a header with nothing
 * after it, or a blank value throws ArgParseException. A repeated header overwrites what the
 * earlier one set.
 */
using DumpSender.Settings;
using log4net;
using System;
using System.Linq;

namespace DumpSender.Args
{
    class Parser
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(Parser));
        public ProgramArgSetting CreateFromArgs(string[] args)
        {
            //检查入参个数
            if (args.IsNullOrEmpty()) throw new ArgParseException("核心参数缺失");
            // Logging happens only after the empty check, so the joined line always contains at
            // least the subcommand.
            LogArgs();
            //创建参数容器
            var setting = new ProgramArgSetting();
            //解析参数
            //1.解析子命令
            var subCommand = args[0];
            switch (subCommand)
            {
                case ParserConsts.SubCommands.Init: setting.Mode = RunMode.Init; break;
                case ParserConsts.SubCommands.Mix: setting.Mode = RunMode.Mix; break;
                case ParserConsts.SubCommands.Collect: setting.Mode = RunMode.Collect; break;
                default: throw new ArgParseException("不识别的子命令参数");
            }
            //2.解析参数头及后续参数
            {
                int index = 1;//从第二个开始
                while (index < args.Length)
                {
                    void ThrowLackParam(string name)
                    {
                        throw new ArgParseException("缺少" + name + "参数");
                    }
                    // Splits on semicolons and both quote characters and drops empty pieces, so
                    // "a.dmp;b.dmp" gives two parts and a value made only of separators throws.
                    // The callers ignore any parts past the second.
                    string[] SeperateContent(string name, string content)
                    {
                        var split = content.Split(new[] { ';', '"', '\'' }, StringSplitOptions.RemoveEmptyEntries);
                        if (split.Length == 0) ThrowLackParam(name);
                        return split;
                    }
                    var header = args[index];
                    // Consumes the next element by pre-incrementing the shared index. With
                    // ["collect","-d","x.dmp"] the header sits at 1, the value is read from 2, and
                    // the index++ at the loop end moves to 3 and ends the loop.
                    string GetHeaderContent()
                    {
                        if (index + 1 >= args.Length) ThrowLackParam(header);
                        var content = args[++index];//读取下一个内容
                        if (string.IsNullOrWhiteSpace(content)) ThrowLackParam(header);//已经无法继续读取了
                        return content;
                    }
                    switch (header)
                    {
                        case ParserConsts.User:
                            setting.User = GetHeaderContent(); break;
                        case ParserConsts.VersionHeader:
                            setting.Version = GetHeaderContent(); break;
                        case ParserConsts.PlatformHeader:
                            setting.Platform = GetHeaderContent(); break;
                        case ParserConsts.PidHeader:
                            {
                                var split = SeperateContent(ParserConsts.PidHeader, GetHeaderContent());
                                setting.ArgManualSetting = new ArgManualSetting()
                                {
                                    Main = split[0],
                                    Second = split.Length > 1 ? split[1] : string.Empty
                                };
                            }
                            break;
                        case ParserConsts.DumpFileHeader:
                            {
                                var split = SeperateContent(ParserConsts.DumpFileHeader, GetHeaderContent());
                                // -d and -l fill the same lazily created ArgCollectSetting, so
                                // both can be given together.
                                EnsureCollectSetting().Main = split[0];
                                EnsureCollectSetting().Second = split.Length > 1 ? split[1] : string.Empty;
                            }break;
                        case ParserConsts.DumpFilesJsonHeader:
                            {
                                var jsonPath = GetHeaderContent();
                                EnsureCollectSetting().JsonPath = jsonPath;
                            }break;
                        default: throw new ArgParseException("非法参数：" + header);
                    }
                    index++;
                }
            }
            //检查参数
            EnsureValid(setting);
            //返回
            return setting;

            void LogArgs()
            {
                logger.Info("命令行参数：" + string.Join(" ", args));
            }

            // Creates the collect setting on first use and returns the same instance afterwards.
            ArgCollectSetting EnsureCollectSetting()
            {
                if (setting.ArgCollectSetting == null) setting.ArgCollectSetting = new ArgCollectSetting();
                return setting.ArgCollectSetting;
            }
        }

        private void EnsureValid(ProgramArgSetting setting)
        {
        }
    }
}
