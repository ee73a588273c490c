using System;
using System.IO;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace CyvaNix.Log
{
    /// <summary>
    /// 客户端日志，写到程序目录下 log\yyyyMMdd.log
    /// </summary>
    public static class Logger
    {
        private static readonly ILog m_Log = CreateLog();

        private static ILog CreateLog()
        {
            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(Logger).Assembly);
            if (!hierarchy.Configured)
            {
                var layout = new PatternLayout("%date [%thread] %-5level - %message%newline%exception");
                layout.ActivateOptions();
                var appender = new RollingFileAppender
                {
                    File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log") + Path.DirectorySeparatorChar,
                    AppendToFile = true,
                    StaticLogFileName = false,
                    RollingStyle = RollingFileAppender.RollingMode.Date,
                    DatePattern = "yyyyMMdd'.log'",
                    Encoding = Encoding.UTF8,
                    LockingModel = new FileAppender.MinimalLock(),
                    Layout = layout
                };
                appender.ActivateOptions();
                hierarchy.Root.AddAppender(appender);
                hierarchy.Root.Level = log4net.Core.Level.All;
                hierarchy.Configured = true;
            }
            return LogManager.GetLogger(typeof(Logger).Assembly, "CyvaNix");
        }

        public static void Debug(object message)
        {
            m_Log.Debug(message);
        }

        public static void Debug(object message, Exception ex)
        {
            m_Log.Debug(message, ex);
        }

        public static void Info(object message)
        {
            m_Log.Info(message);
        }

        public static void Info(object message, Exception ex)
        {
            m_Log.Info(message, ex);
        }

        public static void Warn(object message)
        {
            m_Log.Warn(message);
        }

        public static void Warn(object message, Exception ex)
        {
            m_Log.Warn(message, ex);
        }

        public static void Error(object message)
        {
            m_Log.Error(message);
        }

        public static void Error(object message, Exception ex)
        {
            m_Log.Error(message, ex);
        }

        public static void FatalError(object message)
        {
            m_Log.Fatal(message);
        }

        public static void FatalError(object message, Exception ex)
        {
            m_Log.Fatal(message, ex);
        }
    }
}
