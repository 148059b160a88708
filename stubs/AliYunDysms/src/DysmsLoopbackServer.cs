// Stand-in for the Aliyun SMS gateway itself (an outside server not available here), for tests and local
// runs: listens on http://127.0.0.1:<port>/, keeps every JSON body it is posted and answers {"Code":"OK"}.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace TortaVia.Push.Sms.AliYunDysms
{
    public sealed class DysmsLoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public DysmsLoopbackServer(int port)
        {
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(Loop);
        }

        /// <summary>Every request body, in arrival order (with "Action" = the path).</summary>
        public BlockingCollection<JObject> Requests { get; } = new BlockingCollection<JObject>();

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                JObject body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = JObject.Parse(reader.ReadToEnd());
                body["Action"] = context.Request.Url.AbsolutePath.Trim('/');
                var bytes = Encoding.UTF8.GetBytes("{\"Code\":\"OK\",\"Message\":\"OK\",\"BizId\":\"" + Guid.NewGuid().ToString("N") + "\"}");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                Requests.Add(body);
            }
        }

        public void Dispose() => listener.Close();
    }
}
