using System;
using System.Linq;
using DumpSender.Settings;
using System.Linq.Expressions;
using log4net;

namespace DumpSender.Args
{
    class Parser
    {
        static readonly ILog logger = LogManager.GetLogger(typeof(Parser));

        /// <summary>
        /// Expects a subcommand first, then flag/value pairs; a flag repeated later overwrites the
        /// earlier value.
        /// </summary>
        public ProgramArgSetting CreateFromArgs(string[] args)
        {
            ProgramArgSetting setting;

            #region local functions

            void LogArgs()
            {
                logger.Debug("命令行参数：" + string.Join(" ", args));
            }

            // Lazily creates the collect settings so -d and -l can arrive in either order and
            // share one object.
            ArgCollectSetting EnsureCollectSetting()
            {
                if (setting.ArgCollectSetting == null)
                {
                    setting.ArgCollectSetting = new ArgCollectSetting();
                }

                return setting.ArgCollectSetting;
            }

            LogSetting EnsureLog()
            {
                if (setting.Log == null)
                {
                    setting.Log = new LogSetting();
                }

                return setting.Log;
            }

            #endregion

            // Fails before logging so an empty argument list never reaches args[0].
            if (args.IsNullOrEmpty())
            {
                throw new ArgParseException("核心参数缺失");
            }

            LogArgs();
            setting = new ProgramArgSetting();

            switch (args[0])
            {
                case ParserConsts.SubCommands.Init:
                    setting.Mode = RunMode.Init;
                    break;
                case ParserConsts.SubCommands.Mix:
                    setting.Mode = RunMode.Mix;
                    break;
                case ParserConsts.SubCommands.Collect:
                    setting.Mode = RunMode.Collect;
                    break;
                case ParserConsts.SubCommands.Log:
                    setting.Mode = RunMode.Log;
                    break;
                default:
                    throw new ArgParseException("不识别的子命令参数");
            }

            for (int index = 1; index < args.Length; index++)
            {
                var header = args[index];

                #region local functions

                // Advances the shared loop index past the value, so the loop skips it next time.
                string GetHeaderContent()
                {
                    if (index + 1 >= args.Length)
                    {
                        ThrowLackParam();
                    }

                    var result = args[++index];
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        ThrowLackParam();
                    }

                    return result;
                }

                void ThrowLackParam()
                {
                    logger.Warn("缺少" + header + "参数");
                    throw new ArgParseException("缺少" + header + "参数");
                }

                string[] SeperateContent(string content)
                {
                    // Quotes are split off like semicolons, so "1;2" and '1;2' both give two
                    // entries.
                    var result = content.Split(new[] { ';', '"', '\'' }, StringSplitOptions.RemoveEmptyEntries);
                    if (result.Length == 0)
                    {
                        ThrowLackParam();
                    }

                    return result;
                }

                #endregion

                switch (header)
                {
                    case ParserConsts.User:
                        setting.User = GetHeaderContent();
                        break;
                    case ParserConsts.VersionHeader:
                        setting.Version = GetHeaderContent();
                        break;
                    case ParserConsts.PlatformHeader:
                        setting.Platform = GetHeaderContent();
                        break;
                    case ParserConsts.PidHeader:
                        var pids = SeperateContent(GetHeaderContent());

                        setting.ArgManualSetting = new ArgManualSetting
                        {
                            Main = pids[0],
                            Second = pids.Length > 1 ? pids[1] : string.Empty,
                        };
                        break;
                    case ParserConsts.ServiceConfigHeader:
                        var accessTokens = SeperateContent(GetHeaderContent());
                        // Any count other than four leaves AccessTokenSetting null, so the
                        // built-in token is used later.
                        if (accessTokens.Length == 4)
                        {
                            setting.AccessTokenSetting = new BriviVik.Base.Oss.AccessToken(accessTokens[0], accessTokens[1], accessTokens[2], accessTokens[3]);
                        }
                        break;
                    case ParserConsts.DumpFileHeader:
                        var srcs = SeperateContent(GetHeaderContent());
                        EnsureCollectSetting().Main = srcs[0];
                        EnsureCollectSetting().Second = srcs.Length > 1 ? srcs[1] : string.Empty;
                        break;
                    case ParserConsts.DumpFilesJsonHeader:
                        var json = GetHeaderContent();
                        EnsureCollectSetting().JsonPath = json;
                        break;
                    case ParserConsts.LogHeader:
                        var logSrcs = SeperateContent(GetHeaderContent());
                        EnsureLog().Main = logSrcs[0];
                        EnsureLog().Dc = logSrcs.Length > 1 ? logSrcs[1] : string.Empty;
                        EnsureLog().Cloud = logSrcs.Length > 2 ? logSrcs[2] : string.Empty;
                        break;
                    // Unknown flags abort the whole parse instead of being ignored.
                    default:
                        throw new ArgParseException("非法参数：" + header);

                }
            }

            EnsureValid(setting);
            return setting;
        }

        void EnsureValid(ProgramArgSetting setting)
        {
        }
    }
}
