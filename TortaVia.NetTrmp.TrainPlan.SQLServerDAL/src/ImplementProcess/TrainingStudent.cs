/*
 * Reads and writes training-student rows by building a fresh TableAccess for the table and columns
 * each time, then chaining filters on it before running an insert, update, delete, existence check
 * or paged query. GetModelPara turns a model into one typed parameter per column for Add and
 * Update. Search maps the resulting table back to the caller's model type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TrainingStudentModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingStudent;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问类:TrainingStudent（培训学员，表 tdTraMS_TrainingStudent）
    /// </summary>
    public class TrainingStudent : ITrainingStudent
    {
        /// <summary>
        /// Each call returns a new TableAccess, so filters chained in one method never carry over
        /// into another. The column list and the parameters in GetModelPara name the same sixteen
        /// columns and must be changed together.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingStudent", "TrainingStudentId", "TrainingProgramId", "StudentId", "StudentName", "Company", "CompanyName", "RealIDCard", "Sex", "Job", "WorkType", "Source", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign");

        /// <summary>
        /// The SQL types are set per column. Source and DelSign go as Int, Creator and UpdatePerson
        /// as VarChar, and the other text fields as NVarChar.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingStudentModel m) => new[]
        {
            TableAccess.P("TrainingStudentId", SqlDbType.UniqueIdentifier, m.TrainingStudentId),
            TableAccess.P("TrainingProgramId", SqlDbType.UniqueIdentifier, m.TrainingProgramId),
            TableAccess.P("StudentId", SqlDbType.NVarChar, m.StudentId),
            TableAccess.P("StudentName", SqlDbType.NVarChar, m.StudentName),
            TableAccess.P("Company", SqlDbType.NVarChar, m.Company),
            TableAccess.P("CompanyName", SqlDbType.NVarChar, m.CompanyName),
            TableAccess.P("RealIDCard", SqlDbType.NVarChar, m.RealIDCard),
            TableAccess.P("Sex", SqlDbType.NVarChar, m.Sex),
            TableAccess.P("Job", SqlDbType.NVarChar, m.Job),
            TableAccess.P("WorkType", SqlDbType.NVarChar, m.WorkType),
            TableAccess.P("Source", SqlDbType.Int, m.Source),
            TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
        };

        /// <summary>
        /// Only the id is passed here, so the check covers that one key and no other column.
        /// </summary>
        public bool Exists(string customerToken, Guid TrainingStudentId) => Table().Exists(customerToken, TrainingStudentId);
        /// <summary>
        /// Add and Update both send the full set of sixteen parameters, so the model must carry
        /// every column value, not just the changed ones.
        /// </summary>
        public bool Add(string customerToken, TrainingStudentModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingStudentModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Deletes by the single id filter. StudentDelete is the variant that can combine the
        /// program and Source filters.
        /// </summary>
        public bool Delete(string customerToken, Guid TrainingStudentId) => Table().Where("TrainingStudentId", TrainingStudentId, SqlDbType.UniqueIdentifier).DeleteWhere(customerToken);

        /// <summary>按学员ID、方案ID、来源（0本院 1报名 2外部平台）删除学员</summary>
        public bool StudentDelete(string customerToken, Guid? trainingStudentId, Guid? trainingProgramId, int? source)
            => Table().Where("TrainingStudentId", trainingStudentId, SqlDbType.UniqueIdentifier).Where("TrainingProgramId", trainingProgramId, SqlDbType.UniqueIdentifier).Where("Source", source, SqlDbType.Int).DeleteWhere(customerToken);

        /// <summary>searchText 匹配学员账号、姓名、单位名称</summary>
        public List<T> Search<T>(string customerToken, Guid? TrainingStudentId, Guid? TrainingProgramId, string StudentId, string StudentName, string Company, string CompanyName, string RealIDCard, string Sex, string Job, string WorkType, int? Source, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, string searchText, PageInfo pageInfo) where T : TrainingStudentModel, new()
        {
            // Ids, Source, the two times and DelSign are chained with Where, and the text fields
            // with Like. searchText is applied through LikeAny to StudentId, StudentName and
            // CompanyName, but not to Company. Paging goes in through Query.
            var data = Table().Where("TrainingStudentId", TrainingStudentId, SqlDbType.UniqueIdentifier).Where("TrainingProgramId", TrainingProgramId, SqlDbType.UniqueIdentifier).Like("StudentId", StudentId).Like("StudentName", StudentName)
                .Like("Company", Company).Like("CompanyName", CompanyName).Like("RealIDCard", RealIDCard).Like("Sex", Sex).Like("Job", Job).Like("WorkType", WorkType).Where("Source", Source, SqlDbType.Int)
                .Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int)
                .LikeAny(searchText, "StudentId", "StudentName", "CompanyName").Query(customerToken, pageInfo);
            // The queried DataTable is converted into a list of the requested model type T.
            return TrainingStudentModel.DataTableToList<T>(data);
        }
    }
}
