/*
 * Holds one application with name, reason, audit state and creator, update and delete fields, and
 * converts it to and from ADO.NET rows. DataRowToModel reads one row by column name,
 * DataTableToList applies it to every row in order, and ListToTable builds a table with the same
 * nine column names so a list can be written out and read back. Count lives only in memory, since
 * none of the three converters reads or writes it. The class also exposes a fixed view path, a
 * view-data object built from Id and an empty warning URL alongside the audit interface it
 * implements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply
{
    /// <summary>
    /// 实体类证件申请表
    /// </summary>
    [Serializable]
    [SupportAuditionAttribute()]
    public class CertApply : IAuditBase
    {
        /// <summary>
        /// Public parameterless constructor, so CertApply itself meets the new() constraint that
        /// DataRowToModel and DataTableToList place on T.
        /// </summary>
        public CertApply()
        { }
        #region Model
        /// <summary>
		/// ID
		/// </summary>
		public Guid Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 事由
        /// </summary>
        public string Reason { get; set; }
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
        /// 审核状态  1：通过；2：不通过
        /// </summary>
        public int? AuditState { get; set; }
        /// <summary>
        /// Not mapped by DataRowToModel or ListToTable, so it is null on objects built from rows
        /// and is dropped when a list is turned into a table.
        /// </summary>
        public int? Count { get; set; }
        #endregion Model

        /// <summary>
        /// Fixed relative path to a .vue component, the same string for every instance.
        /// </summary>
        public string View => "/trainplan/certificateTrain/applyUser/add.vue";

        /// <summary>
        /// Built anew on each read as an anonymous object whose only property, RecordId, copies the
        /// current Id.
        /// </summary>
        public object VueViewData => new { RecordId = Id };

        public string WarningUrl => "";

        #region 数据转换
        /// <summary>
        /// 将一条数据行转换为一个CertApply类型的对象
        /// </summary>
        /// <param name="row">DataRow类型的对象，为数据库查询出来的一条表里的记录</param>
        /// <returns>将表里一条记录的数据映射给一个对象，返回这个对象</returns>
        public static T DataRowToModel<T>(DataRow row)
            where T : CertApply, new()
        {
            // Field<T> throws if a named column is missing, or if Id, CreateTime or DeleteSign
            // holds DBNull; the string columns and the nullable UpdateTime and AuditState come
            // back as null for DBNull.
            return new T
            {
                Id = row.Field<Guid>("Id"),
                Name = row.Field<string>("Name"),
                Reason = row.Field<string>("Reason"),
                Creator = row.Field<string>("Creator"),
                CreateTime = row.Field<DateTime>("CreateTime"),
                UpdateUser = row.Field<string>("UpdateUser"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DeleteSign = row.Field<int>("DeleteSign"),
                AuditState = row.Field<int?>("AuditState"),
            };
        }
        /// <summary>
        /// 将DataTable转换为一个CertApply对象列表
        /// </summary>
        /// <param name="dt">DataTable类型对象，为数据库返回的一个表集合</param>
        /// <returns>返回一个CertApply类型的对象列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : CertApply, new()
        {

            // Capacity is preset to the row count. Rows convert in table order, an empty table
            // gives an empty list, and the first row that fails to convert throws out of the whole
            // call.
            List<T> certApply = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                certApply.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return certApply;
        }
        /// <summary>
        ///  将一个CertApply对象列表转换为DataTable对象
        /// </summary>
        /// <param name="list">CertApply对象列表</param>
        /// <returns>返回DataTable类型对象，用于为数据库操作提供数据</returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
            where T : CertApply
        {
            // Column names match those DataRowToModel reads, so a table built here can be read
            // back with DataTableToList; an empty list yields this schema with no rows.
            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Reason", typeof(string));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            // Declared as plain DateTime; SetField stores a null UpdateTime as DBNull, and
            // AuditState behaves the same way.
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DeleteSign", typeof(int));
            table.Columns.Add("AuditState", typeof(int));

            // Each model becomes one new row, appended in enumeration order.
            foreach (var model in list)
            {
                var dr = table.NewRow();
                dr.SetField("Id", model.Id);
                dr.SetField("Name", model.Name);
                dr.SetField("Reason", model.Reason);
                dr.SetField("Creator", model.Creator);
                dr.SetField("CreateTime", model.CreateTime);
                dr.SetField("UpdateUser", model.UpdateUser);
                dr.SetField("UpdateTime", model.UpdateTime);
                dr.SetField("DeleteSign", model.DeleteSign);
                dr.SetField("AuditState", model.AuditState);
                table.Rows.Add(dr);
            }
            return table;
        }


        /// <summary>
        /// Static and computed once from typeof(CertApply), so it stays the full name of CertApply
        /// even when the converters run with a subclass as T.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(CertApply).FullName;
        #endregion
    }
}
