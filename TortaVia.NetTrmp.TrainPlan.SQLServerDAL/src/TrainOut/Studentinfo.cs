/*
 * Reads and writes trainee rows of table tdTraMS_StudentInfo through a TableAccess helper. Add and
 * Update send the full parameter set built by GetModelPara, and Delete sends only the id. Search
 * chains one filter per column, runs one paged query and maps the rows to T. No state is kept
 * between calls, since each method builds its own TableAccess.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using StudentInfoModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
    /// <summary>
    /// 外送培训学员（表 tdTraMS_StudentInfo）
    /// </summary>
    public class Studentinfo : IStudentinfo
    {
        /// <summary>
        /// The column list holds thirteen names, one for each parameter in GetModelPara, and the
        /// names must match those parameter names.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_StudentInfo", "ID", "HRCode", "Name", "Gender", "WorkPosition", "SkillLevel", "isContract", "ServiceYear", "ApplyId", "TrainOutId", "DelSign", "AddTime", "UpdateTime");

        /// <summary>
        /// Add and Update both use this array. Each property is sent with an explicit SqlDbType
        /// rather than an inferred one.
        /// </summary>
        private static SqlParameter[] GetModelPara(StudentInfoModel m) => new[]
        {
            TableAccess.P("ID", SqlDbType.UniqueIdentifier, m.ID),
            TableAccess.P("HRCode", SqlDbType.VarChar, m.HRCode),
            TableAccess.P("Name", SqlDbType.NVarChar, m.Name),
            TableAccess.P("Gender", SqlDbType.NVarChar, m.Gender),
            TableAccess.P("WorkPosition", SqlDbType.NVarChar, m.WorkPosition),
            TableAccess.P("SkillLevel", SqlDbType.NVarChar, m.SkillLevel),
            TableAccess.P("isContract", SqlDbType.Int, m.isContract),
            TableAccess.P("ServiceYear", SqlDbType.Int, m.ServiceYear),
            TableAccess.P("ApplyId", SqlDbType.VarChar, m.ApplyId),
            TableAccess.P("TrainOutId", SqlDbType.UniqueIdentifier, m.TrainOutId),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
        };

        public bool Add(string customerToken, StudentInfoModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, StudentInfoModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Only the id reaches SoftDelete, so no other field of the row is read from the caller.
        /// </summary>
        public bool Delete(string customerToken, Guid ID) => Table().SoftDelete(customerToken, ID);

        public List<T> Search<T>(string customerToken, Guid? ID, string HRCode, string Name, string Gender, string WorkPosition, string SkillLevel, int? isContract, int? ServiceYear, string ApplyId, Guid? TrainOutId, int? DelSign, DateTime? AddTime, DateTime? UpdateTime, PageInfo pageInfo) where T : StudentInfoModel, new()
        {
            // Text columns go through Like, and the other columns go through Where with their
            // SqlDbType. Paging comes from pageInfo when Query runs.
            var data = Table().Where("ID", ID, SqlDbType.UniqueIdentifier).Like("HRCode", HRCode).Like("Name", Name).Like("Gender", Gender).Like("WorkPosition", WorkPosition)
                .Like("SkillLevel", SkillLevel).Where("isContract", isContract, SqlDbType.Int).Where("ServiceYear", ServiceYear, SqlDbType.Int).Like("ApplyId", ApplyId)
                .Where("TrainOutId", TrainOutId, SqlDbType.UniqueIdentifier).Where("DelSign", DelSign, SqlDbType.Int).Where("AddTime", AddTime, SqlDbType.DateTime)
                .Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Query(customerToken, pageInfo);
            // T must derive from StudentInfoModel and have a parameterless constructor so the
            // mapper can create and fill each row.
            return StudentInfoModel.DataTableToList<T>(data);
        }
    }
}
