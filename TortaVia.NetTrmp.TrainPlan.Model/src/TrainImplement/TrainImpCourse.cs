/*
 * Converts course-catalogue entries of an implementation plan between DataRow/DataTable form and
 * TrainImpCourse objects. DataRowToModel maps the 24 named columns of one row onto a new instance,
 * and DataTableToList repeats that for every row. ListToTable rebuilds a table with the same 24
 * columns, one row per item. Nullable properties travel as DBNull in a table. WorkType is the
 * exception on reading: a null there becomes 0, so a null WorkType does not survive a
 * table-to-model-to-table round trip.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement
{
    /// <summary>
    /// 实施方案-课程目录模型
    /// </summary>
    [Serializable]
    public class TrainImpCourse
    {
        /// <summary>
        /// New instances start with CountClassHour set to zero. DataRowToModel then overwrites it
        /// with the row's value.
        /// </summary>
        public TrainImpCourse()
        {
            CountClassHour = Decimal.Zero;
        }

        public Guid TrainCourseId { get; set; }

        public Guid TrainImpId { get; set; }

        public string CourseName { get; set; }

        public DateTime? BeginTime { get; set; }

        public DateTime? EndTime { get; set; }

        public string TeacherId { get; set; }

        public string TeacherName { get; set; }

        public int? TeacherType { get; set; }

        public decimal CountClassHour { get; set; }

        public decimal Cost { get; set; }

        public string SourceRemuneration { get; set; }

        public string Remark { get; set; }

        public int Orders { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int DelSign { get; set; }

        /// <summary>
        /// 年度
        /// </summary>
        public int Year { get; set; }

        public string CourseCourseware { get; set; }

        public int? WorkType { get; set; }

        /// <summary>
        /// 师资类型ID
        /// </summary>
        public Guid? TeacherTypeId { get; set; }

        /// <summary>
        /// 讲师级别ID
        /// </summary>
        public Guid? TeacherLevelId { get; set; }

        /// <summary>
        /// 考评得分
        /// </summary>
        public decimal? EvaluationScore { get; set; }


        /// <summary>
        /// Fills a new T column by column. Nullable and string properties take null from DBNull
        /// cells. Non-nullable ones throw InvalidCastException on DBNull: the two Guid ids,
        /// CountClassHour, Cost, Orders, AddTime, DelSign and Year. Every column name must exist in
        /// the row, or the read throws.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainImpCourse, new()
        {
            T model = new T();

            model.TrainCourseId = row.Field<Guid>("TrainCourseId");
            model.TrainImpId = row.Field<Guid>("TrainImpId");
            model.CourseName = row.Field<string>("CourseName");
            // BeginTime and EndTime are nullable here, so a course with no scheduled times loads
            // without error.
            model.BeginTime = row.Field<DateTime?>("BeginTime");
            model.EndTime = row.Field<DateTime?>("EndTime");
            model.TeacherId = row.Field<string>("TeacherId");
            model.TeacherName = row.Field<string>("TeacherName");
            model.TeacherType = row.Field<int?>("TeacherType");
            // CountClassHour and Cost are read as non-nullable decimals, so a DBNull in either
            // cell throws here. The constructor's zero does not act as a fallback.
            model.CountClassHour = row.Field<decimal>("CountClassHour");
            model.Cost = row.Field<decimal>("Cost");
            model.SourceRemuneration = row.Field<string>("SourceRemuneration");
            model.Remark = row.Field<string>("Remark");
            model.Orders = row.Field<int>("Orders");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");
            // Year is a non-nullable int, so the source row must always carry a year.
            model.Year = row.Field<int>("Year");
            model.CourseCourseware = row.Field<string>("CourseCourseware");
            // DBNull is coerced to 0 even though the property is nullable. For example, a row with
            // DBNull in WorkType loads as 0, and ListToTable then writes 0 back rather than
            // DBNull.
            model.WorkType = row.Field<int?>("WorkType") ?? 0;
            // These three nullable reads keep DBNull as null, unlike WorkType above.
            model.TeacherTypeId = row.Field<Guid?>("TeacherTypeId");
            model.TeacherLevelId = row.Field<Guid?>("TeacherLevelId");
            model.EvaluationScore = row.Field<decimal?>("EvaluationScore");

            return model;
        }

        /// <summary>
        /// Converts each row with DataRowToModel, in table order, into a list sized to the row
        /// count. An empty table yields an empty list.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainImpCourse, new()
        {
            List<T> modelList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;
        }

        /// <summary>
        /// 构建符合模型属性的DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainImpCourse
        {
            // Column types mirror the properties, with nullable properties declared by their
            // underlying type, since DataColumn types cannot be nullable. The names match those
            // read in DataRowToModel, so the result can be fed back through DataTableToList.
            var modelTable = new DataTable();
            modelTable.Columns.Add("TrainCourseId", typeof(Guid));
            modelTable.Columns.Add("TrainImpId", typeof(Guid));
            modelTable.Columns.Add("CourseName", typeof(string));
            modelTable.Columns.Add("BeginTime", typeof(DateTime));
            modelTable.Columns.Add("EndTime", typeof(DateTime));
            modelTable.Columns.Add("TeacherId", typeof(string));
            modelTable.Columns.Add("TeacherName", typeof(string));
            modelTable.Columns.Add("TeacherType", typeof(int));
            modelTable.Columns.Add("CountClassHour", typeof(decimal));
            modelTable.Columns.Add("Cost", typeof(decimal));
            modelTable.Columns.Add("SourceRemuneration", typeof(string));
            modelTable.Columns.Add("Remark", typeof(string));
            modelTable.Columns.Add("Orders", typeof(int));
            modelTable.Columns.Add("Creator", typeof(string));
            modelTable.Columns.Add("AddTime", typeof(DateTime));
            modelTable.Columns.Add("UpdatePerson", typeof(string));
            modelTable.Columns.Add("UpdateTime", typeof(DateTime));
            modelTable.Columns.Add("DelSign", typeof(int));
            modelTable.Columns.Add("Year", typeof(int));
            modelTable.Columns.Add("CourseCourseware", typeof(string));
            modelTable.Columns.Add("WorkType", typeof(int));
            modelTable.Columns.Add("TeacherTypeId", typeof(Guid));
            modelTable.Columns.Add("TeacherLevelId", typeof(Guid));
            modelTable.Columns.Add("EvaluationScore", typeof(decimal));

            // Each item adds exactly one row, in enumeration order. A null list throws when
            // enumeration starts.
            foreach (var item in list)
            {
                var row = modelTable.NewRow();

                row.SetField("TrainCourseId", item.TrainCourseId);
                row.SetField("TrainImpId", item.TrainImpId);
                row.SetField("CourseName", item.CourseName);
                // A null BeginTime or EndTime is written as DBNull by SetField, and reads back as
                // null.
                row.SetField("BeginTime", item.BeginTime);
                row.SetField("EndTime", item.EndTime);
                row.SetField("TeacherId", item.TeacherId);
                row.SetField("TeacherName", item.TeacherName);
                row.SetField("TeacherType", item.TeacherType);
                row.SetField("CountClassHour", item.CountClassHour);
                row.SetField("Cost", item.Cost);
                row.SetField("SourceRemuneration", item.SourceRemuneration);
                row.SetField("Remark", item.Remark);
                row.SetField("Orders", item.Orders);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                row.SetField("Year", item.Year);
                row.SetField("CourseCourseware", item.CourseCourseware);
                // WorkType can reach here only as null when the object was built outside
                // DataRowToModel. In that case SetField writes DBNull.
                row.SetField("WorkType", item.WorkType);
                row.SetField("TeacherTypeId", item.TeacherTypeId);
                row.SetField("TeacherLevelId", item.TeacherLevelId);
                // A null EvaluationScore is stored as DBNull, so a missing score stays distinct
                // from a score of zero.
                row.SetField("EvaluationScore", item.EvaluationScore);

                modelTable.Rows.Add(row);
            }

            return modelTable;
        }
    }
}
