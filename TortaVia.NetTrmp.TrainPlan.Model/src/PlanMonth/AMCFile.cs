/*
 * Maps attachment records between ADO.NET rows and typed objects in both directions.
 * DataRowToModel reads four named columns from one row into a new instance, and DataTableToArray
 * applies it to every row of a table in row order. ListToTable builds a new four-column table from
 * objects under the same column names, so its output can be read back by the other two methods. No
 * state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Collections;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanMonth
{
    /// <summary>
    /// AMC附件
    /// </summary>
    [Serializable]
    public class AMCFile
    {
        public AMCFile()
        { }
        /// <summary>
        /// AddModifyCancelFileId
        /// </summary>
        public Guid AddModifyCancelFileId { get; set; }
        /// <summary>
        /// AddModifyCancelId
        /// </summary>
        public Guid AddModifyCancelId { get; set; }
        /// <summary>
        /// 附件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 附件路径
        /// </summary>
        public Guid FilePath { get; set; }

        #region 本地扩展方法


        /// <summary>
        /// 行转换到实体
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : AMCFile, new()
        {
            // The new() constraint lets callers get a subclass instance back; only the four base
            // properties are filled, and anything the subclass adds keeps its default.
            T model = new T();
            // Field<Guid> by name throws ArgumentException if the column is absent, and
            // InvalidCastException if the cell is DBNull or holds a non-Guid. The string FileName
            // reads DBNull back as null instead.
            model.AddModifyCancelFileId = row.Field<Guid>("AddModifyCancelFileId");
            model.AddModifyCancelId = row.Field<Guid>("AddModifyCancelId");
            model.FileName = row.Field<string>("FileName");
            model.FilePath = row.Field<Guid>("FilePath");

            return model;
        }

        /// <summary>
        /// 将表中的所有行转换为对象列表
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : AMCFile, new()
        {
            // Array length equals the row count, so an empty table gives an empty array and index
            // i always matches row i.
            var list = new T[dt.Rows.Count];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return list;
        }

        /// <summary>
        /// 将泛型集合类转换成DataTable
        /// </summary>
        /// <typeparam name="T">集合项类型</typeparam>
        /// <param name="list">集合</param>
        /// <returns>数据集(表)</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : AMCFile
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("AddModifyCancelFileId", typeof(Guid));
            dt.Columns.Add("AddModifyCancelId", typeof(Guid));
            dt.Columns.Add("FileName", typeof(string));
            dt.Columns.Add("FilePath", typeof(Guid));

            // Rows are appended in the order the sequence yields them; the table has no key, so
            // duplicate ids are all kept.
            foreach (T model in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("AddModifyCancelFileId", model.AddModifyCancelFileId);
                row.SetField("AddModifyCancelId", model.AddModifyCancelId);
                row.SetField("FileName", model.FileName);
                row.SetField("FilePath", model.FilePath);

                dt.Rows.Add(row);
            }
            return dt;
        }


        #endregion
    }
}
