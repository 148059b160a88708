/*
 * Maps a record of thirteen fields between ADO.NET rows and a serializable entity that extends
 * CustomerFormBase. DataRowToModel fills an instance of OfflineTrain, or of a subclass, from one
 * DataRow by column name. DataTableToArray applies it to every row in order. ListToTable goes the
 * other way and builds a typed DataTable from a sequence of entities. The column names and CLR
 * types in ListToTable must keep matching what DataRowToModel requests, because Field<T> unboxes
 * each cell to exactly the requested type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Profile
{
    /// <summary>
    /// 岗位学习/网络主题的相关信息MODEL
    /// </summary>
    [Serializable]
    public class OfflineTrain : CustomerFormBase
    {
        /// <summary>
        /// The public parameterless constructor satisfies the new() constraint, so
        /// DataRowToModel&lt;OfflineTrain&gt; and DataTableToArray&lt;OfflineTrain&gt; can create
        /// instances.
        /// </summary>
        public OfflineTrain()
        { }
        #region Model
        /// <summary>
        /// ID
        /// </summary>
        public Guid ID { set; get; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { set; get; }
        /// <summary>
        /// 岗位学习名称
        /// </summary>
        public string OfflineTrainName { set; get; }
        /// <summary>
        /// 岗位学习期数
        /// </summary>
        public int? CountTerm { set; get; }
        /// <summary>
        /// 岗位学习总学时
        /// </summary>
        public decimal? ClassHour { set; get; }
        /// <summary>
        /// 岗位学习开始时间
        /// </summary>
        public DateTime? StartTime { set; get; }
        /// <summary>
        /// 岗位学习结束时间
        /// </summary>
        public DateTime? StopTime { set; get; }
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime? UpdateTime { set; get; }
        /// <summary>
        /// 数据是否失效 
        /// </summary>
        public int? DelSign { set; get; }
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime? AddTime { set; get; }
        /// <summary>
        /// 最后更新人
        /// </summary>
        public string Updater { set; get; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { set; get; }
        /// <summary>
        /// 计划完成时限(1-12月)
        /// </summary>
        public double? FinishGrade { set; get; }

        #endregion Model


        /// <summary>
        /// DataRow类型数据转T类型实体
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="row">DataRow数据行</param>
        /// <returns>T类型实体</returns>
        public static T DataRowToModel<T>(DataRow row) where T : OfflineTrain, new()
        {
            // T is created instead of OfflineTrain so a subclass caller gets its own type back;
            // only the members declared in this class are assigned, and anything a subclass adds
            // keeps its constructor value.
            var model = new T();
            // Field<Guid> throws on a DBNull cell, so every row must carry a non-null ID; a row
            // whose table lacks any of the named columns throws as well.
            model.ID = row.Field<Guid>("ID");
            // For string columns a DBNull cell comes back as null.
            model.Username = row.Field<string>("Username");
            model.OfflineTrainName = row.Field<string>("OfflineTrainName");
            // Nullable reads turn DBNull into null, but a non-null cell must box exactly an int; a
            // column of another numeric type such as long makes the unboxing throw.
            model.CountTerm = row.Field<int?>("CountTerm");
            model.ClassHour = row.Field<decimal?>("ClassHour");
            model.StartTime = row.Field<DateTime?>("StartTime");
            model.StopTime = row.Field<DateTime?>("StopTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int?>("DelSign");
            model.AddTime = row.Field<DateTime?>("AddTime");
            model.Updater = row.Field<string>("Updater");
            model.Creator = row.Field<string>("Creator");
            // FinishGrade is read as double?, so the source column has to hold double values (SQL
            // float), not decimal.
            model.FinishGrade = row.Field<double?>("FinishGrade");
            return model;
        }

        /// <summary>
        /// DataTable转T类型实体数组
        /// </summary>
        /// <typeparam name="T">T的类型</typeparam>
        /// <param name="dt">DataTable数据表</param>
        /// <returns>T类型实体数组</returns>
        public static T[] DataTableToArray<T>(DataTable dt) where T : OfflineTrain, new()
        {
            // The array length is fixed from Rows.Count before the loop, so element i always comes
            // from row i, and an empty table gives an empty array.
            T[] reValue = new T[dt.Rows.Count];
            for (int i = 0; i < reValue.Length; ++i)
            {
                // Each row goes through DataRowToModel<T>, so one bad cell aborts the whole
                // conversion with its exception and no partial array is returned.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : OfflineTrain
        {
            // A new table is built on every call; the braces below only group the column
            // definitions.
            var dt = new DataTable();
            {
                dt.Columns.Add("ID", typeof(Guid));
                dt.Columns.Add("Username", typeof(string));
                dt.Columns.Add("OfflineTrainName", typeof(string));
                // Nullable properties get columns of the plain value type; DataColumn allows
                // DBNull by default, and that is how null values are stored.
                dt.Columns.Add("CountTerm", typeof(int));
                dt.Columns.Add("ClassHour", typeof(decimal));
                dt.Columns.Add("StartTime", typeof(DateTime));
                dt.Columns.Add("StopTime", typeof(DateTime));
                dt.Columns.Add("UpdateTime", typeof(DateTime));
                dt.Columns.Add("DelSign", typeof(int));
                dt.Columns.Add("AddTime", typeof(DateTime));
                dt.Columns.Add("Updater", typeof(string));
                // EditFormId, ViewFormId and ExtendData are not declared in this class but come
                // from CustomerFormBase; DataRowToModel does not read them, so a table passed to
                // it needs none of these three columns.
                dt.Columns.Add("EditFormId", typeof(Guid));
                dt.Columns.Add("ViewFormId", typeof(Guid));
                dt.Columns.Add("ExtendData", typeof(string));
                dt.Columns.Add("Creator", typeof(string));
                dt.Columns.Add("FinishGrade", typeof(double));

            }
            foreach (var item in list)
            {
                // NewRow gives a row with the table's schema that stays detached until Rows.Add
                // below.
                var row = dt.NewRow();
                row.SetField<Guid>("ID", item.ID);
                row.SetField<string>("Username", item.Username);
                row.SetField<string>("OfflineTrainName", item.OfflineTrainName);
                // SetField with a null int? writes DBNull.Value, which DataRowToModel reads back
                // as null.
                row.SetField<int?>("CountTerm", item.CountTerm);
                row.SetField<decimal?>("ClassHour", item.ClassHour);
                row.SetField<DateTime?>("StartTime", item.StartTime);
                row.SetField<DateTime?>("StopTime", item.StopTime);
                row.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                row.SetField<int?>("DelSign", item.DelSign);
                row.SetField<DateTime?>("AddTime", item.AddTime);
                row.SetField<string>("Updater", item.Updater);
                row.SetField<Guid>("EditFormId", item.EditFormId);
                row.SetField<Guid>("ViewFormId", item.ViewFormId);
                row.SetField<string>("ExtendData", item.ExtendData);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<double?>("FinishGrade", item.FinishGrade);
                // Rows are appended in enumeration order, so the table follows the order of list;
                // an empty list yields a table with all columns and no rows.
                dt.Rows.Add(row);
            }

            return dt;
        }
    }
}
