/*
 * Loads one Audit_Proj row by primary key from the customer's database and maps it to
 * Model.AuditProj, returning null when no row matches.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Audit.IDAL;

namespace TortaVia.NetTrmp.Audit.SQLServerDAL
{
    /// <summary>
    /// 数据访问类：审核项目（Audit_Proj）
    /// </summary>
    public class AuditProj : IAuditProj
    {
        public Model.AuditProj GetModel(string customerToken, Guid projId)
        {
            var table = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(
                "SELECT [proj_id],[proj_name],[type_id],[flow_id],[step_id],[company_id],[add_emp_id],[add_date],[audit_state] FROM [Audit_Proj] WHERE [proj_id]=@proj_id",
                new[] { new SqlParameter("@proj_id", SqlDbType.UniqueIdentifier) { Value = projId } });
            // An empty result means the project doesn't exist, and callers such as
            // BLL.AuditProj.SetAuditButtonStatus test for that null.
            if (table.Rows.Count == 0) return null;
            var row = table.Rows[0];
            // Nullable Guid columns default to Guid.Empty and a null audit_state to 0 (NoSubmit),
            // so the model carries no nulls in those fields. proj_id is read as non-nullable.
            return new Model.AuditProj
            {
                ProjId = row.Field<Guid>("proj_id"),
                ProjName = row.Field<string>("proj_name"),
                TypeId = row.Field<Guid?>("type_id") ?? Guid.Empty,
                FlowId = row.Field<Guid?>("flow_id") ?? Guid.Empty,
                StepId = row.Field<Guid?>("step_id") ?? Guid.Empty,
                CompanyId = row.Field<string>("company_id"),
                AddEmpId = row.Field<string>("add_emp_id"),
                AddDate = row.Field<DateTime?>("add_date"),
                AuditState = Convert.ToInt32(row["audit_state"] == DBNull.Value ? 0 : row["audit_state"]),
            };
        }
    }
}
