/*
 * Holds a teacher level with its hour and cost standards as decimals and converts it to and from
 * ADO.NET rows. DataRowToModel reads thirteen named columns into a new instance, DataTableToList
 * maps each row in order, and ListToTable writes the same thirteen columns, so a table it produces
 * can be read back by DataRowToModel. Only UpdateTime and OutClassCostStandard are nullable value
 * types; every other Guid, int, decimal or DateTime column must be non-NULL when read.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.Teacher;

[Serializable]
public class LevelType
{

    /// <summary>
    /// Needed for the new() constraint on the generic converters.
    /// </summary>
    public LevelType() { }

    public System.Guid LevelTypeId { get; set; }
    public System.Guid TypeId { get; set; }
    public string TeacherTypeName { get; set; }
    public string LevelTypeName { get; set; }
    /// <summary>
    /// Read with Field&lt;int&gt;, so a NULL OrderNum throws rather than defaulting to 0.
    /// </summary>
    public int OrderNum { get; set; }
    /// <summary>
    /// Decimal, unlike the double? ClassHourStandard on Extemal; Field&lt;decimal&gt; needs the
    /// column to hold Decimal values, and a Double column throws InvalidCastException.
    /// </summary>
    public decimal ClassHourStandard { get; set; }
    public decimal ClassCostStandard { get; set; }
    public string Creator { get; set; }
    public DateTime AddTime { get; set; }
    public string UpdatePerson { get; set; }
    public DateTime? UpdateTime { get; set; }
    public int DelSign { get; set; }
    /// <summary>
    /// This property is read from rows and has a column in ListToTable. Writing and reading back
    /// through a table keeps its value.
    /// </summary>
    public decimal? OutClassCostStandard { get; set; }

    /// <summary>
    /// 从数据行创建泛型实体类
    /// </summary>
    public static T DataRowToModel<T>(DataRow row) where T : LevelType, new()
    {
        // Target-typed new creates T, so a subclass instance is returned with only these base
        // members filled.
        T model = new();
        model.LevelTypeId = row.Field<System.Guid>("LevelTypeId");
        model.TypeId = row.Field<System.Guid>("TypeId");
        model.TeacherTypeName = row.Field<string>("TeacherTypeName");
        model.LevelTypeName = row.Field<string>("LevelTypeName");
        model.OrderNum = row.Field<int>("OrderNum");
        // A stored 2.50m comes back as 2.50m; NULL throws because the read is non-nullable.
        model.ClassHourStandard = row.Field<decimal>("ClassHourStandard");
        model.ClassCostStandard = row.Field<decimal>("ClassCostStandard");
        model.Creator = row.Field<string>("Creator");
        model.AddTime = row.Field<System.DateTime>("AddTime");
        model.UpdatePerson = row.Field<string>("UpdatePerson");
        model.UpdateTime = row.Field<System.DateTime?>("UpdateTime");
        model.DelSign = row.Field<System.Int32>("DelSign");
        // Nullable read, so NULL gives null instead of throwing.
        model.OutClassCostStandard = row.Field<System.Decimal?>("OutClassCostStandard");
        return model;
    }

    /// <summary>
    /// 从DataTable创建泛型实体类List
    /// </summary>
    public static List<T> DataTableToList<T>(DataTable dt) where T : LevelType, new()
    {
        // One model per row in row order; an empty table yields an empty list.
        List<T> modelList = new List<T>(dt.Rows.Count);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            modelList.Add(LevelType.DataRowToModel<T>(dt.Rows[i]));
        }
        return modelList;
    }

    /// <summary>
    /// 从实体类List创建DataTable
    /// </summary>
    public static DataTable ListToTable<T>(IEnumerable<T> list) where T : LevelType
    {
        // Column names and types match the reads in DataRowToModel one for one; changing one side
        // without the other breaks reading back.
        DataTable dataTable = new();
        dataTable.Columns.Add("LevelTypeId", typeof(System.Guid));
        dataTable.Columns.Add("TypeId", typeof(System.Guid));
        dataTable.Columns.Add("TeacherTypeName", typeof(string));
        dataTable.Columns.Add("LevelTypeName", typeof(string));
        dataTable.Columns.Add("OrderNum", typeof(System.Int32));
        dataTable.Columns.Add("ClassHourStandard", typeof(System.Decimal));
        dataTable.Columns.Add("ClassCostStandard", typeof(System.Decimal));
        dataTable.Columns.Add("Creator", typeof(string));
        dataTable.Columns.Add("AddTime", typeof(System.DateTime));
        dataTable.Columns.Add("UpdatePerson", typeof(string));
        dataTable.Columns.Add("UpdateTime", typeof(System.DateTime));
        dataTable.Columns.Add("DelSign", typeof(System.Int32));
        // A null OutClassCostStandard is stored as DBNull and reads back as null.
        dataTable.Columns.Add("OutClassCostStandard", typeof(System.Decimal));

        // An empty sequence gives a table with the thirteen columns and no rows.
        foreach (T entity in list)
        {
            DataRow row = dataTable.NewRow();
            row.SetField("LevelTypeId", entity.LevelTypeId);
            row.SetField("TypeId", entity.TypeId);
            row.SetField("TeacherTypeName", entity.TeacherTypeName);
            row.SetField("LevelTypeName", entity.LevelTypeName);
            row.SetField("OrderNum", entity.OrderNum);
            row.SetField("ClassHourStandard", entity.ClassHourStandard);
            row.SetField("ClassCostStandard", entity.ClassCostStandard);
            row.SetField("Creator", entity.Creator);
            row.SetField("AddTime", entity.AddTime);
            row.SetField("UpdatePerson", entity.UpdatePerson);
            row.SetField("UpdateTime", entity.UpdateTime);
            row.SetField("DelSign", entity.DelSign);
            row.SetField("OutClassCostStandard", entity.OutClassCostStandard);

            dataTable.Rows.Add(row);
        }
        return dataTable;
    }
}
