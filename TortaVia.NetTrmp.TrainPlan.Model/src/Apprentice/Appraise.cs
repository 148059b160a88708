/*
 * Converts the appraise record, which holds two text appraisals with optional scores, an audit
 * state and a pass flag, between DataRow/DataTable form and typed objects, and supplies the view
 * path and view data for the front-end page. DataRowToModel reads one row by column name into a
 * new object. DataTableToList applies it to each row in order. ListToTable builds a fresh typed
 * table with one row per object. The methods share no state, and the view data is keyed by
 * ApplicationID rather than by AppraiseID.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// t_appraise实体类
    /// </summary>
    [Serializable]
    public class Appraise: CustomerFormBase, IAuditBase
    {
        public Appraise()
        {
        }

        /// <summary>
        /// 主键
        /// </summary>
        public Guid AppraiseID { get; set; }
        /// <summary>
        /// Nullable: DataRowToModel reads DBNull as null, and ListToTable writes null as DBNull.
        /// This value, not AppraiseID, is the id placed in VueViewData.
        /// </summary>
        public Guid? ApplicationID { get; set; }
        /// <summary>
        /// 师父评价
        /// </summary>
        public string MasterAppraise { get; set; }
        /// <summary>
        /// Optional score that goes with MasterAppraise; it is null when the column holds DBNull.
        /// </summary>
        public decimal? MasterAppraiseScore { get; set; }
        /// <summary>
        /// 单位评价
        /// </summary>
        public string CompanyrAppraise { get; set; }
        /// <summary>
        /// Optional score that goes with CompanyrAppraise; it is null when the column holds DBNull.
        /// </summary>
        public decimal? CompanyrAppraiseScore { get; set; }
        /// <summary>
        /// 0未提交1待审核2审核通过3退回
        /// </summary>
        public int AuditState { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }
        /// <summary>
        /// 更改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 更改人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// -1不合格 1合格
        /// </summary>
        public int IFQualified { get; set; }
        /// <summary>
        /// 删除标示0已删除1未删
        /// </summary>
        public int DelSign { get; set; }
        
        /// <summary>
        /// Optional amount that DataRowToModel reads from the TutorFees column.
        /// </summary>
        public decimal? TutorFees { get; set; }
        
        public DateTime? TimeEnd{ get; set; }
        public static string MessageTypeId { get; } = typeof(ApplicationInfo).FullName;

        /// <summary>
        /// Fixed front-end view path, the same for every instance.
        /// </summary>
        public string View => "/trainplan/masterCarryApprentice/implementation/view.vue";
        /// <summary>
        /// Builds a new anonymous object on each read. The id is the current ApplicationID and may
        /// be null, handler is view, and operateType is sent as the string "3", not as a number.
        /// </summary>
        public object VueViewData => new
        {
            id = ApplicationID,
            handler = "view",
            operateType="3"
        };

        public string WarningUrl => "";

        #region 扩展

        /// <summary>
        /// 获取实体数据
        /// </summary>
        /// <param name="row">要转换的数据行</param> 
        public static T DataRowToModel<T>(DataRow row) where T : Appraise, new()
        {
            // Only the members declared here are filled, so extra members of a subclass T keep
            // their defaults.
            T model = new T();

            // A missing column throws ArgumentException. DBNull in a non-nullable target
            // (AppraiseID, AuditState, IFQualified, AddTime, DelSign) throws InvalidCastException.
            model.AppraiseID = row.Field<Guid>("AppraiseID");
            model.ApplicationID = row.Field<Guid?>("ApplicationID");
            model.MasterAppraise = row.Field<string>("MasterAppraise");
            // Scores are read as decimal?, so the column must hold a boxed decimal or DBNull. A
            // double value fails to unbox and throws.
            model.MasterAppraiseScore = row.Field<decimal?>("MasterAppraiseScore");
            model.CompanyrAppraise = row.Field<string>("CompanyrAppraise");
            model.CompanyrAppraiseScore = row.Field<decimal?>("CompanyrAppraiseScore");
            model.AuditState = row.Field<int>("AuditState");
            model.IFQualified = row.Field<int>("IFQualified");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            // The TutorFees column must exist in the source row even when its value is DBNull,
            // because a missing column throws.
            model.TutorFees = row.Field<decimal?>("TutorFees");
            return model;
        }
        /// <summary>
        /// DataTable转List
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Appraise, new()
        {
            // Capacity matches the row count, and an empty table gives an empty list.
            List<T> userList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows are converted in table order. Any row that throws ends the call without a
                // result.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Appraise
        {
            // Each call builds a new table, and the order of the Add calls fixes the column
            // ordinals.
            DataTable dt = new DataTable();

            dt.Columns.Add("AppraiseID", typeof(Guid));
            // The column is typed Guid, and a null ApplicationID is stored in it as DBNull.
            dt.Columns.Add("ApplicationID", typeof(Guid));
            dt.Columns.Add("MasterAppraise", typeof(string));
            dt.Columns.Add("MasterAppraiseScore", typeof(decimal));
            dt.Columns.Add("CompanyrAppraise", typeof(string));
            dt.Columns.Add("CompanyrAppraiseScore", typeof(decimal));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("IFQualified", typeof(int));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));

            // A null list throws NullReferenceException here. An empty list gives a table with
            // columns and no rows.
            foreach (var item in list)
            {
                var row = dt.NewRow();
                row.SetField("AppraiseID", item.AppraiseID);
                row.SetField("ApplicationID", item.ApplicationID);
                row.SetField("MasterAppraise", item.MasterAppraise);
                // SetField turns a null score, ApplicationID or UpdateTime into DBNull.Value.
                row.SetField("MasterAppraiseScore", item.MasterAppraiseScore);
                row.SetField("CompanyrAppraise", item.CompanyrAppraise);
                row.SetField("CompanyrAppraiseScore", item.CompanyrAppraiseScore);
                row.SetField("AuditState", item.AuditState);
                row.SetField("IFQualified", item.IFQualified);
                row.SetField("Remark", item.Remark);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                // NewRow only creates a detached row with the table's schema, and Add attaches it
                // in input order.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
