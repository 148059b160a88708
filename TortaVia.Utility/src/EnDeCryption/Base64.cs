using System;
using System.Text;

namespace TortaVia.Utility.EnDeCryption
{
    /// <summary>
    /// Base64 编解码
    /// </summary>
    public static class Base64
    {
        /// <summary>
        /// 把 Base64 文本解码为指定编码的字符串；null 或空串原样返回
        /// </summary>
        public static string Decode(string value, Encoding encoding)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return encoding.GetString(Convert.FromBase64String(value));
        }
    }
}
