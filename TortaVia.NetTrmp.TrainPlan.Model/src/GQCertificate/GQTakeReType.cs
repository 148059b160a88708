/*
 * Holds one type record for take records as an id and a name with delete, creator and update
 * fields, and converts it to and from ADO.NET rows. DataRowToModel reads seven named columns,
 * DataTableToList maps each row of a table in order, and ListToTable writes the same seven columns
 * back so output reads back unchanged. Its layout and conversions match GQSpecialType's one for
 * one.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    /// <summary>
    /// 实体类领用记录类别
    /// </summary>
    [Serializable]
    public class GQTakeReType
    {
        /// <summary>
        /// Public parameterless constructor, so GQTakeReType satisfies the new() constraint on T in
        /// DataRowToModel and DataTableToList.
        /// </summary>
        public GQTakeReType()
        { }

        /// <summary>
        /// 类别id
        /// </summary>
        public Guid TypeId { get; set; }

        /// <summary>
        /// 类别名称
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// 删除标识
        /// </summary>
        public int DeleteSign { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }


        #region 数据转换
        /// <summary>
        /// 将一条数据行转换为一个GQTakeReType类型的对象
        /// </summary>
        /// <param name="row">DataRow类型的对象，为数据库查询出来的一条表里的记录</param>
        /// <returns>将表里一条记录的数据映射给一个对象，返回这个对象</returns>
        public static T DataRowToModel<T>(DataRow row)
            where T : GQTakeReType, new()
        {
            // Field<T> throws if TypeId, DeleteSign or CreateTime holds DBNull or if a named
            // column is missing; the three string columns and UpdateTime come back as null.
            return new T
            {
                TypeId = row.Field<Guid>("TypeId"),
                TypeName = row.Field<string>("TypeName"),
                DeleteSign = row.Field<int>("DeleteSign"),
                Creator = row.Field<string>("Creator"),
                CreateTime = row.Field<DateTime>("CreateTime"),
                UpdateUser = row.Field<string>("UpdateUser"),
                UpdateTime = row.Field<DateTime?>("UpdateTime")
            };
        }
        /// <summary>
        /// 将DataTable转换为一个GQTakeReType对象列表
        /// </summary>
        /// <param name="dt">DataTable类型对象，为数据库返回的一个表集合</param>
        /// <returns>返回一个GQTakeReType类型的对象列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : GQTakeReType, new()
        {

            // Capacity is preset to the row count. Table order is kept, an empty table gives an
            // empty list, and one bad row throws out of the whole call.
            List<T> postions = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                postions.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return postions;
        }
        /// <summary>
        ///  将一个GQTakeReType对象列表转换为DataTable对象
        /// </summary>
        /// <param name="list">GQTakeReType对象列表</param>
        /// <returns>返回DataTable类型对象，用于为数据库操作提供数据</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
            where T : GQTakeReType
        {
            // The schema mirrors DataRowToModel; an empty input yields all seven columns and no
            // rows.
            var table = new DataTable();
            table.Columns.Add("TypeId", typeof(Guid));
            table.Columns.Add("TypeName", typeof(string));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            // Declared as plain DateTime; a null UpdateTime becomes DBNull through SetField.
            table.Columns.Add("UpdateTime", typeof(DateTime));


            // The list is enumerated once, with one row appended per model in enumeration order.
            foreach (var model in list)
            {
                var dr = table.NewRow();
                dr.SetField("TypeId", model.TypeId);
                dr.SetField("TypeName", model.TypeName);
                dr.SetField("DeleteSign", model.DeleteSign);
                dr.SetField("Creator", model.Creator);
                dr.SetField("CreateTime", model.CreateTime);
                dr.SetField("UpdateUser", model.UpdateUser);
                dr.SetField("UpdateTime", model.UpdateTime);
                table.Rows.Add(dr);
            }
            return table;
        }
        #endregion
    }
}
