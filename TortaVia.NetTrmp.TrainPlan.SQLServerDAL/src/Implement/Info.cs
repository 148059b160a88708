/*
 * Stores implementation plan rows keyed by ImpId, each linked to a plan detail through PMID, on
 * the customer database chosen by the token. Add and Update share the parameter array built by
 * GetModelPara. Search assembles filters dynamically and pages the result. GetAgreeImpIds returns
 * the ids of audited, live rows for a set of plan details. DeleteInfoData removes rows tied to
 * either of two given detail ids, optionally only those at one audit state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using InfoModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Info;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Implement
{
    /// <summary>
    /// 数据层[tdTraMS_Implement_Info] 实施方案
    /// </summary>
    public class Info : IInfo
    {
        #region SQL
        public static readonly string insertsql = "insert into [tdTraMS_Implement_Info]([ImpId],[PMID],[AccountNumber],[SatifyTableId],[AssessSwitch],[AuditState],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Cost],[CountClassHour]) values (@ImpId,@PMID,@AccountNumber,@SatifyTableId,@AssessSwitch,@AuditState,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@Cost,@CountClassHour)";
        /// <summary>
        /// Keyed on ImpId. The whole row, including Cost and CountClassHour, is replaced from the
        /// model.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Implement_Info] set [PMID]=@PMID,[AccountNumber]=@AccountNumber,[SatifyTableId]=@SatifyTableId,[AssessSwitch]=@AssessSwitch,[AuditState]=@AuditState,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[Cost]=@Cost,[CountClassHour]=@CountClassHour WHERE [ImpId]=@ImpId";
        #endregion

        /// <summary>
        /// Parameter names match both statements. AccountNumber, Creator, UpdateUser and UpdateTime
        /// become DBNull when null, so ADO.NET sends SQL NULL instead of treating the parameter as
        /// missing.
        /// </summary>
        public static SqlParameter[] GetModelPara(InfoModel model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier){ SqlValue=model.ImpId},
                new SqlParameter("@PMID", SqlDbType.UniqueIdentifier){ SqlValue=model.PMID},
                new SqlParameter("@AccountNumber", SqlDbType.VarChar){ SqlValue=(object)model.AccountNumber??DBNull.Value},
                new SqlParameter("@SatifyTableId", SqlDbType.UniqueIdentifier){ SqlValue=model.SatifyTableId},
                new SqlParameter("@AssessSwitch", SqlDbType.Int){ SqlValue=model.AssessSwitch},
                new SqlParameter("@AuditState", SqlDbType.Int){ SqlValue=model.AuditState},
                new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=(object)model.Creator??DBNull.Value},
                new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue=(object)model.UpdateUser??DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
                new SqlParameter("@Cost", SqlDbType.Decimal){ SqlValue=model.Cost},
                new SqlParameter("@CountClassHour", SqlDbType.Decimal){ SqlValue=model.CountClassHour},
            };
        }

        public bool Add(string customerToken, InfoModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        public bool Update(string customerToken, InfoModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        public bool Delete(string customerToken, Guid ImpId)
        {
            var sql = "DELETE FROM [tdTraMS_Implement_Info] WHERE [ImpId]=@ImpId";
            // Hard delete by key; returns false when no row had this ImpId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new[] { new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier) { SqlValue = ImpId } }) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? ImpId, Guid? PMID, string AccountNumber, Guid? SatifyTableId, int? AssessSwitch, int? AuditState, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : InfoModel, new()
        {
            // 1=1 lets each non-null filter be appended with AND. Unlike the exam and period
            // searches, no ORDER BY is added here.
            var strSql = new StringBuilder("SELECT * FROM [tdTraMS_Implement_Info] WHERE 1=1 ");
            var pList = new List<SqlParameter>();
            // A null argument adds no condition; text columns are matched with like.
            void Filter(string column, SqlDbType type, object value, bool like = false)
            {
                if (value == null) return;
                strSql.Append($" AND [{column}] {(like ? "like" : "=")} @{column} ");
                pList.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            Filter("ImpId", SqlDbType.UniqueIdentifier, ImpId);
            Filter("PMID", SqlDbType.UniqueIdentifier, PMID);
            // AccountNumber is matched with like exactly as given, so any wildcard must be in the
            // argument: "AB%" matches account numbers starting with AB.
            Filter("AccountNumber", SqlDbType.VarChar, AccountNumber, true);
            Filter("SatifyTableId", SqlDbType.UniqueIdentifier, SatifyTableId);
            Filter("AssessSwitch", SqlDbType.Int, AssessSwitch);
            Filter("AuditState", SqlDbType.Int, AuditState);
            Filter("DeleteSign", SqlDbType.Int, DeleteSign);
            Filter("Creator", SqlDbType.VarChar, Creator, true);
            Filter("CreateTime", SqlDbType.DateTime, CreateTime);
            Filter("UpdateUser", SqlDbType.VarChar, UpdateUser, true);
            Filter("UpdateTime", SqlDbType.DateTime, UpdateTime);
            var parameters = pList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The SQL returned by the paging helper is executed with the same parameter array
            // built from the filters.
            var dt = helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, strSql, parameters, pageInfo), parameters);
            return InfoModel.DataTableToList<T>(dt);
        }

        public DataTable GetAgreeImpIds(string customerToken, List<Guid> planMonthDetailIds)
        {
            // One parameter per detail id; only audited (AuditState=1), not deleted rows.
            var names = planMonthDetailIds.Select((id, i) => "@PMID" + i).ToArray();
            var sql = $"SELECT [ImpId] FROM [tdTraMS_Implement_Info] WHERE [AuditState]=1 AND [DeleteSign]=0 AND [PMID] in ({string.Join(",", names)})";
            var parameters = planMonthDetailIds.Select((id, i) => new SqlParameter(names[i], SqlDbType.UniqueIdentifier) { SqlValue = id }).ToArray();
            // Returns a single-column table of ImpId values. A detail id with no audited, live row
            // contributes nothing.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters);
        }

        public bool DeleteInfoData(string customerToken, Guid? ResolveDetailId, Guid? PlanDetailId, int? AuditState)
        {
            // The 1.0 data links an implementation to the revised plan detail or to the plan detail
            // through PMID; with neither given nothing is deleted.
            if (ResolveDetailId == null && PlanDetailId == null) return false;
            // A null id is sent as DBNull. PMID in (NULL, x) can then only match x, because a
            // comparison with NULL is never true. With both ids given, rows for either one are
            // deleted.
            var strSql = new StringBuilder("DELETE FROM [tdTraMS_Implement_Info] WHERE [PMID] in (@ResolveDetailId,@PlanDetailId) ");
            var pList = new List<SqlParameter>
            {
                new SqlParameter("@ResolveDetailId", SqlDbType.UniqueIdentifier) { SqlValue = (object)ResolveDetailId ?? DBNull.Value },
                new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier) { SqlValue = (object)PlanDetailId ?? DBNull.Value },
            };
            // With AuditState null, every matching row is deleted whatever its audit state.
            // Otherwise only rows at that state go; for example, 0 leaves rows with AuditState 1
            // in place.
            if (AuditState != null)
            {
                strSql.Append(" AND [AuditState]=@AuditState ");
                pList.Add(new SqlParameter("@AuditState", SqlDbType.Int) { SqlValue = AuditState.Value });
            }
            // True only when at least one row was removed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), pList) > 0;
        }
    }
}
