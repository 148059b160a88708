/*
 * Holds one record of a person sent to a training class, and converts such records to and from
 * ADO.NET DataTable rows. DataRowToModel reads fourteen named columns into a new instance,
 * DataTableToList runs it over every row in index order, and ListToTable builds a table declaring
 * those same fourteen columns with one row per record. The column names are separate string
 * literals in each method, so renaming a field means editing all three.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew {
    /// <summary>
    /// 干部培训班 -输出人员情况
    /// </summary>
    [Serializable]
   public class TrainOuUserInfo : CustomerFormBase {
        public Guid TrainOutEmpInfoId { get; set; }
        public Guid ProgrammeId { get; set; }
        public string Username { get; set; }/// 姓名 
        public string CompanyId { get; set; }/// 工作单位 
        public string JobTitle { get; set; }/// 职称 
        public string Phone { get; set; }/// 手机 
        public string Creator { get; set; }/// 创建人 
        public DateTime AddTime { get; set; }/// 创建时间 
        public string UpdatePerson { get; set; }/// 最后操作人 
        /// <summary>
        /// UpdateTime is the only nullable field declared here; ListToTable writes a null as DBNull
        /// and DataRowToModel reads DBNull back as null.
        /// </summary>
        public DateTime? UpdateTime { get; set; }/// 最后操作时间 
        public int DelSign { get; set; }/// 删除标识 
        #region 工具类方法
        /// <summary>
        /// DataRow转化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOuUserInfo, new()
        {
            // Field<T> throws ArgumentException when a column is missing. It throws
            // InvalidCastException when a Guid, DateTime or int column holds DBNull or a value of
            // another type. String columns come back as null for DBNull. ViewFormId, EditFormId
            // and ExtendData are inherited members, not declared in this class, filled from the
            // same row.
            var model = new T
            {
                TrainOutEmpInfoId = row.Field<Guid>("TrainOutEmpInfoId"),
                ProgrammeId = row.Field<Guid>("ProgrammeId"),
                Username = row.Field<string>("Username"),
                CompanyId = row.Field<string>("CompanyId"),
                JobTitle = row.Field<string>("JobTitle"),
                Phone = row.Field<string>("Phone"),
                Creator = row.Field<string>("Creator"),
                AddTime = row.Field<DateTime>("AddTime"),
                UpdatePerson = row.Field<string>("UpdatePerson"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DelSign = row.Field<int>("DelSign"),
                ViewFormId = row.Field<Guid>("ViewFormId"),
                EditFormId = row.Field<Guid>("EditFormId"),
                ExtendData = row.Field<string>("ExtendData")
            };
            return model;
        }

        /// <summary>
        /// DataTable去除对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOuUserInfo, new()
        {
            // Capacity is preset to the row count so the list does not regrow; an empty table
            // yields an empty list, and item n comes from row n.
            var modelList = new List<T>(dt.Rows.Count);
            for (var n = 0; n < dt.Rows.Count; n++)
            {
                // Rows are converted one at a time, so the first row that fails to convert throws
                // and the list built so far is lost.
                modelList.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return modelList;
        }


        /// <summary>
        /// 根据List批量生成DataTable,所有字段
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOuUserInfo
        {
            // The declared names match the columns DataRowToModel reads. UpdateTime is typed
            // DateTime because DataTable columns cannot use Nullable types, and columns allow
            // DBNull by default.
            DataTable table = new DataTable();
            table.Columns.Add("TrainOutEmpInfoId", typeof(Guid));
            table.Columns.Add("ProgrammeId", typeof(Guid));
            table.Columns.Add("Username", typeof(string));
            table.Columns.Add("CompanyId", typeof(string));
            table.Columns.Add("JobTitle", typeof(string));
            table.Columns.Add("Phone", typeof(string));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DelSign", typeof(int));
            table.Columns.Add("ViewFormId", typeof(Guid));
            table.Columns.Add("EditFormId", typeof(Guid));
            table.Columns.Add("ExtendData", typeof(string));
            // An empty sequence returns the schema with no rows; a null element throws when its
            // first property is read.
            foreach (T model in list)
            {
                // NewRow only stamps the table's schema onto the row; the row becomes part of the
                // table at Rows.Add below.
                var row = table.NewRow();
                row.SetField("TrainOutEmpInfoId", model.TrainOutEmpInfoId);
                row.SetField("ProgrammeId", model.ProgrammeId);
                row.SetField("Username", model.Username);
                row.SetField("CompanyId", model.CompanyId);
                row.SetField("JobTitle", model.JobTitle);
                row.SetField("Phone", model.Phone);
                row.SetField("Creator", model.Creator);
                row.SetField("AddTime", model.AddTime);
                row.SetField("UpdatePerson", model.UpdatePerson);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("DelSign", model.DelSign);
                row.SetField("ViewFormId", model.ViewFormId);
                row.SetField("EditFormId", model.EditFormId);
                row.SetField("ExtendData", model.ExtendData);
                table.Rows.Add(row);
            }
            return table;
        }

        #endregion
    }
}
