/*
 * Converts between ADO.NET rows and Course objects. DataRowToModel reads one row's seventeen
 * columns by name into a new model, and DataTableToList applies it to each row in table order.
 * ListToTable builds a fresh table whose column names and types match what the reader expects, so
 * the two directions round-trip. No state is kept between calls; every method works only on its
 * arguments.
 */
using System;
using System.Data;
using System.Collections.Generic;
namespace TortaVia.NetTrmp.TrainPlan.Model.PlanCost
{
    /// <summary>
    /// 实体类PlanCostCourseInfo 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class Course
    {
        /// <summary>
        /// Satisfies the new() constraint used by the reader methods; until filled, Period,
        /// ClassHour and Cost are zero, BTime and ETime are DateTime.MinValue and the strings are
        /// null.
        /// </summary>
        public Course() { }
        #region Model
        /// <summary>
        /// 主键(增加师资编号)
        /// </summary>
        public Guid CourseId { get; set; }
        /// <summary>
        /// 年度
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// 计划类型:1.年度 2.季度 3.月度
        /// </summary>
        public int ProjType { get; set; }
        /// <summary>
        /// 计划ID
        /// </summary>
        public Guid ProjId { get; set; }
        /// <summary>
        /// 期数(增加次数)
        /// </summary>
        public int Period { get; set; }
        /// <summary>
        /// 课程名称(备课人姓名)
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 课时
        /// </summary>
        public decimal ClassHour { get; set; }
        /// <summary>
        /// 课酬成本
        /// </summary>
        public decimal Cost { get; set; }
        /// <summary>
        /// 授课形式
        /// </summary>
        public string TeachForm { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime ETime { get; set; }
        /// <summary>
        /// 备注(年度增加师资说明)
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 删除标识
        /// </summary>
        public int DeleteSign { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        #endregion Model

        #region

        /// <summary>
        /// A type derived from Course may be requested, but only the seventeen Course columns are
        /// copied; a missing column name throws ArgumentException.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Course, new()
        {
            T model = new T();

            model.CourseId = row.Field<Guid>("CourseId");
            model.Year = row.Field<int>("Year");
            model.ProjType = row.Field<int>("ProjType");
            model.ProjId = row.Field<Guid>("ProjId");
            model.Period = row.Field<int>("Period");
            model.Name = row.Field<string>("Name");
            // ClassHour and Cost are unboxed as decimal, so the column must hold decimal values; a
            // double or int stored there throws InvalidCastException rather than being converted.
            model.ClassHour = row.Field<decimal>("ClassHour");
            model.Cost = row.Field<decimal>("Cost");
            model.TeachForm = row.Field<string>("TeachForm");
            // BTime and ETime are non-nullable, so a DBNull in either throws InvalidCastException;
            // only UpdateTime below is read as nullable and tolerates a missing value.
            model.BTime = row.Field<DateTime>("BTime");
            model.ETime = row.Field<DateTime>("ETime");
            model.Remark = row.Field<string>("Remark");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");

            return model;
        }

        public static List<T> DataTableToList<T>(DataTable dt) where T : Course, new()
        {
            // Capacity matches the row count, so adding never reallocates; zero rows give an empty
            // list, and a null table throws NullReferenceException on dt.Rows.
            List<T> listModel = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                listModel.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return listModel;
        }

        /// <summary>
        /// Only reads properties, so T needs no new() constraint. A null sequence throws
        /// NullReferenceException in the foreach, and an empty one returns the columns with no
        /// rows.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Course
        {
            DataTable dt = new DataTable();
            // SetField looks columns up by name, so every column must be declared here before the
            // loop, or the write throws ArgumentException.
            dt.Columns.Add("CourseId", typeof(Guid));
            dt.Columns.Add("Year", typeof(int));
            dt.Columns.Add("ProjType", typeof(int));
            dt.Columns.Add("ProjId", typeof(Guid));
            dt.Columns.Add("Period", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("ClassHour", typeof(decimal));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("TeachForm", typeof(string));
            dt.Columns.Add("BTime", typeof(DateTime));
            dt.Columns.Add("ETime", typeof(DateTime));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            foreach (var model in list)
            {
                var row = dt.NewRow();
                row.SetField("CourseId", model.CourseId);
                row.SetField("Year", model.Year);
                row.SetField("ProjType", model.ProjType);
                row.SetField("ProjId", model.ProjId);
                row.SetField("Period", model.Period);
                row.SetField("Name", model.Name);
                row.SetField("ClassHour", model.ClassHour);
                row.SetField("Cost", model.Cost);
                row.SetField("TeachForm", model.TeachForm);
                // BTime and ETime are written exactly as held, with no check that one precedes the
                // other; a model never given times writes DateTime.MinValue.
                row.SetField("BTime", model.BTime);
                row.SetField("ETime", model.ETime);
                row.SetField("Remark", model.Remark);
                row.SetField("DeleteSign", model.DeleteSign);
                row.SetField("Creator", model.Creator);
                row.SetField("CreateTime", model.CreateTime);
                row.SetField("UpdateUser", model.UpdateUser);
                // UpdateTime is DateTime? while its column is DateTime; SetField writes DBNull for
                // null, so a round trip through DataRowToModel gives null again.
                row.SetField("UpdateTime", model.UpdateTime);

                // NewRow only creates a detached row; without this Add it would be missing from
                // the returned table.
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
    }
}
