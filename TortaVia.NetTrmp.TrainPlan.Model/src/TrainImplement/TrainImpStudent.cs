/*
 * Maps student records for a training implementation between DataRow/DataTable form and typed
 * objects, matching columns by name. DataRowToModel fills one instance from a row, and
 * DataTableToList calls it for each row in order. ListToTable goes the other way and builds a
 * table whose column names and types match what DataRowToModel reads, so a table it produces can
 * be read back. The generic parameter lets callers get derived types, but only the properties
 * listed in these methods are copied.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement
{
    /// <summary>
    /// <para>培训实施培训学员表</para>
    /// </summary>
    [Serializable] //序列化标记
    public class TrainImpStudent
    {
        #region 字段属性
        /// <summary>
        /// <para>Model属性【TrainStudentId】</para>
        /// <para>TrainStudentId</para>
        /// <para>NOT NULL、PK</para>
        /// </summary>
        public Guid TrainStudentId { get; set; }

        /// <summary>
        /// <para>Model属性【TrainImpId】</para>
        /// <para>培训实施ID</para>
        /// <para>NOT NULL、PK</para>
        /// </summary>
        public Guid TrainImpId { get; set; }

        /// <summary>
        /// <para>Model属性【StudentId】</para>
        /// <para>学员ID</para>
        /// </summary>
        public string StudentId { get; set; }

        /// <summary>
        /// <para>Model属性【StudentName】</para>
        /// <para>学员姓名</para>
        /// </summary>
        public string StudentName { get; set; }

        /// <summary>
        /// <para>Model属性【CompanyId】</para>
        /// <para>单位ID</para>
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// <para>Model属性【CompanyName】</para>
        /// <para>单位名称</para>
        /// </summary>
        public string CompanyName { get; set; }

        #region 学员新增属性
        /// <summary>
        /// 真实身份证号
        /// </summary>
        public string RealIDCard { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 部门职务
        /// </summary>
        public string Job { get; set; }

        /// <summary>
        /// 工种
        /// </summary>
        public string WorkType { get; set; }
        #endregion
        /// <summary>
        /// <para>Model属性【Source】</para>
        /// <para>来源(0：导入，1：系统)</para>
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// <para>Model属性【AddTime】</para>
        /// <para>创建时间</para>
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson { get; set; }

        /// <summary>
        /// <para>Model属性【UpdateTime】</para>
        /// <para>修改时间</para>
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// <para>Model属性【DelSign】</para>
        /// <para>删除标记</para>
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 最高学时
        /// </summary>
        public decimal MaxHour { get; set; }

        /// <summary>
        /// 总学时
        /// </summary>
        public decimal? CountClassHour { get; set; }

        /// <summary>
        /// 职级
        /// </summary>
        public string PositionRank { get; set; }

        #region 自定义字段
        #endregion
        #endregion

        #region 数据处理
        /// <summary>
        /// 将指定的行数据赋值给类实进体中
        /// </summary>
        /// <typeparam name="T">返回实例类型</typeparam>
        /// <param name="row">行数据</param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainImpStudent,new()
        {
            // T must have a parameterless constructor because of the new() constraint, and any
            // property not assigned below keeps its default.
            T model = new T() ;

            // Field<T> looks up the column by name. A missing column throws, and DBNull in a
            // non-nullable Guid, int or DateTime column throws, while a string column yields null.
            model.TrainStudentId = row.Field<Guid>("TrainStudentId");
            model.TrainImpId = row.Field<Guid>("TrainImpId");
            model.StudentId = row.Field<string>("StudentId");
            model.StudentName = row.Field<string>("StudentName");
            model.CompanyId = row.Field<string>("CompanyId");
            model.CompanyName = row.Field<string>("CompanyName");
            // Source is an int and must be non-null in the row; the 0/1 values named in its
            // summary are not checked here.
            model.Source = row.Field<int>("Source");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            // The target is nullable, so a DBNull UpdateTime becomes null instead of throwing.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");

            model.RealIDCard = row.Field<string>("RealIDCard");
            model.Sex = row.Field<string>("Sex");
            model.Job = row.Field<string>("Job");
            model.WorkType = row.Field<string>("WorkType");
            // Read as decimal?, so a row with no hours gives null rather than 0.
            model.CountClassHour=row.Field<decimal?>("CountClassHour");
            return model;
        }

        /// <summary>
        /// 读取表为实体列表
        /// </summary>
        /// <typeparam name="T">要返回的model类型</typeparam>
        /// <param name="dt">指定的行</param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainImpStudent, new()
        {
            // Capacity is set to the row count up front, and an empty table returns an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (var n = 0; n < dt.Rows.Count; n++)
            {
                // Rows are converted in table order, so list index n matches row n; a row that
                // fails to convert throws and no list is returned.
                var t = DataRowToModel<T>(dt.Rows[n]);
                list.Add(t);
            }

            return list;
        }

        /// <summary>
        /// 将指定的列表进行转换为指定的表格数据
        /// </summary>
        /// <typeparam name="T">进行转换的实体类型</typeparam>
        /// <param name="list">指定的列表</param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainImpStudent
        {
            // Columns are declared before any row is made so that each NewRow carries this schema;
            // an empty list still yields a table with all 17 columns and no rows.
            var dt = new DataTable();
            dt.Columns.Add("TrainStudentId", typeof(Guid));
            dt.Columns.Add("TrainImpId", typeof(Guid));
            dt.Columns.Add("StudentId", typeof(string));
            dt.Columns.Add("StudentName", typeof(string));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("Source", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            // Declared as DateTime, not nullable; SetField writes a null UpdateTime as DBNull.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("RealIDCard", typeof(string));
            dt.Columns.Add("Sex", typeof(string));
            dt.Columns.Add("Job", typeof(string));
            dt.Columns.Add("WorkType", typeof(string));
            // CountClassHour is nullable on the model, so this column may hold DBNull as well.
            dt.Columns.Add("CountClassHour", typeof(decimal));
            foreach (var model in list)
            {
                // NewRow only creates a detached row with the table's schema; the row joins the
                // table at Rows.Add below.
                var dr = dt.NewRow();
                dr.SetField("TrainStudentId", model.TrainStudentId);
                dr.SetField("TrainImpId", model.TrainImpId);
                dr.SetField("StudentId", model.StudentId);
                dr.SetField("StudentName", model.StudentName);
                dr.SetField("CompanyId", model.CompanyId);
                dr.SetField("CompanyName", model.CompanyName);
                dr.SetField("Source", model.Source);
                dr.SetField("Creator", model.Creator);
                dr.SetField("AddTime", model.AddTime);
                dr.SetField("UpdatePerson", model.UpdatePerson);
                dr.SetField("UpdateTime", model.UpdateTime);
                dr.SetField("DelSign", model.DelSign);
                dr.SetField("RealIDCard", model.RealIDCard);
                // Fields are set by column name, so Job and Sex being set in a different order
                // from the columns has no effect.
                dr.SetField("Job", model.Job);
                dr.SetField("Sex", model.Sex);
                dr.SetField("WorkType", model.WorkType);
                dr.SetField("CountClassHour", model.CountClassHour);
                // Adding the row after all fields are set means each row enters the table
                // complete; a null model in the list throws at the first SetField.
                dt.Rows.Add(dr);
            }

            return dt;
        }
        #endregion
    }
}
