/*
 * Converts certificate-type records between ADO.NET rows and YZCertificateType objects.
 * DataRowToModel reads one row by column name, and DataTableToList applies it to each row in table
 * order. ListToTable goes the other way and builds a new table whose column names match the ones
 * DataRowToModel reads, so its output can be passed straight back to DataTableToList. The generic
 * parameter lets a subclass with a parameterless constructor be filled through the same mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.YZCertificate
{
    /// <summary>
    /// YZCertificateType:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class YZCertificateType
    {
        public YZCertificateType()
        { }
        #region Model
        /// <summary>
        /// 证件类型ID
        /// </summary>
        public Guid TypeId { get; set; }
        /// <summary>
        /// 证书填报单位
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 证件类型
        /// </summary>
        public string TypeName { get; set; }
        /// <summary>
        /// 1监理工程师证
        /// 2机车乘务员
        /// 3车辆钳工
        /// 4电力钳工
        /// 5检车员
        /// 6客专通信工
        /// 7客专信号工
        /// 8客专综合工
        /// 9客专电无线调车长
        /// 10客专电无线列车长
        /// 11客专钢轨探伤工
        /// 12三峡大坝副坝高处工
        /// 13高铁司机
        /// 14高铁乘务员
        /// 15移动调车长
        /// 16动车组司机
        /// 17铁路机车调机司机
        /// 18列车调度员
        /// 19动车组随车机械师
        /// 20电气制动检查员
        /// </summary>
        public int? TypeCode { get; set; }
        public string Creator { get; set; }
        public DateTime CreateTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// Non-nullable, so the DeleteSign column must hold a value in every row read by
        /// DataRowToModel; a DBNull there makes Field&lt;int&gt; throw InvalidCastException.
        /// </summary>
        public int DeleteSign { get; set; }
        public string CompanyId { get; set; }
        #endregion Model

        #region DataRow转实体以及集合相关方法
        /// <summary>
        ///   将Datarow转化为实体对象
        /// </summary>
        /// <typeparam name="T">继承于YZCertificateType为参数的泛型类</typeparam>
        /// <param name="row">存储了实体数据的Datarow对象</param>
        /// <returns>由Datarow生成的实体对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : YZCertificateType, new()
        {
            // T comes from its parameterless constructor, and only the ten members below are set;
            // members a subclass adds keep their defaults.
            T model = new T();
            // Field<T> unboxes the stored value, so each column's runtime type must match exactly:
            // a TypeCode held as long fails the int? cast. DBNull in TypeId, CreateTime or
            // DeleteSign throws, while the nullable and string members receive null; an absent
            // column name throws ArgumentException.
            model.TypeId = row.Field<Guid>("TypeId");
            model.Name = row.Field<string>("Name");
            model.TypeName = row.Field<string>("TypeName");
            model.TypeCode = row.Field<int?>("TypeCode");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.CompanyId = row.Field<string>("CompanyId");
            return model;
        }

        /// <summary>
        /// 将DataTable里的每一行数据依次转化为实体对象并存储到List泛型集合里
        /// </summary>
        /// <typeparam name="T">继承于YZCertificateType为参数的泛型类</typeparam>
        /// <param name="dt">包含多个实体数据的DataTable对象</param>
        /// <returns>由List泛型集合存储的实体对象</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : YZCertificateType, new()
        {
            // The list is presized to the row count and filled in row order, so list[i] comes from
            // dt.Rows[i]; an empty table yields an empty list, and one failing row aborts the
            // whole call.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// 将list泛型集合转化为DataTable
        /// </summary>
        /// <typeparam name="T">继承于YZCertificateType为参数的泛型类</typeparam>
        /// <param name="list">存储了多个实体数据的List泛型集合对象</param>
        /// <returns>由List泛型集合生成的DataTable对象</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : YZCertificateType
        {
            // DataColumn cannot hold Nullable types, so TypeCode and UpdateTime are declared as
            // plain int and DateTime, and SetField stores their null values as DBNull.
            DataTable table = new DataTable();
            table.Columns.Add("TypeId", typeof(Guid));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("TypeName", typeof(string));
            table.Columns.Add("TypeCode", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("CompanyId", typeof(string));
            foreach (var item in list)
            {
                DataRow row = table.NewRow();
                row.SetField("TypeId", item.TypeId);
                row.SetField("Name", item.Name);
                row.SetField("TypeName", item.TypeName);
                row.SetField("TypeCode", item.TypeCode);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("CompanyId", item.CompanyId);
                // No primary key is declared, so items sharing a TypeId are all added; an empty
                // sequence gives a table with columns but no rows.
                table.Rows.Add(row);
            }
            return table;
        }
        #endregion DataRow转实体以及集合相关方法
    }

}
