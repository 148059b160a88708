/*
 * Holds one certificate application and converts it to and from ADO.NET rows. DataRowToModel reads
 * each mapped column by name into a new instance. DataTableToArray applies it to every row in
 * table order. ListToTable builds a table with the same column names, so its output can be read
 * back through DataRowToModel. The display members declared after these methods, such as
 * PlanChargerName, TypeName and userinfo, are neither read nor written by the conversions.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model
{
    [Serializable]
    [SupportAudition]
    public class CertificateApply : CustomerFormBase, IAuditBase
    {
        public CertificateApply() : base()
        {

        }

        public Guid ApplyID { get; set; }
        public string Remark { get; set; }
        public int DeleteSign { get; set; }
        public string Creator { get; set; }
        public DateTime CreateTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime? UpdateTime { get; set; }

        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string ImpChargerID { get; set; }
        public string ImpChargerPhone { get; set; }
        public string PlanChargerID { get; set; }

        public int? AuditState { get; set; }

        public Guid? TypeID { get; set; }



        /// <summary>
        /// Columns are read by name, so their order in the row does not matter, but a missing
        /// column throws ArgumentException. A DBNull in a non-nullable target (ApplyID, ViewFormId,
        /// EditFormId, DeleteSign, CreateTime) throws InvalidCastException, while nullable and
        /// string targets become null. For example, a row whose UpdateTime is DBNull yields a model
        /// with UpdateTime null. A subclass T gets only the members set here.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : CertificateApply, new()
        {

            T model = new T();
            model.ApplyID = row.Field<Guid>("ApplyID");

            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");

            model.Remark = row.Field<string>("Remark");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.CompanyId = row.Field<string>("CompanyId");
            model.CompanyName = row.Field<string>("CompanyName");
            model.ImpChargerID = row.Field<string>("ImpChargerID");
            model.ImpChargerPhone = row.Field<string>("ImpChargerPhone");
            model.PlanChargerID = row.Field<string>("PlanChargerID");
            model.AuditState = row.Field<int?>("AuditState");
            model.TypeID = row.Field<Guid?>("TypeID");


            return model;
        }

        /// <summary>
        /// The array is sized to the row count and index i is filled from row i. An empty table
        /// gives an empty array, and a row that throws in DataRowToModel aborts the whole call.
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : CertificateApply, new()
        {
            T[] arr = new T[dt.Rows.Count];
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return arr;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CertificateApply
        {

            // These columns mirror the names DataRowToModel reads. A property added to one method
            // must be added to both, or reading a table built here throws on the missing column.
            DataTable dt = new DataTable();

            dt.Columns.Add("ApplyID", typeof(Guid));


            
            
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("CompanyId", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("ImpChargerID", typeof(string));
            dt.Columns.Add("ImpChargerPhone", typeof(string));
            dt.Columns.Add("PlanChargerID", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("TypeID", typeof(Guid));


            foreach (var model in list)
            {
                var row = dt.NewRow();
                row.SetField<Guid>("ApplyID", model.ApplyID);

                row.SetField<Guid>("ViewFormId", model.ViewFormId);
                row.SetField<Guid>("EditFormId", model.EditFormId);
                row.SetField<string>("ExtendData", model.ExtendData);

                row.SetField<string>("Remark", model.Remark);
                row.SetField<int>("DeleteSign", model.DeleteSign);
                row.SetField<string>("Creator", model.Creator);
                row.SetField<DateTime>("CreateTime", model.CreateTime);
                row.SetField<string>("UpdateUser", model.UpdateUser);
                // A null UpdateTime, AuditState or TypeID is stored as DBNull in the plain
                // DateTime, int and Guid columns declared above, and the Field<T?> reads turn
                // DBNull back into null.
                row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
                row.SetField<string>("CompanyId", model.CompanyId);
                row.SetField<string>("CompanyName", model.CompanyName);
                row.SetField<string>("ImpChargerID", model.ImpChargerID);
                row.SetField<string>("ImpChargerPhone", model.ImpChargerPhone);
                row.SetField<string>("PlanChargerID", model.PlanChargerID);
                row.SetField<int?>("AuditState", model.AuditState);
                row.SetField<Guid?>("TypeID", model.TypeID);

                dt.Rows.Add(row);
            }
            return dt;
        }

        public string View { get=> "/trainplan/certificateZh/apply/view.vue"; }
        /// <summary>
        /// Builds a new anonymous object on each read, holding only ApplyID and Remark.
        /// </summary>
        public object VueViewData { get => new { ApplyID = this.ApplyID,this.Remark}; }
        public string WarningUrl { get => ""; }

        public string PlanChargerName { get; set; }
        public string ImpChargerName { get; set; }
        public string TypeName { get; set; }
        public string AuditStateString { get; set; }
        public string IsFillin { get; set; }
        public int IsTrue { get; set; }
        public int CountApply { get; set; }
        public UserInfo userinfo { get; set; }
        /// <summary>
        /// Uses typeof(CertificateApply) rather than the runtime type, so every subclass sees this
        /// class's full name.
        /// </summary>
        public static String MessageTypeId { get; } = typeof(CertificateApply).FullName;
    }
    /// <summary>
    /// IsFillin, IsTrue and CountApply here are separate from the same-named properties on
    /// CertificateApply, so setting one does not change the other.
    /// </summary>
    public class UserInfo
    {
        public String IsFillin { get; set; }
        public int IsTrue { get; set; }

        public int CountApply { get; set; }
    }
}
