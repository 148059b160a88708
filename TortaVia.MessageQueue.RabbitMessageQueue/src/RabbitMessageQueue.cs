/*
 * Builds two RabbitMQ connections from the settings, one for publishing and one for consuming, and
 * hands out publishers and consumers on channels from them. Publishers are cached per message type
 * id and T. Each consumer gets its own channel and is kept under a random key for as long as this
 * object lives.
 */
using Newtonsoft.Json.Linq;
using RabbitMQ.Client;
using System;
using System.Collections.Concurrent;

namespace TortaVia.MessageQueue.RabbitMessageQueue
{
    public class RabbitMessageQueue : IMessageQueue
    {
        private IConnection PublishConnection { get; }

        private IConnection CustomerConnection { get; }

        private ConcurrentDictionary<string, object> PublishHolder { get; }

        private ConcurrentDictionary<string, object> CustomerHolder { get; }

        private Action<Exception> ErrorHandler { get; }

        /// <summary>
        /// Settings flow string → JObject → RabbitSetting → ConnectionFactory; parse errors and
        /// RabbitSetting validation exceptions reach the caller.
        /// </summary>
        public RabbitMessageQueue(string setting, Action<Exception> errorHandler)
            : this(JObject.Parse(setting), errorHandler)
        { }

        public RabbitMessageQueue(JObject setting, Action<Exception> errorHandler)
            : this(setting.ToObject<RabbitSetting>(), errorHandler)
        {

        }

        public RabbitMessageQueue(RabbitSetting setting, Action<Exception> errorHandler)
            : this(setting.GetFactory(), errorHandler)
        { }

        public RabbitMessageQueue(ConnectionFactory factory, Action<Exception> errorHandler)
        {
            // Publishing and consuming use separate connections, so their channels never share
            // one.
            PublishConnection = factory.CreateConnection();
            CustomerConnection = factory.CreateConnection();
            ErrorHandler = errorHandler;

            PublishHolder = new ConcurrentDictionary<string, object>();
            CustomerHolder = new ConcurrentDictionary<string, object>();
        }

        /// <summary>
        /// One publisher per MessageTypeId and message type: a later call with the same id and T
        /// returns the cached instance and ignores the new setting.
        /// </summary>
        public IPublisher<T> CreatPublisher<T>(IPublishSetting<T> setting)
        {
            // The key joins id and type, e.g. "orders|My.App.Order"; the factory runs only when no
            // entry for that key exists yet.
            return this.PublishHolder.GetOrAdd(setting.MessageTypeId + "|" + typeof(T).FullName, key =>
            {
                var channel = PublishConnection.CreateModel();
                return new RabbitPublisher<T>(setting, channel, ErrorHandler);
            }) as IPublisher<T>;
        }

        public void SetCustomer<T>(ICustomerSetting<T> setting)
        {
            // Every call makes a new channel and consumer. Two calls with the same named
            // CustomerQueueId compete on one queue, while two temporary customers each get their
            // own queue and their own copy of each message.
            var channel = CustomerConnection.CreateModel();
            var customer = new RabbitCustomer<T>(setting, channel, ErrorHandler);
            // The key is a fresh GUID, so the consumer is simply held by the dictionary; nothing
            // here removes it.
            this.CustomerHolder.TryAdd(Guid.NewGuid().ToString(), customer);
        }
    }
}
