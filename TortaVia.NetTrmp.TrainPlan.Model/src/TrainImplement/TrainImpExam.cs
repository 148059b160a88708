/*
 * Converts exam entries of an implementation plan between DataRow/DataTable form and TrainImpExam
 * objects. DataRowToModel maps thirteen named columns of one row onto a new instance, and
 * DataTableToList does that for every row in order. ListToTable builds the matching
 * thirteen-column table, one row per item. Both directions use the same column names. Unlike
 * TrainImpCourse, BeginTime and EndTime here are required values rather than nullable ones.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement
{
    /// <summary>
    /// 实施方案-考试类型模型
    /// </summary>
    [Serializable]
    public class TrainImpExam
    {
        public TrainImpExam()
        { }

        public Guid TrainExamId { get; set; }

        public Guid TrainImpId { get; set; }

        public Guid? ExamId { get; set; }

        public string ExamName { get; set; }

        public string ExamType { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }

        public string Remark { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int DelSign { get; set; }

        /// <summary>
        /// Fills a new T from the row by column name. ExamId, UpdateTime and the string columns
        /// accept DBNull as null. Every other value column throws InvalidCastException on DBNull,
        /// as does a missing column.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainImpExam, new()
        {
            T model = new T();

            model.TrainExamId = row.Field<Guid>("TrainExamId");
            model.TrainImpId = row.Field<Guid>("TrainImpId");
            // ExamId is nullable, so an exam row need not reference an exam id.
            model.ExamId = row.Field<Guid?>("ExamId");
            model.ExamName = row.Field<string>("ExamName");
            model.ExamType = row.Field<string>("ExamType");
            // BeginTime and EndTime are non-nullable here, so a row missing either time throws
            // instead of loading.
            model.BeginTime = row.Field<DateTime>("BeginTime");
            model.EndTime = row.Field<DateTime>("EndTime");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");

            return model;
        }

        /// <summary>
        /// Converts every row with DataRowToModel, preserving table order. The list is presized to
        /// the row count, and an empty table returns an empty list.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainImpExam, new()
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainImpExam
        {
            // Builds the column set that DataRowToModel expects. Nullable properties get their
            // underlying type, because DataColumn types cannot be nullable, and their null values
            // become DBNull.
            var modelTable = new DataTable();
            modelTable.Columns.Add("TrainExamId", typeof(Guid));
            modelTable.Columns.Add("TrainImpId", typeof(Guid));
            modelTable.Columns.Add("ExamId", typeof(Guid));
            modelTable.Columns.Add("ExamName", typeof(string));
            modelTable.Columns.Add("ExamType", typeof(string));
            modelTable.Columns.Add("BeginTime", typeof(DateTime));
            modelTable.Columns.Add("EndTime", typeof(DateTime));
            modelTable.Columns.Add("Remark", typeof(string));
            modelTable.Columns.Add("Creator", typeof(string));
            modelTable.Columns.Add("AddTime", typeof(DateTime));
            modelTable.Columns.Add("UpdatePerson", typeof(string));
            modelTable.Columns.Add("UpdateTime", typeof(DateTime));
            modelTable.Columns.Add("DelSign", typeof(int));

            // Adds one row per item in enumeration order. A null list throws when enumeration
            // begins.
            foreach (var item in list)
            {
                var row = modelTable.NewRow();

                row.SetField("TrainExamId", item.TrainExamId);
                row.SetField("TrainImpId", item.TrainImpId);
                // A null ExamId is stored as DBNull and comes back as null through DataRowToModel.
                row.SetField("ExamId", item.ExamId);
                row.SetField("ExamName", item.ExamName);
                row.SetField("ExamType", item.ExamType);
                row.SetField("BeginTime", item.BeginTime);
                row.SetField("EndTime", item.EndTime);
                row.SetField("Remark", item.Remark);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                modelTable.Rows.Add(row);
            }

            return modelTable;
        }
    }
}
