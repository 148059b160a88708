namespace TortaVia.MessageQueue.RabbitMessageQueue
{
    public static class Util
    {
        public static string GetExchangeString(ExchangeTypeEnum exchangeType)
        {
            // Values other than Direct and Topic map to Fanout, which ignores routing keys.
            string exchangeTypeStr = RabbitMQ.Client.ExchangeType.Fanout;
            switch (exchangeType)
            {
                case ExchangeTypeEnum.Direct:
                    exchangeTypeStr = RabbitMQ.Client.ExchangeType.Direct;
                    break;
                case ExchangeTypeEnum.Topic:
                    exchangeTypeStr = RabbitMQ.Client.ExchangeType.Topic;
                    break;
            }

            return exchangeTypeStr;
        }
    }
}
