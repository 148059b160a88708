/*
 * Holds one application record tying a user, by login and real name, to a WorkId, WorkTypeId and
 * ProjId with an integer State, and converts it to and from ADO.NET rows. DataRowToModel reads
 * twelve named columns, DataTableToList applies it row by row, and ListToTable writes the same
 * twelve columns back, so the two directions agree. ProjList and its nested WorkTypeList items
 * exist only in memory: no converter fills or stores them. The class derives from
 * CustomerFormBase, but none of the base members are read or written by the converters here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply
{
    /// <summary>
    /// 实体类证件申请记录表
    /// </summary>
    [Serializable]
    public class CertApplyRecord: CustomerFormBase
    {
        /// <summary>
        /// Public parameterless constructor, so CertApplyRecord itself meets the new() constraint
        /// on T in DataRowToModel and DataTableToList.
        /// </summary>
        public CertApplyRecord()
        { }
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public Guid Id { get; set; }

        /// <summary>
        /// 证件Id
        /// </summary>
        public Guid WorkId { get; set; }

        /// <summary>
        /// 申请类型
        /// </summary>
        public Guid WorkTypeId { get; set; }

        /// <summary>
        /// 申请id
        /// </summary>
        public Guid ProjId { get; set; }


        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 真实姓名
        /// </summary>
        public string RealName { get; set; }
        /// <summary>
        /// 申请状态 0 未领取 与 已领取，1 已领取
        /// </summary>
        public int State { get; set; }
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


        /// <summary>
        /// 岗位List
        /// </summary>
        public List<WorkTypeList> ProjList { get; set; }

        /// <summary>
        /// Nested id and name pair, used only as the element type of ProjList; the converters below
        /// never create or read it.
        /// </summary>
        public class WorkTypeList
        {
            /// <summary>
			/// ID
			/// </summary>
			public Guid id { get; set; }
            /// <summary>
            /// 岗位名称
            /// </summary>
            public string name { get; set; }

        }

        #endregion Model

        #region 数据转换
        /// <summary>
        /// 将一条数据行转换为一个CertApplyRecord类型的对象
        /// </summary>
        /// <param name="row">DataRow类型的对象，为数据库查询出来的一条表里的记录</param>
        /// <returns>将表里一条记录的数据映射给一个对象，返回这个对象</returns>
        public static T DataRowToModel<T>(DataRow row)
            where T : CertApplyRecord, new()
        {
            // Field<T> throws on a missing column, or on DBNull in Id, WorkId, WorkTypeId, ProjId,
            // State, CreateTime or DeleteSign; the four string columns and UpdateTime return null
            // for DBNull. ProjList is not set, so it stays null on every object built here.
            return new T
            {
                Id = row.Field<Guid>("Id"),
                WorkId = row.Field<Guid>("WorkId"),
                WorkTypeId = row.Field<Guid>("WorkTypeId"),
                ProjId = row.Field<Guid>("ProjId"),
                UserName = row.Field<string>("UserName"),
                RealName = row.Field<string>("RealName"),
                State = row.Field<int>("State"),
                Creator = row.Field<string>("Creator"),
                CreateTime = row.Field<DateTime>("CreateTime"),
                UpdateUser = row.Field<string>("UpdateUser"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DeleteSign = row.Field<int>("DeleteSign"),
            };
        }
        /// <summary>
        /// 将DataTable转换为一个CertApplyRecord对象列表
        /// </summary>
        /// <param name="dt">DataTable类型对象，为数据库返回的一个表集合</param>
        /// <returns>返回一个CertApplyRecord类型的对象列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : CertApplyRecord, new()
        {

            // Capacity is preset to the row count. Output keeps table order, an empty table yields
            // an empty list, and any row that fails in DataRowToModel aborts the whole call with
            // no partial list.
            List<T> certApply = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                certApply.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return certApply;
        }
        /// <summary>
        ///  将一个CertApplyRecord对象列表转换为DataTable对象
        /// </summary>
        /// <param name="list">CertApplyRecord对象列表</param>
        /// <returns>返回DataTable类型对象，用于为数据库操作提供数据</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
            where T : CertApplyRecord
        {
            // Columns mirror the names DataRowToModel reads. ProjList has no column, so its
            // contents are lost when a record passes through a table. An empty input still
            // produces the full schema with zero rows.
            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("WorkId", typeof(Guid));
            table.Columns.Add("WorkTypeId", typeof(Guid));
            table.Columns.Add("ProjId", typeof(Guid));
            table.Columns.Add("UserName", typeof(string));
            table.Columns.Add("RealName", typeof(string));
            table.Columns.Add("State", typeof(int));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            // The column type is non-nullable DateTime; SetField writes DBNull when the model's
            // UpdateTime is null, and DataRowToModel reads that back as null.
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DeleteSign", typeof(int));

            // The list is enumerated once, and each model is appended as one new row in
            // enumeration order.
            foreach (var model in list)
            {
                var dr = table.NewRow();
                dr.SetField("Id", model.Id);
                dr.SetField("WorkId", model.WorkId);
                dr.SetField("WorkTypeId", model.WorkTypeId);
                dr.SetField("ProjId", model.ProjId);
                dr.SetField("UserName", model.UserName);
                dr.SetField("RealName", model.RealName);
                dr.SetField("State", model.State);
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
