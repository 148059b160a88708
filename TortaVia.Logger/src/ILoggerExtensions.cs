using Microsoft.Extensions.Logging;

namespace TortaVia.Logger
{
    /// <summary>
    /// 定义ILogger的扩展
    /// </summary>
    public static class ILoggerExtensions
    {
        /// <summary>
        /// 调试
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="message"></param>
        public static void Debug(this ILogger logger, string message)
        {
            // Message is treated as a format string, so braces in it are read as placeholders.
            logger.Log(LogLevel.Debug, message);
        }
        /// <summary>
        /// 错误
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="message"></param>
        public static void Error(this ILogger logger, string message)
        {
            logger.Log(LogLevel.Error, message);
        }
        /// <summary>
        /// 错误
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public static void Error(this ILogger logger, string message, System.Exception exception)
        {
            // The exception is passed separately so providers can record its stack trace; message
            // is the format string.
            logger.Log(LogLevel.Error, exception, message);
        }
        /// <summary>
        /// 错误
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="exception"></param>
        public static void Error(this ILogger logger, System.Exception exception)
        {
            // The exception's own message becomes the log text, so a null exception throws here
            // rather than logging.
            logger.Log(LogLevel.Error, exception, exception.Message);
        }
        /// <summary>
        /// 信息
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="message"></param>
        public static void Info(this ILogger logger, string message)
        {
            logger.Log(LogLevel.Information, message);
        }
    }
}
