/*
 * Converts assessment-score records between DataRow/DataTable form and YZCertificaterScore
 * objects. DataRowToModel maps one row by column name, and DataTableToList runs it over every row
 * in table order. ListToTable builds a fresh table with the same ten column names, so its result
 * can be fed back through DataTableToList.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.YZCertificate
{
    /// <summary>
    /// YZCertificaterScore:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class YZCertificaterScore
    {
        public YZCertificaterScore()
        { }
        #region Model
        /// <summary>
        /// 主键ID
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// 关联工作证ID
        /// </summary>
        public Guid? ApplyId { get; set; }
        /// <summary>
        /// 考核模块
        /// </summary>
        public string ModuleName { get; set; }
        /// <summary>
        /// 考核得分
        /// </summary>
        public decimal? Score { get; set; }
        /// <summary>
        /// 该模块得分次数
        /// </summary>
        public int? NumModule { get; set; }
        /// <summary>
        /// Non-nullable, so every row read by DataRowToModel must carry a DeleteSign; DBNull there
        /// throws InvalidCastException.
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
        /// <typeparam name="T">继承于YZCertificaterScore为参数的泛型类</typeparam>
        /// <param name="row">存储了实体数据的Datarow对象</param>
        /// <returns>由Datarow生成的实体对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : YZCertificaterScore, new()
        {
            // A new T is made through its parameterless constructor, and only the ten members
            // below are filled.
            T model = new T();
            // ID, DeleteSign and CreateTime throw on DBNull, while ApplyId, Score, NumModule,
            // UpdateTime and the strings become null. Field<T> unboxes exactly, so Score must hold
            // a boxed decimal: a double column holding 85.5 throws InvalidCastException, whereas a
            // decimal 85.5 yields 85.5m.
            model.ID = row.Field<Guid>("ID");
            model.ApplyId = row.Field<Guid?>("ApplyId");
            model.ModuleName = row.Field<string>("ModuleName");
            model.Score = row.Field<decimal?>("Score");
            model.NumModule = row.Field<int?>("NumModule");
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
        /// <typeparam name="T">继承于YZCertificaterScore为参数的泛型类</typeparam>
        /// <param name="dt">包含多个实体数据的DataTable对象</param>
        /// <returns>由List泛型集合存储的实体对象</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : YZCertificaterScore, new()
        {
            // Output order follows dt.Rows, with capacity preset to the row count; an empty table
            // returns an empty list, and an exception on any row ends the call.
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
        /// <typeparam name="T">继承于YZCertificaterScore为参数的泛型类</typeparam>
        /// <param name="list">存储了多个实体数据的List泛型集合对象</param>
        /// <returns>由List泛型集合生成的DataTable对象</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : YZCertificaterScore
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID", typeof(Guid));
            // ApplyId, Score, NumModule and UpdateTime are nullable members, but their columns
            // take the underlying types because DataColumn does not accept Nullable types.
            table.Columns.Add("ApplyId", typeof(Guid));
            table.Columns.Add("ModuleName", typeof(string));
            table.Columns.Add("Score", typeof(decimal));
            table.Columns.Add("NumModule", typeof(int));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            foreach (var item in list)
            {
                DataRow row = table.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("ApplyId", item.ApplyId);
                row.SetField("ModuleName", item.ModuleName);
                // SetField writes a null Score as DBNull and 85.5m as decimal 85.5, and
                // DataRowToModel reads each back unchanged.
                row.SetField("Score", item.Score);
                row.SetField("NumModule", item.NumModule);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                // No primary key is set, so repeated IDs or modules for one ApplyId are all added;
                // an empty sequence gives a table with columns but no rows.
                table.Rows.Add(row);
            }
            return table;
        }
        #endregion DataRow转实体以及集合相关方法
    }

}
