using System;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.IDAL;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// 训练实绩公共数据访问。Not named Utility: a class of that name here would hide the
    /// TortaVia.Utility namespace from this assembly's files; the DAL factory finds it by interface.
    /// </summary>
    public class UtilityDal : IUtility
    {
        /// <summary>
        /// 设置项目审核结果。表名和字段名来自审核消息（不能作参数），值作参数。
        /// </summary>
        public bool SetProjAuditResult(string customerToken, string tableName, string keyColumnName, Guid projId, string auditStateColumnName, int result)
        {
            string sql = $"update {tableName} set {auditStateColumnName}=@Result where {keyColumnName}=@ProjId";
            SqlParameter[] param = new SqlParameter[] {
                new SqlParameter("@Result", SqlDbType.Int){SqlValue = result},
                new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier){SqlValue = projId}
            };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, param, CommandType.Text) > 0;
        }
    }
}
