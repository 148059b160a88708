/*
 * Converts student exam-score records of an implementation plan between DataRow/DataTable form and
 * TrainImpExamScore objects. Each record carries the ids of its exam, student and implementation
 * plan, plus an optional score and a score type. DataRowToModel maps eleven named columns onto a
 * new instance, and DataTableToList repeats that for every row. ListToTable produces the matching
 * eleven-column table. The two directions share column names, so a list can round-trip through a
 * table.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement
{
    /// <summary>
    /// 实施方案-学员考试成绩模型
    /// </summary>
    [Serializable]
    public class TrainImpExamScore
    {
        public TrainImpExamScore()
        { }

        public Guid TrainExamScoreId { get; set; }

        public Guid TrainExamId { get; set; }

        public Guid TrainStudentId { get; set; }

        public Guid TrainImpId { get; set; }

        public decimal? ExamScore { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int DelSign { get; set; }

        /// <summary>
        /// 成绩类型
        /// 关联 基础数据 子编码 考试成绩类型
        /// </summary>
        public string ExamScoreType { get; set; }

        /// <summary>
        /// Fills a new T by column name. ExamScore, UpdateTime and the string columns accept DBNull
        /// as null. The three Guid ids, TrainImpId, AddTime and DelSign throw InvalidCastException
        /// on DBNull, and an absent column throws too.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainImpExamScore, new()
        {
            T model = new T();

            model.TrainExamScoreId = row.Field<Guid>("TrainExamScoreId");
            model.TrainExamId = row.Field<Guid>("TrainExamId");
            // All four ids are non-nullable, so a score row must reference its exam, student and
            // plan.
            model.TrainStudentId = row.Field<Guid>("TrainStudentId");
            model.TrainImpId = row.Field<Guid>("TrainImpId");
            // A DBNull score loads as null, not 0, so an unentered score stays distinct from a
            // zero score.
            model.ExamScore = row.Field<decimal?>("ExamScore");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");
            // ExamScoreType is copied as raw text. Per its summary it refers to a code in the base
            // data, which this method does not check.
            model.ExamScoreType = row.Field<string>("ExamScoreType");

            return model;
        }

        /// <summary>
        /// Converts each row with DataRowToModel, in table order, into a presized list. An empty
        /// table gives an empty list, and a null table throws.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainImpExamScore, new()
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainImpExamScore
        {
            // Column types mirror the properties. ExamScore and UpdateTime are declared by their
            // underlying types because a DataColumn cannot be nullable, and nulls are held as
            // DBNull.
            var modelTable = new DataTable();
            modelTable.Columns.Add("TrainExamScoreId", typeof(Guid));
            modelTable.Columns.Add("TrainExamId", typeof(Guid));
            modelTable.Columns.Add("TrainStudentId", typeof(Guid));
            modelTable.Columns.Add("TrainImpId", typeof(Guid));
            modelTable.Columns.Add("ExamScore", typeof(decimal));
            modelTable.Columns.Add("Creator", typeof(string));
            modelTable.Columns.Add("AddTime", typeof(DateTime));
            modelTable.Columns.Add("UpdatePerson", typeof(string));
            modelTable.Columns.Add("UpdateTime", typeof(DateTime));
            modelTable.Columns.Add("DelSign", typeof(int));
            modelTable.Columns.Add("ExamScoreType", typeof(string));

            // Each item adds exactly one row, in enumeration order.
            foreach (var item in list)
            {
                var row = modelTable.NewRow();

                row.SetField("TrainExamScoreId", item.TrainExamScoreId);
                row.SetField("TrainExamId", item.TrainExamId);
                row.SetField("TrainStudentId", item.TrainStudentId);
                row.SetField("TrainImpId", item.TrainImpId);
                // A null ExamScore is written as DBNull, so DataRowToModel reads it back as null
                // rather than zero.
                row.SetField("ExamScore", item.ExamScore);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);
                row.SetField("ExamScoreType", item.ExamScoreType);
                modelTable.Rows.Add(row);
            }

            return modelTable;
        }
    }
}
