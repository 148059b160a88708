/*
 * Converts certificate-type configuration records between DataRow/DataTable form and
 * YZCertificateTypeConfig objects. DataTableToList passes each row through DataRowToModel in table
 * order. ListToTable builds a new table with the same eight column names, so a table it returns
 * can be read back by DataTableToList.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.YZCertificate
{
    /// <summary>
    /// YZCertificateTypeConfig:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class YZCertificateTypeConfig
    {
        public YZCertificateTypeConfig()
        { }
        #region Model
        public Guid ID { get; set; }
        public int? TypeState { get; set; }
        public string TypeName { get; set; }
        /// <summary>
        /// Non-nullable, so each row's DeleteSign must hold a value; DataRowToModel throws
        /// InvalidCastException on DBNull here.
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
        /// <typeparam name="T">继承于YZCertificateTypeConfig为参数的泛型类</typeparam>
        /// <param name="row">存储了实体数据的Datarow对象</param>
        /// <returns>由Datarow生成的实体对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : YZCertificateTypeConfig, new()
        {
            // Only the eight members below are set on the new T; anything a subclass adds keeps
            // its default.
            T model = new T();
            // ID, DeleteSign and CreateTime are read as non-nullable types and throw on DBNull;
            // TypeState, UpdateTime and the strings become null instead. Field<T> unboxes, so a
            // TypeState column of another numeric type such as short also throws.
            model.ID = row.Field<Guid>("ID");
            model.TypeState = row.Field<int?>("TypeState");
            model.TypeName = row.Field<string>("TypeName");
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
        /// <typeparam name="T">继承于YZCertificateTypeConfig为参数的泛型类</typeparam>
        /// <param name="dt">包含多个实体数据的DataTable对象</param>
        /// <returns>由List泛型集合存储的实体对象</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : YZCertificateTypeConfig, new()
        {
            // Rows are converted in order into a list presized to the row count; an empty table
            // returns an empty list.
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
        /// <typeparam name="T">继承于YZCertificateTypeConfig为参数的泛型类</typeparam>
        /// <param name="list">存储了多个实体数据的List泛型集合对象</param>
        /// <returns>由List泛型集合生成的DataTable对象</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : YZCertificateTypeConfig
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID", typeof(Guid));
            // TypeState and UpdateTime columns use non-nullable types because DataColumn rejects
            // Nullable types; a null TypeState is written as DBNull and comes back as null through
            // DataRowToModel.
            table.Columns.Add("TypeState", typeof(int));
            table.Columns.Add("TypeName", typeof(string));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            foreach (var item in list)
            {
                DataRow row = table.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("TypeState", item.TypeState);
                row.SetField("TypeName", item.TypeName);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                // Rows are appended without a key check, so duplicate IDs are all kept.
                table.Rows.Add(row);
            }
            return table;
        }
        #endregion DataRow转实体以及集合相关方法
    }

}
