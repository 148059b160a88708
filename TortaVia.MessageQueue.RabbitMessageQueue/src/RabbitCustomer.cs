/*
 * Subscribes a handler to messages of type T on a RabbitMQ exchange. The constructor checks the
 * setting, declares a durable exchange named by MessageTypeId, declares and binds a queue, and
 * starts consuming with manual acknowledgement. Each delivery is decoded from UTF-8 JSON into T
 * and passed with its routing key to Setting.Action. The action's boolean result decides whether
 * the message is acked or rejected. Exceptions go to ErrorHandler, and the message is rejected
 * with requeue as the setting says.
 */
using Newtonsoft.Json;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System;

namespace TortaVia.MessageQueue.RabbitMessageQueue
{
    internal class RabbitCustomer<T>
    {
        private ICustomerSetting<T> Setting { get; }

        private IModel Channel { get; }

        public Action<Exception> ErrorHandler { get; }

        private EventingBasicConsumer Customer { get; }

        public RabbitCustomer(ICustomerSetting<T> setting, IModel channel, Action<Exception> errorHandler)
        {
            Setting = setting;
            Channel = channel;
            ErrorHandler = errorHandler;

            if (Setting.Action == null)
                throw new ArgumentNullException(nameof(Setting.Action));
            if (string.IsNullOrWhiteSpace(Setting.MessageTypeId))
                throw new ArgumentNullException(nameof(Setting.MessageTypeId));

            var exchangeTypeStr = Util.GetExchangeString(setting.ExchangeType);
            Channel.ExchangeDeclare(Setting.MessageTypeId, exchangeTypeStr, true, false);
            // An empty name makes the broker generate one, which temporary customers rely on;
            // q.QueueName then holds the real name.
            var customerQueueId = string.Empty;
            if (!Setting.TempCustomer)
            {
                if (string.IsNullOrWhiteSpace(Setting.CustomerQueueId))
                    throw new ArgumentNullException(nameof(Setting.CustomerQueueId));
                customerQueueId = Setting.CustomerQueueId;
            }
            var bindingKey = Setting.RouteKey?.Trim() ?? string.Empty;
            var arguments = new System.Collections.Generic.Dictionary<string, object>();
            // 3 * 24 * 60 * 60 * 1000 = 259,200,000 ms, three days; the broker drops messages
            // older than that from this queue.
            arguments.Add("x-message-ttl", 3 * 24 * 60 * 60 * 1000);
            // Named queues are durable and kept; temporary ones are non-durable and auto-deleted
            // once their last consumer is gone.
            var q = Channel.QueueDeclare(customerQueueId, !Setting.TempCustomer, exclusive: false, autoDelete: Setting.TempCustomer, arguments: arguments);
            Channel.QueueBind(q.QueueName, Setting.MessageTypeId, bindingKey);
            // A prefetch of 1 lets the broker hand this channel only one unacknowledged message at
            // a time, so deliveries are handled one after another.
            Channel.BasicQos(0, 1, false);
            Customer = new EventingBasicConsumer(Channel);
            Customer.Received += MessageReceived;
            // autoAck is false, so every delivery must be acked or rejected in MessageReceived or
            // it stays unacknowledged.
            Channel.BasicConsume(q.QueueName, false, Customer);
        }

        private void MessageReceived(object sender, BasicDeliverEventArgs e)
        {
            try
            {
                string message = System.Text.Encoding.UTF8.GetString(e.Body.ToArray());
                if (!string.IsNullOrWhiteSpace(message))
                {
                    T msg = JsonConvert.DeserializeObject<T>(message);
                    var success = Setting.Action.Invoke(e.RoutingKey, msg);
                    if (success)
                        Channel.BasicAck(e.DeliveryTag, false);
                    else
                        Channel.BasicReject(e.DeliveryTag, Setting.Requeue);
                }
                else
                {
                    // Empty or whitespace bodies are acked without calling Action, which removes
                    // them from the queue.
                    Channel.BasicAck(e.DeliveryTag, false);
                }
            }
            catch (Exception ex)
            {
                ErrorHandler?.Invoke(ex);
                // Deserialization errors and exceptions from Action both land here; with Requeue
                // true the broker delivers the message again.
                Channel.BasicReject(e.DeliveryTag, Setting.Requeue);
            }
        }
    }
}
