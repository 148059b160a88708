using System;

namespace TortaVia.Utility.HelperClass
{
    /// <summary>
    /// 定时事件：由 <see cref="MulitEventTimer"/> 检查并触发
    /// </summary>
    public abstract class TimeEventBase
    {
        /// <summary>
        /// true：每天在 <see cref="Time"/> 所示的时刻触发一次；false：每隔 <see cref="Time"/> 触发一次
        /// </summary>
        public bool IsTimeOfDay { get; }

        /// <summary>
        /// 触发时刻或间隔
        /// </summary>
        public TimeSpan Time { get; }

        /// <summary>
        /// 下次触发的时间
        /// </summary>
        public DateTime NextTime { get; private set; }

        protected TimeEventBase(bool isTimeOfDay, TimeSpan time)
        {
            IsTimeOfDay = isTimeOfDay;
            Time = time;
            NextTime = GetNextTime(DateTime.Now);
        }

        /// <summary>
        /// 到时执行的操作
        /// </summary>
        public abstract void Timer();

        /// <summary>
        /// 到时则执行 <see cref="Timer"/> 并排定下一次，返回是否执行
        /// </summary>
        internal bool TryRun(DateTime now)
        {
            if (now < NextTime) return false;
            NextTime = GetNextTime(now);
            Timer();
            return true;
        }

        private DateTime GetNextTime(DateTime now)
        {
            if (!IsTimeOfDay) return now.Add(Time);
            var today = now.Date.Add(Time);
            return today > now ? today : today.AddDays(1);
        }
    }
}
