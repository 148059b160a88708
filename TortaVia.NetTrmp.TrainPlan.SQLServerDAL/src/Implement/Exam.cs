/*
 * Reads and writes exam rows on the customer database that DBConnection.GetSqlHelper picks from
 * the token passed to each call. Add and Update send the whole row through the one array built by
 * GetModelPara, so insertsql and updatesql must keep the same parameter names. Update keys on
 * ExamId. Search builds a WHERE clause from whichever filters are not null, passes it through the
 * paging helper and maps the table back to models. DeleteExamALL removes an exam together with its
 * scores for one period.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using ExamModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Exam;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Implement
{
    /// <summary>
    /// 实施-考试（学员导入时与学员、成绩一起写入）
    /// </summary>
    public class Exam : IExam
    {
        public static readonly string insertsql = "insert into [tdTraMS_Implement_Exam]([ExamId],[ImpId],[PeriodId],[LinkExamId],[ExamName],[EvaluationMode],[GradeWeight],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@ExamId,@ImpId,@PeriodId,@LinkExamId,@ExamName,@EvaluationMode,@GradeWeight,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        /// <summary>
        /// Builds the one parameter array used by both insertsql and updatesql. Nullable text
        /// fields and UpdateTime become DBNull because ADO.NET treats a null parameter value as not
        /// supplied rather than as SQL NULL.
        /// </summary>
        public static SqlParameter[] GetModelPara(ExamModel model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@ExamId", SqlDbType.UniqueIdentifier){ SqlValue=model.ExamId},
                new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier){ SqlValue=model.ImpId},
                new SqlParameter("@PeriodId", SqlDbType.UniqueIdentifier){ SqlValue=model.PeriodId},
                new SqlParameter("@LinkExamId", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.LinkExamId??DBNull.Value},
                new SqlParameter("@ExamName", SqlDbType.NVarChar){ SqlValue=(object)model.ExamName??DBNull.Value},
                new SqlParameter("@EvaluationMode", SqlDbType.NVarChar){ SqlValue=(object)model.EvaluationMode??DBNull.Value},
                new SqlParameter("@GradeWeight", SqlDbType.Int){ SqlValue=model.GradeWeight},
                new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=(object)model.Creator??DBNull.Value},
                new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue=(object)model.UpdateUser??DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
            };
        }
            /// <summary>
            /// Sets every column except the key from the same parameters as the insert. ExamId only
            /// selects the row, so an update never changes an exam's id.
            /// </summary>
            public static readonly string updatesql = "update [tdTraMS_Implement_Exam] set [ImpId]=@ImpId,[PeriodId]=@PeriodId,[LinkExamId]=@LinkExamId,[ExamName]=@ExamName,[EvaluationMode]=@EvaluationMode,[GradeWeight]=@GradeWeight,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [ExamId]=@ExamId";

        public bool Add(string customerToken, ExamModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        public bool Update(string customerToken, ExamModel model)
        {
            // Returns false when no row has the model's ExamId, since zero rows are affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        public bool Delete(string customerToken, Guid ExamId)
        {
            var sql = "DELETE FROM [tdTraMS_Implement_Exam] WHERE [ExamId]=@ExamId";
            // Hard delete by key only. Unlike DeleteExamALL, it leaves the exam's score rows in
            // place.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new[] { new SqlParameter("@ExamId", SqlDbType.UniqueIdentifier) { SqlValue = ExamId } }) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? ExamId, Guid? ImpId, Guid? PeriodId, Guid? LinkExamId, string ExamName, string EvaluationMode, int? GradeWeight, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : ExamModel, new()
        {
            // The constant 1=1 lets every filter be appended as " AND ..." without tracking
            // whether it is the first condition.
            var strSql = new StringBuilder("SELECT * FROM [tdTraMS_Implement_Exam] WHERE 1=1 ");
            var pList = new List<SqlParameter>();
            // A null argument adds no condition; text columns are matched with like.
            void Filter(string column, SqlDbType type, object value, bool like = false)
            {
                if (value == null) return;
                // The column name doubles as the parameter name, so each filter adds at most one
                // parameter and no names clash. For like columns the value is used as given:
                // "Final%" matches names starting with Final, while a plain "Final" matches only
                // exactly.
                strSql.Append($" AND [{column}] {(like ? "like" : "=")} @{column} ");
                pList.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            Filter("ExamId", SqlDbType.UniqueIdentifier, ExamId);
            Filter("ImpId", SqlDbType.UniqueIdentifier, ImpId);
            Filter("PeriodId", SqlDbType.UniqueIdentifier, PeriodId);
            Filter("LinkExamId", SqlDbType.UniqueIdentifier, LinkExamId);
            Filter("ExamName", SqlDbType.NVarChar, ExamName, true);
            Filter("EvaluationMode", SqlDbType.NVarChar, EvaluationMode, true);
            Filter("GradeWeight", SqlDbType.Int, GradeWeight);
            Filter("DeleteSign", SqlDbType.Int, DeleteSign);
            Filter("Creator", SqlDbType.VarChar, Creator, true);
            Filter("CreateTime", SqlDbType.DateTime, CreateTime);
            Filter("UpdateUser", SqlDbType.VarChar, UpdateUser, true);
            Filter("UpdateTime", SqlDbType.DateTime, UpdateTime);
            // The order clause is added after all filters so it stays at the end of the statement.
            // Rows come back oldest first by creation time.
            strSql.Append(" order by [CreateTime] ");
            var parameters = pList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The paging helper receives the builder and parameters, and the SQL it returns is
            // executed with that same parameter array.
            var dt = helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, strSql, parameters, pageInfo), parameters);
            return ExamModel.DataTableToList<T>(dt);
        }

        /// <summary>
        /// Returns what the transaction helper reports. Scores are removed before the exam, and
        /// both deletes must match ExamId and PeriodId together, so an exam id paired with a
        /// different period removes nothing.
        /// </summary>
        public bool DeleteExamALL(string customerToken, Guid ExamID, Guid PeriodID)
        {
            // The exam and all of its scores in the period go in one transaction.
            var sqls = new List<string>
            {
                "DELETE FROM [tdTraMS_Implement_ExamScore] WHERE [ExamId]=@ExamId AND [PeriodId]=@PeriodId",
                "DELETE FROM [tdTraMS_Implement_Exam] WHERE [ExamId]=@ExamId AND [PeriodId]=@PeriodId",
            };
            // Each statement gets a fresh array because an ADO.NET SqlParameter can belong to only
            // one command's parameter collection at a time. The statement list and the parameter
            // list line up by index.
            SqlParameter[] Para() => new[] { new SqlParameter("@ExamId", SqlDbType.UniqueIdentifier) { SqlValue = ExamID }, new SqlParameter("@PeriodId", SqlDbType.UniqueIdentifier) { SqlValue = PeriodID } };
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqls, new List<SqlParameter[]> { Para(), Para() });
        }
    }
}
