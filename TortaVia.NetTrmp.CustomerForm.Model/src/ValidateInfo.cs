/*
 * Holds one validation rule read from or written to JSON, with each property bound to a short
 * lowercase key.
 */
using Newtonsoft.Json;
using System;

namespace TortaVia.NetTrmp.CustomerForm.Model
{
   public class ValidateInfo
    {
        [JsonProperty(PropertyName = "enum")]
        public string EnumType { get; set; }
        /// <summary>
        /// Nullable fields stay null when a key is absent, so an unset limit or flag can be told
        /// apart from 0 or false.
        /// </summary>
        [JsonProperty(PropertyName = "len")]
        public int? Length { get; set; }
        [JsonProperty(PropertyName = "max")]
        public int? MaxLength { get; set; }
        [JsonProperty(PropertyName = "min")]
        public int? MinLength { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        [JsonProperty(PropertyName = "pattern")]
        public string Pattern { get; set; }
        [JsonProperty(PropertyName = "required")]
        public bool? Required { get; set; }
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "whitespace")]
        public bool? WhiteSpace { get; set; }
    }
}
