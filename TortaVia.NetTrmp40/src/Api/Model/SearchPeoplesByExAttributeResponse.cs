/*
 * One person from the extended-attribute search; JsonProperty maps the JSON names userId, username
 * and realname.
 */
using Newtonsoft.Json;

namespace TortaVia.NetTrmp40.Api.Model
{
    public class SearchPeoplesByExAttributeResponse
    {
        [JsonProperty("userId")]
        public int UserId { get; set; }
        [JsonProperty("username")]
        public string Username { get; set; }
        [JsonProperty("realname")]
        public string Realname { get; set; }
    }
}
