/*
 * Converts a certificate-type entry, with an id, a name, an optional PID and a delete sign,
 * between DataRow/DataTable form and typed objects. DataRowToModel fills a new object from one
 * row, and DataTableToList repeats that for each row in table order. ListToTable builds a fresh
 * four-column table with one row per object, which DataRowToModel can read again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction
{
    /// <summary>
    /// t_zhcertificatetype实体类
    /// </summary>
    [Serializable]
    public class ZhCertificateType
    {
        public ZhCertificateType()
        {
            // New objects start with DelSign set to the Normal enum member cast to int, and
            // DataRowToModel overwrites it from the row.
            DelSign = (int)Model.Enums.DelSignValue.Normal;
        }

        /// <summary>
        /// 人事系统证书种类编号
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// 证书种类名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Nullable: DataRowToModel reads DBNull as null, and ListToTable writes null as DBNull.
        /// </summary>
        public Guid? PID { get; set; }
        /// <summary>
        /// 删除标示（0已删除 1未删）
        /// </summary>
        public int DelSign { get; set; }

        #region 扩展

        /// <summary>
        /// 获取实体数据
        /// </summary>
        /// <param name="row">要转换的数据行</param> 
        public static T DataRowToModel<T>(DataRow row) where T : ZhCertificateType, new()
        {
            T model = new T();

            // ID and DelSign are non-nullable targets, so DBNull in either column throws
            // InvalidCastException, and a missing column throws ArgumentException.
            model.ID = row.Field<Guid>("ID");
            model.Name = row.Field<string>("Name");
            model.PID = row.Field<Guid?>("PID");
            model.DelSign = row.Field<int>("DelSign");

            return model;
        }
        /// <summary>
        /// DataTable转List
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : ZhCertificateType, new()
        {
            // Capacity matches the row count, and an empty table gives an empty list.
            List<T> userList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                userList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return userList;
        }

        /// <summary>
        /// list转datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : ZhCertificateType
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("PID", typeof(Guid));
            dt.Columns.Add("DelSign", typeof(int));

            // A null list throws NullReferenceException here. An empty list gives a table with
            // columns and no rows.
            foreach (var item in list)
            {
                var row = dt.NewRow();
                row.SetField("ID", item.ID);
                row.SetField("Name", item.Name);
                row.SetField("PID", item.PID);
                row.SetField("DelSign", item.DelSign);
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
    }
}
