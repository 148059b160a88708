/*
 * Holds one course attended by an out-posted employee, keyed by its own id and linked by
 * TrainOutEmpInfoId, with name, content, hours, teacher and an optional time span. DataRowToModel
 * maps a DataRow onto a new model by column name; DataTableToList applies it to each row in order;
 * ListToTable builds a new table with the fourteen columns DataRowToModel reads, one row per item,
 * so conversion works both ways.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    /// <summary>
    /// BeginTime and EndTime are nullable, but nothing here checks that one comes before the other.
    /// </summary>
    [Serializable]
    public class TrainOutCourse
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public TrainOutCourse()
        {
        }

        /// <summary>
        /// 课程情况Id
        /// </summary>
        public System.Guid TrainOutCourseId { get; set; }
        /// <summary>
        /// 外派人员信息Id
        /// </summary>
        public System.Guid TrainOutEmpInfoId { get; set; }
        /// <summary>
        /// 课程名称
        /// </summary>
        public string CourseName { get; set; }
        /// <summary>
        /// 课程内容
        /// </summary>
        public string CourseContent { get; set; }
        /// <summary>
        /// 课时
        /// </summary>
        public decimal ClassHour { get; set; }
        /// <summary>
        /// 授课教师
        /// </summary>
        public string TeacherName { get; set; }
        /// <summary>
        /// 授课教师单位
        /// </summary>
        public string TeacherCompany { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime AddTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public Nullable<System.DateTime> UpdateTime { get; set; }
        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 课程开始时间
        /// </summary>
        public Nullable<System.DateTime> BeginTime { get; set; }
        /// <summary>
        /// 课程结束时间
        /// </summary>
        public Nullable<System.DateTime> EndTime { get; set; }

        /// <summary>
        /// 将 DataRow 转换为模型对象
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="row">输入 DataRow</param>
        /// <returns>模型对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutCourse, new()
        {
            // new T() allows a subclass, but only the fourteen properties below are filled. Field
            // does a direct cast, so a missing column, or DBNull in a non-nullable column such as
            // ClassHour or AddTime, throws.
            T module = new T();
            module.TrainOutCourseId = row.Field<System.Guid>("TrainOutCourseId");
            module.TrainOutEmpInfoId = row.Field<System.Guid>("TrainOutEmpInfoId");
            module.CourseName = row.Field<string>("CourseName");
            module.CourseContent = row.Field<string>("CourseContent");
            // ClassHour is a decimal, so fractional hours such as 1.5 keep their exact value; the
            // column must hold a decimal, since Field does not convert other numeric types.
            module.ClassHour = row.Field<decimal>("ClassHour");
            module.TeacherName = row.Field<string>("TeacherName");
            module.TeacherCompany = row.Field<string>("TeacherCompany");
            module.Creator = row.Field<string>("Creator");
            module.AddTime = row.Field<System.DateTime>("AddTime");
            module.UpdatePerson = row.Field<string>("UpdatePerson");
            module.UpdateTime = row.Field<Nullable<System.DateTime>>("UpdateTime");
            module.DelSign = row.Field<int>("DelSign");
            // Read as nullable DateTime, so a course with no scheduled start or end gives null
            // instead of throwing.
            module.BeginTime = row.Field<Nullable<System.DateTime>>("BeginTime");
            module.EndTime = row.Field<Nullable<System.DateTime>>("EndTime");


            return module;
        }

        /// <summary>
        /// 将 DataTable 转换为模型列表
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="dt">输入 DataTable</param>
        /// <returns>模型列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOutCourse, new()
        {
            // The list is presized to the row count and filled in row order; an empty table
            // returns an empty list.
            List<T> list = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(TrainOutCourse.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }


        /// <summary>
        /// 将 IEnumerable 转换为 DataTable
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="list">类型集合</param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOutCourse
        {
            DataTable dt = new System.Data.DataTable();
            // The column types mirror the property types, with nullable properties stored as plain
            // columns that accept DBNull.
            dt.Columns.Add("TrainOutCourseId", typeof(System.Guid));
            dt.Columns.Add("TrainOutEmpInfoId", typeof(System.Guid));
            dt.Columns.Add("CourseName", typeof(string));
            dt.Columns.Add("CourseContent", typeof(string));
            dt.Columns.Add("ClassHour", typeof(decimal));
            dt.Columns.Add("TeacherName", typeof(string));
            dt.Columns.Add("TeacherCompany", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            // DataTable columns don't take Nullable types, so BeginTime and EndTime are plain
            // DateTime columns.
            dt.Columns.Add("BeginTime", typeof(System.DateTime)); 
            dt.Columns.Add("EndTime", typeof(System.DateTime)); 

            // A null list throws here. An empty one returns the fourteen-column table with no
            // rows.
            foreach (var item in list)
            {
                DataRow row = dt.NewRow();

                row.SetField("TrainOutCourseId", item.TrainOutCourseId);
                row.SetField("TrainOutEmpInfoId", item.TrainOutEmpInfoId);
                row.SetField("CourseName", item.CourseName);
                row.SetField("CourseContent", item.CourseContent);
                row.SetField("ClassHour", item.ClassHour);
                row.SetField("TeacherName", item.TeacherName);
                row.SetField("TeacherCompany", item.TeacherCompany);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                // A null BeginTime or EndTime becomes DBNull in the row and comes back as null
                // through DataRowToModel.
                row.SetField("BeginTime", item.BeginTime);
                row.SetField("EndTime", item.EndTime);

                // NewRow built the row detached; adding it here puts it into the table.
                dt.Rows.Add(row);
            }

            return dt;
        }


    }
}
