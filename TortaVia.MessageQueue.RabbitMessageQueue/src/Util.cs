/*
 * Maps the platform's ExchangeTypeEnum onto the exchange-type strings that RabbitMQ.Client expects
 * when an exchange is declared, as a plain lookup with Fanout as the fallback.
 */
namespace TortaVia.MessageQueue.RabbitMessageQueue
{
    public static class Util
    {
        public static string GetExchangeString(ExchangeTypeEnum exchangeType)
        {
            // Values other than Direct/Routing, Topic and Headers map to Fanout, which ignores routing keys.
            string exchangeTypeStr = RabbitMQ.Client.ExchangeType.Fanout;
            switch (exchangeType)
            {
                case ExchangeTypeEnum.Direct:
                // Routing shares Direct's mapping, so both declare a direct exchange that delivers
                // messages on an exact routing-key match.
                case ExchangeTypeEnum.Routing:
                    exchangeTypeStr = RabbitMQ.Client.ExchangeType.Direct;
                    break;
                case ExchangeTypeEnum.Topic:
                    exchangeTypeStr = RabbitMQ.Client.ExchangeType.Topic;
                    break;
                case ExchangeTypeEnum.Headers:
                    exchangeTypeStr = RabbitMQ.Client.ExchangeType.Headers;
                    break;
            }

            return exchangeTypeStr;
        }
    }
}
