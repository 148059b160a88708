/*
 * Holds one link record of the kind placed in Inner.LevelList, with ExtendId, InTeacherId, LevelId
 * and TypeId identifiers plus creation and update stamps, and converts it to and from ADO.NET
 * rows. DataRowToModel reads nine named columns into a new instance, DataTableToList maps each row
 * in order, and ListToTable writes the same nine columns, so its output can be read back by
 * DataRowToModel.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.Teacher;

[Serializable]
public class Teacher_Extend
{

    /// <summary>
    /// Needed for the new() constraint on DataRowToModel and DataTableToList.
    /// </summary>
    public Teacher_Extend() { }

    /// <summary>
    /// Nullable, so a NULL ExtendId reads as null and null is written to a table as DBNull.
    /// </summary>
    public System.Guid? ExtendId { get; set; }
    public System.Guid InTeacherId { get; set; }
    public System.Guid LevelId { get; set; }
    public System.Guid TypeId { get; set; }
    public string Creator { get; set; }
    public DateTime AddTime { get; set; }
    public string UpdatePerson { get; set; }
    public DateTime? UpdateTime { get; set; }
    public int DelSign { get; set; }

    /// <summary>
    /// 从数据行创建泛型实体类
    /// </summary>
    public static T DataRowToModel<T>(DataRow row) where T : Teacher_Extend, new()
    {
        T model = new();
        // Only ExtendId and UpdateTime are read as nullable; NULL in InTeacherId, LevelId, TypeId,
        // AddTime or DelSign throws InvalidCastException.
        model.ExtendId = row.Field<System.Guid?>("ExtendId");
        model.InTeacherId = row.Field<System.Guid>("InTeacherId");
        model.LevelId = row.Field<System.Guid>("LevelId");
        model.TypeId = row.Field<System.Guid>("TypeId");
        model.Creator = row.Field<string>("Creator");
        model.AddTime = row.Field<System.DateTime>("AddTime");
        model.UpdatePerson = row.Field<string>("UpdatePerson");
        model.UpdateTime = row.Field<System.DateTime?>("UpdateTime");
        model.DelSign = row.Field<System.Int32>("DelSign");
        return model;
    }

    /// <summary>
    /// 从DataTable创建泛型实体类List
    /// </summary>
    public static List<T> DataTableToList<T>(DataTable dt) where T : Teacher_Extend, new()
    {
        // Pre-sized to the row count; an empty table returns an empty list, and order follows the
        // rows.
        List<T> modelList = new List<T>(dt.Rows.Count);
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            modelList.Add(Teacher_Extend.DataRowToModel<T>(dt.Rows[i]));
        }
        return modelList;
    }

    /// <summary>
    /// 从实体类List创建DataTable
    /// </summary>
    public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Teacher_Extend
    {
        DataTable dataTable = new();
        dataTable.Columns.Add("ExtendId", typeof(System.Guid));
        dataTable.Columns.Add("InTeacherId", typeof(System.Guid));
        dataTable.Columns.Add("LevelId", typeof(System.Guid));
        dataTable.Columns.Add("TypeId", typeof(System.Guid));
        dataTable.Columns.Add("Creator", typeof(string));
        dataTable.Columns.Add("AddTime", typeof(System.DateTime));
        dataTable.Columns.Add("UpdatePerson", typeof(string));
        dataTable.Columns.Add("UpdateTime", typeof(System.DateTime));
        dataTable.Columns.Add("DelSign", typeof(System.Int32));

        // An empty sequence returns the nine columns with no rows; each entity becomes one row in
        // input order.
        foreach (T entity in list)
        {
            DataRow row = dataTable.NewRow();
            row.SetField("ExtendId", entity.ExtendId);
            row.SetField("InTeacherId", entity.InTeacherId);
            row.SetField("LevelId", entity.LevelId);
            row.SetField("TypeId", entity.TypeId);
            row.SetField("Creator", entity.Creator);
            row.SetField("AddTime", entity.AddTime);
            row.SetField("UpdatePerson", entity.UpdatePerson);
            row.SetField("UpdateTime", entity.UpdateTime);
            row.SetField("DelSign", entity.DelSign);

            dataTable.Rows.Add(row);
        }
        return dataTable;
    }
}
