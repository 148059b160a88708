/*
 * Converts certificate-user records between DataRow/DataTable form and YZCertificaterUser objects.
 * DataTableToList sends each row through DataRowToModel in table order. ListToTable builds a new
 * table whose eight column names match those DataRowToModel reads, so the two directions
 * round-trip.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.YZCertificate
{
    /// <summary>
    /// YZCertificaterUser:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class YZCertificaterUser
    {
        public YZCertificaterUser()
        { }
        #region Model
        /// <summary>
        /// Read with Field&lt;Guid&gt;, so the ID column must be non-null and hold a Guid.
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// 证件类型ID
        /// </summary>
        public Guid? TypeId { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// Non-nullable: DataRowToModel throws InvalidCastException if a row's DeleteSign is
        /// DBNull.
        /// </summary>
        public int DeleteSign { get; set; }
        public string Creator { get; set; }
        public DateTime CreateTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime? UpdateTime { get; set; }
        #endregion Model

        #region DataRow转实体以及集合相关方法
        /// <summary>
        ///   将Datarow转化为实体对象
        /// </summary>
        /// <typeparam name="T">继承于YZCertificaterUser为参数的泛型类</typeparam>
        /// <param name="row">存储了实体数据的Datarow对象</param>
        /// <returns>由Datarow生成的实体对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : YZCertificaterUser, new()
        {
            // Only the eight members below are set on the new T, each read by column name.
            T model = new T();
            model.ID = row.Field<Guid>("ID");
            // TypeId, UpdateTime and the strings become null on DBNull, while ID, DeleteSign and
            // CreateTime throw. A missing column throws ArgumentException.
            model.TypeId = row.Field<Guid?>("TypeId");
            model.Username = row.Field<string>("Username");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return model;
        }

        /// <summary>
        /// 将DataTable里的每一行数据依次转化为实体对象并存储到List泛型集合里
        /// </summary>
        /// <typeparam name="T">继承于YZCertificaterUser为参数的泛型类</typeparam>
        /// <param name="dt">包含多个实体数据的DataTable对象</param>
        /// <returns>由List泛型集合存储的实体对象</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : YZCertificaterUser, new()
        {
            // The list is presized to the row count and keeps row order; an empty table gives an
            // empty list.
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
        /// <typeparam name="T">继承于YZCertificaterUser为参数的泛型类</typeparam>
        /// <param name="list">存储了多个实体数据的List泛型集合对象</param>
        /// <returns>由List泛型集合生成的DataTable对象</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : YZCertificaterUser
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID", typeof(Guid));
            // The TypeId column is a plain Guid because DataColumn does not accept Nullable types;
            // SetField stores a null TypeId as DBNull, and DataRowToModel returns it as null.
            table.Columns.Add("TypeId", typeof(Guid));
            table.Columns.Add("Username", typeof(string));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            foreach (var item in list)
            {
                DataRow row = table.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("TypeId", item.TypeId);
                row.SetField("Username", item.Username);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                // Rows are added without a key check, so duplicate IDs or usernames are all kept.
                table.Rows.Add(row);
            }
            return table;
        }
        #endregion DataRow转实体以及集合相关方法
    }

}
