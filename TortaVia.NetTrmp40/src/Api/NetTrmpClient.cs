/*
 * Sends encrypted JSON POST requests to the configured API and unwraps the replies on the thread
 * pool. The payload is wrapped as {Data: ...} and serialized. It is then encrypted with an AES key
 * taken from the token and the time of day, hex-encoded, and posted with the token and that time
 * in headers. The reply is hex-decoded and decrypted with the same key. Data is returned only when
 * State equals OK, and any earlier exit gives default(T). The HttpClient and MemoryCache are
 * static and shared by all callers.
 */
using TortaVia.Cache;
using TortaVia.Cache.Memory;
using TortaVia.Logger;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using TortaVia.NetTrmp40.Api.Model;

namespace TortaVia.NetTrmp40.Api
{
    public static class NetTrmpClient
    {
        static NetTrmpClient()
        {
            Cache = new MemoryCache();
        }
        public static MemoryCache Cache { get; }
        /// <summary>
        /// The key includes the configured ApiUrl, so a changed address leads to a new key and a
        /// newly built client; no expiry is passed.
        /// </summary>
        public static HttpClient GetHttpClient()
        {
            var baseAddress = NetTrmpEnvironment.Setting.Connection.NetTrmp40.ApiUrl;
            var key = $"{typeof(NetTrmpClient).FullName}.{nameof(GetHttpClient)}.{baseAddress}";
            return Cache.GetOrAddCache(key, k =>
            {
                var client = new HttpClient(new HttpClientHandler()
                {
                    AllowAutoRedirect = false,
                    UseCookies = false,
                    AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
                });

                client.BaseAddress = baseAddress;
                client.Timeout = TimeSpan.FromSeconds(30);
                client.DefaultRequestHeaders.Add("ESClientType", "PC");
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                return client;
            });
        }

        public static Task<T> SendRequest<T>(Guid token, string url, object request)
        {
            return Task.Run(() => SendRequestPraivate<T>(token, url, request));
        }

        private static async Task<T> SendRequestPraivate<T>(Guid token, string url, object request)
        {
            // Sets the process-wide ServicePointManager protocol to TLS 1.2 before every send.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var dt = DateTime.Now;
            // Milliseconds since midnight: 13:05:07.250 gives 13*3600000 + 5*60000 + 7*1000 + 250
            // = 47107250. The largest value, 86399999, fits in an int. The same string feeds both
            // the key and the ESRequestTime header.
            var time = (dt.Hour * 1000 * 60 * 60
                    + dt.Minute * 1000 * 60
                    + dt.Second * 1000
                    + dt.Millisecond)
                .ToString();
            // A null request still produces {"Data":{}}.
            var content = new { Data = request ?? new { } };
            var text = JsonConvert.SerializeObject(content);
            // The same Aes also decrypts the reply, so the answer must be encrypted with the key
            // built from this token and time.
            var aes = CreatAes(token, time);
            text = Encrypt(aes, text);
            var client = GetHttpClient();
            var message = new HttpRequestMessage
            {
                Content = new StringContent(text, Encoding.UTF8, "text/plain"),
                Method = HttpMethod.Post,
                RequestUri = new Uri(client.BaseAddress, url)
            };
            message.Headers.Add("Authorization", "TortaVia " + token);
            message.Headers.Add("ESRequestTime", time);

            var json = default(string);
            // Send request
            using (var response = await client.SendAsync(message))
            {
                // A non-success status returns default(T) without reading the body.
                if (!response.IsSuccessStatusCode)
                {
                    return default(T);
                }
                json = await response?.Content?.ReadAsStringAsync();
            }
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }
            // Text that is not hex, or a bad padding, throws here, and the exception faults the
            // returned task.
            json = Decrypt(aes, json);
            var result = JsonConvert.DeserializeAnonymousType(json,
                new { State = string.Empty, Data = default(T) });
            NetTrmpEnvironment.Logger.Error(result?.State + "    log");

            // The comparison is ordinal and ignores case, so "ok" passes; a null result or a null
            // State returns default(T).
            if (!"OK".Equals(result?.State, StringComparison.OrdinalIgnoreCase))
            {
                return default(T);
            }
            return result.Data;
        }


        /// <summary>
        /// k is never read; it only lets T be inferred as an anonymous type that the caller cannot
        /// name.
        /// </summary>
        public static Task<T> SendRequestAnonymous<T>(Guid token, string url, object request,T k)
        {
            return Task.Run(() => SendRequestPraivate<T>(token, url, request));
        }

        /// <summary>
        /// The key is the 16-byte MD5 of the lower-case token, "|" and the time string, which gives
        /// AES-128; the IV is the MD5 of that key.
        /// </summary>
        private static Aes CreatAes(Guid token, string time)
        {

            var str = token.ToString().ToLower() + "|" + time;
            var key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(str));
            var iv = MD5.Create().ComputeHash(key);
            var aes = Aes.Create();
            aes.IV = iv;
            aes.Key = key;
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        /// <summary>
        /// PKCS7 pads the data to a multiple of 16 bytes: 20 bytes of UTF-8 become 32 bytes, which
        /// become 64 upper-case hex characters.
        /// </summary>
        private static string Encrypt(Aes aes, string value)
        {
            var encryptor = aes.CreateEncryptor();
            var data = Encoding.UTF8.GetBytes(value);
            data = encryptor.TransformFinalBlock(data, 0, data.Length);
            return ToHexString(data);
        }

        private static string Decrypt(Aes aes, string value)
        {
            var decryptor = aes.CreateDecryptor();
            var data = FromHexString(value);
            data = decryptor.TransformFinalBlock(data, 0, data.Length);
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Spaces are removed, then each pair of digits is parsed in base 16: "0A FF" gives {0x0A,
        /// 0xFF}.
        /// </summary>
        public static byte[] FromHexString(string hexString, string separator = null)
        {
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
            {
                hexString += " ";
            }

            var returnBytes = new byte[hexString.Length / 2];
            for (var i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }

            return returnBytes;
        }

        /// <summary>
        /// {0x0A, 0xFF} gives "0AFF", and an empty array gives an empty string.
        /// </summary>
        public static string ToHexString(byte[] bytes)
        {
            var hex = new StringBuilder();
            foreach (var item in bytes)
            {
                hex.Append(item.ToString("X2"));
            }
            return hex.ToString();
        }
    }
}
