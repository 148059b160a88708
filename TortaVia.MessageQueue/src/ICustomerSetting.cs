using System;

namespace TortaVia.MessageQueue
{
    /// <summary>
    /// 消费者连接詳細设置
    /// </summary>
    public interface ICustomerSetting<T>
    {
        /// <summary>
        /// 消费者标志
        /// </summary>
        string CustomerQueueId { get; }

        /// <summary>
        /// 消息标志
        /// </summary>
        string MessageTypeId { get; }

        /// <summary>
        /// ActionMessage Methode
        /// </summary>
        Func<string, T, bool> Action { get; }

        /// <summary>
        /// 是否加入重试队列
        /// </summary>
        bool Requeue { get; }

        /// <summary>
        /// 临时消费者 
        /// </summary>
        bool TempCustomer { get; }

        /// <summary>
        /// rabbitMq交换器类型
        /// </summary>
        ExchangeTypeEnum ExchangeType { get; }

        /// <summary>
        /// 路由设定
        /// </summary>
        string RouteKey { get; }
    }
}
