/*
 * Represents one certificate record with company, exam result and certificate date fields, and
 * converts it to and from ADO.NET rows. DataRowToModel fills one instance from a row by column
 * name, and DataTableToList applies it to each row in table order. ListToTable builds a table
 * whose column names match those reads, so its output can be passed back through DataTableToList.
 * Every property declared here, plus the inherited ViewFormId, EditFormId and ExtendData, takes
 * part in both directions.
 */
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.YZCertificate
{
    [Serializable]
    public class YZCertificateApply : CustomerFormBase
    {
        public YZCertificateApply() : base()
        {

        }
        public int? Year { get; set; }
        public Guid ApplyID { get; set; }
        public string CompanyId { get; set; }
        public string ClassName { get; set; }
        public string UsageForm { get; set; }
        public string Username { get; set; }
        public Guid? JobId { get; set; }
        public int? ExamResult { get; set; }
        public string CertificateID { get; set; }
        public DateTime? SendDate { get; set; }
        public DateTime? ResitDate { get; set; }
        public DateTime? InitialDate { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? RecheckDate { get; set; }
        public string ButlerCompanyId { get; set; }
        public string CognizanceType { get; set; }
        public string Remark { get; set; }
        public int DeleteSign { get; set; }
        public string Creator { get; set; }
        public DateTime CreateTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string ApplyType { get; set; }

        public string Category { get; set; }


        /// <summary>
        /// A DBNull in any of the five non-nullable targets (ApplyID, ViewFormId, EditFormId,
        /// DeleteSign, CreateTime) throws InvalidCastException. Year, JobId, ExamResult, the five
        /// dates and all strings become null instead. A missing column throws ArgumentException, so
        /// a source table must supply all 27 names read here.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : YZCertificateApply, new()
        {

            T model = new T();
            model.ApplyID = row.Field<Guid>("ApplyID");
            model.Year = row.Field<int?>("Year");
            model.CompanyId = row.Field<string>("CompanyId");
            model.ClassName = row.Field<string>("ClassName");
            model.UsageForm = row.Field<string>("UsageForm");
            model.Username = row.Field<string>("Username");
            model.JobId = row.Field<Guid?>("JobId");
            model.ExamResult = row.Field<int?>("ExamResult");
            model.CertificateID = row.Field<string>("CertificateID");
            model.SendDate = row.Field<DateTime?>("SendDate");
            model.ResitDate = row.Field<DateTime?>("ResitDate");
            model.InitialDate = row.Field<DateTime?>("InitialDate");
            model.DueDate = row.Field<DateTime?>("DueDate");
            model.RecheckDate = row.Field<DateTime?>("RecheckDate");
            model.ButlerCompanyId = row.Field<string>("ButlerCompanyId");
            model.CognizanceType = row.Field<string>("CognizanceType");
            model.Remark = row.Field<string>("Remark");
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.ApplyType = row.Field<string>("ApplyType");
            model.Category = row.Field<string>("Category");

            return model;
        }

        /// <summary>
        /// Capacity is preset to the row count and order follows row index. An empty table gives an
        /// empty list, and a row that throws aborts the whole call.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : YZCertificateApply, new()
        {
            List<T> arr = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                arr.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return arr;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : YZCertificateApply
        {

            DataTable dt = new DataTable();

            dt.Columns.Add("ApplyID", typeof(Guid));
            dt.Columns.Add("Year", typeof(int));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("ClassName", typeof(string));
            dt.Columns.Add("UsageForm", typeof(string));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("JobId", typeof(Guid));
            dt.Columns.Add("ExamResult", typeof(int));
            dt.Columns.Add("CertificateID", typeof(string));
            dt.Columns.Add("SendDate", typeof(DateTime));
            dt.Columns.Add("ResitDate", typeof(DateTime));
            dt.Columns.Add("InitialDate", typeof(DateTime));
            dt.Columns.Add("DueDate", typeof(DateTime));
            dt.Columns.Add("RecheckDate", typeof(DateTime));
            dt.Columns.Add("ButlerCompanyId", typeof(string));
            dt.Columns.Add("CognizanceType", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            // nameof yields the strings ViewFormId, EditFormId and ExtendData, which the SetField
            // calls below and DataRowToModel spell as literals. Renaming those properties would
            // change these column names but not the literals, and the lookups would then miss.
            dt.Columns.Add(nameof(ViewFormId), typeof(Guid));
            dt.Columns.Add(nameof(EditFormId), typeof(Guid));
            dt.Columns.Add(nameof(ExtendData), typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("ApplyType", typeof(string));
            dt.Columns.Add("Category", typeof(string));



            foreach (var model in list)
            {
                // Worked example: a model with SendDate null and DueDate set writes DBNull to
                // SendDate and the date to DueDate. DataRowToModel then returns SendDate as null
                // with the same DueDate.
                var row = dt.NewRow();
                row.SetField<Guid>("ApplyID", model.ApplyID);
                // Year, JobId, ExamResult and the dates are nullable on the model but stored in
                // plain int, Guid and DateTime columns. SetField writes null as DBNull, which the
                // Field<T?> reads map back to null.
                row.SetField<int?>("Year", model.Year);
                row.SetField<string>("CompanyId", model.CompanyId);
                row.SetField<string>("ClassName", model.ClassName);
                row.SetField<string>("UsageForm", model.UsageForm);
                row.SetField<string>("Username", model.Username);
                row.SetField<Guid?>("JobId", model.JobId);
                row.SetField<int?>("ExamResult", model.ExamResult);
                row.SetField<string>("CertificateID", model.CertificateID);
                row.SetField<DateTime?>("SendDate", model.SendDate);
                row.SetField<DateTime?>("ResitDate", model.ResitDate);
                row.SetField<DateTime?>("InitialDate", model.InitialDate);
                row.SetField<DateTime?>("DueDate", model.DueDate);
                row.SetField<DateTime?>("RecheckDate", model.RecheckDate);
                row.SetField<string>("ButlerCompanyId", model.ButlerCompanyId);
                row.SetField<string>("CognizanceType", model.CognizanceType);
                row.SetField<string>("Remark", model.Remark);
                row.SetField<Guid>("ViewFormId", model.ViewFormId);
                row.SetField<Guid>("EditFormId", model.EditFormId);
                row.SetField<string>("ExtendData", model.ExtendData);
                row.SetField<int>("DeleteSign", model.DeleteSign);
                row.SetField<string>("Creator", model.Creator);
                // CreateTime and DeleteSign never receive DBNull from here. An unset value is
                // written as its default, for example DateTime.MinValue for CreateTime.
                row.SetField<DateTime>("CreateTime", model.CreateTime);
                row.SetField<string>("UpdateUser", model.UpdateUser);
                row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
                row.SetField<string>("ApplyType", model.ApplyType);
                row.SetField<string>("Category", model.Category);

                // Rows are appended in the enumeration order of list, so a round trip keeps that
                // order.
                dt.Rows.Add(row);
            }
            return dt;
        }


    }
}
