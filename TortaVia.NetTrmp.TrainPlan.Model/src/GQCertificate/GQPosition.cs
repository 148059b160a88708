/*
 * Holds one position with its name, category, an optional Validate value, company id and name,
 * DeviceName and an integer Type, and converts it to and from ADO.NET rows. DataRowToModel reads
 * thirteen named columns, DataTableToList applies it to each row of a table in order, and
 * ListToTable writes the same thirteen columns back, so a list survives a round trip intact.
 * Unlike the application classes, the key column is PositionId rather than Id, and the class has
 * no base type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    /// <summary>
    /// 实体类岗位
    /// </summary>
    [Serializable]
    public class GQPosition
    {
        /// <summary>
        /// Public parameterless constructor, needed for GQPosition to satisfy the new() constraint
        /// on T in DataRowToModel and DataTableToList.
        /// </summary>
        public GQPosition()
        { }

        /// <summary>
        /// 岗位id
        /// </summary>
        public Guid PositionId { get; set; }

        /// <summary>
        /// 岗位名称
        /// </summary>
        public string PositionName { get; set; }

        /// <summary>
        /// 岗位类别
        /// </summary>
        public string PositionType { get; set; }

        /// <summary>
        /// 有效性
        /// </summary>
        public int? Validate { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 更新用户名
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 删除标识 
        /// </summary>
        public int DeleteSign { get; set; }

        /// <summary>
        /// 公司id
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 0：施工岗位 1：防护岗位
        /// </summary>
        public int Type { get; set; }

        #region 数据转换
        /// <summary>
        /// 将一条数据行转换为一个GQPosition类型的对象
        /// </summary>
        /// <param name="row">DataRow类型的对象，为数据库查询出来的一条表里的记录</param>
        /// <returns>将表里一条记录的数据映射给一个对象，返回这个对象</returns>
        public static T DataRowToModel<T>(DataRow row)
            where T : GQPosition, new()
        {
            // PositionId, CreateTime, DeleteSign and Type throw on DBNull through Field<T>;
            // Validate and UpdateTime are nullable, and the seven string columns read DBNull as
            // null. Type is copied as stored, so a value other than 0 or 1 passes through
            // unchecked.
            return new T
            {
                PositionId = row.Field<Guid>("PositionId"),
                PositionName = row.Field<string>("PositionName"),
                PositionType = row.Field<string>("PositionType"),
                Validate = row.Field<int?>("Validate"),
                Creator = row.Field<string>("Creator"),
                CreateTime = row.Field<DateTime>("CreateTime"),
                UpdateUser = row.Field<string>("UpdateUser"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DeleteSign = row.Field<int>("DeleteSign"),
                Company = row.Field<string>("Company"),
                CompanyName = row.Field<string>("CompanyName"),
                DeviceName = row.Field<string>("DeviceName"),
                Type = row.Field<int>("Type")
            };
        }
        /// <summary>
        /// 将DataTable转换为一个GQPosition对象列表
        /// </summary>
        /// <param name="dt">DataTable类型对象，为数据库返回的一个表集合</param>
        /// <returns>返回一个GQPosition类型的对象列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : GQPosition, new()
        {

            // Capacity is preset to the row count. Output keeps table order, an empty table gives
            // an empty list, and the first row that fails to convert aborts the whole call.
            List<T> postions = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                postions.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return postions;
        }
        /// <summary>
        ///  将一个GQPosition对象列表转换为DataTable对象
        /// </summary>
        /// <param name="list">GQPosition对象列表</param>
        /// <returns>返回DataTable类型对象，用于为数据库操作提供数据</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
            where T : GQPosition
        {
            // The schema mirrors DataRowToModel column for column; an empty input still yields all
            // thirteen columns with zero rows.
            var table = new DataTable();
            table.Columns.Add("PositionId", typeof(Guid));
            table.Columns.Add("PositionName", typeof(string));
            table.Columns.Add("PositionType", typeof(string));
            // Validate and UpdateTime are declared as non-nullable types; SetField writes DBNull
            // when the model value is null, and DataRowToModel reads that back as null.
            table.Columns.Add("Validate", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("Company", typeof(string));
            table.Columns.Add("CompanyName", typeof(string));
            table.Columns.Add("DeviceName", typeof(string));
            table.Columns.Add("Type", typeof(int));

            // The input is enumerated once, and each model is appended as one new row in
            // enumeration order.
            foreach (var model in list)
            {
                var dr = table.NewRow();
                dr.SetField("PositionId", model.PositionId);
                dr.SetField("PositionName", model.PositionName);
                dr.SetField("PositionType", model.PositionType);
                dr.SetField("Validate", model.Validate);
                dr.SetField("Creator", model.Creator);
                dr.SetField("CreateTime", model.CreateTime);
                dr.SetField("UpdateUser", model.UpdateUser);
                dr.SetField("UpdateTime", model.UpdateTime);
                dr.SetField("DeleteSign", model.DeleteSign);
                dr.SetField("Company", model.Company);
                dr.SetField("CompanyName", model.CompanyName);
                dr.SetField("DeviceName", model.DeviceName);
                dr.SetField("Type", model.Type);
                table.Rows.Add(dr);
            }
            return table;
        }
        #endregion

    }
}
