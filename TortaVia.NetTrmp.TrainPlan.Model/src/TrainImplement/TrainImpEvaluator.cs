/*
 * Converts student-selection records of an implementation plan between DataRow/DataTable form and
 * TrainImpEvaluator objects. DataRowToModel maps the sixteen named columns of one row onto a new
 * instance, and DataTableToList applies that to every row in order. ListToTable builds a table
 * with the same sixteen columns so a list can go back to tabular form. The read and write sides
 * rely on identical column names. Only UpdateTime among the value-type properties is nullable.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement
{
    /// <summary>
    /// 实施方案-学员筛选模型
    /// </summary>
    [Serializable]
    public class TrainImpEvaluator
    {
        public TrainImpEvaluator()
        { }

        public Guid TrainEvaluatorId { get; set; }

        public Guid TrainImpId { get; set; }

        public string StudentId { get; set; }

        public string StudentName { get; set; }

        public string CompanyId { get; set; }

        public string CompanyName { get; set; }

        public string RealIDCard { get; set; }

        public string Sex { get; set; }

        public string Job { get; set; }

        public string WorkType { get; set; }

        public int Source { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int DelSign { get; set; }

        /// <summary>
        /// Fills a new T by column name. String and DateTime? reads turn DBNull into null. The
        /// Guid, int and DateTime reads throw InvalidCastException on DBNull, and any absent column
        /// throws as well.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainImpEvaluator, new()
        {
            T model = new T();

            // Both ids are non-nullable Guids, so a row lacking either value fails here.
            model.TrainEvaluatorId = row.Field<Guid>("TrainEvaluatorId");
            model.TrainImpId = row.Field<Guid>("TrainImpId");
            model.StudentId = row.Field<string>("StudentId");
            model.StudentName = row.Field<string>("StudentName");
            model.CompanyId = row.Field<string>("CompanyId");
            model.CompanyName = row.Field<string>("CompanyName");
            model.RealIDCard = row.Field<string>("RealIDCard");
            model.Sex = row.Field<string>("Sex");
            model.Job = row.Field<string>("Job");
            // WorkType is a string in this model, not the int? used by TrainImpCourse. Its cell is
            // copied as text with no conversion or defaulting.
            model.WorkType = row.Field<string>("WorkType");
            // Source is a non-nullable int, so a DBNull in this column throws.
            model.Source = row.Field<int>("Source");
            model.Creator = row.Field<string>("Creator");
            // AddTime must be present. UpdateTime two lines below is nullable and may be DBNull.
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");

            return model;
        }

        /// <summary>
        /// Walks the rows in table order and converts each one with DataRowToModel. The list
        /// capacity is preset to the row count, and an empty table gives an empty list.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainImpEvaluator, new()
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainImpEvaluator
        {
            // One column per property, with types matching the property types. UpdateTime is
            // declared as DateTime, because a nullable column type is not allowed, and null is
            // represented by DBNull.
            var modelTable = new DataTable();
            modelTable.Columns.Add("TrainEvaluatorId", typeof(Guid));
            modelTable.Columns.Add("TrainImpId", typeof(Guid));
            modelTable.Columns.Add("StudentId", typeof(string));
            modelTable.Columns.Add("StudentName", typeof(string));
            modelTable.Columns.Add("CompanyId", typeof(string));
            modelTable.Columns.Add("CompanyName", typeof(string));
            modelTable.Columns.Add("RealIDCard", typeof(string));
            modelTable.Columns.Add("Sex", typeof(string));
            modelTable.Columns.Add("Job", typeof(string));
            modelTable.Columns.Add("WorkType", typeof(string));
            modelTable.Columns.Add("Source", typeof(int));
            modelTable.Columns.Add("Creator", typeof(string));
            modelTable.Columns.Add("AddTime", typeof(DateTime));
            modelTable.Columns.Add("UpdatePerson", typeof(string));
            modelTable.Columns.Add("UpdateTime", typeof(DateTime));
            modelTable.Columns.Add("DelSign", typeof(int));

            // Appends one row per item, keeping the enumeration order. A null list throws here.
            foreach (var item in list)
            {
                var row = modelTable.NewRow();

                row.SetField("TrainEvaluatorId", item.TrainEvaluatorId);
                row.SetField("TrainImpId", item.TrainImpId);
                row.SetField("StudentId", item.StudentId);
                row.SetField("StudentName", item.StudentName);
                row.SetField("CompanyId", item.CompanyId);
                row.SetField("CompanyName", item.CompanyName);
                row.SetField("RealIDCard", item.RealIDCard);
                row.SetField("Sex", item.Sex);
                row.SetField("Job", item.Job);
                row.SetField("WorkType", item.WorkType);
                row.SetField("Source", item.Source);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                // A null UpdateTime is written as DBNull, which DataRowToModel reads back as null.
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                modelTable.Rows.Add(row);
            }

            return modelTable;
        }
    }
}
