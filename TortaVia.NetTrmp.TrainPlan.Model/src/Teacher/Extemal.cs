/*
 * Maps an external-teacher record between ADO.NET data rows and a serializable object that also
 * carries the view path, message type id and view data members. DataRowToModel copies each named
 * column into a new instance. DataTableToList applies it to every row in order. ListToTable builds
 * a table whose columns are exactly the ones DataRowToModel reads, so its output can be fed
 * straight back. Nullable properties travel as DBNull in a table and come back as null; Age has no
 * column and is carried by neither conversion.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.Audit.Model;

using CF = TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Teacher;

[Serializable]
public class Extemal : CF.CustomerFormBase, IAuditBase
{

    /// <summary>
    /// The parameterless constructor satisfies the new() constraint that DataRowToModel and
    /// DataTableToList place on T.
    /// </summary>
    public Extemal() { }

    public System.Guid ExTeacherID { get; set; }
    public string RealName { get; set; }
    public string IDCard { get; set; }
    public string Sex { get; set; }
    public string Degree { get; set; }
    public string JobTitle { get; set; }
    public string Job { get; set; }
    public string Strength { get; set; }
    public string Qualification { get; set; }
    public string CompanyName { get; set; }
    /// <summary>
    /// Nullable, so a NULL ClassHourStandard column becomes null instead of throwing, and
    /// ListToTable writes null back as DBNull.
    /// </summary>
    public double? ClassHourStandard { get; set; }
    public string BankAccount { get; set; }
    public string Telephone { get; set; }
    public string FileName { get; set; }
    /// <summary>
    /// YearInfo, MonthInfo and AuditState are read with Field&lt;int&gt;, so a NULL in any of those
    /// columns throws InvalidCastException rather than giving 0.
    /// </summary>
    public int YearInfo { get; set; }
    public int MonthInfo { get; set; }
    public int AuditState { get; set; }
    /// <summary>
    /// Nullable, so a row with no file gives null here, and null is stored as DBNull in
    /// ListToTable.
    /// </summary>
    public System.Guid? FileID { get; set; }
    public int DeleteSign { get; set; }
    public string Creator { get; set; }
    /// <summary>
    /// Read as non-nullable DateTime, so the CreateTime column must never be NULL in rows passed to
    /// DataRowToModel.
    /// </summary>
    public System.DateTime CreateTime { get; set; }
    public string UpdateUser { get; set; }
    public DateTime? UpdateTime { get; set; }

    /// <summary>
    /// This property is read from the row and has a column in ListToTable. A list-to-table-to-list
    /// round trip therefore keeps its value.
    /// </summary>
    public string TeCompayId { get; set; }

    /// <summary>年龄</summary>
    public string Age { get; set; }

    /// <summary>
    /// 从数据行创建泛型实体类
    /// </summary>
    public static T DataRowToModel<T>(DataRow row) where T : Extemal, new()
    {
        // Creates the most-derived T but fills only the members declared here and the inherited
        // form members; any extra members of a subclass keep their defaults.
        T model = new T();
        // Each read needs the column to exist, or Field throws ArgumentException, and the stored
        // value must unbox to exactly the requested type: for example, an Int64 column read by
        // Field<int> throws InvalidCastException even when the value fits.
        model.ExTeacherID = row.Field<System.Guid>("ExTeacherID");
        model.RealName = row.Field<string>("RealName");
        model.IDCard = row.Field<string>("IDCard");
        model.Sex = row.Field<string>("Sex");
        model.Degree = row.Field<string>("Degree");
        model.JobTitle = row.Field<string>("JobTitle");
        model.Job = row.Field<string>("Job");
        model.Strength = row.Field<string>("Strength");
        model.Qualification = row.Field<string>("Qualification");
        model.CompanyName = row.Field<string>("CompanyName");
        // For a NULL column Field<double?> returns null; for a stored 1.5 it returns 1.5.
        model.ClassHourStandard = row.Field<System.Double?>("ClassHourStandard");
        model.BankAccount = row.Field<string>("BankAccount");
        model.Telephone = row.Field<string>("Telephone");
        model.FileName = row.Field<string>("FileName");
        model.YearInfo = row.Field<int>("YearInfo");
        model.MonthInfo = row.Field<int>("MonthInfo");
        model.AuditState = row.Field<int>("AuditState");
        model.FileID = row.Field<System.Guid?>("FileID");
        model.DeleteSign = row.Field<System.Int32>("DeleteSign");
        model.Creator = row.Field<string>("Creator");
        model.CreateTime = row.Field<System.DateTime>("CreateTime");
        model.UpdateUser = row.Field<string>("UpdateUser");
        model.UpdateTime = row.Field<System.DateTime?>("UpdateTime");
        // ViewFormId, EditFormId and ExtendData are not declared here and come from
        // CustomerFormBase; the two ids are read as non-nullable Guid, so those columns must be
        // present and non-NULL.
        model.ViewFormId = row.Field<System.Guid>("ViewFormId");
        model.EditFormId = row.Field<System.Guid>("EditFormId");
        model.ExtendData = row.Field<System.String>("ExtendData");
        model.TeCompayId = row.Field<string>("TeCompayId");
        return model;
    }

    /// <summary>
    /// 从DataTable创建泛型实体类List
    /// </summary>
    public static List<T> DataTableToList<T>(DataTable dt) where T : Extemal, new()
    {
        // The list is pre-sized to the row count and filled in row order, so an empty table gives
        // an empty list and index i in the list matches row i.
        List<T> modelList = new List<T>(dt.Rows.Count);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            modelList.Add(Extemal.DataRowToModel<T>(dt.Rows[i]));
        }
        return modelList;
    }

    /// <summary>
    /// 从实体类List创建DataTable
    /// </summary>
    public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Extemal
    {
        // Names and types match the reads in DataRowToModel one for one; a new property has to be
        // added there, here and in the row loop below, or the round trip breaks.
        DataTable dataTable = new();
        dataTable.Columns.Add("ExTeacherID", typeof(System.Guid));
        dataTable.Columns.Add("RealName", typeof(string));
        dataTable.Columns.Add("IDCard", typeof(string));
        dataTable.Columns.Add("Sex", typeof(string));
        dataTable.Columns.Add("Degree", typeof(string));
        dataTable.Columns.Add("JobTitle", typeof(string));
        dataTable.Columns.Add("Job", typeof(string));
        dataTable.Columns.Add("Strength", typeof(string));
        dataTable.Columns.Add("Qualification", typeof(string));
        dataTable.Columns.Add("CompanyName", typeof(string));
        // This column is typed Double, matching the double? property.
        dataTable.Columns.Add("ClassHourStandard", typeof(System.Double));
        dataTable.Columns.Add("BankAccount", typeof(string));
        dataTable.Columns.Add("Telephone", typeof(string));
        dataTable.Columns.Add("FileName", typeof(string));
        dataTable.Columns.Add("YearInfo", typeof(System.Int32));
        dataTable.Columns.Add("MonthInfo", typeof(System.Int32));
        dataTable.Columns.Add("AuditState", typeof(System.Int32));
        // Typed Guid although FileID is Guid?; a null value is stored as DBNull, which reads back
        // as null.
        dataTable.Columns.Add("FileID", typeof(System.Guid));
        dataTable.Columns.Add("DeleteSign", typeof(System.Int32));
        dataTable.Columns.Add("Creator", typeof(string));
        dataTable.Columns.Add("CreateTime", typeof(System.DateTime));
        dataTable.Columns.Add("UpdateUser", typeof(string));
        dataTable.Columns.Add("UpdateTime", typeof(System.DateTime));
        dataTable.Columns.Add("ViewFormId", typeof(System.Guid));
        dataTable.Columns.Add("EditFormId", typeof(System.Guid));
        dataTable.Columns.Add("ExtendData", typeof(System.String));
        dataTable.Columns.Add("TeCompayId", typeof(string));

        // An empty list still yields a table with all 27 columns and zero rows.
        foreach (T entity in list)
        {
            DataRow row = dataTable.NewRow();
            row.SetField("ExTeacherID", entity.ExTeacherID);
            row.SetField("RealName", entity.RealName);
            row.SetField("IDCard", entity.IDCard);
            row.SetField("Sex", entity.Sex);
            row.SetField("Degree", entity.Degree);
            row.SetField("JobTitle", entity.JobTitle);
            row.SetField("Job", entity.Job);
            row.SetField("Strength", entity.Strength);
            row.SetField("Qualification", entity.Qualification);
            row.SetField("CompanyName", entity.CompanyName);
            // SetField turns a null double? into DBNull.Value, and Field<double?> turns that back
            // into null, so both 1.5 and null survive a round trip.
            row.SetField("ClassHourStandard", entity.ClassHourStandard);
            row.SetField("BankAccount", entity.BankAccount);
            row.SetField("Telephone", entity.Telephone);
            row.SetField("FileName", entity.FileName);
            row.SetField("YearInfo", entity.YearInfo);
            row.SetField("MonthInfo", entity.MonthInfo);
            row.SetField("AuditState", entity.AuditState);
            row.SetField("FileID", entity.FileID);
            row.SetField("DeleteSign", entity.DeleteSign);
            row.SetField("Creator", entity.Creator);
            row.SetField("CreateTime", entity.CreateTime);
            row.SetField("UpdateUser", entity.UpdateUser);
            row.SetField("UpdateTime", entity.UpdateTime);
            row.SetField("ViewFormId", entity.ViewFormId);
            row.SetField("EditFormId", entity.EditFormId);
            row.SetField("ExtendData", entity.ExtendData);
            row.SetField("TeCompayId", entity.TeCompayId);

            // NewRow only creates a detached row with this table's schema; the Add call puts it
            // into the table.
            dataTable.Rows.Add(row);
        }
        return dataTable;
    }


    /// <summary>
    /// A fixed path string, the same for every instance.
    /// </summary>
    public string View =>  "/trainplan/teacher/extemal/add.vue" ;

    /// <summary>
    /// Uses typeof(Extemal), not GetType(), so subclasses share the same message type id,
    /// "TortaVia.NetTrmp.TrainPlan.Model.Teacher.Extemal".
    /// </summary>
    public static string MessageTypeId { get; } = typeof(Extemal).FullName;

    /// <summary>
    /// A new anonymous object is built on each get, holding this record's ExTeacherID as id and
    /// isEdit fixed at false.
    /// </summary>
    public object VueViewData => new { id = this.ExTeacherID, isEdit = false };

    public string WarningUrl =>  "";

}
