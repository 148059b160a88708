/*
 * Holds the outcome record of an out-posted employee entry: whether a certificate was obtained,
 * notes, travel type, time span, company type, audit and confirmation flags, linked by
 * TrainOutEmpInfoId. The audit-facing members return a fixed view path and the result id that view
 * needs. DataRowToModel maps a DataRow onto a new model by column name, including inherited
 * CustomerFormBase members. DataTableToList applies it to each row in order. ListToTable builds a
 * nineteen-column table with the same names, so conversion works in both directions.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    /// <summary>
    /// Carries both the SupportAudition attribute and IAuditBase, and its TrainOutResultId is the
    /// value a conversion record stores to point back here.
    /// </summary>
    [Serializable]
    [SupportAudition]
    public class TrainOutResult : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public TrainOutResult()
        {
        }

        /// <summary>
        /// 培训项目结果表主键Id
        /// </summary>
        public System.Guid TrainOutResultId { get; set; }
        /// <summary>
        /// 外派人员信息Id
        /// </summary>
        public System.Guid TrainOutEmpInfoId { get; set; }
        /// <summary>
        /// 是否获得学位证书, 否定 0 是 1
        /// </summary>
        public int HasGetCertificate { get; set; }
        /// <summary>
        /// 结业获得备注
        /// </summary>
        public string ResultNote { get; set; }
        /// <summary>
        /// 差旅类型
        /// </summary>
        public string TravelType { get; set; }
        /// <summary>
        /// 审核状态, 待审核 0 已审核 1 审核未通过 2
        /// </summary>
        public int AuditState { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime AddTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public Nullable<System.DateTime> UpdateTime { get; set; }
        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }
        /// <summary>
        /// 课程开始时间
        /// </summary>
        public Nullable<System.DateTime> BeginTime { get; set; }
        /// <summary>
        /// 课程结束时间
        /// </summary>
        public Nullable<System.DateTime> EndTime { get; set; }
        /// <summary>
        /// 单位类型，国外公司、合资公司
        /// </summary>
        public string CompanyTypeCode { get; set; }
        /// <summary>
        /// 审核状态是否确认
        /// </summary>
        public Nullable<int> IsConfirmed { get; set; }
        
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// A constant path, the same for every instance.
        /// </summary>
        public string View => "/trainplan/trainOut/graduation/view.vue";

        /// <summary>
        /// Creates a new anonymous object on each read, with the single camelCase member
        /// trainOutResultId taken from the current id.
        /// </summary>
        public object VueViewData => new { trainOutResultId = TrainOutResultId };

        public string WarningUrl => "";

        /// <summary>
        /// 将 DataRow 转换为模型对象
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="row">输入 DataRow</param>
        /// <returns>模型对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutResult, new()
        {
            // new T() permits subclasses, but only the nineteen columns below are read. Field
            // casts directly, so a missing column, a type mismatch, or DBNull in a non-nullable
            // column throws.
            T module = new T();
            module.TrainOutResultId = row.Field<System.Guid>("TrainOutResultId");
            module.TrainOutEmpInfoId = row.Field<System.Guid>("TrainOutEmpInfoId");
            // HasGetCertificate is read as a plain int, so its 0/1 meaning is not checked and any
            // stored int passes through.
            module.HasGetCertificate = row.Field<int>("HasGetCertificate");
            module.ResultNote = row.Field<string>("ResultNote");
            module.TravelType = row.Field<string>("TravelType");
            module.AuditState = row.Field<int>("AuditState");
            module.Creator = row.Field<string>("Creator");
            module.AddTime = row.Field<System.DateTime>("AddTime");
            module.UpdatePerson = row.Field<string>("UpdatePerson");
            module.UpdateTime = row.Field<Nullable<System.DateTime>>("UpdateTime");
            module.DelSign = row.Field<int>("DelSign");
            // The time span and IsConfirmed are nullable, so DBNull in these columns gives null.
            module.BeginTime = row.Field<Nullable<System.DateTime>>("BeginTime");
            module.EndTime = row.Field<Nullable<System.DateTime>>("EndTime");
            module.CompanyTypeCode = row.Field<string>("CompanyTypeCode");
            // An unconfirmed record can therefore be null as well as a stored number; callers must
            // handle both.
            module.IsConfirmed = row.Field<Nullable<int>>("IsConfirmed");
            // Inherited form ids are non-nullable Guids, so these columns must hold values;
            // ExtendData and Remarks may be DBNull.
            module.ViewFormId = row.Field<System.Guid>("ViewFormId");
            module.EditFormId = row.Field<System.Guid>("EditFormId");
            module.ExtendData = row.Field<string>("ExtendData");
            module.Remarks = row.Field<string>("Remarks");
            return module;
        }

        /// <summary>
        /// 将 DataTable 转换为模型列表
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="dt">输入 DataTable</param>
        /// <returns>模型列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOutResult, new()
        {
            // Presized to the row count; rows map in order, and an empty table returns an empty
            // list.
            List<T> list = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(TrainOutResult.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }


        /// <summary>
        /// 将 IEnumerable 转换为 DataTable
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="list">类型集合</param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOutResult
        {
            DataTable dt = new System.Data.DataTable();
            // Nineteen columns, named and typed to match DataRowToModel, so a table built here
            // reads back into equal models.
            dt.Columns.Add("TrainOutResultId", typeof(System.Guid));
            dt.Columns.Add("TrainOutEmpInfoId", typeof(System.Guid));
            dt.Columns.Add("HasGetCertificate", typeof(int));
            dt.Columns.Add("ResultNote", typeof(string));
            dt.Columns.Add("TravelType", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            // Columns can't be typed Nullable, so nullable properties get plain DateTime or int
            // columns and store absence as DBNull.
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("BeginTime", typeof(System.DateTime));
            dt.Columns.Add("EndTime", typeof(System.DateTime));
            dt.Columns.Add("CompanyTypeCode", typeof(string));
            // IsConfirmed is an int column; null on the model becomes DBNull here.
            dt.Columns.Add("IsConfirmed", typeof(int));
            dt.Columns.Add("ViewFormId", typeof(System.Guid));
            dt.Columns.Add("EditFormId", typeof(System.Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            dt.Columns.Add("Remarks", typeof(string));

            // A null list throws here. An empty list gives the column layout with no rows.
            foreach (var item in list)
            {
                DataRow row = dt.NewRow();

                row.SetField("TrainOutResultId", item.TrainOutResultId);
                row.SetField("TrainOutEmpInfoId", item.TrainOutEmpInfoId);
                row.SetField("HasGetCertificate", item.HasGetCertificate);
                row.SetField("ResultNote", item.ResultNote);
                row.SetField("TravelType", item.TravelType);
                row.SetField("AuditState", item.AuditState);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                // A missing BeginTime or EndTime is written as DBNull and read back as null,
                // keeping "not set" apart from any real date.
                row.SetField("BeginTime", item.BeginTime);
                row.SetField("EndTime", item.EndTime);
                row.SetField("CompanyTypeCode", item.CompanyTypeCode);
                // A null IsConfirmed goes in as DBNull, so it is not turned into zero.
                row.SetField("IsConfirmed", item.IsConfirmed);
                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);
                row.SetField("Remarks", item.Remarks);

                // The detached row from NewRow joins the table here, one row per item in
                // enumeration order.
                dt.Rows.Add(row);
            }

            return dt;
        }

    }
}
