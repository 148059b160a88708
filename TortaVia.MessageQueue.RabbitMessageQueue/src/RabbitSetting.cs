/*
 * Holds immutable RabbitMQ connection settings, built directly or from JSON through the
 * JsonConstructor. The constructor rejects a blank host, user name, password or virtual host, and
 * any port outside 0–65535. GetFactory turns the settings into a ConnectionFactory, and ToString
 * writes them back to JSON.
 */
using Newtonsoft.Json;
using RabbitMQ.Client;
using System;

namespace TortaVia.MessageQueue.RabbitMessageQueue
{
    public class RabbitSetting
    {
        /// <summary>
        /// Json.NET matches JSON property names to these parameters, e.g.
        /// {"hostName":"h","port":5672,...}; a missing port arrives as 0, which passes the range
        /// check.
        /// </summary>
        [JsonConstructor]
        public RabbitSetting(string hostName, int port, string userName, string password, string virtualHost)
        {
            if (string.IsNullOrWhiteSpace(hostName))
                throw new ArgumentNullException(nameof(hostName));
            if (string.IsNullOrWhiteSpace(userName))
                throw new ArgumentNullException(nameof(userName));
            if (string.IsNullOrWhiteSpace(password))
                throw new ArgumentNullException(nameof(password));
            if (string.IsNullOrWhiteSpace(virtualHost))
                throw new ArgumentNullException(nameof(virtualHost));
            if (port < 0 || port > 65535)
                throw new ArgumentOutOfRangeException(nameof(virtualHost));

            VirtualHost = virtualHost;
            HostName = hostName;
            Port = port;
            Password = password;
            UserName = userName;
        }

        public string VirtualHost { get; }

        public string HostName { get; }

        public int Port { get; }

        public string Password { get; }

        public string UserName { get; }

        internal ConnectionFactory GetFactory()
        {
            return new ConnectionFactory()
            {
                UserName = UserName,
                Password = Password,
                Port = Port,
                HostName = HostName,
                VirtualHost = VirtualHost,
                AutomaticRecoveryEnabled = true,
            };
        }

        public override string ToString()
        {
            // All five public properties are written, the password included.
            return JsonConvert.SerializeObject(this);
        }

        public static RabbitSetting Parse(string json)
        {
            // Invalid JSON throws, and blank or missing required fields throw from the
            // constructor.
            return JsonConvert.DeserializeObject<RabbitSetting>(json);
        }
    }
}
