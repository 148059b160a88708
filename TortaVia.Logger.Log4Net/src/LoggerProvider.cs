/*
 * Supplies one Logger, built from debugEnable and basePath, for every category name.
 */
using TortaVia.Logger.Log4Net;
using Microsoft.Extensions.Logging;

namespace TortaVia.Logger.Log4Net
{
    public class LoggerProvider : ILoggerProvider
    {
        public Microsoft.Extensions.Logging.ILogger Logger { get; set; }
        public LoggerProvider(bool debugEnable, string basePath)
        {
            Logger = new Logger(debugEnable, basePath);
        }
        /// <summary>
        /// categoryName is ignored, so all categories share one set of log files.
        /// </summary>
        public Microsoft.Extensions.Logging.ILogger CreateLogger(string categoryName)
        {
            return Logger;
        }

        public void Dispose()
        {
        }
    }
}
