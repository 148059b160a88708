/*
 * Converts a record of eleven fields between DataRow/DataTable form and a serializable entity that
 * extends CustomerFormBase. DataRowToModel reads one row by column name into an instance of
 * TrainCompetition or a subclass, DataTableToArray does so for every row in order, and ListToTable
 * writes entities into a new table with the same eleven columns and matching types, so a table
 * built here reads back through DataRowToModel. No inherited CustomerFormBase member is read or
 * written here, so those members keep their defaults after a read and are absent from the built
 * table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Profile
{
    /// <summary>
    /// 岗位竞赛的信息实体
    /// </summary>
    [Serializable]
    public class TrainCompetition : CustomerFormBase
    {
        /// <summary>
        /// The public parameterless constructor satisfies the new() constraint used by
        /// DataRowToModel and DataTableToArray.
        /// </summary>
        public TrainCompetition()
        { }
        #region Model
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { set; get; }
        /// <summary>
        /// 申请人
        /// </summary>
        public string Username { set; get; }
        /// <summary>
        /// 竞赛时间
        /// </summary>
        public DateTime? MatchTime { set; get; }
        /// <summary>
        /// 竞赛成绩
        /// </summary>
        public string Result { set; get; }
        /// <summary>
        /// 竞赛名次
        /// </summary>
        public string MatchName { set; get; }
        /// <summary>
        /// 所在单位
        /// </summary>
        public string CompanyAddress { set; get; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { set; get; }
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime? UpdateTime { set; get; }
        /// <summary>
        /// 数据是否失效
        /// </summary>
        public int DelSign { set; get; }
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime? AddTime { set; get; }
        /// <summary>
        /// 最后更新人
        /// </summary>
        public string Updater { set; get; }

        #endregion Model

        /// <summary>
        /// DataRow类型数据转T类型实体
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="row">DataRow数据行</param>
        /// <returns>T类型实体</returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainCompetition, new()
        {
            // T is created so a subclass caller gets its own type; only members declared here are
            // filled.
            var model = new T();
            // Field<Guid> throws on DBNull, so every row needs an ID; a missing column throws too.
            model.ID = row.Field<Guid>("ID");
            model.Username = row.Field<string>("Username");
            // MatchTime is nullable, so a DBNull cell becomes null instead of throwing.
            model.MatchTime = row.Field<DateTime?>("MatchTime");
            // Result and MatchName are copied as plain text, with DBNull becoming null; nothing
            // here parses or checks their contents.
            model.Result = row.Field<string>("Result");
            model.MatchName = row.Field<string>("MatchName");
            model.CompanyAddress = row.Field<string>("CompanyAddress");
            model.Creator = row.Field<string>("Creator");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            // DelSign is a non-nullable int, so Field<int> throws on a DBNull cell; unlike the
            // date columns it must be filled in every row.
            model.DelSign = row.Field<int>("DelSign");
            model.AddTime = row.Field<DateTime?>("AddTime");
            model.Updater = row.Field<string>("Updater");
            return model;
        }

        /// <summary>
        /// DataTable转T类型实体数组
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="dt">DataTable数据表</param>
        /// <returns>T类型实体数组</returns>
        public static T[] DataTableToArray<T>(DataTable dt) where T : TrainCompetition, new()
        {
            // The array is sized from Rows.Count, so an empty table gives an empty array and index
            // i matches row i.
            T[] reValue = new T[dt.Rows.Count];
            for (int i = 0; i < reValue.Length; ++i)
            {
                // Any exception from DataRowToModel<T> aborts the loop and no partial array is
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainCompetition
        {
            // A fresh table is created per call; the braces only group the column definitions.
            var dt = new DataTable();
            {
                dt.Columns.Add("ID", typeof(Guid));
                dt.Columns.Add("Username", typeof(string));
                // The DateTime column stores a null MatchTime as DBNull, since DataColumn allows
                // DBNull by default.
                dt.Columns.Add("MatchTime", typeof(DateTime));
                dt.Columns.Add("Result", typeof(string));
                dt.Columns.Add("MatchName", typeof(string));
                dt.Columns.Add("CompanyAddress", typeof(string));
                dt.Columns.Add("Creator", typeof(string));
                dt.Columns.Add("UpdateTime", typeof(DateTime));
                dt.Columns.Add("DelSign", typeof(int));
                dt.Columns.Add("AddTime", typeof(DateTime));
                dt.Columns.Add("Updater", typeof(string));

            }
            foreach (var item in list)
            {
                var row = dt.NewRow();
                row.SetField<Guid>("ID", item.ID);
                row.SetField<string>("Username", item.Username);
                // SetField with a null DateTime? writes DBNull.Value, which DataRowToModel reads
                // back as null.
                row.SetField<DateTime?>("MatchTime", item.MatchTime);
                row.SetField<string>("Result", item.Result);
                row.SetField<string>("MatchName", item.MatchName);
                row.SetField<string>("CompanyAddress", item.CompanyAddress);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                // DelSign is always written as a value, 0 for an instance whose DelSign was never
                // set.
                row.SetField<int>("DelSign", item.DelSign);
                row.SetField<DateTime?>("AddTime", item.AddTime);
                row.SetField<string>("Updater", item.Updater);
                // Rows follow the enumeration order of list; an empty list gives a table with
                // columns and no rows.
                dt.Rows.Add(row);
            }

            return dt;
        }
    }

}
