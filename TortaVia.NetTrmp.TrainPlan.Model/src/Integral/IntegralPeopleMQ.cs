using System;

namespace TortaVia.NetTrmp.TrainPlan.Model.Integral
{
    /// <summary>
    /// 人员积分MQ消息体
    /// </summary>
    public class IntegralPeopleMQ
    {

        /// <summary>
        /// 消息体类型
        /// </summary>
        public static string MessageTypeId { get; } = typeof(Integral.IntegralPeople).FullName;


        /// <summary>
        /// 人员积分ID
        /// </summary>
        public Guid ImpId { get; set; }

        /// <summary>
        /// 项目ID
        /// </summary>
        public Guid ProgramId { get; set; }

        /// <summary>
        /// 用户登录token
        /// </summary>
        public string Token { get; set; }
    }
}
