/*
 * Adds a two-argument MessagePublish overload to every IPublisher<T>, forwarding the message with
 * an empty route key.
 */
namespace TortaVia.MessageQueue
{
    /// <summary>
    /// 消息加强
    /// </summary>
    public static class IPublisherExtend
    {
        /// <summary>
        /// routeKey设定Empty
        /// </summary>
        public static void MessagePublish<T>(this IPublisher<T> publisher, T message)
        {
            // The publisher implementation decides how an empty route key is handled.
            publisher.MessagePublish(message, string.Empty);
        }
    }
}
