using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model
{
    /// <summary>
    /// Person applying under an application, linked through ApplyID. It is auditable and has its
    /// own view page.
    /// </summary>
    [Serializable]
    public class CertificateUser : CustomerFormBase, IAuditBase
    {
        public CertificateUser() : base()
        {


        }

        //Guid ID 
        public Guid ID { get; set; }
        //int DeleteSign 
        public int DeleteSign { get; set; }
        //string Creator 
        public string Creator { get; set; }
        //DateTime CreateTime 
        public DateTime CreateTime { get; set; }
        //string UpdateUser 
        public string UpdateUser { get; set; }
        //DateTime? UpdateTime 
        public DateTime? UpdateTime { get; set; }
        //Guid? ApplyID 
        public Guid? ApplyID { get; set; }
        //string Name 
        public string Name { get; set; }
        //string Gender 
        public string Gender { get; set; }
        //string Job 
        public string Job { get; set; }
        //string IDCard 
        public string IDCard { get; set; }
        //int? ApplyType 
        public int? ApplyType { get; set; }
        //string Remark 
        public string Remark { get; set; }
        //string WorkType 
        public string WorkType { get; set; }
        //string TypeName 
        public string TypeName { get; set; }
        //int? isImplement 
        public int? isImplement { get; set; }
        //string CertificateNo 
        public string CertificateNo { get; set; }
        //Guid? FillinID 
        public Guid? FillinID { get; set; }

        
        /// <summary>
        /// AuditState is read by DataRowToModel and is among the columns ListToTable writes.
        /// </summary>
        public int? AuditState { get; set; }

        
        public string ActionItem { get; set; }
        public string Remark1 { get; set; }

        /// <summary>
        /// isView has no column. It is set only in code and is never filled from a row.
        /// </summary>
        public bool isView { get; set; }


        /// <summary>
        /// ID, DeleteSign and CreateTime are non-nullable, so DBNull there throws. All Guid? and
        /// int? columns give null on DBNull. A missing column throws, including AuditState,
        /// ActionItem and Remark1.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : CertificateUser, new()
        {

            T model = new T();
            model.ID = row.Field<Guid>("ID");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.ApplyID = row.Field<Guid?>("ApplyID");
            model.Name = row.Field<string>("Name");
            model.Gender = row.Field<string>("Gender");
            model.Job = row.Field<string>("Job");
            model.IDCard = row.Field<string>("IDCard");
            model.ApplyType = row.Field<int?>("ApplyType");
            model.Remark = row.Field<string>("Remark");
            model.WorkType = row.Field<string>("WorkType");
            model.TypeName = row.Field<string>("TypeName");
            model.isImplement = row.Field<int?>("isImplement");
            model.CertificateNo = row.Field<string>("CertificateNo");
            model.FillinID = row.Field<Guid?>("FillinID");
            model.AuditState = row.Field<int?>("AuditState");
            model.ActionItem = row.Field<string>("ActionItem");
            model.Remark1 = row.Field<string>("Remark1");

            return model;
        }

        /// <summary>
        /// Despite its name, this returns a List rather than an array. It is presized to the row
        /// count and keeps row order.
        /// </summary>
        public static List<T> DataTableToArray<T>(DataTable dt) where T : CertificateUser, new()
        {
            List<T> arr = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                arr.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return arr;
        }

        /// <summary>
        /// Nullable model values are stored in plain Guid, int and DateTime columns, and null
        /// becomes DBNull. A table built here has an AuditState column, so DataRowToModel can
        /// read it back as is.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CertificateUser
        {

            DataTable dt = new DataTable();

            //Guid ID 
            dt.Columns.Add("ID", typeof(Guid));
            //int DeleteSign 
            dt.Columns.Add("DeleteSign", typeof(int));
            //string Creator 
            dt.Columns.Add("Creator", typeof(string));
            //DateTime CreateTime 
            dt.Columns.Add("CreateTime", typeof(DateTime));
            //string UpdateUser 
            dt.Columns.Add("UpdateUser", typeof(string));
            //DateTime? UpdateTime 
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            //Guid? ApplyID 
            dt.Columns.Add("ApplyID", typeof(Guid));
            //string Name 
            dt.Columns.Add("Name", typeof(string));
            //string Gender 
            dt.Columns.Add("Gender", typeof(string));
            //string Job 
            dt.Columns.Add("Job", typeof(string));
            //string IDCard 
            dt.Columns.Add("IDCard", typeof(string));
            //int? ApplyType 
            dt.Columns.Add("ApplyType", typeof(int));
            //string Remark 
            dt.Columns.Add("Remark", typeof(string));
            //string WorkType 
            dt.Columns.Add("WorkType", typeof(string));
            //string TypeName 
            dt.Columns.Add("TypeName", typeof(string));
            //int? isImplement 
            dt.Columns.Add("isImplement", typeof(int));
            //string CertificateNo 
            dt.Columns.Add("CertificateNo", typeof(string));
            //Guid? FillinID 
            dt.Columns.Add("FillinID", typeof(Guid));
            //int? AuditState
            dt.Columns.Add("AuditState", typeof(int));
            //string ActionItem
            dt.Columns.Add("ActionItem", typeof(string));
            //string Remark1
            dt.Columns.Add("Remark1", typeof(string));
            foreach (var model in list)
            {
                var row = dt.NewRow();
                //Guid ID 
                row.SetField<Guid>("ID", model.ID);
                //int DeleteSign 
                row.SetField<int>("DeleteSign", model.DeleteSign);
                //string Creator 
                row.SetField<string>("Creator", model.Creator);
                //DateTime CreateTime 
                row.SetField<DateTime>("CreateTime", model.CreateTime);
                //string UpdateUser 
                row.SetField<string>("UpdateUser", model.UpdateUser);
                //DateTime? UpdateTime 
                row.SetField<DateTime?>("UpdateTime", model.UpdateTime);
                //Guid? ApplyID 
                row.SetField<Guid?>("ApplyID", model.ApplyID);
                //string Name 
                row.SetField<string>("Name", model.Name);
                //string Gender 
                row.SetField<string>("Gender", model.Gender);
                //string Job 
                row.SetField<string>("Job", model.Job);
                //string IDCard 
                row.SetField<string>("IDCard", model.IDCard);
                //int? ApplyType 
                row.SetField<int?>("ApplyType", model.ApplyType);
                //string Remark 
                row.SetField<string>("Remark", model.Remark);
                //string WorkType 
                row.SetField<string>("WorkType", model.WorkType);
                //string TypeName 
                row.SetField<string>("TypeName", model.TypeName);
                //int? isImplement 
                row.SetField<int?>("isImplement", model.isImplement);
                //string CertificateNo 
                row.SetField<string>("CertificateNo", model.CertificateNo);
                //Guid? FillinID 
                row.SetField<Guid?>("FillinID", model.FillinID);
                //int? AuditState
                row.SetField<int?>("AuditState", model.AuditState);
                //string ActionItem 
                row.SetField<string>("ActionItem", model.ActionItem);
                //string Remark1 
                row.SetField<string>("Remark1", model.Remark1);

                dt.Rows.Add(row);
            }
            return dt;
        }
        /// <summary>
        /// Page the review screen loads for one applicant.
        /// </summary>
        public string View { get => "/trainplan/certificateZh/Filling/component/actiontake.vue"; }
        /// <summary>
        /// isView is always true here, so the page opens in view mode. Only ApplyID, isView and
        /// Name reach the page.
        /// </summary>
        public object VueViewData { get => new { ApplyID = this.ApplyID, isView=true,Name=this.Name}; }
        public string WarningUrl { get => ""; }
        /// <summary>
        /// The properties below are display and join fields with no column in either converter.
        /// Callers must fill them separately.
        /// </summary>
        public string Username { get; set; }
        public string Usernameing { get; set; }
        public string CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string ImpChargerID { get; set; }
        public string ImpChargerPhone { get; set; }
        public string PlanChargerID { get; set; }
        public Guid? TypeID { get; set; }
        public string isImplementName { get; set; }
        public string TypePeration { get; set; }
        public string CertificeteName { get; set; }
        /// <summary>
        /// Built from the full type name, so a namespace or class rename changes this id.
        /// </summary>
        public static String MessageTypeId { get; } = typeof(CertificateUser).FullName;
    }
}
