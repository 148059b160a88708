using System;
using System.Data;
using System.Data.SqlClient;
using ExamModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Exam;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Implement
{
    /// <summary>
    /// 实施-考试（学员导入时与学员、成绩一起写入）
    /// </summary>
    public class Exam
    {
        public static readonly string insertsql = "insert into [tdTraMS_Implement_Exam]([ExamId],[ImpId],[PeriodId],[LinkExamId],[ExamName],[EvaluationMode],[GradeWeight],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@ExamId,@ImpId,@PeriodId,@LinkExamId,@ExamName,@EvaluationMode,@GradeWeight,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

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
    }
}
