/*
 * Carries one scheduled course session of a training program and converts it to and from ADO.NET
 * data. DataRowToModel reads the 21 columns of a row by name into a new instance, and
 * DataTableToList applies it to every row in table order. ListToTable does the reverse: it builds
 * an unnamed table whose 21 columns use the same names and types, so its output can be fed back
 * into DataTableToList. The static methods share no state, and the generic parameter lets a
 * derived class with a parameterless constructor be produced directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class TrainingCourseArrangement
    {
        public TrainingCourseArrangement()
        {
            // An instance built with new starts at zero class hours, and DataRowToModel overwrites
            // this with the row's value.
            CountClassHour = 0;
        }

        public Guid TrainingCourseId { get; set; }

        public Guid TrainingProgramId { get; set; }

        public string CourseTitle { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }

        public string TeacherId { get; set; }

        public string TeacherName { get; set; }

        /// <summary>
        /// This integer and the nullable TeacherTypeId are separate properties mapped to separate
        /// columns, and neither is derived from the other here.
        /// </summary>
        public int TeacherType { get; set; }

        public string SourceRemuneration { get; set; }

        /// <summary>
        /// Decimal, so fractional hours such as 1.5 can be stored. The row column must hold decimal
        /// as well, because Field&lt;decimal&gt; does not convert from int or double and throws
        /// InvalidCastException instead.
        /// </summary>
        public decimal CountClassHour { get; set; }

        public decimal ClassRemuneration { get; set; }

        public string Remark { get; set; }

        public int Orders { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int DelSign { get; set; }

        public string CourseCourseware { get; set; }

        /// <summary>
        /// 对应讲师类别ID
        /// </summary>
        public Nullable<Guid> TeacherTypeId { get; set; }

        /// <summary>
        /// 对应讲师等级ID
        /// </summary>
        public Nullable<Guid> TeacherLevelId { get; set; }

        #region DataRow转为Model对象

        /// <summary>
        /// DataRow转为Model
        /// </summary>
        /// <param name="row">数据行</param>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingCourseArrangement, new()
        {
            // If the row holds DBNull in any non-nullable value column, InvalidCastException is
            // thrown. These columns are the two Guid keys, BeginTime, EndTime, TeacherType,
            // CountClassHour, ClassRemuneration, Orders, AddTime and DelSign. The strings,
            // UpdateTime, TeacherTypeId and TeacherLevelId come back as null for DBNull. A column
            // name missing from the row throws ArgumentException.
            T model = new T()
            {
                TrainingCourseId = row.Field<Guid>("TrainingCourseId"),
                TrainingProgramId = row.Field<Guid>("TrainingProgramId"),
                CourseTitle = row.Field<string>("CourseTitle"),
                BeginTime = row.Field<DateTime>("BeginTime"),
                EndTime = row.Field<DateTime>("EndTime"),
                TeacherId = row.Field<string>("TeacherId"),
                TeacherName = row.Field<string>("TeacherName"),
                TeacherType = row.Field<int>("TeacherType"),
                SourceRemuneration = row.Field<string>("SourceRemuneration"),
                CountClassHour = row.Field<decimal>("CountClassHour"),
                ClassRemuneration = row.Field<decimal>("ClassRemuneration"),
                Remark = row.Field<string>("Remark"),
                Orders = row.Field<int>("Orders"),
                Creator = row.Field<string>("Creator"),
                AddTime = row.Field<DateTime>("AddTime"),
                UpdatePerson = row.Field<string>("UpdatePerson"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DelSign = row.Field<int>("DelSign"),
                CourseCourseware = row.Field<string>("CourseCourseware"),
                TeacherTypeId = row.Field<Guid?>("TeacherTypeId"),
                TeacherLevelId = row.Field<Guid?>("TeacherLevelId")
            };
            return model;
        }

        #endregion

        #region DataTable转为List<T>

        /// <summary>
        /// DataTable转为List
        /// </summary>
        /// <param name="dt">数据表</param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingCourseArrangement, new()
        {
            // The capacity matches the row count, and rows are visited by index, so the list keeps
            // the table's row order. A table with no rows yields an empty list.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }
        #endregion

        #region List<T>转为DataTable

        /// <summary>
        /// List<T>转为DataTable
        /// </summary>
        /// <param name="list">集合</param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingCourseArrangement
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("TrainingCourseId", typeof(Guid));
            dt.Columns.Add("TrainingProgramId", typeof(Guid));
            dt.Columns.Add("CourseTitle", typeof(string));
            dt.Columns.Add("BeginTime", typeof(DateTime));
            dt.Columns.Add("EndTime", typeof(DateTime));
            dt.Columns.Add("TeacherId", typeof(string));
            dt.Columns.Add("TeacherName", typeof(string));
            dt.Columns.Add("TeacherType", typeof(int));
            dt.Columns.Add("SourceRemuneration", typeof(string));
            dt.Columns.Add("CountClassHour", typeof(decimal));
            dt.Columns.Add("ClassRemuneration", typeof(decimal));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Orders", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            // UpdateTime, TeacherTypeId and TeacherLevelId are nullable properties, but a
            // DataColumn type cannot be Nullable<T>. The plain type is used, and null is stored as
            // DBNull, which new columns accept by default.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("CourseCourseware", typeof(string));
            dt.Columns.Add("TeacherTypeId", typeof(Guid));
            dt.Columns.Add("TeacherLevelId", typeof(Guid));

            // Example: an item with CountClassHour = 2.5 and TeacherLevelId = null gives a row
            // holding 2.5 and DBNull, and DataRowToModel reads them back as 2.5 and null.
            foreach (T item in list)
            {
                DataRow row = dt.NewRow();
                row.SetField<Guid>("TrainingCourseId", item.TrainingCourseId);
                row.SetField<Guid>("TrainingProgramId", item.TrainingProgramId);
                row.SetField<string>("CourseTitle", item.CourseTitle);
                row.SetField<DateTime>("BeginTime", item.BeginTime);
                row.SetField<DateTime>("EndTime", item.EndTime);
                row.SetField<string>("TeacherId", item.TeacherId);
                row.SetField<string>("TeacherName", item.TeacherName);
                row.SetField<int>("TeacherType", item.TeacherType);
                row.SetField<string>("SourceRemuneration", item.SourceRemuneration);
                row.SetField<decimal>("CountClassHour", item.CountClassHour);
                row.SetField<decimal>("ClassRemuneration", item.ClassRemuneration);
                row.SetField<string>("Remark", item.Remark);
                row.SetField<int>("Orders", item.Orders);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<DateTime>("AddTime", item.AddTime);
                row.SetField<string>("UpdatePerson", item.UpdatePerson);
                row.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                row.SetField<int>("DelSign", item.DelSign);
                row.SetField<string>("CourseCourseware", item.CourseCourseware);
                row.SetField<Guid?>("TeacherTypeId", item.TeacherTypeId);
                row.SetField<Guid?>("TeacherLevelId", item.TeacherLevelId);
                // Rows.Add attaches the row in the Added state; without it, the row from NewRow
                // would not appear in the returned table.
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
    }
}
