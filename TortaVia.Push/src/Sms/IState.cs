using System;

namespace TortaVia.Push.Sms
{
    /// <summary>
    /// Delivery state of one message. SendDate and ReceiveDate are null when not yet known.
    /// </summary>
    public interface IState : Push.IResult
    {
        StateEnum SendStatus { get; }

        DateTime? SendDate { get; }

        DateTime? ReceiveDate { get; }
    }

    /// <summary>
    /// 状态枚举
    /// </summary>
    public enum StateEnum
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unkonw = 0,

        /// <summary>
        /// 等待回执
        /// </summary>
        WaitReceipt = 1,

        /// <summary>
        /// 发送失败
        /// </summary>
        SendFail = 2,

        /// <summary>
        /// 发送成功
        /// </summary>
        SendSuccess = 3
    }
}
