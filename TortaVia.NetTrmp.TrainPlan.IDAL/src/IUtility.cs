using System;

namespace TortaVia.NetTrmp.TrainPlan.IDAL
{
    /// <summary>
    /// 训练实绩公共数据访问
    /// </summary>
    public interface IUtility
    {
        /// <summary>
        /// 设置项目审核结果
        /// </summary>
        bool SetProjAuditResult(string customerToken, string tableName, string keyColumnName, Guid projId, string auditStateColumnName, int result);
    }
}
