/*
 * Defines the cost-application entity, which adds project, company, cost, applicant and
 * audit-state fields to CustomerFormBase and implements IAuditBase. DataRowToModel reads one row,
 * and DataTableToArray fills an array from every row in order. ListToTable writes the reverse with
 * the same 22 column names, including ViewFormId, EditFormId and ExtendData, which are inherited
 * rather than declared here. The View, VueViewData, WarningUrl and MessageTypeId properties return
 * fixed values or values built from ID and the type name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Cost
{
    /// <summary>
    /// 费用表, CostInfo
    /// </summary>
    [Serializable]
    [SupportAudition]
    public class CostInfo : CustomerFormBase, IAuditBase
    {
        /// <summary>
        /// A new instance starts with AddTime set to the current local time and DelSign set to the
        /// Normal value of DelSignValue, so code building a fresh record need not set them.
        /// DataRowToModel overwrites both, because its object initializer runs after this
        /// constructor.
        /// </summary>
        public CostInfo()
        {
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
        }
        #region Model

        public Guid ID { get; set; }

        public string ProjType { get; set; }

        public string Company { get; set; }

        public string CompanyName { get; set; }

        public DateTime RegistTime { get; set; }

        /// <summary>
        /// Nullable, so a record may carry no amount at all; ListToTable writes such a record as
        /// DBNull, not zero.
        /// </summary>
        public decimal? Cost { get; set; }

        public string PeopleType { get; set; }

        public string ApplyUsername { get; set; }

        public string ApplyName { get; set; }

        public string Content { get; set; }

        public int? AuditState { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public DateTime? UpdateTime { get; set; }

        public string UpdatePerson { get; set; }

        public int DelSign { get; set; }

        public int Year { get; set; }

        public string ProjName { get; set; }
        /// <summary>
        /// 申请人
        /// </summary>	
        public string ReceivePeople { get; set; }

        /// <summary>
        /// Each of the 22 columns must exist in the row. ID, RegistTime, AddTime, DelSign, Year,
        /// ViewFormId and EditFormId are read as non-nullable value types, so a DBNull in any of
        /// them throws. Cost, AuditState and UpdateTime map DBNull to null, and string columns read
        /// it as null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : CostInfo, new()
        {
            T model = new T()
            {
                ID = row.Field<Guid>("ID"),
                ProjType = row.Field<string>("ProjType"),
                Company = row.Field<string>("Company"),
                CompanyName = row.Field<string>("CompanyName"),
                RegistTime = row.Field<DateTime>("RegistTime"),
                Cost = row.Field<decimal?>("Cost"),
                PeopleType = row.Field<string>("PeopleType"),
                ApplyUsername = row.Field<string>("ApplyUsername"),
                ApplyName = row.Field<string>("ApplyName"),
                Content = row.Field<string>("Content"),
                AuditState = row.Field<int?>("AuditState"),
                Creator = row.Field<string>("Creator"),
                AddTime = row.Field<DateTime>("AddTime"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                UpdatePerson = row.Field<string>("UpdatePerson"),
                DelSign = row.Field<int>("DelSign"),
                Year = row.Field<int>("Year"),
                ViewFormId = row.Field<Guid>("ViewFormId"),
                EditFormId = row.Field<Guid>("EditFormId"),
                ExtendData = row.Field<string>("ExtendData"),
                ProjName = row.Field<string>("ProjName"),
                ReceivePeople = row.Field<string>("ReceivePeople")
            };
            return model;
        }

        /// <summary>
        /// The array has exactly one slot per row and keeps row order. An empty table returns an
        /// empty array, and a row that fails DataRowToModel aborts the call with no partial result.
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : CostInfo, new()
        {
            T[] modelList = new T[dt.Rows.Count];
            for (int i = 0; i < modelList.Length; i++)
            {
                modelList[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return modelList;
        }

        /// <summary>
        /// The names and types match what DataRowToModel reads, so the result can be read back by
        /// DataTableToArray. Cost, AuditState and UpdateTime use their underlying types, and
        /// SetField stores DBNull when the model value is null. An empty sequence yields the schema
        /// with no rows.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CostInfo
        {
            var dt = new DataTable();
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("ProjType", typeof(string));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("RegistTime", typeof(DateTime));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("PeopleType", typeof(string));
            dt.Columns.Add("ApplyUsername", typeof(string));
            dt.Columns.Add("ApplyName", typeof(string));
            dt.Columns.Add("Content", typeof(string));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("Year", typeof(int));
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(String));
            dt.Columns.Add("ProjName", typeof(String));
            dt.Columns.Add("ReceivePeople", typeof(String));
            foreach (var model in list)
            {
                DataRow dr = dt.NewRow();
                {
                    dr.SetField("ID", model.ID);
                    dr.SetField("ProjType", model.ProjType);
                    dr.SetField("Company", model.Company);
                    dr.SetField("CompanyName", model.CompanyName);
                    dr.SetField("RegistTime", model.RegistTime);
                    dr.SetField("Cost", model.Cost);
                    dr.SetField("PeopleType", model.PeopleType);
                    dr.SetField("ApplyUsername", model.ApplyUsername);
                    dr.SetField("ApplyName", model.ApplyName);
                    dr.SetField("Content", model.Content);
                    dr.SetField("AuditState", model.AuditState);
                    dr.SetField("Creator", model.Creator);
                    dr.SetField("AddTime", model.AddTime);
                    dr.SetField("UpdateTime", model.UpdateTime);
                    dr.SetField("UpdatePerson", model.UpdatePerson);
                    dr.SetField("DelSign", model.DelSign);
                    dr.SetField("Year", model.Year);
                    dr.SetField("ViewFormId", model.ViewFormId);
                    dr.SetField("EditFormId", model.EditFormId);
                    dr.SetField("ExtendData", model.ExtendData);
                    dr.SetField("ProjName", model.ProjName);
                    dr.SetField("ReceivePeople", model.ReceivePeople);
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion Model
        /// <summary>
        /// Returns the same fixed front-end component path for every instance, whatever the
        /// record's content.
        /// </summary>
        public string View
        {
            get
            {
                return "/trainplan/cost/costApply/add.vue"
                ;
            }
        }

        /// <summary>
        /// Builds a new anonymous object on each read. Its viewTypeId is always 1 and its formId is
        /// this record's ID, so two reads differ only if ID changed in between.
        /// </summary>
        public object VueViewData
        {
            get
            {
                return new { viewTypeId = 1, formId = ID };
            }
        }
        public string WarningUrl
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Derived from the namespace-qualified type name, so renaming the class or moving its
        /// namespace changes the value. Any copy of it stored or compared elsewhere would then stop
        /// matching.
        /// </summary>
        public static string MessageTypeId
        {
            get
            {
                return typeof(CostInfo).FullName;
            }
        }
    }

}
