/*
 * Body for the extended-attribute people search. JsonProperty fixes the camel-case JSON names, so
 * Range is sent as "range". Each ExAttributeItem pairs one key with a list of string values.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TortaVia.NetTrmp40.Api.Model
{
    public class SearchPeoplesByExAttributeRequest
    {
        [JsonProperty("range")]
        public string Range { get; set; }
        [JsonProperty("companyIds")]
        public List<int> CompanyIds { get; set; }
        [JsonProperty("exAttribute")]
        public List<ExAttributeItem> ExAttribute { get; set; }

        public class ExAttributeItem
        {
            [JsonProperty("key")]
            public string Key { get; set; }
            [JsonProperty("value")]
            public List<string> Value { get; set; }
        }
    }
}
