/*
 * Maps an evaluation record between a model object and ADO.NET rows. The record holds a name,
 * integer file type, evaluator, payee, cost, evaluation text and year. DataRowToModel reads one
 * row, and DataTableToList applies it to every row in order. ListToTable writes the reverse with
 * the same thirteen columns, so its output can be read back. Cost here is a non-nullable decimal,
 * unlike the nullable amounts in the cost records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate
{
    /// <summary>
    /// 物证, FileEvaluate
    /// </summary>
    [Serializable]
    public class FileEvaluate
    {
        public FileEvaluate()
        { }
        #region Model


        public Guid Id { get; set; }

        public string Name { get; set; }

        public int FileType { get; set; }

        public string Evaluator { get; set; }

        public string Payee { get; set; }

        /// <summary>
        /// Non-nullable, so an unset cost is 0 and a row whose Cost cell holds DBNull cannot be
        /// read.
        /// </summary>
        public decimal Cost { get; set; }

        public string Evaluate { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int DelSign { get; set; }
        public int Year { get; set; }

        /// <summary>
        /// Every named column must exist. Id, FileType, Cost, AddTime, DelSign and Year throw when
        /// their cell holds DBNull. UpdateTime is the only value column that maps DBNull to null,
        /// and string columns read DBNull as null. The inner braces only group the assignments.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : FileEvaluate, new()
        {

            T model = new T();
            {
                model.Id = row.Field<Guid>("Id");
                model.Name = row.Field<string>("Name");
                model.FileType = row.Field<int>("FileType");
                model.Evaluator = row.Field<string>("Evaluator");
                model.Payee = row.Field<string>("Payee");
                model.Cost = row.Field<decimal>("Cost");
                model.Evaluate = row.Field<string>("Evaluate");
                model.Creator = row.Field<string>("Creator");
                model.AddTime = row.Field<DateTime>("AddTime");
                model.UpdatePerson = row.Field<string>("UpdatePerson");
                model.UpdateTime = row.Field<DateTime?>("UpdateTime");
                model.DelSign = row.Field<int>("DelSign");
                model.Year = row.Field<int>("Year");
            }

            return model;
        }

        /// <summary>
        /// The list is pre-sized to the row count and keeps row order. An empty table returns an
        /// empty list, and a row that fails DataRowToModel aborts the call.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : FileEvaluate, new()
        {
            List<T> modelList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;
        }

        /// <summary>
        /// The columns are declared with the names DataRowToModel reads, so the table can be fed
        /// straight back into DataTableToList. UpdateTime is the only nullable member, and SetField
        /// writes it as DBNull when null.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : FileEvaluate
        {
            var dt = new DataTable();
            dt.Columns.Add("Id", typeof(Guid));
            dt.Columns.Add("Name", typeof(String));
            dt.Columns.Add("FileType", typeof(int));
            dt.Columns.Add("Evaluator", typeof(String));
            dt.Columns.Add("Payee", typeof(String));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("Evaluate", typeof(String));
            dt.Columns.Add("Creator", typeof(String));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(String));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("Year", typeof(int));
            // An empty sequence gives a table with all thirteen columns and no rows, and a null
            // sequence throws at this loop.
            foreach (var model in list)
            {
                DataRow dr = dt.NewRow();
                {
                    dr.SetField("Id", model.Id);
                    dr.SetField("Name", model.Name);
                    dr.SetField("FileType", model.FileType);
                    dr.SetField("Evaluator", model.Evaluator);
                    dr.SetField("Payee", model.Payee);
                    dr.SetField("Cost", model.Cost);
                    dr.SetField("Evaluate", model.Evaluate);
                    dr.SetField("Creator", model.Creator);
                    dr.SetField("AddTime", model.AddTime);
                    dr.SetField("UpdatePerson", model.UpdatePerson);
                    dr.SetField("UpdateTime", model.UpdateTime);
                    dr.SetField("DelSign", model.DelSign);
                    dr.SetField("Year", model.Year);
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion Model

    }

}
