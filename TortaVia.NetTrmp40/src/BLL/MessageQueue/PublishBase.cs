using TortaVia.Init;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp40.Model;
using System;

namespace TortaVia.NetTrmp40.BLL.MessageQueue
{
    /// <summary>
    /// 消息发布者
    /// </summary>
    public abstract class PublishBase<T> : IAssemblyInit where T : class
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

        protected virtual IPublisher<DataHoldler<T>> Publisher { get; set; }

        protected virtual ExchangeTypeEnum ExchangeType => ExchangeTypeEnum.Topic;
        #endregion

        #region [  Methods  ]
        protected virtual void CreatPublisher(PublishSetting<DataHoldler<T>> setting)
        {
            Publisher = Connection.MessageQueue.CreatPublisher(setting);
        }
        public virtual void OnApplicationEnd()
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        public virtual void OnApplicationInit()
        {
            var setting = CreatSetting();
            CreatPublisher(setting);
        }
        /// <summary>
        /// 发布消息
        /// </summary>
        /// <param name="data"></param>
        protected virtual void Publish(T data, UserInfo user, string routeKey)
        {
            var messageBody = new DataHoldler<T>
            {
                Data = data,
                User = user,
            };
            Publisher.MessagePublish(messageBody, routeKey);
        }

        /// <summary>
        /// 创建配置信息
        /// </summary>
        /// <returns></returns>
        protected virtual PublishSetting<DataHoldler<T>> CreatSetting()
        {
            return new PublishSetting<DataHoldler<T>>
            {
                MessageTypeId = "TortaVia.NetTrmp.DataCenter.Model.Archives.SyncMessage",
                ExchangeType = ExchangeType
            };
        }
        #endregion
    }

    public class SyncMessage
    {
        /// <summary>
        /// 项目ID
        /// </summary>
        public Guid ProjectId { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// 项目类型
        /// </summary>
        public string ProjectType { get; set; }
        /// <summary>
        /// 项目所属公司
        /// </summary>
        public int? ProjectCompany { get; set; }
        /// <summary>
        /// 项目公司名称
        /// </summary>
        public string ProjectCompanyName { get; set; }
        /// <summary>
        /// 标签名称
        /// </summary>
        public string TagName { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime LastTime { get; set; }
        /// <summary>
        /// 组织者
        /// </summary>
        public string Organizer { get; set; }
        /// <summary>
        /// 组织者名称
        /// </summary>
        public string OrganizerName { get; set; }
        /// <summary>
        /// 学时添加时间
        /// </summary>
        public DateTime HoursAddTime { get; set; }
        /// <summary>
        /// 学员列表
        /// </summary>
        public System.Collections.Generic.List<SyncMessageStudent> Students { get; set; }
    }
    public class SyncMessageStudent
    {
        /// <summary>
        /// 学员账号
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 学习次数
        /// </summary>
        public int Times { get; set; }
        /// <summary>
        /// 学时时长
        /// </summary>
        public int Duration { get; set; }
        /// <summary>
        /// 学习时间
        /// </summary>
        public int StudyTime { get; set; }
        /// <summary>
        /// 有效学习时长
        /// </summary>
        public int ValidStudyTime { get; set; }
        /// <summary>
        /// 题目数量
        /// </summary>
        public int QuestionCount { get; set; }
        /// <summary>
        /// 正确次数
        /// </summary>
        public int QuestionCorrect { get; set; }
        /// <summary>
        /// 学员自动计算的总成绩
        /// </summary>
        public decimal SumScore { get; set; }
        /// <summary>
        /// 学员自动计算的最高成绩
        /// </summary>
        public decimal MaxScore { get; set; }
        /// <summary>
        /// 学员自动计算的最低成绩
        /// </summary>
        public decimal MinScore { get; set; }
        /// <summary>
        /// 是否通过
        /// </summary>
        public bool ProjectIsPass { get; set; }
        /// <summary>
        /// 及格学时
        /// </summary>
        public decimal? PassHour { get; set; }
        /// <summary>
        /// 学时数量
        /// </summary>
        public decimal? Hours { get; set; }
        /// <summary>
        /// 是否在线
        /// </summary>
        public bool IsOnLine { get; set; }
        /// <summary>
        /// 设置不能查看结果
        /// </summary>
        public bool IsHideResult { get; set; }
    }
}
