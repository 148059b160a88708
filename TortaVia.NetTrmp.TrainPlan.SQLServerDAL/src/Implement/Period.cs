/*
 * Keeps the terms of an implementation plan in the period table, each keyed by PeriodId and
 * grouped under an ImpId. Add, Update, Delete and SaveList's inserts share the parameters built by
 * GetModelPara. Search filters on any non-null argument, sorts by term number and pages through
 * the shared helper. SaveList replaces the whole set of terms for one ImpId in a single
 * transaction. GetTotalClassHour sums the class hours of live terms across several
 * implementations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using PeriodModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Period;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Implement
{
    /// <summary>
    /// 数据层[tdTraMS_Implement_Period] 实施期次
    /// </summary>
    public class Period : IPeriod
    {
        #region SQL
        public static readonly string insertsql = "insert into [tdTraMS_Implement_Period]([PeriodId],[ImpId],[PeriodNum],[StudyClassID],[StudyClassPeriod],[StudyClassIsAssess],[SatifyTableId],[AssessSwitch],[AuditState],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[CountClassHour],[Cost]) values (@PeriodId,@ImpId,@PeriodNum,@StudyClassID,@StudyClassPeriod,@StudyClassIsAssess,@SatifyTableId,@AssessSwitch,@AuditState,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@CountClassHour,@Cost)";
        /// <summary>
        /// Keyed on PeriodId. Every other column, including ImpId, is rewritten from the model, so
        /// an update can move a term to another ImpId.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Implement_Period] set [ImpId]=@ImpId,[PeriodNum]=@PeriodNum,[StudyClassID]=@StudyClassID,[StudyClassPeriod]=@StudyClassPeriod,[StudyClassIsAssess]=@StudyClassIsAssess,[SatifyTableId]=@SatifyTableId,[AssessSwitch]=@AssessSwitch,[AuditState]=@AuditState,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[CountClassHour]=@CountClassHour,[Cost]=@Cost WHERE [PeriodId]=@PeriodId";
        #endregion

        /// <summary>
        /// Used by the insert, the update and each insert in SaveList. StudyClassID and
        /// StudyClassPeriod, like the text fields and UpdateTime, become DBNull when null so the
        /// database stores NULL.
        /// </summary>
        public static SqlParameter[] GetModelPara(PeriodModel model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@PeriodId", SqlDbType.UniqueIdentifier){ SqlValue=model.PeriodId},
                new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier){ SqlValue=model.ImpId},
                new SqlParameter("@PeriodNum", SqlDbType.Int){ SqlValue=model.PeriodNum},
                new SqlParameter("@StudyClassID", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.StudyClassID??DBNull.Value},
                new SqlParameter("@StudyClassPeriod", SqlDbType.Int){ SqlValue=(object)model.StudyClassPeriod??DBNull.Value},
                new SqlParameter("@StudyClassIsAssess", SqlDbType.Int){ SqlValue=model.StudyClassIsAssess},
                new SqlParameter("@SatifyTableId", SqlDbType.UniqueIdentifier){ SqlValue=model.SatifyTableId},
                new SqlParameter("@AssessSwitch", SqlDbType.Int){ SqlValue=model.AssessSwitch},
                new SqlParameter("@AuditState", SqlDbType.Int){ SqlValue=model.AuditState},
                new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=(object)model.Creator??DBNull.Value},
                new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue=(object)model.UpdateUser??DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
                new SqlParameter("@CountClassHour", SqlDbType.Decimal){ SqlValue=model.CountClassHour},
                new SqlParameter("@Cost", SqlDbType.Decimal){ SqlValue=model.Cost},
            };
        }

        public bool Add(string customerToken, PeriodModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        public bool Update(string customerToken, PeriodModel model)
        {
            // Returns false when the model's PeriodId matches no row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        public bool Delete(string customerToken, Guid PeriodId)
        {
            var sql = "DELETE FROM [tdTraMS_Implement_Period] WHERE [PeriodId]=@PeriodId";
            // Removes one term by key only; exam and score rows for the term are not touched here.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new[] { new SqlParameter("@PeriodId", SqlDbType.UniqueIdentifier) { SqlValue = PeriodId } }) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? PeriodId, Guid? ImpId, int? PeriodNum, Guid? StudyClassID, int? StudyClassPeriod, int? StudyClassIsAssess, Guid? SatifyTableId, int? AssessSwitch, int? AuditState, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, decimal? CountClassHour, PageInfo pageInfo) where T : PeriodModel, new()
        {
            // Ordered by term number unless pageInfo names a sort field.
            var strSql = new StringBuilder("SELECT * FROM [tdTraMS_Implement_Period] WHERE 1=1 ");
            var pList = new List<SqlParameter>();
            // Appends " AND [column] = @column" (or like) only for a non-null value. The parameter
            // is named after the column, so each one appears at most once.
            void Filter(string column, SqlDbType type, object value, bool like = false)
            {
                if (value == null) return;
                strSql.Append($" AND [{column}] {(like ? "like" : "=")} @{column} ");
                pList.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            Filter("PeriodId", SqlDbType.UniqueIdentifier, PeriodId);
            Filter("ImpId", SqlDbType.UniqueIdentifier, ImpId);
            Filter("PeriodNum", SqlDbType.Int, PeriodNum);
            Filter("StudyClassID", SqlDbType.UniqueIdentifier, StudyClassID);
            Filter("StudyClassPeriod", SqlDbType.Int, StudyClassPeriod);
            Filter("StudyClassIsAssess", SqlDbType.Int, StudyClassIsAssess);
            Filter("SatifyTableId", SqlDbType.UniqueIdentifier, SatifyTableId);
            Filter("AssessSwitch", SqlDbType.Int, AssessSwitch);
            Filter("AuditState", SqlDbType.Int, AuditState);
            Filter("DeleteSign", SqlDbType.Int, DeleteSign);
            Filter("Creator", SqlDbType.VarChar, Creator, true);
            Filter("CreateTime", SqlDbType.DateTime, CreateTime);
            Filter("UpdateUser", SqlDbType.VarChar, UpdateUser, true);
            Filter("UpdateTime", SqlDbType.DateTime, UpdateTime);
            // CountClassHour is compared exactly, and there is no filter on Cost.
            Filter("CountClassHour", SqlDbType.Decimal, CountClassHour);
            // Placed after every filter so that ORDER BY ends the statement text handed to the
            // paging helper.
            strSql.Append(" order by [PeriodNum] ");
            var parameters = pList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The SQL returned by the paging helper runs with the same parameter array that the
            // filters built.
            var dt = helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, strSql, parameters, pageInfo), parameters);
            return PeriodModel.DataTableToList<T>(dt);
        }

        /// <summary>
        /// Returns what the transaction helper reports. With an empty list only the delete runs,
        /// which clears all terms of the ImpId.
        /// </summary>
        public bool SaveList(string customerToken, Guid ImpId, List<PeriodModel> data)
        {
            // Every term of the ImpId is deleted before the list is inserted, in one transaction.
            var sqls = new List<string> { "DELETE FROM [tdTraMS_Implement_Period] WHERE [ImpId]=@ImpId" };
            // The lists stay aligned by index: statement 0 is the delete with this array, and each
            // following insert gets the array built from its own model. For example, three terms
            // give four statements and four arrays.
            var sqlParameters = new List<SqlParameter[]> { new[] { new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier) { SqlValue = ImpId } } };
            foreach (var m in data)
            {
                // The insert writes each model's own ImpId, not the ImpId argument. A term whose
                // ImpId differs is stored under that other id and is not covered by the delete.
                sqls.Add(insertsql);
                sqlParameters.Add(GetModelPara(m));
            }
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, sqlParameters);
        }

        public decimal GetTotalClassHour(string customerToken, List<Guid> impIds)
        {
            // A null or empty list returns 0 without a query, so no IN clause with zero items is
            // ever built.
            if (impIds == null || impIds.Count == 0) return 0m;
            // Ids become @ImpId0, @ImpId1 and so on in list order, and each parameter takes the
            // name at its own index.
            var names = impIds.Select((id, i) => "@ImpId" + i).ToArray();
            // isnull turns the SUM of no rows, which is NULL, into 0. Only terms with DeleteSign 0
            // count: for example, live terms of 8 and 4.5 hours give 12.5.
            var sql = $"SELECT isnull(SUM([CountClassHour]),0) FROM [tdTraMS_Implement_Period] WHERE [DeleteSign]=0 AND [ImpId] in ({string.Join(",", names)})";
            var parameters = impIds.Select((id, i) => new SqlParameter(names[i], SqlDbType.UniqueIdentifier) { SqlValue = id }).ToArray();
            var value = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sql, parameters);
            // The null and DBNull checks come before the conversion, and Convert.ToDecimal accepts
            // whatever numeric type the server returns for the sum.
            return value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value);
        }
    }
}
