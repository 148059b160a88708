/*
 * Polls a list of timed events on a System.Threading.Timer whose due time and interval are both
 * period, so the first check comes one period after construction. Each tick calls Check with the
 * local time, and each event decides through TryRun whether it is due. An exception from one event
 * goes to onError and does not stop the rest of that pass.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace TortaVia.Utility.HelperClass
{
    /// <summary>
    /// 多事件定时器：每个周期检查所有定时事件，到时的执行；事件抛出的异常交给 onError
    /// </summary>
    public class MulitEventTimer : IDisposable
    {
        private readonly List<TimeEventBase> events = new List<TimeEventBase>();
        private readonly Action<Exception> onError;
        private readonly Timer timer;

        /// <param name="period">检查周期（毫秒）</param>
        /// <param name="onError">事件异常的处理</param>
        public MulitEventTimer(int period, Action<Exception> onError)
        {
            this.onError = onError;
            timer = new Timer(_ => Check(DateTime.Now), null, period, period);
        }

        /// <summary>
        /// 添加定时事件
        /// </summary>
        public void AddTimeEvent(TimeEventBase timeEvent)
        {
            lock (events) events.Add(timeEvent);
        }

        /// <summary>
        /// 检查并执行到时的事件
        /// </summary>
        public void Check(DateTime now)
        {
            TimeEventBase[] list;
            // Copying under the lock lets AddTimeEvent run during a pass without changing the list
            // being walked; an event added meanwhile is first seen on the next tick.
            lock (events) list = events.ToArray();
            foreach (var timeEvent in list)
            {
                try
                {
                    timeEvent.TryRun(now);
                }
                catch (Exception ex)
                {
                    // With onError null the exception is dropped silently.
                    onError?.Invoke(ex);
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
