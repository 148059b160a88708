namespace TortaVia.MessageQueue
{
    /// <summary>
    /// 基底接口
    /// </summary>
    public interface IMessageQueue
    {
        /// <summary>
        /// 设定推送
        /// </summary>
        /// <typeparam name="T">notify message model</typeparam>
        /// <returns>推送器</returns>
        IPublisher<T> CreatPublisher<T>(IPublishSetting<T> setting);

        /// <summary>
        /// 设定消费者
        /// </summary>
        /// <typeparam name="T">notify message model</typeparam>
        void SetCustomer<T>(ICustomerSetting<T> setting);
    }

    /// <summary>
    /// 推送器詳細设置
    /// </summary>
    public interface IPublishSetting<T>
    {
        /// <summary>
        /// 消息标志
        /// </summary>
        string MessageTypeId { get; }

        /// <summary>
        /// rabbitMq交换器类型
        /// </summary>
        ExchangeTypeEnum ExchangeType { get; }
    }

    /// <summary>
    /// 推送器 介面
    /// </summary>
    public interface IPublisher<T>
    {
        /// <summary>
        /// 发行讯
        /// </summary>
        /// <param name="message">讯息</param>
        /// <param name="routeKey">rabbitMq路由key</param>
        void MessagePublish(T message, string routeKey);
    }
}
