/*
 * Adapts log4net to Microsoft.Extensions.Logging. One constructor builds a private log4net
 * hierarchy with date-rolling files under Logs/Debug, Logs/Info and Logs/Error, each taking one
 * exact level, and keeps its root logger in PLogger. Log maps the Microsoft level to a log4net
 * Level, formats the message and forwards it to PLogger. BeginScope pushes text onto the log4net
 * NDC, which the layout prints. ClearBefore deletes old files from the folders of the rolling
 * appenders the repository holds.
 */
using TortaVia.Logger.Log4Net;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Filter;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace TortaVia.Logger.Log4Net
{
    public class Logger : ILogger, Microsoft.Extensions.Logging.ILogger
    {
        public ILog PLogger { get; private set; }

        /// <summary>
        /// Wraps an existing log4net logger and builds no repository or appenders.
        /// </summary>
        public Logger(ILog logger)
        {
            PLogger = logger;
        }
        public Logger() : this(false)
        {

        }
        public Logger(bool debugEnable) : this(debugEnable, Utils.GetExceFloder())
        {

        }
        public Logger(bool debugEnable, string path)
        {
            path = path.Replace('\\', '/');
            // log4net throws when a repository name is already taken, so the first instance claims
            // "hierarchy" and each later one gets a GUID-suffixed name, which keeps every Logger's
            // appenders apart.
            var repName = LogManager.GetAllRepositories().Any(r => r.Name == "hierarchy") ? "hierarchy-" + Guid.NewGuid().ToString("N") : "hierarchy";
            var rep = LogManager.CreateRepository(repName, typeof(Hierarchy)) as Hierarchy;

            // All three appenders share this layout. The pattern labels the date (%d), level (%p),
            // NDC scope text (%x) and message (%m), and the header and footer are written when a
            // file is opened and closed.
            var pl = new PatternLayout()
            {
                ConversionPattern = "记录日期：%d\r\n消息级别：%p\r\n标签：%x\r\n消息：%m\r\n\r\n\r\n",
                Header = "\r\n-----------------------header-----------------------\r\n",
                Footer = "\r\n-----------------------footer-----------------------\r\n\r\n\r\n"
            };
            // The layout must be activated before any appender uses it.
            pl.ActivateOptions();
            if (debugEnable)
            {
                var debugAppender = new RollingFileAppender()
                {
                    AppendToFile = true,
                    File = Path.Combine(path, "Logs", "Debug", "Debug.log"),
                    StaticLogFileName = false,
                    PreserveLogFileNameExtension = true,
                    RollingStyle = RollingFileAppender.RollingMode.Date,
                    Layout = pl
                };
                // Min and max are equal, so this file gets only Debug events. Trace, Warn and
                // Fatal events reach none of the three files.
                debugAppender.AddFilter(new LevelRangeFilter()
                {
                    LevelMin = Level.Debug,
                    LevelMax = Level.Debug
                });
                debugAppender.ActivateOptions();
                // Debug output exists only when debugEnable is true. Info and Error appenders are
                // always added.
                rep.Root.AddAppender(debugAppender);
            }

            var infoAppender = new RollingFileAppender()
            {
                AppendToFile = true,
                File = Path.Combine(path, "Logs", "Info", "Info.log"),
                StaticLogFileName = false,
                PreserveLogFileNameExtension = true,
                RollingStyle = RollingFileAppender.RollingMode.Date,
                Layout = pl
            };
            infoAppender.AddFilter(new LevelRangeFilter()
            {
                LevelMin = Level.Info,
                LevelMax = Level.Info
            });
            infoAppender.ActivateOptions();
            rep.Root.AddAppender(infoAppender);

            var errorAppender = new RollingFileAppender()
            {
                AppendToFile = true,
                File = Path.Combine(path, "Logs", "Error", "Error.log"),
                StaticLogFileName = false,
                PreserveLogFileNameExtension = true,
                RollingStyle = RollingFileAppender.RollingMode.Date,
                Layout = pl
            };
            errorAppender.AddFilter(new LevelRangeFilter()
            {
                LevelMin = Level.Error,
                LevelMax = Level.Error
            });
            errorAppender.ActivateOptions();
            rep.Root.AddAppender(errorAppender);

            // Level.All lets every event reach the appenders, leaving the filtering to their
            // level-range filters.
            rep.Root.Level = Level.All;
            rep.Configured = true;
            PLogger = LogManager.GetLogger(rep.Name, "root");
        }

        /// <summary>
        /// Deletes files last written before time from the folder of every RollingFileAppender in
        /// this logger's repository, first logging "Loggers-Clear".
        /// </summary>
        public void ClearBefore(DateTime time)
        {
            this.Info("Loggers-Clear");
            // For File ".../Logs/Info/Info.log" this yields folder ".../Logs/Info" and search
            // "*.log". Distinct compares anonymous objects by value, so appenders sharing a folder
            // and extension are scanned once.
            var floderDatas =
                PLogger.Logger.Repository.GetAppenders()
                .OfType<RollingFileAppender>()
                .Select(appender => new { floder = Path.GetDirectoryName(appender.File), search = "*" + Path.GetExtension(appender.File) })
                .Distinct()
                .ToArray();
            foreach (var fd in floderDatas)
            {
                if (Directory.Exists(fd.floder))
                {
                    // Any file matching the extension is deleted, not only the appender's own, if
                    // its LastWriteTime is earlier than time.
                    var infos = new DirectoryInfo(fd.floder).GetFiles(fd.search).Where(a => a.LastWriteTime < time).ToArray();
                    foreach (var info in infos)
                    {
                        info.Delete();
                    }
                }

            }
        }


        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            var lv = GetLogLevel(logLevel);
            string message = string.Empty;

            // Without a formatter, the message falls back to "eventId - state".
            if (formatter != null)
            {
                message = formatter(state, exception);
            }
            else
            {
                message = DefaultFormat(eventId, state);
            }
            // Empty messages are dropped and nothing is logged.
            if (!string.IsNullOrEmpty(message))
            {
                StackFrame sf = new StackTrace().GetFrame(1);
                var type = sf.GetType();
                PLogger.Logger.Log(type, lv, message, exception);
            }
        }

        private string DefaultFormat<TState>(EventId eventId, TState state)
        {
            return eventId.ToString() + " - " + state?.ToString();
        }
        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            return PLogger.Logger.IsEnabledFor(GetLogLevel(logLevel));
        }
        private Level GetLogLevel(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            switch (logLevel)
            {
                case Microsoft.Extensions.Logging.LogLevel.Trace:
                    return Level.Trace;
                case Microsoft.Extensions.Logging.LogLevel.Debug:
                    return Level.Debug;
                case Microsoft.Extensions.Logging.LogLevel.Information:
                    return Level.Info;
                case Microsoft.Extensions.Logging.LogLevel.Warning:
                    return Level.Warn;
                case Microsoft.Extensions.Logging.LogLevel.Error:
                    return Level.Error;
                case Microsoft.Extensions.Logging.LogLevel.Critical:
                    return Level.Fatal;
                // None, and any value not listed, map to Off.
                case Microsoft.Extensions.Logging.LogLevel.None:
                default:
                    return Level.Off;
            }
        }
        public IDisposable BeginScope<TState>(TState state)
        {
            // A null state throws, because its text is needed for the NDC.
            if (state == null)
            {
                throw new ArgumentNullException(nameof(state));
            }
            // Disposing the returned handle pops this entry off the NDC, so %x shows it only
            // inside the scope.
            return log4net.NDC.Push(state.ToString());
        }
    }
}
