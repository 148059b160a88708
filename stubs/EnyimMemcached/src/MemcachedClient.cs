// Stand-in for the EnyimMemcached client (not served): the members TortaVia.Cache.Memcached calls, speaking
// memcached's text protocol to the real server. A key goes to one server chosen by its hash; a
// server that fails is skipped until DeadTimeout has passed. Strings are stored as UTF-8 (flag 0),
// other values with the BinaryFormatter (flag 1).
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Enyim.Caching.Configuration;
using Enyim.Caching.Memcached;

namespace Enyim.Caching
{
    public class MemcachedClient : IDisposable
    {
        private readonly MemcachedClientConfiguration config;
        private readonly Node[] nodes;

        public MemcachedClient(MemcachedClientConfiguration configuration)
        {
            config = configuration;
            nodes = configuration.Servers.Select(s => new Node(s, configuration.SocketPool)).ToArray();
        }

        public bool Store(StoreMode mode, string key, object value, TimeSpan validFor)
        {
            var seconds = (long)validFor.TotalSeconds;
            // memcached reads more than 30 days as an absolute Unix time
            if (seconds > 60 * 60 * 24 * 30) return Store(mode, key, value, DateTime.Now.Add(validFor));
            return StoreCore(mode, key, value, seconds);
        }

        public bool Store(StoreMode mode, string key, object value, DateTime expiresAt)
        {
            var unix = (long)(expiresAt.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            return StoreCore(mode, key, value, Math.Max(unix, 1));
        }

        private bool StoreCore(StoreMode mode, string key, object value, long expires)
        {
            int flags = 0;
            byte[] data;
            // Flags 0 and 1 and the BinaryFormatter for every non-string value, numbers included,
            // are not the encoding of Enyim's default transcoder, which marks each item with a
            // flag built from its type code, so items written by the real client and by this stub
            // cannot be read by each other.
            if (value is string s) data = Encoding.UTF8.GetBytes(s);
            else
            {
                flags = 1;
                using (var ms = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(ms, value);
                    data = ms.ToArray();
                }
            }
            var command = mode == StoreMode.Add ? "add" : mode == StoreMode.Replace ? "replace" : "set";
            var reply = Pick(key).Execute($"{command} {key} {flags} {expires} {data.Length}", data, r => r.ReadLine());
            return reply == "STORED";
        }

        public object Get(string key)
        {
            return Pick(key).Execute($"get {key}", null, r =>
            {
                object result = null;
                var line = r.ReadLine();
                if (line != null && line.StartsWith("VALUE "))
                {
                    var parts = line.Split(' ');
                    var flags = int.Parse(parts[2]);
                    var data = r.ReadBytes(int.Parse(parts[3]));
                    r.ReadLine();
                    r.ReadLine(); // END
                    if (flags == 1)
                    {
                        using (var ms = new MemoryStream(data)) result = new BinaryFormatter().Deserialize(ms);
                    }
                    else result = Encoding.UTF8.GetString(data);
                }
                return result;
            });
        }

        public bool Remove(string key)
        {
            return Pick(key).Execute($"delete {key}", null, r => r.ReadLine()) == "DELETED";
        }

        public void FlushAll()
        {
            foreach (var node in nodes) node.Execute("flush_all", null, r => r.ReadLine());
        }

        private Node Pick(string key)
        {
            // Servers are picked by this hash modulo their count, unlike Enyim's default locator
            // with its consistent hash ring, so a key may sit on another server than under the
            // real client, and adding a server moves most keys.
            var hash = key.Aggregate(17u, (h, c) => unchecked(h * 31 + c));
            return nodes[hash % (uint)nodes.Length];
        }

        public void Dispose()
        {
            foreach (var node in nodes) node.Close();
        }

        /// <summary>One server: a single connection, used by one call at a time.</summary>
        private class Node
        {
            private readonly string host;
            private readonly int port;
            private readonly SocketPoolConfiguration pool;
            private TcpClient client;
            private Reader reader;
            private DateTime deadUntil = DateTime.MinValue;

            public Node(string address, SocketPoolConfiguration pool)
            {
                var i = address.LastIndexOf(':');
                host = i < 0 ? address : address.Substring(0, i);
                port = i < 0 ? 11211 : int.Parse(address.Substring(i + 1));
                this.pool = pool;
            }

            public T Execute<T>(string command, byte[] data, Func<Reader, T> read)
            {
                lock (this)
                {
                    if (DateTime.Now < deadUntil) return default(T);
                    try
                    {
                        if (client == null)
                        {
                            client = new TcpClient();
                            if (!client.ConnectAsync(host, port).Wait(pool.ConnectionTimeout)) throw new IOException("connect timeout");
                            client.ReceiveTimeout = (int)pool.ReceiveTimeout.TotalMilliseconds;
                            reader = new Reader(client.GetStream());
                        }
                        var stream = client.GetStream();
                        var head = Encoding.UTF8.GetBytes(command + "\r\n");
                        stream.Write(head, 0, head.Length);
                        if (data != null)
                        {
                            stream.Write(data, 0, data.Length);
                            stream.Write(new byte[] { 13, 10 }, 0, 2);
                        }
                        return read(reader);
                    }
                    catch (Exception)
                    {
                        Close();
                        deadUntil = DateTime.Now.Add(pool.DeadTimeout);
                        return default(T);
                    }
                }
            }

            public void Close()
            {
                client?.Close();
                client = null;
            }
        }

        private class Reader
        {
            private readonly Stream stream;
            public Reader(Stream stream) { this.stream = stream; }

            public string ReadLine()
            {
                var ms = new MemoryStream();
                int b;
                while ((b = stream.ReadByte()) >= 0 && b != '\n') if (b != '\r') ms.WriteByte((byte)b);
                if (b < 0) throw new IOException("connection closed");
                return Encoding.UTF8.GetString(ms.ToArray());
            }

            public byte[] ReadBytes(int count)
            {
                var buffer = new byte[count];
                for (int read = 0, n; read < count; read += n)
                    if ((n = stream.Read(buffer, read, count - read)) <= 0) throw new IOException("connection closed");
                return buffer;
            }
        }
    }
}
