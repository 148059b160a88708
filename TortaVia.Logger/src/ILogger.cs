namespace TortaVia.Logger
{
    /// <summary>
    /// 平台日志接口：平台的日志类实现它，调用方通过 <see cref="ILoggerExtensions"/> 写日志
    /// </summary>
    public interface ILogger : Microsoft.Extensions.Logging.ILogger
    {
    }
}
