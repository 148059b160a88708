// Stand-in for the NetTrmp 4.0 platform's web API (an outside server not available here).
// Listens on http://127.0.0.1:<port>/ and answers the endpoints it is given data for, speaking the
// protocol of TortaVia.NetTrmp40.Api.NetTrmpClient: POST bodies are hex of AES-ECB/PKCS7 over
// {"Data":...}, keyed by MD5(lower-case token + "|" + ESRequestTime); the token comes in the
// "Authorization: TortaVia <guid>" header. Answers are {"State":...,"Data":...} encrypted the same way.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NetTrmp40Api
{
    public sealed class NetTrmp40ApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, Tuple<string, Func<ApiRequest, object>>> answers =
            new ConcurrentDictionary<string, Tuple<string, Func<ApiRequest, object>>>(StringComparer.OrdinalIgnoreCase);

        public NetTrmp40ApiServer(int port)
        {
            BaseAddress = new Uri($"http://127.0.0.1:{port}/");
            listener.Prefixes.Add(BaseAddress.ToString());
            listener.Start();
            Task.Run(Loop);
        }

        public Uri BaseAddress { get; }

        /// <summary>Every verified request, in arrival order.</summary>
        public ConcurrentQueue<ApiRequest> Requests { get; } = new ConcurrentQueue<ApiRequest>();

        /// <summary>Answers <paramref name="path"/> (e.g. "Api/Examination/TheoryExamManageList/GetExamList") with fixed data.</summary>
        public void Answer(string path, object data, string state = "OK") => Answer(path, r => data, state);

        /// <summary>Answers <paramref name="path"/> with data built from the request.</summary>
        public void Answer(string path, Func<ApiRequest, object> handler, string state = "OK") =>
            answers[path.Trim('/')] = Tuple.Create(state, handler);

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var auth = context.Request.Headers["Authorization"] ?? "";
                var time = context.Request.Headers["ESRequestTime"];
                if (!auth.StartsWith("TortaVia ") || !Guid.TryParse(auth.Substring(9).Trim(), out var token) || string.IsNullOrEmpty(time))
                {
                    response.StatusCode = 401;
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var key = CreateKey(token, time);
                JToken data;
                try { data = JObject.Parse(Encoding.UTF8.GetString(Transform(key, Hex(body), false)))["Data"]; }
                catch (Exception) { response.StatusCode = 400; return; }

                var path = context.Request.Url.AbsolutePath.Trim('/');
                // Only paths registered through Answer are served, matched case-insensitively
                // after trimming slashes; any other path gets 404 here, whereas the platform's API
                // answers its own endpoints without any registration.
                if (!answers.TryGetValue(path, out var answer))
                {
                    response.StatusCode = 404;
                    return;
                }
                var request = new ApiRequest { Path = path, Token = token, Data = data };
                Requests.Enqueue(request);
                // The reply's State and Data come from what was passed to Answer (State "OK"
                // unless given), not from any work on the platform's own data, so every call to a
                // path gets the same canned kind of answer.
                var json = JsonConvert.SerializeObject(new { State = answer.Item1, Data = answer.Item2(request) });
                var bytes = Encoding.UTF8.GetBytes(Hex(Transform(key, Encoding.UTF8.GetBytes(json), true)));
                response.ContentType = "text/plain";
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        private static byte[] CreateKey(Guid token, string time) =>
            MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(token.ToString().ToLower() + "|" + time));

        private static byte[] Transform(byte[] key, byte[] data, bool encrypt)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = key;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                var transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        private static byte[] Hex(string hex)
        {
            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }

        private static string Hex(byte[] bytes) => BitConverter.ToString(bytes).Replace("-", "");

        public void Dispose() => listener.Close();
    }
}
