/*
 * Holds one person linked to a WorkId and WorkTypeId by login and real name, with creator, update
 * and delete-sign fields, and converts it to and from ADO.NET rows. DataRowToModel maps ten named
 * columns into a new instance, DataTableToList runs it over each row in order, and ListToTable
 * builds a table with the same ten columns so its output can be read straight back. Unlike the
 * application record, it carries no ProjId, State or nested list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply
{
    /// <summary>
    /// 实体类证件领用人
    /// </summary>
    [Serializable]
    public class CertApplyUser: CustomerFormBase
    {
        /// <summary>
        /// Public parameterless constructor, letting CertApplyUser itself satisfy the new()
        /// constraint used by DataRowToModel and DataTableToList.
        /// </summary>
        public CertApplyUser()
        { }
        #region Model
        /// <summary>
		/// ID
		/// </summary>
		public Guid Id { get; set; }
		/// <summary>
		/// 证件ID
		/// </summary>
		public Guid WorkId { get; set; }
		/// <summary>
		/// 申请类型
		/// </summary>
		public Guid WorkTypeId { get; set; }
		/// <summary>
		/// 用户名
		/// </summary>
		public string UserName { get; set; }
        /// <summary>
        /// 真实姓名
        /// </summary>
        public string RealName { get; set; }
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
        /// <summary>
        /// 删除标识 0 未删除，1已删除
        /// </summary>
        public int DeleteSign { get; set; }
        #endregion Model

        #region 数据转换
        /// <summary>
        /// 将一条数据行转换为一个CertApplyUser类型的对象
        /// </summary>
        /// <param name="row">DataRow类型的对象，为数据库查询出来的一条表里的记录</param>
        /// <returns>将表里一条记录的数据映射给一个对象，返回这个对象</returns>
        public static T DataRowToModel<T>(DataRow row)
            where T : CertApplyUser, new()
        {
            // Id, WorkId, WorkTypeId, CreateTime and DeleteSign must hold values, because Field<T>
            // throws on DBNull for them; the four string columns and UpdateTime return null
            // instead. A column name absent from the row also throws.
            return new T
            {
                Id = row.Field<Guid>("Id"),
                WorkId = row.Field<Guid>("WorkId"),
                WorkTypeId = row.Field<Guid>("WorkTypeId"),
                UserName = row.Field<string>("UserName"),
                RealName = row.Field<string>("RealName"),
                Creator = row.Field<string>("Creator"),
                CreateTime = row.Field<DateTime>("CreateTime"),
                UpdateUser = row.Field<string>("UpdateUser"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DeleteSign = row.Field<int>("DeleteSign"),
            };
        }
        /// <summary>
        /// 将DataTable转换为一个CertApplyUser对象列表
        /// </summary>
        /// <param name="dt">DataTable类型对象，为数据库返回的一个表集合</param>
        /// <returns>返回一个CertApplyUser类型的对象列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : CertApplyUser, new()
        {

            // The list is sized to the row count up front. Rows convert in table order, zero rows
            // give an empty list, and a failing row throws out of the whole call.
            List<T> certApply = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                certApply.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return certApply;
        }
        /// <summary>
        ///  将一个CertApplyUser对象列表转换为DataTable对象
        /// </summary>
        /// <param name="list">CertApplyUser对象列表</param>
        /// <returns>返回DataTable类型对象，用于为数据库操作提供数据</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
            where T : CertApplyUser
        {
            // Names and order mirror DataRowToModel, so DataTableToList can read this table back;
            // an empty input list still yields all ten columns with no rows.
            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("WorkId", typeof(Guid));
            table.Columns.Add("WorkTypeId", typeof(Guid));
            table.Columns.Add("UserName", typeof(string));
            table.Columns.Add("RealName", typeof(string));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            // The column type is non-nullable DateTime; a null UpdateTime is stored as DBNull by
            // SetField rather than rejected.
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DeleteSign", typeof(int));

            // Each model becomes one new row, appended in the order the list yields them.
            foreach (var model in list)
            {
                var dr = table.NewRow();
                dr.SetField("Id", model.Id);
                dr.SetField("WorkId", model.WorkId);
                dr.SetField("WorkTypeId", model.WorkTypeId);
                dr.SetField("UserName", model.UserName);
                dr.SetField("RealName", model.RealName);
                dr.SetField("Creator", model.Creator);
                dr.SetField("CreateTime", model.CreateTime);
                dr.SetField("UpdateUser", model.UpdateUser);
                dr.SetField("UpdateTime", model.UpdateTime);
                dr.SetField("DeleteSign", model.DeleteSign);
                table.Rows.Add(dr);
            }
            return table;
        }
        #endregion
    }
}
