/*
 * Reads and writes course arrangement rows of tdTraMS_TrainingCourseArrangement, each carrying a
 * TrainingProgramId, through the same TableAccess helper as the budget class. Table() declares the
 * table and its twenty-one columns, and GetModelPara maps a model to one typed parameter per
 * column. Exists, Add, Update and Delete hand these straight to the helper with the customer
 * token. Search turns its arguments into a chain of Like and Where conditions, runs it with the
 * paging info and maps the resulting DataTable into a list of models.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TrainingCourseArrangementModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问类:TrainingCourseArrangement（课程安排，表 tdTraMS_TrainingCourseArrangement）
    /// </summary>
    public class TrainingCourseArrangement : ITrainingCourseArrangement
    {
        /// <summary>
        /// A new TableAccess is created on every call, so conditions chained in Search or Delete
        /// never carry over to another call. TrainingCourseId comes first and is the column Delete
        /// filters on. The order here must line up with the entries in GetModelPara.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingCourseArrangement", "TrainingCourseId", "TrainingProgramId", "CourseTitle", "BeginTime", "EndTime", "TeacherId", "TeacherName", "TeacherType", "SourceRemuneration", "CountClassHour", "ClassRemuneration", "Remark", "Orders", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign", "CourseCourseware", "TeacherTypeId", "TeacherLevelId");

        /// <summary>
        /// TeacherType is stored as an Int, while TeacherTypeId and TeacherLevelId are
        /// UniqueIdentifier columns kept alongside it. SourceRemuneration is bound as text, whereas
        /// CountClassHour and ClassRemuneration are bound as Decimal. Values are passed from the
        /// model without conversion.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingCourseArrangementModel m) => new[]
        {
            TableAccess.P("TrainingCourseId", SqlDbType.UniqueIdentifier, m.TrainingCourseId),
            TableAccess.P("TrainingProgramId", SqlDbType.UniqueIdentifier, m.TrainingProgramId),
            TableAccess.P("CourseTitle", SqlDbType.NVarChar, m.CourseTitle),
            TableAccess.P("BeginTime", SqlDbType.DateTime, m.BeginTime),
            TableAccess.P("EndTime", SqlDbType.DateTime, m.EndTime),
            TableAccess.P("TeacherId", SqlDbType.NVarChar, m.TeacherId),
            TableAccess.P("TeacherName", SqlDbType.NVarChar, m.TeacherName),
            TableAccess.P("TeacherType", SqlDbType.Int, m.TeacherType),
            TableAccess.P("SourceRemuneration", SqlDbType.NVarChar, m.SourceRemuneration),
            TableAccess.P("CountClassHour", SqlDbType.Decimal, m.CountClassHour),
            TableAccess.P("ClassRemuneration", SqlDbType.Decimal, m.ClassRemuneration),
            TableAccess.P("Remark", SqlDbType.NVarChar, m.Remark),
            TableAccess.P("Orders", SqlDbType.Int, m.Orders),
            TableAccess.P("Creator", SqlDbType.NVarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.NVarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
            TableAccess.P("CourseCourseware", SqlDbType.NVarChar, m.CourseCourseware),
            TableAccess.P("TeacherTypeId", SqlDbType.UniqueIdentifier, m.TeacherTypeId),
            TableAccess.P("TeacherLevelId", SqlDbType.UniqueIdentifier, m.TeacherLevelId),
        };

        public bool Exists(string customerToken, Guid TrainingCourseId) => Table().Exists(customerToken, TrainingCourseId);
        /// <summary>
        /// Add and Update share one parameter set, so a column added to the table needs an entry in
        /// both Table() and GetModelPara.
        /// </summary>
        public bool Add(string customerToken, TrainingCourseArrangementModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingCourseArrangementModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Unlike Exists, which receives only the id value, Delete names TrainingCourseId
        /// explicitly before DeleteWhere.
        /// </summary>
        public bool Delete(string customerToken, Guid TrainingCourseId) => Table().Where("TrainingCourseId", TrainingCourseId, SqlDbType.UniqueIdentifier).DeleteWhere(customerToken);

        /// <summary>
        /// There is no argument for CourseCourseware, TeacherTypeId or TeacherLevelId. Those three
        /// columns are written by Add and Update but cannot be filtered on here.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? TrainingCourseId, Guid? TrainingProgramId, string CourseTitle, DateTime? BeginTime, DateTime? EndTime, string TeacherId, string TeacherName, int? TeacherType, string SourceRemuneration, decimal? CountClassHour, decimal? ClassRemuneration, string Remark, int? Orders, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingCourseArrangementModel, new()
        {
            // TeacherId is matched with Like, as a text column. Orders, TeacherType and the two
            // decimal amounts go through Where with their own SQL types. The chain follows the
            // table's column order.
            var data = Table().Where("TrainingCourseId", TrainingCourseId, SqlDbType.UniqueIdentifier).Where("TrainingProgramId", TrainingProgramId, SqlDbType.UniqueIdentifier).Like("CourseTitle", CourseTitle).Where("BeginTime", BeginTime, SqlDbType.DateTime).Where("EndTime", EndTime, SqlDbType.DateTime).Like("TeacherId", TeacherId).Like("TeacherName", TeacherName).Where("TeacherType", TeacherType, SqlDbType.Int).Like("SourceRemuneration", SourceRemuneration).Where("CountClassHour", CountClassHour, SqlDbType.Decimal).Where("ClassRemuneration", ClassRemuneration, SqlDbType.Decimal).Like("Remark", Remark).Where("Orders", Orders, SqlDbType.Int).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            // T has to be the model type or a subclass with a parameterless constructor, as the
            // generic constraint requires.
            return TrainingCourseArrangementModel.DataTableToList<T>(data);
        }

    }
}
