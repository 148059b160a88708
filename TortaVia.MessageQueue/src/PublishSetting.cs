namespace TortaVia.MessageQueue
{
    /// <summary>
    /// 推送器詳細设置
    /// </summary>
    public class PublishSetting<T> : IPublishSetting<T>
    {
        /// <summary>
        /// 消息标志
        /// </summary>
        public string MessageTypeId { set; get; }

        /// <summary>
        /// rabbitMq交换器类型
        /// </summary>
        public ExchangeTypeEnum ExchangeType { get; set; }
    }

    /// <summary>
    /// rabbitMq 策略
    /// </summary>
    public enum ExchangeTypeEnum
    {
        Fanout,
        Direct,
        Topic,
        /// <summary>按路由键完全匹配投递（RabbitMQ direct 交换器）</summary>
        Routing,
        /// <summary>RabbitMQ headers 交换器</summary>
        Headers,
    }
}
