/*
 * Maps CostType entities to and from ADO.NET DataRow and DataTable objects. DataRowToModel reads
 * one row by fixed column names, DataTableToArray applies it to every row in order, and
 * ListToTable builds a new table with the same ten columns, so a table made by ListToTable can be
 * read back by DataTableToArray. The Id and Name properties are stored under the columns TypeID
 * and TypeName; every other column uses its property's name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Common
{
    /// <summary>
    /// CostType 实体类
    /// </summary>
    [Serializable]
    public class CostType : CustomerFormBase
    {
        public CostType() { }

        #region Property
        /// <summary>
        /// 编号
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 项目类型ID
        /// </summary>
        public int ProjType { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 乘系数
        /// </summary>
        public int Mulit { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int OrderNum { get; set; }

        public string creator { get; set; }

        public DateTime add_time { get; set; }

        public DateTime? update_time { get; set; }

        public string update_person { get; set; }

        public int del_sign { get; set; }

        #endregion Property

        #region DataTableToModel
        /// <summary>
        /// 将一个指定的datarow转换为实体对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : CostType, new()
        {
            // The generic T with new() lets a derived type reuse this mapping. Only the CostType
            // properties listed here are filled, so members inherited from CustomerFormBase or
            // added by T keep their constructor values. Field<T> throws ArgumentException on a
            // missing column, and InvalidCastException on DBNull in the non-nullable int, Guid and
            // DateTime columns; update_time is the only one of these that may be null.
            var model = new T
            {
                Id = row.Field<Guid>("TypeID"),
                ProjType = row.Field<int>("ProjType"),
                Name = row.Field<string>("TypeName"),
                Mulit = row.Field<int>("Mulit"),
                OrderNum = row.Field<int>("OrderNum"),
                creator = row.Field<string>("creator"),
                add_time = row.Field<DateTime>("add_time"),
                update_time = row.Field<DateTime?>("update_time"),
                update_person = row.Field<string>("update_person"),
                del_sign = row.Field<int>("del_sign")
            };

            return model;
        }

        /// <summary>
        /// 将一个指定的datatable 转换为实体对象列表
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : CostType, new()
        {
            // The array is sized to the row count up front, so an empty table gives an empty
            // array; row n becomes element n, which keeps table order.
            var modelArray = new T[dt.Rows.Count];
            for (int n = 0; n < modelArray.Length; n++)
            {
                modelArray[n] = DataRowToModel<T>(dt.Rows[n]);
            }

            return modelArray;
        }

        /// <summary>
        /// 将实体对象列表转换为一个指定的datatable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CostType
        {
            DataTable dtReturned = new DataTable();

            dtReturned.Columns.Add(new DataColumn("TypeID", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("ProjType", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("TypeName", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("Mulit", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("OrderNum", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("creator", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("add_time", typeof(DateTime)));
            // The column is typed DateTime, not nullable, because DataColumn does not accept
            // nullable types; SetField writes a null update_time as DBNull, which the column
            // allows, and DataRowToModel reads it back as null.
            dtReturned.Columns.Add(new DataColumn("update_time", typeof(DateTime)));
            dtReturned.Columns.Add(new DataColumn("update_person", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("del_sign", typeof(int)));

            foreach (var model in list)
            {
                // NewRow gives a detached row with this table's schema; the row only joins the
                // table at Rows.Add.
                DataRow dr = dtReturned.NewRow();
                dr.SetField<Guid>("TypeID", model.Id);
                dr.SetField<int>("ProjType", model.ProjType);
                dr.SetField<string>("TypeName", model.Name);
                dr.SetField<int>("Mulit", model.Mulit);
                dr.SetField<int>("OrderNum", model.OrderNum);
                dr.SetField<string>("creator", model.creator);
                dr.SetField<DateTime>("add_time", model.add_time);
                dr.SetField<DateTime?>("update_time", model.update_time);
                dr.SetField<string>("update_person", model.update_person);
                dr.SetField<int>("del_sign", model.del_sign);
                dtReturned.Rows.Add(dr);
            }
            return dtReturned;
        }
        #endregion DataTableToModel
    }
}
