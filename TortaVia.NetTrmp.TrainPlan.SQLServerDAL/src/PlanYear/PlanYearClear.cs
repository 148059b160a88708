/*
 * Maintains rows of tdTraMS_PlanYearClear, each of which points to a PlanYearDetailId and holds a
 * reason and an audit state. The rows are reached through the SqlHelper that DBConnection returns
 * for a customer token. Add and Update bind the same parameters from GetModelPara, and Update
 * finds the row by @PlanYearClearId. Unlike the soft delete used for plan years, Delete runs a
 * real DELETE, filtered by either or both ids. Search builds optional filters and pages them
 * through DoPageInfo, and GetClearedIds returns the detail ids that have a clear record with
 * AuditState 1.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
    public class PlanYearClear : IPlanYearClear
    {
        /// <summary>
        /// Only UpdateTime and UpdatePerson are converted to DBNull when null, because ADO.NET does
        /// not send a parameter whose value is null. Reason, Creator and the other fields are
        /// passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(TrainPlan.Model.PlanYear.PlanYearClear model)
        {
            SqlParameter[] parameters = {
                new SqlParameter("@PlanYearClearId",SqlDbType.UniqueIdentifier){ SqlValue= model.PlanYearClearId},
		        new SqlParameter("@PlanYearDetailId",SqlDbType.UniqueIdentifier){ SqlValue= model.PlanYearDetailId},
		        new SqlParameter("@Reason",SqlDbType.NVarChar){ SqlValue= model.Reason},
		        new SqlParameter("@AuditState",SqlDbType.Int){ SqlValue= model.AuditState},
                new SqlParameter("@Creator",SqlDbType.VarChar){ SqlValue= model.Creator},
                new SqlParameter("@AddTime",SqlDbType.DateTime){ SqlValue= model.AddTime},
                new SqlParameter("@DelSign",SqlDbType.Int){ SqlValue= model.DelSign},
                new SqlParameter("@UpdateTime",SqlDbType.DateTime){ SqlValue= model.UpdateTime??(Object)DBNull.Value},
                new SqlParameter("@UpdatePerson",SqlDbType.VarChar){ SqlValue= (Object)model.UpdatePerson??DBNull.Value}
			};
            return parameters;
        }

        public bool Add(string customerToken, TrainPlan.Model.PlanYear.PlanYearClear model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Replaces every non-key column of the row whose PlanYearClearId matches, including
        /// Creator and AddTime. It returns false when no row has that id.
        /// </summary>
        public bool Update(string customerToken, TrainPlan.Model.PlanYear.PlanYearClear model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public static readonly string insertsql = "insert into [tdTraMS_PlanYearClear]([PlanYearClearId],[PlanYearDetailId],[Reason],[AuditState],[Creator],[AddTime],[DelSign],[UpdateTime],[UpdatePerson]) values (@PlanYearClearId,@PlanYearDetailId,@Reason,@AuditState,@Creator,@AddTime,@DelSign,@UpdateTime,@UpdatePerson)";
        public static readonly string updatesql = "update [tdTraMS_PlanYearClear] set [PlanYearDetailId]=@PlanYearDetailId,[Reason]=@Reason,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[DelSign]=@DelSign,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson WHERE [PlanYearClearId]=@PlanYearClearId";

        /// <summary>
        /// Removes rows outright. Each id that is not null adds one AND condition, so passing both
        /// ids deletes only a row that matches both.
        /// </summary>
        public bool Delete(string customerToken, Guid? PlanYearClearId, Guid? planYearDetailId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_PlanyearClear] where 1=1");
            List<SqlParameter> listParam = new List<SqlParameter>();
            if (PlanYearClearId != null)
            {
                strSql.Append(" and [PlanYearClearId]=@CID ");
                listParam.Add(new SqlParameter("@CID", SqlDbType.UniqueIdentifier, 16));
                // The value is assigned to the item just added, found at Count - 1, so the index
                // stays correct however many filters come before it.
                listParam[listParam.Count - 1].Value = PlanYearClearId;
            }
            if (planYearDetailId != null)
            {
                strSql.Append(" AND [PlanYearDetailId] = @planyear_detail_id ");
                listParam.Add(new SqlParameter("@planyear_detail_id", SqlDbType.UniqueIdentifier, 16));
                listParam[listParam.Count - 1].Value = planYearDetailId.Value;
            }
            // Returns true when at least one row was deleted, whether one row matched or several
            // rows shared the detail id.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listParam.ToArray(), CommandType.Text) > 0;
        }
        /// <summary>
        /// Each filter argument that is not null adds an AND condition and a parameter after "WHERE
        /// 1=1". With every filter null, the query returns all rows of the table before paging.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? PlanYearClearId, Guid? PlanYearDetailId, string Reason, int? AuditState, string Creator, DateTime? AddTime, int? DelSign, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo)
            where T : TrainPlan.Model.PlanYear.PlanYearClear, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listParam = new List<SqlParameter>();
            strSql.Append("SELECT * FROM [tdTraMS_PlanYearClear] WHERE 1=1 ");
            if (PlanYearClearId != null)
            {
                strSql.Append(" AND [PlanYearClearId] = @PlanYearClearId ");
                SqlParameter pSearchValue = new SqlParameter("@PlanYearClearId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanYearClearId.Value };
                listParam.Add(pSearchValue);
            }
            if (PlanYearDetailId != null)
            {
                strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
                SqlParameter pSearchValue = new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanYearDetailId.Value };
                listParam.Add(pSearchValue);
            }
            if (Reason != null)
            {
                // The caller must supply any % wildcards for Reason, Creator and UpdatePerson.
                // Without wildcards these conditions act as equality.
                strSql.Append(" AND [Reason] like @Reason ");
                SqlParameter pSearchValue = new SqlParameter("@Reason", SqlDbType.NVarChar, 1024) { SqlValue = Reason };
                listParam.Add(pSearchValue);
            }
            if (AuditState != null)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter pSearchValue = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                listParam.Add(pSearchValue);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter pSearchValue = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                listParam.Add(pSearchValue);
            }
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter pSearchValue = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                listParam.Add(pSearchValue);
            }
            // A null DelSign leaves that column unfiltered, so rows are returned whatever their
            // DelSign value.
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter pSearchValue = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                listParam.Add(pSearchValue);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter pSearchValue = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                listParam.Add(pSearchValue);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter pSearchValue = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                listParam.Add(pSearchValue);
            }
            SqlParameter[] parameters = listParam.ToArray();
            // DoPageInfo builds the paged SQL from the filter query and pageInfo, and the same
            // parameter array is used to run it.
            string strSearchSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            DataTable searchDt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSearchSql, parameters, CommandType.Text);
            return TrainPlan.Model.PlanYear.PlanYearClear.DataTableToList<T>(searchDt);
        }

        /// <summary>
        /// Each Guid is written in its default hyphenated text form between single quotes, so two
        /// ids produce in ('&lt;first&gt;','&lt;second&gt;'). The result has the single column
        /// PlanYearDetailId. There is no DISTINCT, so a detail id with several approved clear
        /// records appears once for each record.
        /// </summary>
        public DataTable GetClearedIds(string customerToken, List<Guid> planYearDetailIds)
        {
            var sql = " select PlanYearDetailId from tdTraMS_PlanYearClear where AuditState = 1 and PlanYearDetailId in ('" + String.Join("','", planYearDetailIds) + "')";
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, null, CommandType.Text);
        }
    }
}
