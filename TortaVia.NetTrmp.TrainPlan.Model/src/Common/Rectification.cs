/*
 * Carries a rectification record tied to a project, year and audit node, and moves it between
 * DataRow, DataTable and List forms. The three static methods share one column layout, named
 * exactly as the properties including the RecitifiedId spelling, so DataRowToModel reads what
 * ListToTable writes and DataTableToList is DataRowToModel applied row by row. ProjId2 and
 * UpdateTime are the only nullable value-type fields on both paths.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.Common
{
    /// <summary>
    /// Rectification 实体类
    /// </summary>
    [Serializable]
    public class Rectification
    {
        /// <summary>
        /// DelSign starts at DelSignValue.Normal for records created in code; any record from
        /// DataRowToModel takes the row's DelSign instead, since the object initializer runs after
        /// this constructor.
        /// </summary>
        public Rectification() { DelSign = (int)Model.Enums.DelSignValue.Normal; }

        #region Property
        /// <summary>
        /// RecitifiedId
        /// </summary>
        public Guid RecitifiedId { get; set; }

        /// <summary>
        /// 项目类型
        /// </summary>
        public int ProjType { get; set; }

        /// <summary>
        /// 哪一年的项目
        /// </summary>
        public int YearInfo { get; set; }

        /// <summary>
        /// 哪个审批阶段
        /// </summary>
        public Guid AuditNodeId { get; set; }

        /// <summary>
        /// 项目ID
        /// </summary>
        public Guid ProjId { get; set; }

        /// <summary>
        /// 项目Id2，包括类型 1调图同步
        /// </summary>
        public Guid? ProjId2 { get; set; }

        /// <summary>
        /// 退回原因
        /// </summary>
        public string Reason { get; set; }

        /// <summary>
        /// 是否已读。0-表示未读，1-标已读
        /// </summary>
        public int IsRead { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// Stored in the UpdatePerson column; a DBNull value there reads back as null, and a null
        /// here is written as DBNull.
        /// </summary>
        public string UpdatePerson { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 删除
        /// </summary>
        public int DelSign { get; set; }

        #endregion Property

        #region DataTableToModel
        /// <summary>
        /// 将一个指定的datarow转换为实体对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : Rectification, new()
        {
            // IsRead is read as a plain int, so the row must hold a value there; Field<int> throws
            // InvalidCastException on DBNull, as it does for every non-nullable Guid, int and
            // DateTime column. A missing column name throws ArgumentException. Only Rectification
            // members are set, so properties a subclass T adds stay at their defaults.
            var model = new T
            {
                RecitifiedId = row.Field<Guid>("RecitifiedId"),
                ProjType = row.Field<int>("ProjType"),
                YearInfo = row.Field<int>("YearInfo"),
                AuditNodeId = row.Field<Guid>("AuditNodeId"),
                ProjId = row.Field<Guid>("ProjId"),
                ProjId2 = row.Field<Guid?>("ProjId2"),
                Reason = row.Field<string>("Reason"),
                IsRead = row.Field<int>("IsRead"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                UpdatePerson = row.Field<string>("UpdatePerson"),
                Creator = row.Field<string>("Creator"),
                AddTime = row.Field<DateTime>("AddTime"),
                DelSign = row.Field<int>("DelSign")
            };

            return model;
        }

        /// <summary>
        /// 将一个指定的datatable 转换为实体对象列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Rectification, new()
        {
            // The list gets the row count as its capacity and one entry per row in table order;
            // zero rows give an empty list.
            var models = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                models.Add(DataRowToModel<T>(dt.Rows[n]));
            }

            return models;
        }

        /// <summary>
        /// 将实体对象列表转换为一个指定的datatable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Rectification
        {
            DataTable dtReturned = new DataTable();

            dtReturned.Columns.Add(new DataColumn("RecitifiedId", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("ProjType", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("YearInfo", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("AuditNodeId", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("ProjId", typeof(Guid)));
            // Declared as Guid, not Guid?, because DataColumn does not accept nullable types;
            // SetField stores a null ProjId2 as DBNull, and Field<Guid?> reads it back as null.
            // UpdateTime works the same way.
            dtReturned.Columns.Add(new DataColumn("ProjId2", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("Reason", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("IsRead", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("UpdateTime", typeof(DateTime)));
            dtReturned.Columns.Add(new DataColumn("UpdatePerson", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("Creator", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("AddTime", typeof(DateTime)));
            dtReturned.Columns.Add(new DataColumn("DelSign", typeof(int)));

            // Each model becomes one new row appended in enumeration order; the list is enumerated
            // once, so a lazy sequence is evaluated here. An empty sequence gives a table with the
            // thirteen columns and no rows.
            foreach (var model in list)
            {
                DataRow dr = dtReturned.NewRow();
                dr.SetField<Guid>("RecitifiedId", model.RecitifiedId);
                dr.SetField<int>("ProjType", model.ProjType);
                dr.SetField<int>("YearInfo", model.YearInfo);
                dr.SetField<Guid>("AuditNodeId", model.AuditNodeId);
                dr.SetField<Guid>("ProjId", model.ProjId);
                dr.SetField<Guid?>("ProjId2", model.ProjId2);
                dr.SetField<string>("Reason", model.Reason);
                dr.SetField<int>("IsRead", model.IsRead);
                dr.SetField<DateTime?>("UpdateTime", model.UpdateTime);
                dr.SetField<string>("UpdatePerson", model.UpdatePerson);
                dr.SetField<string>("Creator", model.Creator);
                dr.SetField<DateTime>("AddTime", model.AddTime);
                dr.SetField<int>("DelSign", model.DelSign);
                dtReturned.Rows.Add(dr);
            }
            return dtReturned;
        }
        #endregion DataTableToModel
    }
}
