/*
 * Builds the HMAC-SHA1 credentials for the gateway request. The current time is converted to UTC
 * and formatted in RFC1123 style. The body is hashed with MD5 and then hex-encoded, lowercased and
 * Base64-encoded. The string "date: <time>\ncontent-md5: <md5>" is then signed with the secret
 * key. DoSignature returns the Authorization value together with the UTC date and MD5 text, and
 * the caller must send those same values as the Date and Content-MD5 headers. HmacInfo.UtcDateStr
 * re-formats UtcDate with the same "r" pattern, so it reproduces the exact signed date text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut.TraveInfoDRANODEX
{
    /// <summary>
    /// Http请求签名，用于API网关透传签名到后台进行调用
    /// </summary>
    public static class HmacUtils
    {
        /// <summary>
        /// 传入使用Hmac机制进行签名的appkey和appsecret，使用Hmac-SHA1方式进行签名
        /// </summary>
        ///
        /// <param name="ak">API网关颁发的Access Key</param>
        /// <param name="sk">API网关颁发的Secret Key</param>
        /// <param name="content">请求的原始报文</param>
        /// <returns></returns>
        public static HmacInfo DoSignature(string ak, string sk, string content = "hmac")
        {
            // DateTime.Now has Kind Local, so ConvertTimeToUtc shifts it by the machine's current
            // offset.
            DateTime utcDate = GetGMT(DateTime.Now);
            string contentMd5 = EncoderByMd5(content);
            /// 2.2.拼接签名字符串
            string headers = "date: " + GetGMTString(utcDate) + "\n" + "content-md5: " + contentMd5;

            // The headers string is the exact text being signed, so its order and the newline
            // between the two lines must match what the gateway rebuilds.
            string data = getSignature(headers, sk);

            /// 2.4.构造头部Authorization，加密字符串添加到Authorization
            HmacInfo info = new HmacInfo();

            // The headers list "date content-md5" names the signed fields in the same order as
            // they appear in the signed string.
            info.Authorization = "hmac accesskey=\"" + ak + "\", algorithm=\"hmac-sha1\", headers=\"date content-md5\", signature=\"" + data + "\"";

            info.UtcDate = utcDate;
            info.ContentMd5 = contentMd5;
            return info;
        }

        /// <summary>
        /// date函数转Utc时间--为统一北京时间
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        private static DateTime GetGMT(DateTime date)
        {
            // The result has Kind Utc. A DateTime whose Kind is already Utc is returned unchanged.
            return TimeZoneInfo.ConvertTimeToUtc(date);
        }

        /// <summary>
        /// UTC时间转特定国际格式
        /// </summary>
        ///
        /// <param name="gmtTime">UTC时间</param>
        /// <returns></returns>
        public static string GetGMTString(DateTime gmtTime)
        {
            // The "r" pattern produces RFC1123 text ending in GMT but does not convert the value,
            // so the input must already be in UTC.
            return gmtTime.ToString("r");
        }

        // MD5 加密
        /// <summary>
        /// md5和base64两种方式生成签名
        /// </summary>
        /// <param name="str">Body 数据</param>
        /// <returns></returns>
        private static string EncoderByMd5(string str)
        {
            //将字符串转换为字节数组
            var fromData = Encoding.Default.GetBytes(str);

            // MD5 always yields 16 bytes.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            var bytes = md5.ComputeHash(fromData);
            // BitConverter produces 47 characters in the form "AB-CD-...". Removing the dashes and
            // lowercasing leaves 32 hex characters.
            var hexString = BitConverter.ToString(bytes);
            //必须把-格式掉,同时还要把英文字符全部换成小写
            hexString = hexString.Replace("-", "").ToLower();

            byte[] change = Encoding.Default.GetBytes(hexString);
            // The Base64 is taken over the 32 hex characters, not the 16 raw digest bytes, so the
            // result is always 44 characters long.
            return Convert.ToBase64String(change);
        }

        /// <summary>
        /// 2.3.对拼接的字符串进行hmacsha1签名并base64编码输出  
        /// </summary>
        private static string getSignature(string data, string key)
        {
            // The key is the UTF-8 bytes of the secret key. The 20-byte SHA1 HMAC digest becomes a
            // 28-character Base64 string.
            System.Security.Cryptography.HMACSHA1 hmac = new System.Security.Cryptography.HMACSHA1();
            hmac.Key = System.Text.Encoding.UTF8.GetBytes(key);
            byte[] hashReturn = hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes(data));
            return Convert.ToBase64String(hashReturn);
        }
    }

    /// <summary>
    /// Carries the signed values so the request headers reuse exactly what was signed.
    /// </summary>
    public class HmacInfo
    {
        /// <summary>
        /// Authorization参数
        /// </summary>
        public string Authorization { get; set; }

        /// <summary>
        /// 要求以GMT国际格式标准进行转换
        /// </summary>
        public string UtcDateStr { get { return HmacUtils.GetGMTString(UtcDate); } }

        /// <summary>
        /// 上传UTC时间，必须统一时区，北京时间+8小时的差异
        /// </summary>
        public DateTime UtcDate { set; get; }

        /// <summary>
        /// 加密的Md5字符串
        /// </summary>
        public string ContentMd5 { get; set; }
    }
}
