/*
 * Reads and writes course records in table tdTraMS_TrainOutCourse through TableAccess. Each method
 * builds a new TableAccess from Table(), so the methods share no state. Add and Update pass all
 * fourteen column values from GetModelPara, while Exists and Delete pass only the course id.
 * Search adds one filter per argument to the table, runs the query with pageInfo, and turns the
 * returned rows into models of type T.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using TrainOutCourseModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCourse;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
    /// <summary>
    /// 外训课程（表 tdTraMS_TrainOutCourse）
    /// </summary>
    public class TrainOutCourse : ITrainOutCourse
    {
        /// <summary>
        /// GetModelPara names the same fourteen columns, so a column added here needs a matching
        /// parameter there.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainOutCourse", "TrainOutCourseId", "TrainOutEmpInfoId", "CourseName", "CourseContent", "ClassHour", "TeacherName", "TeacherCompany", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign", "BeginTime", "EndTime");

        /// <summary>
        /// Add and Update both receive the full set of parameters built from the model, not only
        /// the fields that changed.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainOutCourseModel m) => new[]
        {
            TableAccess.P("TrainOutCourseId", SqlDbType.UniqueIdentifier, m.TrainOutCourseId),
            TableAccess.P("TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, m.TrainOutEmpInfoId),
            TableAccess.P("CourseName", SqlDbType.NVarChar, m.CourseName),
            TableAccess.P("CourseContent", SqlDbType.NVarChar, m.CourseContent),
            TableAccess.P("ClassHour", SqlDbType.Decimal, m.ClassHour),
            TableAccess.P("TeacherName", SqlDbType.NVarChar, m.TeacherName),
            TableAccess.P("TeacherCompany", SqlDbType.NVarChar, m.TeacherCompany),
            TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
            TableAccess.P("BeginTime", SqlDbType.DateTime, m.BeginTime),
            TableAccess.P("EndTime", SqlDbType.DateTime, m.EndTime),
        };

        public bool Exists(string customerToken, Guid TrainOutCourseId) => Table().Exists(customerToken, TrainOutCourseId);
        public bool Add(string customerToken, TrainOutCourseModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainOutCourseModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Delete goes through SoftDelete rather than any removal that Insert or Update would
        /// perform.
        /// </summary>
        public bool Delete(string customerToken, Guid TrainOutCourseId) => Table().SoftDelete(customerToken, TrainOutCourseId);

        /// <summary>
        /// Text columns are matched with Like and the id, number, time and DelSign columns with
        /// Where. BeginTime and EndTime have no filter argument.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? TrainOutCourseId, Guid? TrainOutEmpInfoId, string CourseName, string CourseContent, decimal? ClassHour, string TeacherName, string TeacherCompany, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainOutCourseModel, new()
        {
            var data = Table().Where("TrainOutCourseId", TrainOutCourseId, SqlDbType.UniqueIdentifier).Where("TrainOutEmpInfoId", TrainOutEmpInfoId, SqlDbType.UniqueIdentifier)
                .Like("CourseName", CourseName).Like("CourseContent", CourseContent).Where("ClassHour", ClassHour, SqlDbType.Decimal).Like("TeacherName", TeacherName)
                .Like("TeacherCompany", TeacherCompany).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson)
                .Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            // The DataTable returned by Query is converted into a list of T.
            return TrainOutCourseModel.DataTableToList<T>(data);
        }
    }
}
