/*
 * Converts the application record between DataRow/DataTable form and typed objects, and supplies
 * the fixed view path and view data that a front-end page uses to open one record. DataRowToModel
 * reads one row by column name into a new object. DataTableToList applies it to each row in table
 * order. ListToTable works the other way, building a fresh typed table with one row per object.
 * The three static methods share no state, and the table from ListToTable has every column
 * DataRowToModel reads, so its output can be read back.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Apprentice
{
    /// <summary>
    /// t_application实体类
    /// </summary>
    [Serializable]
    public class ApplicationInfo: CustomerFormBase, IAuditBase
    {
        public ApplicationInfo()
        {

        }

        /// <summary>
        /// Key of the record, and also the value sent as id in VueViewData.
        /// </summary>
        public Guid ApplicationID { get; set; }
        /// <summary>
        /// 3转带2申报书3鉴定4考核
        /// </summary>
        public int RelationType { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime TimeStart { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime TimeEnd { get; set; }
        /// <summary>
        /// 目地
        /// </summary>
        public string Purpose { get; set; }
        /// <summary>
        /// 周期
        /// </summary>
        public int? Periods { get; set; }
        /// <summary>
        /// 0未提交1待审核2审核通过3退回
        /// </summary>
        public int? AuditState { get; set; }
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
        /// 删除标示0已删除1未删
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// Computed once for the type from its namespace-qualified name, for example
        /// TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo, and shared by all
        /// instances.
        /// </summary>
        public static string MessageTypeId { get; } = typeof(ApplicationInfo).FullName;
        /// <summary>
        /// Fixed path of the front-end view page, the same for every instance.
        /// </summary>
        public string View => "/trainplan/masterCarryApprentice/contract/view.vue";
        /// <summary>
        /// Builds a new anonymous object on each read, pairing the current ApplicationID with the
        /// handler name view, so a later change to ApplicationID shows up on the next read.
        /// </summary>
        public object VueViewData => new
        {
            id = ApplicationID,
            handler = "view"
        };

        public string WarningUrl => "";

        #region 扩展

        /// <summary>
        /// 获取实体数据
        /// </summary>
        /// <param name="row">要转换的数据行</param> 
        public static T DataRowToModel<T>(DataRow row) where T : ApplicationInfo, new()
        {
            // The new() constraint lets a subclass be created here, but only the members declared
            // on this class are filled, so extra members of T keep their defaults.
            T model = new T();

            // Field<T> unboxes the stored value directly. A missing column throws
            // ArgumentException, and DBNull in a non-nullable target (ApplicationID, RelationType,
            // TimeStart, TimeEnd, AddTime, DelSign) throws InvalidCastException.
            model.ApplicationID = row.Field<Guid>("ApplicationID");
            model.RelationType = row.Field<int>("RelationType");
            model.TimeStart = row.Field<DateTime>("TimeStart");
            model.TimeEnd = row.Field<DateTime>("TimeEnd");
            model.Purpose = row.Field<string>("Purpose");
            // Nullable and string targets turn DBNull into null. The stored type must still unbox
            // to the target, so a bigint value read as int? throws InvalidCastException.
            model.Periods = row.Field<int?>("Periods");
            model.AuditState = row.Field<int?>("AuditState");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");
            return model;
        }
        /// <summary>
        /// DataTable转List
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : ApplicationInfo, new()
        {
            // Capacity is set to the row count so the list never regrows, and an empty table gives
            // an empty list.
            List<T> userList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows are converted in table order. An exception from any row ends the call, and
                // no partial list is returned.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : ApplicationInfo
        {
            // Each call builds a new table that is not attached to any DataSet, and the order of
            // the Add calls fixes the column ordinals.
            DataTable dt = new DataTable();

            dt.Columns.Add("ApplicationID", typeof(Guid));
            dt.Columns.Add("RelationType", typeof(int));
            dt.Columns.Add("YearInfo", typeof(int));
            dt.Columns.Add("CompanyID", typeof(string));
            dt.Columns.Add("TimeStart", typeof(DateTime));
            dt.Columns.Add("TimeEnd", typeof(DateTime));
            dt.Columns.Add("Purpose", typeof(string));
            dt.Columns.Add("Periods", typeof(int));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));

            // A null list throws NullReferenceException at the foreach. An empty list yields a
            // table with columns but no rows.
            foreach (var item in list)
            {
                var row = dt.NewRow();
                row.SetField("ApplicationID", item.ApplicationID);
                row.SetField("RelationType", item.RelationType);
                row.SetField("TimeStart", item.TimeStart);
                row.SetField("TimeEnd", item.TimeEnd);
                row.SetField("Purpose", item.Purpose);
                // SetField writes a null Periods, AuditState or UpdateTime as DBNull.Value, which
                // DataRowToModel reads back as null.
                row.SetField("Periods", item.Periods);
                row.SetField("AuditState", item.AuditState);
                row.SetField("Remark", item.Remark);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("DelSign", item.DelSign);
                // NewRow only creates a detached row with the table's schema, and Add attaches it,
                // so rows keep the input order.
                dt.Rows.Add(row);
            }
            return dt;
        }
    }
    #endregion
}
