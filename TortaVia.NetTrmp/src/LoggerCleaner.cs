using System;
using TortaVia.Init;
using TortaVia.Logger.Log4Net;
using TortaVia.Utility.HelperClass;

namespace TortaVia.NetTrmp
{
	/// <summary>
    /// 日志清理定时器
	/// </summary>
    public sealed class LoggerCleaner : TimeEventBase, IAssemblyInit
    {
        /// <summary>
        /// 应用结束执行
        /// </summary>
        public void OnApplicationEnd()
        {
        }

        /// <summary>
        /// 应用开始执行
        /// </summary>
        public void OnApplicationInit()
        {
            
        }

        /// <summary>
        /// 获取系统日志操作类
        /// </summary>
        private Logger.Log4Net.Logger Logger { get; }


        /// <summary>
        /// 唯一ID
        /// </summary>
        public string InitId { get; } = typeof(LoggerCleaner).FullName;

        /// <summary>
        /// 依赖的Init执行ID
        /// </summary>
        public string[] DenpendInitId { get; } = null;


        /// <summary>
        /// 构造函数
        /// </summary>
		public LoggerCleaner() : base(true, new TimeSpan(2, 30, 0))
        {
            // The cast yields null when the logger is not the log4net implementation; then the
            // cleaner never registers and cleanup is skipped.
            Logger = NetTrmpEnvironment.Logger as Logger.Log4Net.Logger; //获取Log4Net操作类
            // Registration happens in the constructor, so the environment's timer must already
            // exist when this type is created.
            if (Logger != null) NetTrmpEnvironment.TimerInstance.AddTimeEvent(this); //添加定时触发
        }

        /// <summary>
        /// 定时执行
        /// </summary>
        public override void Timer()
		{
		    // Removes logs older than one month relative to each run's current time.
		    Logger?.ClearBefore(DateTime.Now.AddMonths(-1));
        }
	}
}
