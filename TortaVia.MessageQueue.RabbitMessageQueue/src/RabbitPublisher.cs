/*
 * Publishes values of T as persistent UTF-8 JSON messages to the exchange named MessageTypeId, and
 * declares that exchange as durable when constructed. All calls share one channel and one
 * properties object. A SpinLock makes BasicPublish calls take turns on that channel. Publish
 * failures go to ErrorHandler and are not rethrown.
 */
using Newtonsoft.Json;
using RabbitMQ.Client;
using System;
using System.Text;
using System.Threading;

namespace TortaVia.MessageQueue.RabbitMessageQueue
{
    internal class RabbitPublisher<T> : IPublisher<T>
    {
        private IModel Channel { get; }

        private IPublishSetting<T> PublishSetting { get; }

        private IBasicProperties props { get; }

        private Action<Exception> ErrorHandler { get; }

        /// <summary>
        /// SpinLock is a struct, so it is a field rather than a property; a property getter would
        /// return a copy, and Enter and Exit would act on different instances.
        /// </summary>
        private SpinLock spinlock;

        public RabbitPublisher(IPublishSetting<T> setting, IModel channel, Action<Exception> errorHandler)
        {
            Channel = channel;
            PublishSetting = setting;
            var exchangeTypeStr = Util.GetExchangeString(setting.ExchangeType);
            Channel.ExchangeDeclare(setting.MessageTypeId, exchangeTypeStr, true, false);
            props = Channel.CreateBasicProperties();
            // Persistent messages are stored on disk by the broker when routed to durable queues.
            props.Persistent = true;
            spinlock = new SpinLock();
            ErrorHandler = errorHandler;
        }

        public void MessagePublish(T message, string routeKey)
        {
            // Serialization runs before the try, so its exceptions reach the caller instead of
            // ErrorHandler.
            var json = JsonConvert.SerializeObject(message);
            var body = Encoding.UTF8.GetBytes(json);
            // A null route key becomes "", the same way the customer trims its binding key.
            routeKey = routeKey?.Trim() ?? string.Empty;
            bool locked = false;
            try
            {
                spinlock.Enter(ref locked);
                Channel.BasicPublish(exchange: PublishSetting.MessageTypeId,
                                   routingKey: routeKey,
                                   basicProperties: props,
                                   body: body);
            }
            catch (Exception ex)
            {
                ErrorHandler?.Invoke(ex);
            }
            finally
            {
                // locked is true only if Enter actually took the lock, so Exit is never called
                // without holding it.
                if (locked)
                    spinlock.Exit();
            }
        }
    }
}
