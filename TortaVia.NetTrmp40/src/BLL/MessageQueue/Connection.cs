/*
 * Holds one RabbitMessageQueue, built in the static constructor from the NetTrmp40 message-queue
 * setting, which reports its errors to the environment logger; CustomerBase registers consumers on
 * it.
 */
using TortaVia.MessageQueue;
using TortaVia.MessageQueue.RabbitMessageQueue;
using TortaVia.NetTrmp;
using TortaVia.Logger;

namespace TortaVia.NetTrmp40.BLL.MessageQueue
{
    internal static class Connection
    {
        static Connection()
        {
            MessageQueue = new RabbitMessageQueue(TortaVia.NetTrmp.NetTrmpEnvironment.Setting.Connection.NetTrmp40.MessageQueue, ex =>
            {
                TortaVia.NetTrmp.NetTrmpEnvironment.Logger.Error(ex);
            });
        }

        public static IMessageQueue MessageQueue { get; }
    }
}
