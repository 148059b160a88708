/*
 * Reads and writes exam score rows, one per student and exam within a period, on the customer
 * database chosen by the token. Add and Update share GetModelPara. UpdateScoreOnly instead pairs
 * updatescoresql with the smaller GetUpdateScoreModelPara, so only the grade and update stamp
 * change. Search builds its WHERE clause from non-null filters and passes it through the paging
 * helper. UpdateSocreResult fills in missing scores with zero for a whole period in a single
 * set-based insert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using ExamScoreModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Implement
{
    /// <summary>
    /// 实施-考试成绩（学员导入时写入）
    /// </summary>
    public class ExamScore : IExamScore
    {
        public static readonly string insertsql = "insert into [tdTraMS_Implement_ExamScore]([ExamScoreID],[ImpId],[PeriodId],[StudentId],[ExamId],[Grade],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@ExamScoreID,@ImpId,@PeriodId,@StudentId,@ExamId,@Grade,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        /// <summary>
        /// 只改成绩
        /// </summary>
        public static readonly string updatescoresql = "update [tdTraMS_Implement_ExamScore] set [Grade]=@Grade,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [ExamScoreID]=@ExamScoreID";

        /// <summary>
        /// Supplies the parameters for both insertsql and updatesql. Grade is sent as a decimal,
        /// and nullable text fields and UpdateTime become DBNull so the database stores NULL
        /// instead of seeing a missing parameter.
        /// </summary>
        public static SqlParameter[] GetModelPara(ExamScoreModel model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@ExamScoreID", SqlDbType.UniqueIdentifier){ SqlValue=model.ExamScoreID},
                new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier){ SqlValue=model.ImpId},
                new SqlParameter("@PeriodId", SqlDbType.UniqueIdentifier){ SqlValue=model.PeriodId},
                new SqlParameter("@StudentId", SqlDbType.UniqueIdentifier){ SqlValue=model.StudentId},
                new SqlParameter("@ExamId", SqlDbType.UniqueIdentifier){ SqlValue=model.ExamId},
                new SqlParameter("@Grade", SqlDbType.Decimal){ SqlValue=model.Grade},
                new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=(object)model.Creator??DBNull.Value},
                new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue=(object)model.UpdateUser??DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
            };
        }

        /// <summary>
        /// Supplies exactly the four placeholders of updatescoresql. StudentId, ExamId, Creator and
        /// the other columns therefore keep their stored values.
        /// </summary>
        public static SqlParameter[] GetUpdateScoreModelPara(ExamScoreModel model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@ExamScoreID", SqlDbType.UniqueIdentifier){ SqlValue=model.ExamScoreID},
                new SqlParameter("@Grade", SqlDbType.Decimal){ SqlValue=model.Grade},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue=(object)model.UpdateUser??DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
            };
        }
            /// <summary>
            /// Keyed on ExamScoreID. Every other column, including StudentId and ExamId, is
            /// overwritten from the model.
            /// </summary>
            public static readonly string updatesql = "update [tdTraMS_Implement_ExamScore] set [ImpId]=@ImpId,[PeriodId]=@PeriodId,[StudentId]=@StudentId,[ExamId]=@ExamId,[Grade]=@Grade,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [ExamScoreID]=@ExamScoreID";

        public bool Add(string customerToken, ExamScoreModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        public bool Update(string customerToken, ExamScoreModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        public bool Delete(string customerToken, Guid ExamScoreID)
        {
            var sql = "DELETE FROM [tdTraMS_Implement_ExamScore] WHERE [ExamScoreID]=@ExamScoreID";
            // Removes one score row by its id and returns false when no row matched.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new[] { new SqlParameter("@ExamScoreID", SqlDbType.UniqueIdentifier) { SqlValue = ExamScoreID } }) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? ExamScoreID, Guid? ImpId, Guid? PeriodId, Guid? StudentId, Guid? ExamId, decimal? Grade, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : ExamScoreModel, new()
        {
            // As in the other searches, 1=1 lets each filter start with AND. This statement adds
            // no ORDER BY of its own.
            var strSql = new StringBuilder("SELECT * FROM [tdTraMS_Implement_ExamScore] WHERE 1=1 ");
            var pList = new List<SqlParameter>();
            // A null argument adds no condition; text columns are matched with like.
            void Filter(string column, SqlDbType type, object value, bool like = false)
            {
                if (value == null) return;
                strSql.Append($" AND [{column}] {(like ? "like" : "=")} @{column} ");
                pList.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            Filter("ExamScoreID", SqlDbType.UniqueIdentifier, ExamScoreID);
            Filter("ImpId", SqlDbType.UniqueIdentifier, ImpId);
            Filter("PeriodId", SqlDbType.UniqueIdentifier, PeriodId);
            Filter("StudentId", SqlDbType.UniqueIdentifier, StudentId);
            Filter("ExamId", SqlDbType.UniqueIdentifier, ExamId);
            // Grade is matched exactly, so a filter of 85 does not match a stored 85.5.
            Filter("Grade", SqlDbType.Decimal, Grade);
            Filter("DeleteSign", SqlDbType.Int, DeleteSign);
            Filter("Creator", SqlDbType.VarChar, Creator, true);
            Filter("CreateTime", SqlDbType.DateTime, CreateTime);
            Filter("UpdateUser", SqlDbType.VarChar, UpdateUser, true);
            Filter("UpdateTime", SqlDbType.DateTime, UpdateTime);
            var parameters = pList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            var dt = helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, strSql, parameters, pageInfo), parameters);
            return ExamScoreModel.DataTableToList<T>(dt);
        }

        /// <summary>
        /// Adds a zero score for every student and exam of the period that has none yet.
        /// </summary>
        public bool UpdateSocreResult(string customerToken, Guid PeriodID)
        {
            // Pairs every live exam of the period with every live student of the same period. For
            // example, 3 exams and 20 students give 60 pairs; if 15 already have a score row, 45
            // rows are inserted with grade 0 and DeleteSign 0. The not exists check sees any score
            // row for the pair, whatever its DeleteSign. UpdateUser and UpdateTime are not listed,
            // so they get the column default or NULL.
            var sql = @"insert into [tdTraMS_Implement_ExamScore]([ExamScoreID],[ImpId],[PeriodId],[StudentId],[ExamId],[Grade],[DeleteSign],[Creator],[CreateTime])
select newid(),exam.[ImpId],exam.[PeriodId],student.[StudentId],exam.[ExamId],0,0,student.[Creator],getdate()
from [tdTraMS_Implement_Exam] exam inner join [tdTraMS_Implement_Student] student on student.[PeriodId]=exam.[PeriodId]
where exam.[PeriodId]=@PeriodId and exam.[DeleteSign]=0 and student.[DeleteSign]=0
and not exists(select 1 from [tdTraMS_Implement_ExamScore] score where score.[ExamId]=exam.[ExamId] and score.[StudentId]=student.[StudentId])";
            DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new[] { new SqlParameter("@PeriodId", SqlDbType.UniqueIdentifier) { SqlValue = PeriodID } });
            // The affected row count is not inspected, so true is returned even when no score was
            // missing.
            return true;
        }

        public bool UpdateScoreOnly(string customerToken, ExamScoreModel model)
        {
            // Returns false when no row has the model's ExamScoreID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatescoresql, GetUpdateScoreModelPara(model)) > 0;
        }
    }
}
