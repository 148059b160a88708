using System;

namespace TortaVia.MessageQueue
{
    /// <summary>
    /// 消费者连接詳細设置
    /// </summary>
    public class CustomerSetting<T> : ICustomerSetting<T>
    {
        /// <summary>
        /// 消费者标志
        /// </summary>
        public string CustomerQueueId { set; get; }

        /// <summary>
        /// 消息标志
        /// </summary>
        public string MessageTypeId { set; get; }

        /// <summary>
        /// ActionMessage Methode
        /// </summary>
        public Func<string, T, bool> Action { set; get; }

        /// <summary>
        /// 是否加入重试队列
        /// </summary>
        public bool Requeue { set; get; }

        /// <summary>
        /// 临时消费者 
        /// </summary>
        public bool TempCustomer { set; get; }

        /// <summary>
        /// rabbitMq交换器类型
        /// </summary>
        public ExchangeTypeEnum ExchangeType { get; set; }

        /// <summary>
        /// 路由设定
        /// </summary>
        public string RouteKey { set; get; } = string.Empty;
    }
}
