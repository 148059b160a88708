/*
 * Handles form models whose JSON may hold more fields than the class declares. Parse binds the
 * known properties and keeps the whole JSON as XML text in ExtendData. ToMergedObject turns that
 * XML back into JSON and lays the typed properties over it; lookups and updates work on that
 * merged object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TortaVia.NetTrmp.CustomerForm.Model
{
    [Serializable]
    public abstract class CustomerFormBase
    {
        #region Properties
        public Guid ViewFormId { get; set; }
        public Guid EditFormId { get; set; }
        [JsonIgnore]
        public String ExtendData { get; set; }
        #endregion

        #region Method
        public static T Parse<T>(string v) where T : CustomerFormBase
        {
            // The same text is read twice, once into T and once as XML under a "root" element, so
            // ExtendData keeps every field, declared or not.
            var result = JsonConvert.DeserializeObject<T>(v);
            var xmlNode = JsonConvert.DeserializeXmlNode(v, "root");
            result.ExtendData = xmlNode.OuterXml;
            return result;
        }
        public static List<T> ParseToList<T>(string vs) where T : CustomerFormBase
        {
            List<T> result = new List<T>();
            // Expects a JSON array of strings, each holding the JSON of one form, e.g. ["{...}",
            // "{...}"]; each string goes through Parse in order.
            List<string> itemJsons = JsonConvert.DeserializeObject<List<string>>(vs);
            foreach (var item in itemJsons)
            {
                result.Add(Parse<T>(item));
            }
            return result;
        }
        #endregion

        #region Method
        /// <summary>
        /// 合并对象
        /// </summary>
        /// <returns></returns>
        public virtual JObject ToMergedObject()
        {
            string extendData = "{}";
            if (!String.IsNullOrWhiteSpace(ExtendData))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(ExtendData);
                // Passing true for omitRootObject drops the "root" wrapper that Parse added, so
                // the fields come back at the top level.
                extendData = JsonConvert.SerializeXmlNode(doc, Newtonsoft.Json.Formatting.None, true);
            }
            //合并
            JObject mergedObject = JObject.Parse(extendData);
            JObject curr = JObject.FromObject(this);
            // Merge writes the typed properties over same-named values from ExtendData, so the
            // typed values win.
            mergedObject.Merge(curr);
            mergedObject.Remove("ExtendData");
            return mergedObject;
        }
        public override string ToString()
        {
            return ToMergedObject().ToString();
        }

        public string GetValueByXmlNodeName(string xmlNodeName)
        {
            var obj = ToMergedObject();
            var ct = obj.SelectToken(xmlNodeName);
            if (ct != null)
            {
                if (ct.Type == JTokenType.Array)
                {
                    var items = ct.Value<JArray>().Children();
                    // Array elements are joined with "|", e.g. ["a","b"] gives "a|b"; a path with
                    // no match gives an empty string.
                    return string.Join("|", items);
                }
                return ct.Value<string>();
            }
            return string.Empty;
        }

        public bool addOrUpdateNodeValue<T>(Dictionary<string, string> keyValues) where T : CustomerFormBase
        {
            var obj = ToMergedObject();
            foreach (var item in keyValues.Keys)
            {
                var xmlnode = obj.SelectToken(item);                
                if (xmlnode == null)
                {
                    // A key with no match is added as a top-level property named by the whole key
                    // text.
                    obj.Add(item, keyValues[item]);
                }
                else
                {
                    xmlnode.Replace(new JValue(keyValues[item]));
                }
            }
            // Only ExtendData is reassigned, rebuilt through Parse from the edited JSON; this
            // instance's typed properties keep their values.
            ExtendData = Parse<T>(obj.ToString()).ExtendData;
            return true;
        }
        #endregion
    }
    
}
