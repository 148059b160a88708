using System;
using System.Data;
using System.Data.SqlClient;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanCost
{
    /// <summary>
    /// 课程的授课老师（Course 的事务保存中与课程一起写入）
    /// </summary>
    public class Teacher
    {
        public static readonly string insertsql = "insert into [tdTraMS_PlanCost_Teacher]([Id],[Year],[ProjType],[ProjId],[Period],[CourseId],[ClassHour],[Cost],[ISExternal],[TeacherId],[TeacherName],[JobTitle],[Job],[Qualification],[TeacherType],[TeacherLevel],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@Id,@Year,@ProjType,@ProjId,@Period,@CourseId,@ClassHour,@Cost,@ISExternal,@TeacherId,@TeacherName,@JobTitle,@Job,@Qualification,@TeacherType,@TeacherLevel,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";

        public static readonly string updatesql = "update [tdTraMS_PlanCost_Teacher] set [Year]=@Year,[ProjType]=@ProjType,[ProjId]=@ProjId,[Period]=@Period,[CourseId]=@CourseId,[ClassHour]=@ClassHour,[Cost]=@Cost,[ISExternal]=@ISExternal,[TeacherId]=@TeacherId,[TeacherName]=@TeacherName,[JobTitle]=@JobTitle,[Job]=@Job,[Qualification]=@Qualification,[TeacherType]=@TeacherType,[TeacherLevel]=@TeacherLevel,[DeleteSign]=@DeleteSign,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [Id]=@Id";

        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Teacher model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@Id", SqlDbType.UniqueIdentifier){ SqlValue=model.Id},
                new SqlParameter("@Year", SqlDbType.Int){ SqlValue=model.Year},
                new SqlParameter("@ProjType", SqlDbType.Int){ SqlValue=model.ProjType},
                new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier){ SqlValue=model.ProjId},
                new SqlParameter("@Period", SqlDbType.Int){ SqlValue=model.Period},
                new SqlParameter("@CourseId", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.CourseId??DBNull.Value},
                new SqlParameter("@ClassHour", SqlDbType.Decimal){ SqlValue=model.ClassHour},
                new SqlParameter("@Cost", SqlDbType.Decimal){ SqlValue=model.Cost},
                new SqlParameter("@ISExternal", SqlDbType.Int){ SqlValue=model.ISExternal},
                new SqlParameter("@TeacherId", SqlDbType.VarChar){ SqlValue=(object)model.TeacherId??DBNull.Value},
                new SqlParameter("@TeacherName", SqlDbType.NVarChar){ SqlValue=(object)model.TeacherName??DBNull.Value},
                new SqlParameter("@JobTitle", SqlDbType.NVarChar){ SqlValue=(object)model.JobTitle??DBNull.Value},
                new SqlParameter("@Job", SqlDbType.NVarChar){ SqlValue=(object)model.Job??DBNull.Value},
                new SqlParameter("@Qualification", SqlDbType.NVarChar){ SqlValue=(object)model.Qualification??DBNull.Value},
                new SqlParameter("@TeacherType", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.TeacherType??DBNull.Value},
                new SqlParameter("@TeacherLevel", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.TeacherLevel??DBNull.Value},
                new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue=model.DeleteSign},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=(object)model.Creator??DBNull.Value},
                new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue=(object)model.UpdateUser??DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
            };
        }
    }
}
