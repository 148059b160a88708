using System;
using System.Data;
using System.Data.SqlClient;
using ExamScoreModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Implement
{
    /// <summary>
    /// 实施-考试成绩（学员导入时写入）
    /// </summary>
    public class ExamScore
    {
        public static readonly string insertsql = "insert into [tdTraMS_Implement_ExamScore]([ExamScoreID],[ImpId],[PeriodId],[StudentId],[ExamId],[Grade],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@ExamScoreID,@ImpId,@PeriodId,@StudentId,@ExamId,@Grade,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        /// <summary>
        /// 只改成绩
        /// </summary>
        public static readonly string updatescoresql = "update [tdTraMS_Implement_ExamScore] set [Grade]=@Grade,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [ExamScoreID]=@ExamScoreID";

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
    }
}
