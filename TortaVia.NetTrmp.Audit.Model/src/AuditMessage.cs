using System;

namespace TortaVia.NetTrmp.Audit.Model
{
    /// <summary>
    /// 审核状态消息：流程模块通知业务表某项目的审核状态（路由键 模块.*，如 trainplan.*）
    /// </summary>
    public class AuditMessage
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public static string MessageTypeId { get; } = typeof(AuditMessage).FullName;

        /// <summary>
        /// 单位口令
        /// </summary>
        public string CstomerToken { get; set; }

        /// <summary>
        /// 业务表名
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 主键字段名
        /// </summary>
        public string KeyColumnName { get; set; }

        /// <summary>
        /// 项目ID
        /// </summary>
        public Guid ProjId { get; set; }

        /// <summary>
        /// 审核状态字段名
        /// </summary>
        public string AuditStateColumnName { get; set; }

        /// <summary>
        /// 审核状态（见 <see cref="Constants.StepResult"/>）
        /// </summary>
        public int Result { get; set; }
    }
}
