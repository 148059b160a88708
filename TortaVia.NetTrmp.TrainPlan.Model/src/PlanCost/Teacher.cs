/*
 * Converts per-period teacher assignments for a project between DataTable rows and typed objects;
 * each assignment carries course, class hours, fee, an external flag and teacher profile fields.
 * DataTableToList walks the rows and delegates each one to DataRowToModel, which reads twenty-one
 * columns by name with DataRow.Field. ListToTable defines the same columns with matching CLR types
 * and fills one row per object through SetField. Since both directions share names and types, a
 * table from ListToTable converts back with nulls preserved. The Guid references CourseId,
 * TeacherType and TeacherLevel are optional, while Period, ClassHour and Cost must be present in
 * every row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanCost
{
    [Serializable]
    public class Teacher
    {
        #region 属性

        /// <summary>
        /// 主键
        /// </summary>	
        public Guid Id { get; set; }

        /// <summary>
        /// 年份
        /// </summary>	
        public int Year { get; set; }

        /// <summary>
        /// 项目类型0计划1商务
        /// </summary>	
        public int ProjType { get; set; }

        /// <summary>
        /// 项目ID
        /// </summary>	
        public Guid ProjId { get; set; }

        /// <summary>
        /// 届别
        /// </summary>	
        public int Period { get; set; }

        /// <summary>
        /// 课程ID
        /// </summary>	
        public Guid? CourseId { get; set; }

        /// <summary>
        /// 课时
        /// </summary>	
        public decimal ClassHour { get; set; }

        /// <summary>
        /// 课时费
        /// </summary>	
        public decimal Cost { get; set; }

        /// <summary>
        /// 是外聘人员
        /// </summary>	
        public int ISExternal { get; set; }

        /// <summary>
        /// 教师Id
        /// </summary>	
        public string TeacherId { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>	
        public string TeacherName { get; set; }

        /// <summary>
        /// 职称
        /// </summary>	
        public string JobTitle { get; set; }

        /// <summary>
        /// 职务
        /// </summary>	
        public string Job { get; set; }

        /// <summary>
        /// 学历
        /// </summary>	
        public string Qualification { get; set; }

        /// <summary>
        /// 教师类型Id
        /// </summary>	
        public Guid? TeacherType { get; set; }

        /// <summary>
        /// 教师级别Id
        /// </summary>	
        public Guid? TeacherLevel { get; set; }

        /// <summary>
        /// 数据是否可被用户删除，1：可删除，0：无删除权限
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
        /// 更新人
        /// </summary>	
        public string UpdateUser { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>	
        public DateTime? UpdateTime { get; set; }
        #endregion

        #region 工具方法

        /// <summary>
        /// 将DataRow转换为MODEL
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Teacher, new()
        {
            // T is built through its parameterless constructor; subclass-only properties are left
            // at their defaults.
            var m = new T();
            m.Id = row.Field<Guid>("Id");
            m.Year = row.Field<int>("Year");
            m.ProjType = row.Field<int>("ProjType");
            m.ProjId = row.Field<Guid>("ProjId");
            // Period is a non-nullable int, so every row must give a period, and the column must
            // be Int32 exactly because Field unboxes.
            m.Period = row.Field<int>("Period");
            // CourseId may be DBNull, which becomes null, so a row can exist without a course.
            m.CourseId = row.Field<Guid?>("CourseId");
            // ClassHour and Cost are non-nullable decimals here, unlike the nullable pair on
            // ExTeacherUse; DBNull in either throws InvalidCastException.
            m.ClassHour = row.Field<decimal>("ClassHour");
            m.Cost = row.Field<decimal>("Cost");
            // ISExternal is copied as a raw int with no check on its range.
            m.ISExternal = row.Field<int>("ISExternal");
            // TeacherId is read as a string, so the column must hold text; a uniqueidentifier
            // column would fail the cast.
            m.TeacherId = row.Field<string>("TeacherId");
            m.TeacherName = row.Field<string>("TeacherName");
            m.JobTitle = row.Field<string>("JobTitle");
            m.Job = row.Field<string>("Job");
            m.Qualification = row.Field<string>("Qualification");
            // TeacherType and TeacherLevel are nullable Guid references, so DBNull maps to null.
            m.TeacherType = row.Field<Guid?>("TeacherType");
            m.TeacherLevel = row.Field<Guid?>("TeacherLevel");
            m.DeleteSign = row.Field<int>("DeleteSign");
            m.Creator = row.Field<string>("Creator");
            m.CreateTime = row.Field<DateTime>("CreateTime");
            m.UpdateUser = row.Field<string>("UpdateUser");
            m.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return m;
        }

        /// <summary>
        /// 将DataTable转换为List列表，重量级方法，注意性能
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Teacher, new()
        {
            // Capacity equals the row count. An empty table yields an empty list, and the first
            // failing row aborts the conversion.
            List<T> ls = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                ls.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return ls;
        }

        /// <summary>
        /// 将IEnumerable{T}转换为DataTable，重量级方法，注意性能
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Teacher
        {
            var dt = new DataTable();



            // These columns must match DataRowToModel in name and CLR type for the table to
            // convert back; change both together.
            dt.Columns.Add("Id", typeof(System.Guid));
            dt.Columns.Add("Year", typeof(System.Int32));
            dt.Columns.Add("ProjType", typeof(System.Int32));
            dt.Columns.Add("ProjId", typeof(System.Guid));
            dt.Columns.Add("Period", typeof(System.Int32));
            // CourseId, TeacherType and TeacherLevel use plain Guid columns; nulls are written as
            // DBNull, which DataColumn accepts by default.
            dt.Columns.Add("CourseId", typeof(System.Guid));
            dt.Columns.Add("ClassHour", typeof(System.Decimal));
            dt.Columns.Add("Cost", typeof(System.Decimal));
            dt.Columns.Add("ISExternal", typeof(System.Int32));
            dt.Columns.Add("TeacherId", typeof(System.String));
            dt.Columns.Add("TeacherName", typeof(System.String));
            dt.Columns.Add("JobTitle", typeof(System.String));
            dt.Columns.Add("Job", typeof(System.String));
            dt.Columns.Add("Qualification", typeof(System.String));
            dt.Columns.Add("TeacherType", typeof(System.Guid));
            dt.Columns.Add("TeacherLevel", typeof(System.Guid));
            dt.Columns.Add("DeleteSign", typeof(System.Int32));
            dt.Columns.Add("Creator", typeof(System.String));
            dt.Columns.Add("CreateTime", typeof(System.DateTime));
            dt.Columns.Add("UpdateUser", typeof(System.String));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));

            // One row is added per item, in enumeration order; a null sequence throws at the
            // foreach.
            foreach (var m in list)
            {
                var row = dt.NewRow();

                row.SetField<Guid>("Id", m.Id);
                row.SetField<int>("Year", m.Year);
                row.SetField<int>("ProjType", m.ProjType);
                row.SetField<Guid>("ProjId", m.ProjId);
                row.SetField<int>("Period", m.Period);
                // A null CourseId is stored as DBNull.Value and read back as null.
                row.SetField<Guid?>("CourseId", m.CourseId);
                row.SetField<decimal>("ClassHour", m.ClassHour);
                row.SetField<decimal>("Cost", m.Cost);
                row.SetField<int>("ISExternal", m.ISExternal);
                row.SetField<string>("TeacherId", m.TeacherId);
                row.SetField<string>("TeacherName", m.TeacherName);
                row.SetField<string>("JobTitle", m.JobTitle);
                row.SetField<string>("Job", m.Job);
                row.SetField<string>("Qualification", m.Qualification);
                row.SetField<Guid?>("TeacherType", m.TeacherType);
                row.SetField<Guid?>("TeacherLevel", m.TeacherLevel);
                row.SetField<int>("DeleteSign", m.DeleteSign);
                row.SetField<string>("Creator", m.Creator);
                row.SetField<DateTime>("CreateTime", m.CreateTime);
                row.SetField<string>("UpdateUser", m.UpdateUser);
                row.SetField<DateTime?>("UpdateTime", m.UpdateTime);

                // The row created by NewRow joins the table only when added here.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
