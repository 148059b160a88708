/*
 * Maps monthly training records between ADO.NET DataTable rows and typed objects in both
 * directions. DataTableToList walks the table and hands each row to DataRowToModel, which reads
 * every column by name with DataRow.Field. ListToTable goes the other way: it builds a fixed
 * schema and fills one row per object with SetField. Because ListToTable creates columns with the
 * same names and CLR types that DataRowToModel reads, a table it produces can be fed straight back
 * into DataTableToList. The generic parameters let callers get subclasses back, but only the
 * properties declared here are copied.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining
{
    [Serializable]
    public class MonthlyTraining
    {
        #region 属性

        /// <summary>
        /// 主键
        /// </summary>	
        public Guid MonthlyTrainingId { get; set; }

        /// <summary>
        /// 设备类别
        /// </summary>	
        public Guid DeviceId { get; set; }

        /// <summary>
        /// 设备类别名称
        /// </summary>	
        public string DeviceName { get; set; }

        /// <summary>
        /// 负责人
        /// </summary>	
        public string PrincipalId { get; set; }

        /// <summary>
        /// 负责人姓名
        /// </summary>	
        public string PrincipalName { get; set; }

        /// <summary>
        /// 运维公司
        /// </summary>	
        public string Company { get; set; }

        /// <summary>
        /// 运维公司名称
        /// </summary>	
        public string CompanyName { get; set; }

        /// <summary>
        /// 年份
        /// </summary>	
        public int YearInfo { get; set; }

        /// <summary>
        /// 月份
        /// </summary>	
        public int MonthInfo { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>	
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>	
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 更新人
        /// </summary>	
        public string UpdatePerson { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>	
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 删除标志0未删除1删除
        /// </summary>	
        public int DelSign { get; set; }
        #endregion

        #region 工具方法

        /// <summary>
        /// 将DataRow转换为MODEL
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : MonthlyTraining, new()
        {
            // T is built through its parameterless constructor, so a subclass's own extra
            // properties keep their defaults and only the base columns below are filled.
            var m = new T();
            // Field<Guid> unboxes the stored value, so the column must exist (otherwise
            // ArgumentException) and hold exactly a Guid. DBNull in a non-nullable target such as
            // this, DeviceId, YearInfo, MonthInfo, AddTime or DelSign raises InvalidCastException.
            m.MonthlyTrainingId = row.Field<Guid>("MonthlyTrainingId");
            m.DeviceId = row.Field<Guid>("DeviceId");
            // String columns come back as null when the cell is DBNull.
            m.DeviceName = row.Field<string>("DeviceName");
            m.PrincipalId = row.Field<string>("PrincipalId");
            m.PrincipalName = row.Field<string>("PrincipalName");
            m.Company = row.Field<string>("Company");
            m.CompanyName = row.Field<string>("CompanyName");
            // The column must be Int32 exactly: a cell boxed as Int64 or Int16 fails the unbox
            // even when the number would fit.
            m.YearInfo = row.Field<int>("YearInfo");
            m.MonthInfo = row.Field<int>("MonthInfo");
            m.Creator = row.Field<string>("Creator");
            m.AddTime = row.Field<DateTime>("AddTime");
            m.UpdatePerson = row.Field<string>("UpdatePerson");
            // Reading as DateTime? turns DBNull into null instead of throwing.
            m.UpdateTime = row.Field<DateTime?>("UpdateTime");
            m.DelSign = row.Field<int>("DelSign");
            return m;
        }

        /// <summary>
        /// 将DataTable转换为List列表，重量级方法，注意性能
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : MonthlyTraining, new()
        {
            // Capacity is preset to the row count so the list does not regrow. An empty table
            // yields an empty list, and the first row that fails conversion aborts the whole call.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : MonthlyTraining
        {
            // Column names and types here mirror the reads in DataRowToModel, so keep the two in
            // step when adding or renaming a field.
            var dt = new DataTable();

            dt.Columns.Add("MonthlyTrainingId", typeof(System.Guid));
            dt.Columns.Add("DeviceId", typeof(System.Guid));
            dt.Columns.Add("DeviceName", typeof(System.String));
            dt.Columns.Add("PrincipalId", typeof(System.String));
            dt.Columns.Add("PrincipalName", typeof(System.String));
            dt.Columns.Add("Company", typeof(System.String));
            dt.Columns.Add("CompanyName", typeof(System.String));
            dt.Columns.Add("YearInfo", typeof(System.Int32));
            dt.Columns.Add("MonthInfo", typeof(System.Int32));
            dt.Columns.Add("Creator", typeof(System.String));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(System.String));
            // Declared as plain DateTime; the nullable property still fits because new DataColumns
            // allow DBNull by default.
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("DelSign", typeof(System.Int32));

            // Rows are appended in enumeration order. A null list throws at the foreach, and an
            // empty one leaves a table with columns and no rows.
            foreach (var m in list)
            {
                var row = dt.NewRow();

                row.SetField<Guid>("MonthlyTrainingId", m.MonthlyTrainingId);
                row.SetField<Guid>("DeviceId", m.DeviceId);
                row.SetField<string>("DeviceName", m.DeviceName);
                row.SetField<string>("PrincipalId", m.PrincipalId);
                row.SetField<string>("PrincipalName", m.PrincipalName);
                row.SetField<string>("Company", m.Company);
                row.SetField<string>("CompanyName", m.CompanyName);
                row.SetField<int>("YearInfo", m.YearInfo);
                row.SetField<int>("MonthInfo", m.MonthInfo);
                row.SetField<string>("Creator", m.Creator);
                row.SetField<DateTime>("AddTime", m.AddTime);
                row.SetField<string>("UpdatePerson", m.UpdatePerson);
                // SetField stores a null UpdateTime as DBNull.Value, which DataRowToModel later
                // reads back as null.
                row.SetField<DateTime?>("UpdateTime", m.UpdateTime);
                row.SetField<int>("DelSign", m.DelSign);

                // NewRow only creates a detached row with this schema; the row becomes part of the
                // table once it is added here.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
