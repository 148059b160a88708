/*
 * Start fills the shared static services in a fixed order: the platform type, then settings read
 * from the config folder, then a Log4Net logger whose debug flag comes from the default platform
 * file's global section, a RabbitMQ queue, an in-process cache, a Memcached cache, a timer and,
 * optionally, assembly init. Each step leans on the ones before it: the logger needs Setting, and
 * the queue and timer send their errors to Logger. Init runs last because init-style constructors
 * such as LoggerCleaner's read Logger and TimerInstance. End only forwards to the init factory.
 */
using TortaVia.Init;
using TortaVia.Cache;
using TortaVia.Cache.Memcached;
using TortaVia.Logger;
using TortaVia.Logger.Log4Net;
using TortaVia.MessageQueue;
using TortaVia.MessageQueue.RabbitMessageQueue;
using TortaVia.NetTrmp.HelperClass;
using TortaVia.NetTrmp.Setting;
using TortaVia.Utility.HelperClass;
using TortaVia.Utility.StringHelper;

// ReSharper disable once CheckNamespace
namespace TortaVia.NetTrmp
{
    /// <summary>
    /// 系统运行环境
    /// </summary>
    public static class NetTrmpEnvironment
    {
        /// <summary>
        /// 平台类型
        /// </summary>
        public static PlatformTypeEnum PlatformType { get; private set; }
        /// <summary>
        /// 日志操作类
        /// </summary>
        public static ILogger Logger { get; private set; }
        /// <summary>
        /// 消息队列操作类
        /// </summary>
        public static IMessageQueue MessageQueue { get; private set; }
        /// <summary>
        /// 全局定时器
        /// </summary>
        public static MulitEventTimer TimerInstance { get; private set; }

        /// <summary>
        /// 指定Init引导类型
        /// </summary>
        internal static AssemblyInitFactory AssemblyInit { get; private set; }

        /// <summary>
        /// 进程内存缓存
        /// </summary>
        public static ICache InProcessCache { get; private set; }

        /// <summary>
        /// 进程外缓存:Memcached
        /// </summary>
        public static ICache OutProcessCache { get; private set; }

        /// <summary>
        /// 平台配置
        /// </summary>
        public static NetTrmpSetting Setting { get; private set; }

        /// <summary>
        /// 启动环境
        /// </summary>
        /// <param name="setting"></param>
        public static void Start(PlatformEnvironmentSetting setting)
        {
            // Assigned first so that anything reading PlatformType later in Start already sees the
            // caller's value.
            NetTrmpEnvironment.PlatformType = setting.PlatformType;

            //加载配置
            Setting = new NetTrmpSetting(setting.ConfigFloder);
            //日志操作
            Logger = new Logger.Log4Net.Logger(Setting.Platform.DefaultSetting.Global.LoggerDebug);
            //消息队列
            MessageQueue = new RabbitMessageQueue(Setting.Connection.MessageQueue, ex => Logger.Error(ex));

            // The in-process cache needs no configuration, so it is built before the Memcached
            // connection string is parsed.
            InProcessCache = new NetTrmpInProcessCache(); //创建进程内的缓存
            // The Memcached connection string is split on commas into a server list, so two
            // comma-separated hosts give a two-entry list.
            var memcachedServers = Common.SplitString(Setting.Connection.Memcached.ConnectionString, ',', true, true); //Memcached连接字符串
            // A null or empty server list falls back to the parameterless MemcachedCache;
            // otherwise the parsed servers are passed as an array.
            if (memcachedServers == null || memcachedServers.Count == 0) OutProcessCache = new MemcachedCache();
            else OutProcessCache = new MemcachedCache(memcachedServers.ToArray());

            // Exceptions raised by timed events go to Logger.Error, so the logger must exist
            // before the timer is created.
            TimerInstance = new MulitEventTimer(60000, ex => Logger.Error(ex));

            //如果启用Init
            if (setting.AssemblyNameArray != null && setting.AssemblyNameArray.Length != 0)
            {
                // The explicit cast needs the Log4Net logger object to also implement Microsoft's
                // ILogger, or it throws InvalidCastException at runtime.
                AssemblyInit = new AssemblyInitFactory((Microsoft.Extensions.Logging.ILogger)Logger, setting.AssemblyNameArray);
                // This runs only when assembly names were given, so AssemblyInit stays null
                // otherwise.
                AssemblyInit.Init(); //执行初始化操作
            }
        }

        /// <summary>
        /// 结束环境
        /// </summary>
        public static void End()
        {
            // If Start never created AssemblyInit this does nothing, and it does not tear down the
            // logger, queue, caches or timer.
            AssemblyInit?.ApplicationEnd();
        }
    }

    /// <summary>
    /// 平台环境设置
    /// </summary>
    public class PlatformEnvironmentSetting
    {
        /// <summary>
        /// 平台类型
        /// </summary>
        public PlatformTypeEnum PlatformType { get; set; }

        /// <summary>
        /// 配置文件目录
        /// </summary>
        public string ConfigFloder { get; set; }

        /// <summary>
        /// 初始化的Assembly名称
        /// </summary>
        public string[] AssemblyNameArray { get; set; }
    }
}
