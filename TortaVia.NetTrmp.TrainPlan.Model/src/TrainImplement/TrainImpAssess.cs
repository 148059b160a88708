/*
 * Converts assessment records between ADO.NET rows and TrainImpAssess objects, in both directions.
 * DataRowToModel reads one DataRow by column name, and DataTableToList applies it to each row in
 * turn. ListToTable goes the other way: it builds a DataTable with the same thirteen column names
 * and one row per item. ViewFormId, EditFormId and ExtendData fill members inherited from
 * CustomerFormBase. The column names in the reading and writing methods must stay identical, or a
 * round trip through a table throws or drops a field.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement
{
    [Serializable]
    public class TrainImpAssess : CustomerFormBase
    {
        public TrainImpAssess()
        { }

        public Guid AssessId { get; set; }

        public Guid ImpId { get; set; }

        public string Suggest { get; set; }

        public string ExistProblem { get; set; }

        public string Summary { get; set; }

        public int DeleteSign { get; set; }

        public string Creator { get; set; }

        public DateTime CreateTime { get; set; }

        public string UpdateUser { get; set; }

        public DateTime? UpdateTime { get; set; }


        /// <summary>
        /// Fills a new T from the row's columns by name. Reads into Guid, int and DateTime throw
        /// InvalidCastException when the cell is DBNull. Reads into string and DateTime? turn
        /// DBNull into null. A missing column throws instead of leaving a default. The new()
        /// constraint lets a derived type reuse this mapping and get an instance of its own type
        /// back.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainImpAssess, new()
        {
            T model = new T();

            model.AssessId = row.Field<Guid>("AssessId");
            model.ImpId = row.Field<Guid>("ImpId");
            model.Suggest = row.Field<string>("Suggest");
            model.ExistProblem = row.Field<string>("ExistProblem");
            model.Summary = row.Field<string>("Summary");
            // Both form ids are read as non-nullable Guid, so a row with DBNull in either column
            // throws here.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            // UpdateTime is the only nullable read besides the strings, so a never-updated row
            // loads with null here and not DateTime.MinValue.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");

            return model;
        }

        /// <summary>
        /// Keeps the table's row order and presets the list capacity to the row count. An empty
        /// table gives an empty list, and a null table throws when Rows is read.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainImpAssess, new()
        {
            List<T> modelList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;
        }

        /// <summary>
        /// 构建符合模型属性的DataTable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainImpAssess
        {
            // Each column type matches its property. UpdateTime uses plain DateTime because a
            // DataColumn cannot be typed as a nullable, so a null value is stored as DBNull
            // instead.
            var modelTable = new DataTable();
            modelTable.Columns.Add("AssessId", typeof(Guid));
            modelTable.Columns.Add("ImpId", typeof(Guid));
            modelTable.Columns.Add("Suggest", typeof(string));
            modelTable.Columns.Add("ExistProblem", typeof(string));
            modelTable.Columns.Add("Summary", typeof(string));
            modelTable.Columns.Add("ViewFormId", typeof(Guid));
            modelTable.Columns.Add("EditFormId", typeof(Guid));
            modelTable.Columns.Add("ExtendData", typeof(string));
            modelTable.Columns.Add("DeleteSign", typeof(int));
            modelTable.Columns.Add("Creator", typeof(string));
            modelTable.Columns.Add("CreateTime", typeof(DateTime));
            modelTable.Columns.Add("UpdateUser", typeof(string));
            modelTable.Columns.Add("UpdateTime", typeof(DateTime));
            // Each item becomes one new row, added in enumeration order.
            foreach (var item in list)
            {
                var row = modelTable.NewRow();


                row.SetField("AssessId", item.AssessId);
                row.SetField("ImpId", item.ImpId);
                row.SetField("Suggest", item.Suggest);
                row.SetField("ExistProblem", item.ExistProblem);
                row.SetField("Summary", item.Summary);
                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                // SetField stores a null UpdateTime as DBNull, which DataRowToModel reads back as
                // null, so the round trip keeps the missing value.
                row.SetField("UpdateTime", item.UpdateTime);
                modelTable.Rows.Add(row);
            }
            return modelTable;
        }
    }
}
