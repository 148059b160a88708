// Stand-in for the NetTrmp 4.0 platform's web API (an outside server not available here):
// one request as the stand-in received it, after verifying and decrypting it.
using System;
using Newtonsoft.Json.Linq;

namespace NetTrmp40Api
{
    public class ApiRequest
    {
        public string Path { get; set; }

        public Guid Token { get; set; }

        /// <summary>The request's "Data" member, decrypted.</summary>
        public JToken Data { get; set; }
    }
}
