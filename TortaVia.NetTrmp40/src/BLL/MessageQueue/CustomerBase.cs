/*
 * Base for message-queue consumers that register when the application starts. OnApplicationInit
 * registers only when the current platform is in WorkingPlatform, which by default holds only
 * APPServer. CreatSetting builds a setting whose queue id is the concrete type's full name and
 * whose action is HandleMessage, and CreatCustomer passes it to Connection.MessageQueue. Each
 * message comes wrapped in DataHoldler with the sender's UserInfo. HandleMessage applies that
 * user's language to the thread culture before calling OnMessageReceive.
 */
using TortaVia.Init;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp40.Model;
using System;
using System.Linq;
using System.Threading;

namespace TortaVia.NetTrmp40.BLL.MessageQueue
{
    /// <summary>
    /// 消息消费者
    /// </summary>
    public abstract class CustomerBase<T> : IAssemblyInit where T : class
    {
        #region [  Properties  ]

        /// <summary>
        /// 初始化ID
        /// </summary>
        public virtual string InitId => GetType().FullName;

        /// <summary>
        /// 依赖初始化ID
        /// </summary>
        public virtual string[] DenpendInitId => null;

        /// <summary>
        /// 消息类型
        /// </summary>
        protected abstract string MessageTypeId { get; }
        #endregion

        #region [  Methods  ]
        public virtual void OnApplicationEnd()
        {

        }

        /// <summary>
        /// 工作平台
        /// </summary>
        protected virtual PlatformTypeEnum[] WorkingPlatform => new[]
        {
            PlatformTypeEnum.APPServer
        };

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void OnApplicationInit()
        {
            // If a subclass returns an empty array, nothing is registered.
            if (WorkingPlatform.Any(p => p == NetTrmpEnvironment.PlatformType))
            {
                var setting = CreatSetting();
                CreatCustomer(setting);
            }
        }

        protected virtual void CreatCustomer(CustomerSetting<DataHoldler<T>> setting)
        {
            Connection.MessageQueue.SetCustomer(setting);
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        /// <param name="routeKey"></param>
        /// <param name="messageBody"></param>
        /// <returns></returns>
        protected virtual bool HandleMessage(string routeKey, DataHoldler<T> messageBody)
        {
            // A language name that is not known makes GetCultureInfo throw. Only CurrentCulture is
            // set, and it stays on this thread after the handler returns.
            if (!string.IsNullOrWhiteSpace(messageBody.User?.Language))
            {
                var language = System.Globalization.CultureInfo.GetCultureInfo(messageBody.User?.Language);
                if (language != null)
                {
                    Thread.CurrentThread.CurrentCulture = language;
                }
            }
            return OnMessageReceive(routeKey, messageBody.Data, messageBody.User);
        }

        /// <summary>
        /// 接收到消息
        /// </summary>
        protected abstract bool OnMessageReceive(string routeKey, T data, UserInfo user);

        /// <summary>
        /// 创建配置信息
        /// </summary>
        /// <returns></returns>
        protected virtual CustomerSetting<DataHoldler<T>> CreatSetting()
        {
            // The queue id comes from the concrete subclass, so each consumer type gets its own
            // queue. The defaults are a topic exchange with route key "#", which matches every
            // key.
            return new CustomerSetting<DataHoldler<T>>
            {
                MessageTypeId = MessageTypeId,
                CustomerQueueId = GetType().FullName,
                Action = HandleMessage,
                ExchangeType = ExchangeType,
                RouteKey = RouteKey
            };
        }

        /// <summary>
        /// 路由键
        /// </summary>
        protected virtual string RouteKey => "#";

        /// <summary>
        /// 类型
        /// </summary>
        protected virtual ExchangeTypeEnum ExchangeType => ExchangeTypeEnum.Topic;
        #endregion

    }

    /// <summary>
    /// The message body that PublishBase sends and HandleMessage unpacks.
    /// </summary>
    public class DataHoldler<T>
    {
        public T Data { get; set; }
        public UserInfo User { get; set; }
    }
}
