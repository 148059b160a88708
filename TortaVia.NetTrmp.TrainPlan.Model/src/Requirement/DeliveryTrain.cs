/*
 * Holds one departure-train plan record, which derives from CustomerFormBase and implements
 * IAuditBase, and converts it to and from ADO.NET DataTables. The constructor seeds defaults, and
 * DataRowToModel replaces them with the row's values. DataTableToList applies DataRowToModel to
 * each row. ListToTable builds the reverse table, whose eighteen column names are the same set
 * DataRowToModel reads, so a list can go to a table and back. View and VueViewData return a fixed
 * Vue page path and an anonymous payload that carries the record's ID.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 发车列车计划
    /// </summary>
    [Serializable]
    [SupportAuditionAttribute()]
    public class DeliveryTrain : CustomerFormBase, IAuditBase
    {
        public DeliveryTrain()
        {
            // These defaults only last for models created directly. DataRowToModel also runs this
            // constructor through new T(), but then overwrites Cost, AddTime and DelSign with the
            // row's values.
            Cost = 0;
            // Local machine time taken when the instance is built, so each new object gets its own
            // moment.
            AddTime = DateTime.Now;
            // The enum is stored as its int value because DelSign is an int property and is
            // written to an int column by ListToTable.
            DelSign = (int)Model.Enums.DelSignValue.Normal;
        }
        /// <summary>
        /// 任务Id
        /// </summary>
        public System.Guid ID { get; set; }
        /// <summary>
        /// 年份
        /// </summary>
        public int YearInfo { get; set; }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName { get; set; }
        /// <summary>
        /// 施工单位
        /// </summary>
        public string Company { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// 列数
        /// </summary>
        public int TrainNum { get; set; }
        /// <summary>
        /// 列车编组
        /// </summary>
        public string Join { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string TrainType { get; set; }
        /// <summary>
        /// 路外支出(元)
        /// </summary>
        public decimal Cost { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 审核状态，审核状态 0草稿，1审核中，2已审核，3审核不通过，4注销
        /// </summary>
        public Nullable<int> AuditState { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        public string CreateName { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime AddTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public Nullable<System.DateTime> UpdateTime { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// Computed on each read and never stored; View is the same path for every record.
        /// </summary>
        public string View => GetUrl();

        public object VueViewData => GetViewData();

        /// <summary>
        /// Always an empty string, never null.
        /// </summary>
        public string WarningUrl => "";

        public string GetUrl()
        {
            return "/trainplan/requirement/deliveryTrain/view.vue";
        }

        public object GetViewData()
        {
            // A new anonymous object on each call, with one member, planId, set to the current ID;
            // a model whose ID was never set yields Guid.Empty.
            return new
            {
                planId = ID
            };
        }

        /// <summary>
        /// 数据行转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : DeliveryTrain, new()
        {
            // new T() runs the constructor first, so any property not read below keeps its
            // constructor or default value; CompanyName and CreateName are among those and stay
            // null.
            T t = new T();
            // Field<T> finds columns by name and throws if one is missing. For the non-nullable
            // types here (Guid, int, decimal, DateTime) a DBNull cell also throws, while string
            // properties receive null.
            t.ID = row.Field<System.Guid>("ID");
            t.YearInfo = row.Field<int>("YearInfo");
            t.ProjectName = row.Field<string>("ProjectName");
            t.Company = row.Field<string>("Company");
            t.TrainNum = row.Field<int>("TrainNum");
            t.Join = row.Field<string>("Join");
            t.TrainType = row.Field<string>("TrainType");
            t.Cost = row.Field<decimal>("Cost");
            t.Remark = row.Field<string>("Remark");
            t.ViewFormId = row.Field<System.Guid>("ViewFormId");
            t.EditFormId = row.Field<System.Guid>("EditFormId");
            t.ExtendData = row.Field<string>("ExtendData");
            // AuditState and UpdateTime are the only nullable value types read, so these are the
            // only value columns that accept DBNull, which they map to null.
            t.AuditState = row.Field<Nullable<int>>("AuditState");
            t.Creator = row.Field<string>("Creator");
            t.AddTime = row.Field<System.DateTime>("AddTime");
            t.UpdateTime = row.Field<Nullable<System.DateTime>>("UpdateTime");
            t.UpdatePerson = row.Field<string>("UpdatePerson");
            t.DelSign = row.Field<int>("DelSign");
            return t;
        }
        /// <summary>
        /// datatable转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : DeliveryTrain, new()
        {
            // Capacity is set to the row count up front; an empty table returns an empty list, and
            // a null table throws on dt.Rows.
            var rs = new System.Collections.Generic.List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Rows are converted in table order, so a list index matches its row index.
                rs.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return rs;
        }
        /// <summary>
        /// list转datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : DeliveryTrain
        {
            // Column order differs from DataRowToModel's reading order, with YearInfo last; this
            // is harmless because both sides address columns by name.
            var dt = new System.Data.DataTable();
            dt.Columns.Add("ID", typeof(System.Guid));
            dt.Columns.Add("ProjectName", typeof(string));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("TrainNum", typeof(int));
            dt.Columns.Add("Join", typeof(string));
            dt.Columns.Add("TrainType", typeof(string));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("ViewFormId", typeof(System.Guid));
            dt.Columns.Add("EditFormId", typeof(System.Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            // Declared as int although the property is int?; SetField stores DBNull.Value for a
            // null, so a null AuditState comes back as null.
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("YearInfo", typeof(int));
            // An empty sequence gives a table with all eighteen columns and no rows.
            foreach (var model in list)
            {
                // NewRow only gives a row with this table's schema; the row joins the table at
                // Rows.Add below.
                var row = dt.NewRow();
                row.SetField<System.Guid>("ID", model.ID);
                row.SetField<string>("ProjectName", model.ProjectName);
                row.SetField<string>("Company", model.Company);
                row.SetField<int>("TrainNum", model.TrainNum);
                row.SetField<string>("Join", model.Join);
                row.SetField<string>("TrainType", model.TrainType);
                row.SetField<decimal>("Cost", model.Cost);
                row.SetField<string>("Remark", model.Remark);
                row.SetField<System.Guid>("ViewFormId", model.ViewFormId);
                row.SetField<System.Guid>("EditFormId", model.EditFormId);
                row.SetField<string>("ExtendData", model.ExtendData);
                row.SetField<Nullable<int>>("AuditState", model.AuditState);
                row.SetField<string>("Creator", model.Creator);
                row.SetField<System.DateTime>("AddTime", model.AddTime);
                row.SetField<Nullable<System.DateTime>>("UpdateTime", model.UpdateTime);
                row.SetField<string>("UpdatePerson", model.UpdatePerson);
                row.SetField<int>("DelSign", model.DelSign);
                row.SetField<int>("YearInfo", model.YearInfo);
                // Rows stay in the Added state, because AcceptChanges is not called here.
                dt.Rows.Add(row);
            }
            return dt;
        }
        /// <summary>
        /// 通知消息模块Id
        /// </summary>
        public static string MessageTypeId { get; } = typeof(DeliveryTrain).FullName;
    }
}
