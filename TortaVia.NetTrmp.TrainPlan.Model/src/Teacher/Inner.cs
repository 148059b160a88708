/*
 * Holds an internal-teacher record and converts it to and from ADO.NET rows. DataRowToModel reads
 * fixed column names into a new instance, DataTableToList maps each row in order, and ListToTable
 * builds a table with exactly those columns, so its output reads back through DataRowToModel.
 * TypeId and LevelList are neither read from rows nor written to tables: they keep their defaults
 * after DataRowToModel and are dropped by ListToTable. LevelList holds Teacher_Extend records.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.Teacher;

[Serializable]
public class Inner  : CustomerFormBase
{

    /// <summary>
    /// Needed for the new() constraint on DataRowToModel and DataTableToList.
    /// </summary>
    public Inner() { }

    public System.Guid InTeacherId { get; set; }
    public System.Guid LevelTypeId { get; set; }
    public string Username { get; set; }
    public string Sex { get; set; }
    public string School { get; set; }
    /// <summary>
    /// Degree is a Guid? here, unlike the string Degree on Extemal, so the source column must hold
    /// Guid values; NULL gives null.
    /// </summary>
    public System.Guid? Degree { get; set; }
    public string Major { get; set; }
    public string JobTitle { get; set; }
    public string Job { get; set; }
    public string StatusGrade { get; set; }
    public string TeachDirection { get; set; }
    public string Phone { get; set; }
    /// <summary>
    /// Nullable int, so NULL reads as null and null is written back as DBNull.
    /// </summary>
    public int? IsEmploy { get; set; }
    public string Company { get; set; }
    public string CompanyName { get; set; }
    /// <summary>
    /// YearInfo and MonthInfo are non-nullable and read with Field&lt;int&gt;, so NULL in either
    /// column throws InvalidCastException.
    /// </summary>
    public int YearInfo { get; set; }
    public int MonthInfo { get; set; }

    public string Creator { get; set; }
    /// <summary>
    /// Read as non-nullable DateTime; the AddTime column must be present and non-NULL.
    /// </summary>
    public DateTime AddTime { get; set; }
    public string UpdatePerson { get; set; }
    public DateTime? UpdateTime { get; set; }
    /// <summary>
    /// Read with Field&lt;Int32&gt;, so NULL throws instead of defaulting to 0.
    /// </summary>
    public int DelSign { get; set; }

    /// <summary>
    /// Not set by DataRowToModel and given no column by ListToTable, so it stays null after loading
    /// from a row.
    /// </summary>
    public System.Guid? TypeId { get; set; }

    /// <summary>
    /// Neither constructor nor DataRowToModel assigns it, so it is null until a caller sets it.
    /// </summary>
    public System.Collections.Generic.List<Teacher_Extend> LevelList { get; set; }

    /// <summary>
    /// 从数据行创建泛型实体类
    /// </summary>
    public static T DataRowToModel<T>(DataRow row) where T : Inner, new()
    {
        // Builds the most-derived T but assigns only the members listed below; subclass members
        // stay at their defaults.
        T model = new T();
        model.InTeacherId = row.Field<System.Guid>("InTeacherId");
        // Non-nullable Guid read, so a NULL LevelTypeId throws InvalidCastException.
        model.LevelTypeId = row.Field<System.Guid>("LevelTypeId");
        model.Username = row.Field<string>("Username");
        model.Sex = row.Field<string>("Sex");
        model.School = row.Field<string>("School");
        model.Degree = row.Field<System.Guid?>("Degree");
        model.Major = row.Field<string>("Major");
        model.JobTitle = row.Field<string>("JobTitle");
        model.Job = row.Field<string>("Job");
        model.StatusGrade = row.Field<string>("StatusGrade");
        model.TeachDirection = row.Field<string>("TeachDirection");
        model.Phone = row.Field<string>("Phone");
        model.IsEmploy = row.Field<System.Int32?>("IsEmploy");
        model.Company = row.Field<string>("Company");
        model.CompanyName = row.Field<string>("CompanyName");
        model.YearInfo = row.Field<int>("YearInfo");
        model.MonthInfo = row.Field<int>("MonthInfo");
        model.Creator = row.Field<string>("Creator");
        model.AddTime = row.Field<System.DateTime>("AddTime");
        model.UpdatePerson = row.Field<string>("UpdatePerson");
        model.UpdateTime = row.Field<System.DateTime?>("UpdateTime");
        model.DelSign = row.Field<System.Int32>("DelSign");
        // These three members are inherited from CustomerFormBase; ViewFormId and EditFormId must
        // be non-NULL Guids in the row.
        model.ViewFormId = row.Field<System.Guid>("ViewFormId");
        model.EditFormId = row.Field<System.Guid>("EditFormId");
        model.ExtendData = row.Field<System.String>("ExtendData");
        return model;
    }

    /// <summary>
    /// 从DataTable创建泛型实体类List
    /// </summary>
    public static List<T> DataTableToList<T>(DataTable dt) where T : Inner, new()
    {
        // Pre-sized to the row count; output order follows row order, and an empty table gives an
        // empty list.
        List<T> modelList = new List<T>(dt.Rows.Count);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            modelList.Add(Inner.DataRowToModel<T>(dt.Rows[i]));
        }
        return modelList;
    }

    /// <summary>
    /// 从实体类List创建DataTable
    /// </summary>
    public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Inner
    {
        // The 25 columns mirror the reads in DataRowToModel by name and type, which is what lets
        // the result be read back.
        DataTable dataTable = new();
        dataTable.Columns.Add("InTeacherId", typeof(System.Guid));
        dataTable.Columns.Add("LevelTypeId", typeof(System.Guid));
        dataTable.Columns.Add("Username", typeof(string));
        dataTable.Columns.Add("Sex", typeof(string));
        dataTable.Columns.Add("School", typeof(string));
        // Column is Guid while the property is Guid?; null values become DBNull.
        dataTable.Columns.Add("Degree", typeof(System.Guid));
        dataTable.Columns.Add("Major", typeof(string));
        dataTable.Columns.Add("JobTitle", typeof(string));
        dataTable.Columns.Add("Job", typeof(string));
        dataTable.Columns.Add("StatusGrade", typeof(string));
        dataTable.Columns.Add("TeachDirection", typeof(string));
        dataTable.Columns.Add("Phone", typeof(string));
        dataTable.Columns.Add("IsEmploy", typeof(System.Int32));
        dataTable.Columns.Add("Company", typeof(string));
        dataTable.Columns.Add("CompanyName", typeof(string));
        dataTable.Columns.Add("YearInfo", typeof(System.Int32));
        dataTable.Columns.Add("MonthInfo", typeof(System.Int32));
        dataTable.Columns.Add("Creator", typeof(string));
        dataTable.Columns.Add("AddTime", typeof(System.DateTime));
        dataTable.Columns.Add("UpdatePerson", typeof(string));
        dataTable.Columns.Add("UpdateTime", typeof(System.DateTime));
        dataTable.Columns.Add("DelSign", typeof(System.Int32));
        dataTable.Columns.Add("ViewFormId", typeof(System.Guid));
        dataTable.Columns.Add("EditFormId", typeof(System.Guid));
        dataTable.Columns.Add("ExtendData", typeof(System.String));

        // An empty sequence still returns the full column set with no rows.
        foreach (T entity in list)
        {
            DataRow row = dataTable.NewRow();
            row.SetField("InTeacherId", entity.InTeacherId);
            row.SetField("LevelTypeId", entity.LevelTypeId);
            row.SetField("Username", entity.Username);
            row.SetField("Sex", entity.Sex);
            row.SetField("School", entity.School);
            row.SetField("Degree", entity.Degree);
            row.SetField("Major", entity.Major);
            row.SetField("JobTitle", entity.JobTitle);
            row.SetField("Job", entity.Job);
            row.SetField("StatusGrade", entity.StatusGrade);
            row.SetField("TeachDirection", entity.TeachDirection);
            row.SetField("Phone", entity.Phone);
            // A null IsEmploy is stored as DBNull and reads back as null.
            row.SetField("IsEmploy", entity.IsEmploy);
            row.SetField("Company", entity.Company);
            row.SetField("CompanyName", entity.CompanyName);
            row.SetField("YearInfo", entity.YearInfo);
            row.SetField("MonthInfo", entity.MonthInfo);
            row.SetField("Creator", entity.Creator);
            row.SetField("AddTime", entity.AddTime);
            row.SetField("UpdatePerson", entity.UpdatePerson);
            row.SetField("UpdateTime", entity.UpdateTime);
            row.SetField("DelSign", entity.DelSign);
            row.SetField("ViewFormId", entity.ViewFormId);
            row.SetField("EditFormId", entity.EditFormId);
            row.SetField("ExtendData", entity.ExtendData);

            dataTable.Rows.Add(row);
        }
        return dataTable;
    }
}
