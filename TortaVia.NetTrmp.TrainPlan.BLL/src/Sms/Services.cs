/*
 * Holds the single SMS push channel shared by the program, built when the type is first used.
 * ConnectionsInfo reads the SMS section of the environment settings, binds it to the private
 * Setting class and copies the key pair into a connection for that channel.
 */
using Microsoft.Extensions.Configuration;
using TortaVia.NetTrmp.Setting;
using TortaVia.Push.Sms.AliYunDysms;
using System;
using Connection = TortaVia.Push.Sms.AliYunDysms.Connection;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Sms
{
    /// <summary>
    /// 服务通道
    /// </summary>
    public sealed class Services
    {
        /// <summary>
        /// 错误处理
        /// </summary>
        public static Action<Exception> ErrorHandler { get; }

        /// <summary>
        /// 短信连接信息
        /// </summary>
        /// <returns></returns>
        public static Connection ConnectionsInfo()
        {
            var sms = NetTrmpEnvironment.Setting.Connection.SmsSetting;
            // Binds the settings into Setting; only KeyId and KeySecret are copied below. If
            // binding gives null, the next statement throws. Because this runs from the Sms field
            // initializer, the error surfaces as a TypeInitializationException on first use of
            // Services.
            var info = sms.Setting.Get<Setting>();
            var connection = new Connection
            {
                KeyId = info.KeyId,
                KeySecret = info.KeySecret,
            };
            return connection;
        }

        /// <summary>
        /// 短信推送通道
        /// </summary>
        public static Push.Sms.IPush Sms = new Push.Sms.AliYunDysms.Push(ConnectionsInfo(), ErrorHandler);

        /// <summary>
        /// 短信设置
        /// </summary>
        [Serializable]
        class Setting
        {
            /// <summary>
            /// KeyID
            /// </summary>
            public string KeyId { get; set; }
            /// <summary>
            /// KeySecret
            /// </summary>
            public string KeySecret { get; set; }
            /// <summary>
            /// 是否发送短信
            /// </summary>
            public bool IsSendSms { get; set; }
            /// <summary>
            /// 发送短信租户标识
            /// </summary>
            public string SendSmsToken { get; set; }
        }
    }
}
