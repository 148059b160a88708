/*
 * Maps certificate type records, an id, a name, audit columns and a delete flag, between
 * DataRow/DataTable form and a typed object. DataTableToList passes each row in order to
 * DataRowToModel, which reads the columns by name with Field, and ListToTable rebuilds a table
 * with the same names and fills it using SetField.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
	/// <summary>
    /// 证书类型表
    /// </summary>
    [Serializable]
    public class GQCertificateType
    {
        /// <summary>
        /// The generic mapping methods need this constructor through their new() constraint; it
        /// leaves DeleteSign at 0 and strings null.
        /// </summary>
        public GQCertificateType()
        { }
        #region Model
        /// <summary>
        /// 证书类型Id
        /// </summary>
        public Guid TypeId { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypeName { get; set; }
        /// <summary>
        /// The audit fields carry no comment of their own. CreateTime is non-nullable while
        /// UpdateTime is nullable, and that difference decides which one tolerates DBNull on read.
        /// </summary>
        public string Creator { get; set; }
        public DateTime CreateTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 0：未删除 1：删除
        /// </summary>
        public int DeleteSign { get; set; }
        #endregion Model

        /// <summary>
        /// 将DataRowz装换成对应的Model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : GQCertificateType, new()
        {
            T model = new T();
            // TypeId, CreateTime and DeleteSign are read as non-nullable, so DBNull in any of them
            // throws InvalidCastException. A missing column name throws ArgumentException.
            model.TypeId = row.Field<Guid>("TypeId");
            model.TypeName = row.Field<string>("TypeName");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DeleteSign = row.Field<int>("DeleteSign");
            return model;
        }
        /// <summary>
        /// 将DataTable装换成对应的List`1
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : GQCertificateType, new()
        {
            // An empty table gives an empty list, and list order follows row order.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }
        /// <summary>
        /// 将List`1装换成对应的DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : GQCertificateType
        {
            DataTable dt = new DataTable();
            // UpdateTime's column is plain DateTime because DataColumn cannot hold Nullable<T>.
            // Its null values are stored as DBNull, which new columns permit by default.
            dt.Columns.Add("TypeId", typeof(Guid));
            dt.Columns.Add("TypeName", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DeleteSign", typeof(int));
            // A null sequence throws at foreach. An empty one returns the seven columns with no
            // rows.
            foreach (var item in list)
            {
                DataRow row = dt.NewRow();
                // SetField turns null TypeName, UpdateUser or UpdateTime values into DBNull, which
                // read back as null.
                row.SetField<Guid>("TypeId", item.TypeId);
                row.SetField<string>("TypeName", item.TypeName);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<DateTime>("CreateTime", item.CreateTime);
                row.SetField<string>("UpdateUser", item.UpdateUser);
                row.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                row.SetField<int>("DeleteSign", item.DeleteSign);
                // No key is defined on the table, so duplicate TypeId values are accepted.
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
}
