/*
 * Serializable model for a certificate join record: a project link, an application type, an audit
 * state and create/update audit fields. DataRowToModel and DataTableToList read rows into models,
 * and ListToTable writes models into a fresh table. Both directions handle the same nine columns,
 * so a model written by ListToTable and read back keeps every property.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.GQCertificate
{
    [Serializable]
    public class GQCertificateJoin
    {
        public GQCertificateJoin()
        { }

        #region Model

        public Guid ID { get; set; }

        public Guid? ProjectId { get; set; }

        public int? ApplyType { get; set; }

        public int? AuditState { get; set; }

        public string Creator { get; set; }

        public DateTime CreateTime { get; set; }

        public string UpdateUser { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int DeleteSign { get; set; }

        #endregion Model




        #region 数据转换

        /// <summary>
        /// Reads each property by column name. ID, CreateTime and DeleteSign are non-nullable, so a
        /// DBNull in those columns throws InvalidCastException, while ProjectId, ApplyType,
        /// AuditState and UpdateTime come back null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row)
            where T : GQCertificateJoin, new()
        {
            T model = new T();
            model.ID = row.Field<Guid>("ID");
            model.ProjectId = row.Field<Guid?>("ProjectId");
            model.ApplyType = row.Field<int?>("ApplyType");
            model.AuditState = row.Field<int?>("AuditState");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DeleteSign = row.Field<int>("DeleteSign");

            return model;
        }

        /// <summary>
        /// DataTable 转换为List 列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : GQCertificateJoin, new()
        {
            // Rows are converted in order into a list sized to the row count; an empty table gives
            // an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }

        /// <summary>
        /// 把列表转换为DataTable 结构的表格
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : GQCertificateJoin
        {
            // The schema matches the column names read by DataRowToModel, which is what lets this
            // table be read back without loss.
            var dt = new DataTable();

            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("ProjectId", typeof(Guid));
            dt.Columns.Add("ApplyType", typeof(int));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DeleteSign", typeof(int));

            foreach (T model in list)
            {
                DataRow row = dt.NewRow();

                row.SetField("ID", model.ID);
                row.SetField("ProjectId", model.ProjectId);
                // Null ApplyType or AuditState values are stored as DBNull and read back as null.
                row.SetField("ApplyType", model.ApplyType);
                row.SetField("AuditState", model.AuditState);
                row.SetField("Creator", model.Creator);
                row.SetField("CreateTime", model.CreateTime);
                row.SetField("UpdateUser", model.UpdateUser);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("DeleteSign", model.DeleteSign);
                dt.Rows.Add(row);
            }
            return dt;
        }

        #endregion
    }
}
