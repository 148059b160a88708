/*
 * Turns a form's content JSON into one FormRule per rule that has a field, and then uses each rule
 * to check, convert and display spreadsheet cell text. Parse must run first, because Check,
 * TryToValue and ToText work only from the Options and Validate lists that it fills. Multiple
 * decides whether TryToValue splits cell text on "|", while ToText always splits stored values on
 * "|".
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.CustomerForm.BLL
{
    /// <summary>
    /// 表单内容（FormInfo.Content：{"Title":…,"Rules":[{field,title,type,options,props,validate},…]}）中的一个字段。
    /// Excel 中以 title 为列名，选项以 label 显示、以 value 保存，多选以“|”分隔。
    /// </summary>
    internal class FormRule
    {
        public string Field { get; private set; }
        public string Title { get; private set; }
        public string Type { get; private set; }
        public bool Multiple { get; private set; }
        /// <summary>可选项（label, value）</summary>
        public List<KeyValuePair<string, string>> Options { get; } = new List<KeyValuePair<string, string>>();
        public List<ValidateInfo> Validate { get; } = new List<ValidateInfo>();

        /// <summary>
        /// Check uses this for validate entries that have no Type, so a rule whose control is
        /// inputNumber, or which has any numeric entry, still parses its text as a number.
        /// </summary>
        private bool IsNumber => Validate.Any(v => v.Type == "number" || v.Type == "integer" || v.Type == "float") || Type == "inputNumber";

        /// <summary>
        /// 解析表单内容中有 field 的规则；内容为空时为空列表。
        /// </summary>
        public static List<FormRule> Parse(string content)
        {
            var result = new List<FormRule>();
            if (string.IsNullOrWhiteSpace(content)) return result;
            // The key match ignores case, so "Rules" and "rules" both work. If the key is missing
            // or is not an array, rules is null and no rules are added. Invalid or non-object JSON
            // throws here.
            var rules = JObject.Parse(content).GetValue("rules", StringComparison.OrdinalIgnoreCase) as JArray;
            foreach (var r in rules?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
            {
                var rule = new FormRule
                {
                    Field = (string)r["field"],
                    Title = (string)r["title"],
                    Type = (string)r["type"],
                };
                // Rules without a field have nothing to save, so they are left out of the result.
                if (string.IsNullOrWhiteSpace(rule.Field)) continue;
                if (string.IsNullOrWhiteSpace(rule.Title)) rule.Title = rule.Field;
                // A checkbox is always multi-valued, and any other type is multi-valued only when
                // props.multiple is true. A missing props or multiple reads as null, which means
                // single-valued.
                rule.Multiple = rule.Type == "checkbox" || (bool?)r["props"]?["multiple"] == true;
                foreach (var o in (r["options"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
                    rule.Options.Add(new KeyValuePair<string, string>((string)o["label"], (string)o["value"]));
                var validate = r["validate"];
                // validate may be an array or a single object. Any other shape leaves Validate
                // empty, and then Check always passes.
                if (validate is JArray arr) rule.Validate.AddRange(arr.OfType<JObject>().Select(v => v.ToObject<ValidateInfo>()));
                else if (validate is JObject one) rule.Validate.Add(one.ToObject<ValidateInfo>());
                result.Add(rule);
            }
            return result;
        }

        public bool Required => Validate.Any(v => v.Required == true);

        /// <summary>
        /// 按校验规则检查单元格文本，通过时返回 null，否则返回错误说明。
        /// </summary>
        public string Check(string text)
        {
            // Entries are checked in order, and the message of the first failing entry is
            // returned.
            foreach (var v in Validate)
            {
                // Blank text fails only an entry marked required. Every other entry is skipped, so
                // an optional empty cell passes.
                if (string.IsNullOrWhiteSpace(text))
                {
                    if (v.Required == true) return v.Message ?? "不能为空";
                    continue;
                }
                string error = v.Message ?? "格式不正确";
                // Regex.IsMatch finds a match anywhere in the text, so a pattern must be anchored
                // to test the whole cell.
                if (!string.IsNullOrEmpty(v.Pattern) && !Regex.IsMatch(text, v.Pattern)) return error;
                // EnumType is a comma-separated list compared exactly, with no trimming and
                // case-sensitive, so "a, b" accepts " b" but not "b".
                if (!string.IsNullOrEmpty(v.EnumType) && !v.EnumType.Split(',').Contains(text)) return error;
                decimal number = 0;
                bool numeric = v.Type == "number" || v.Type == "integer" || v.Type == "float" || (v.Type == null && IsNumber);
                if (numeric && !decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number)) return error;
                // "3.0" passes because 3.0 equals its truncation, while "3.5" fails.
                if (v.Type == "integer" && number != decimal.Truncate(number)) return error;
                if (v.Type == "email" && !Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")) return error;
                // DateTime.TryParse here uses the current culture, so the accepted date formats
                // depend on the server's settings.
                if (v.Type == "date" && !DateTime.TryParse(text, out _)) return error;
                // 数字比较数值，其它比较长度
                decimal size = numeric ? number : text.Length;
                // For example, MinLength 1 and MaxLength 10 on a numeric rule reject "12", because
                // the value 12 is over 10. On a text rule they reject an 11-character string.
                if (v.Length.HasValue && size != v.Length.Value) return error;
                if (v.MinLength.HasValue && size < v.MinLength.Value) return error;
                if (v.MaxLength.HasValue && size > v.MaxLength.Value) return error;
            }
            return null;
        }

        /// <summary>
        /// 单元格文本转为保存的值：有可选项时 label（或 value）换成 value，多选以“|”连接；不在选项中时返回 false。
        /// </summary>
        public bool TryToValue(string text, out string value)
        {
            value = text;
            // With no options, any text is accepted unchanged, including null. When options exist,
            // text must not be null, because Split would throw.
            if (Options.Count == 0) return true;
            var parts = Multiple ? text.Split('|') : new[] { text };
            var values = new List<string>();
            foreach (var part in parts.Select(p => p.Trim()))
            {
                // A part may be given as either the label or the stored value. With options
                // ("Red","r") and ("Blue","b") and Multiple set, "Red| b" becomes "r|b".
                var option = Options.FirstOrDefault(o => o.Key == part || o.Value == part);
                // FirstOrDefault returns a pair with both parts null when nothing matches, and
                // that is how a missing option is detected.
                if (option.Key == null && option.Value == null) return false;
                values.Add(option.Value);
            }
            // On a false return, value still holds the original text set above.
            value = string.Join("|", values);
            return true;
        }

        /// <summary>
        /// 保存的值转为显示文本：有可选项时 value 换成 label（多值以“|”分隔），不认识的值原样保留。
        /// </summary>
        public string ToText(string value)
        {
            if (Options.Count == 0 || string.IsNullOrEmpty(value)) return value;
            // Parts are not trimmed here, unlike in TryToValue, and a value with no matching
            // option stays as it is. For example, "r|x" becomes "Red|x".
            return string.Join("|", value.Split('|').Select(v => Options.FirstOrDefault(o => o.Value == v).Key ?? v));
        }
    }
}
