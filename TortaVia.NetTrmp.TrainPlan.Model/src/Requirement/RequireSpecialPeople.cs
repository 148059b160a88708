/*
 * Holds a record that ties an ID to three other Guid keys, plus a date, creator, category text and
 * a count, and converts it to and from ADO.NET rows. DataRowToModel reads nine named columns into
 * an instance of RequireSpecialPeople or a subclass, and DataTableToArray does so for every row in
 * order. ListToTable writes the same nine columns back with matching types, so a table it builds
 * can be read again by DataRowToModel.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 特色人员申报的相关信息MODEL
    /// </summary>
    [Serializable]
    public class RequireSpecialPeople
    {
        /// <summary>
        /// The public parameterless constructor satisfies the new() constraint of DataRowToModel
        /// and DataTableToArray.
        /// </summary>
        public RequireSpecialPeople()
        { }
        #region Model
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { set; get; }
        /// <summary>
        /// 行动计划需求ID
        /// </summary>
        public Guid ApplD { set; get; }
        /// <summary>
        /// 培训活动ID
        /// </summary>
        public Guid OperationID { set; get; }
        /// <summary>
        /// 项目ID
        /// </summary>
        public Guid ProjectID { set; get; }
        /// <summary>
        /// 添加日期
        /// </summary>
        public DateTime? AddDate { set; get; }
        /// <summary>
        /// 数据是否失效
        /// </summary>
        public int DelSign { set; get; }
        /// <summary>
        /// 添加人
        /// </summary>
        public string Creator { set; get; }
        /// <summary>
        ///类型(0:新建；1：修订)
        /// </summary>
        public string Category { set; get; }
        /// <summary>
        /// 人数
        /// </summary>
        public int Num { set; get; }
        #endregion Model


        /// <summary>
        /// DataRow类型数据转T类型实体
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="row">DataRow数据行</param>
        /// <returns>T类型实体</returns>
        public static T DataRowToModel<T>(DataRow row) where T : RequireSpecialPeople, new()
        {
            var model = new T();
            // All four Guid columns are read as non-nullable Guid, so any DBNull cell in them
            // throws.
            model.ID = row.Field<Guid>("ID");
            // ApplD is used with this exact spelling as both property and column name; both sides
            // must match for the mapping to work.
            model.ApplD = row.Field<Guid>("ApplD");
            model.OperationID = row.Field<Guid>("OperationID");
            model.ProjectID = row.Field<Guid>("ProjectID");
            model.AddDate = row.Field<DateTime?>("AddDate");
            // DelSign and Num are non-nullable ints, so each row must have values there; a DBNull
            // cell throws.
            model.DelSign = row.Field<int>("DelSign");
            model.Creator = row.Field<string>("Creator");
            // Category is copied as text; no check against particular values is made here.
            model.Category = row.Field<string>("Category");
            model.Num = row.Field<int>("Num");
            return model;
        }

        /// <summary>
        /// DataTable转T类型实体数组
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="dt">DataTable数据表</param>
        /// <returns>T类型实体数组</returns>
        public static T[] DataTableToArray<T>(DataTable dt) where T : RequireSpecialPeople, new()
        {
            // The array is sized from Rows.Count, so an empty table yields an empty array and
            // element i comes from row i.
            T[] reValue = new T[dt.Rows.Count];
            for (int i = 0; i < reValue.Length; ++i)
            {
                // A failing row aborts the conversion with its exception; no partial array is
                // returned.
                reValue[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return reValue;
        }

        /// <summary>
        /// T类型实体的列表集合 转 DataTable
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="list">T类型实体的列表集合</param>
        /// <returns>DataTable</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RequireSpecialPeople
        {
            // A new table is built per call; the braces only group the column definitions.
            var dt = new DataTable();
            {
                dt.Columns.Add("ID", typeof(Guid));
                dt.Columns.Add("ApplD", typeof(Guid));
                dt.Columns.Add("OperationID", typeof(Guid));
                dt.Columns.Add("ProjectID", typeof(Guid));
                dt.Columns.Add("AddDate", typeof(DateTime));
                dt.Columns.Add("DelSign", typeof(int));
                dt.Columns.Add("Creator", typeof(string));
                dt.Columns.Add("Category", typeof(string));
                dt.Columns.Add("Num", typeof(int));
            }
            foreach (var item in list)
            {
                var row = dt.NewRow();
                // Guid properties are always written as values, so an unset key is stored as
                // Guid.Empty, not DBNull.
                row.SetField<Guid>("ID", item.ID);
                row.SetField<Guid>("ApplD", item.ApplD);
                row.SetField<Guid>("OperationID", item.OperationID);
                row.SetField<Guid>("ProjectID", item.ProjectID);
                // A null AddDate is stored as DBNull.Value and reads back as null.
                row.SetField<DateTime?>("AddDate", item.AddDate);
                row.SetField<int>("DelSign", item.DelSign);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<string>("Category", item.Category);
                row.SetField<int>("Num", item.Num);
                // Rows are added in the order list enumerates them; an empty list gives a table
                // with no rows.
                dt.Rows.Add(row);
            }

            return dt;
        }
    }

}
