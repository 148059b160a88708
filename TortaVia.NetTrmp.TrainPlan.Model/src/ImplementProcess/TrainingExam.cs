/*
 * Holds one exam scheduled under a training program and converts it between the model and ADO.NET
 * rows. DataRowToModel maps columns by name onto a new T, and DataTableToList applies it to every
 * row in order. ListToTable builds the inverse table with the same column names, so its output can
 * be read back. The generic T lets a subclass with a parameterless constructor reuse the mapping,
 * though only the members declared here are filled.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class TrainingExam
    {
        #region Model
        public TrainingExam() {

        }

        public Guid TrainingExamId { set; get; }

        public Guid TrainingProgramId { set; get; }

        /// <summary>
        /// ExamId is the only optional id in this record; it is read and written as Guid?, so
        /// DBNull in the column maps to null rather than to an empty Guid.
        /// </summary>
        public Guid? ExamId { set; get; }

        public string ExamName { set; get; }

        public string ExamType { set; get; }

        public DateTime BeginTime { set; get; }

        public DateTime EndTime { set; get; }

        public string Remark { set; get; }

        public string Creator { set; get; }

        public DateTime AddTime { set; get; }

        public string UpdatePerson { set; get; }

        public DateTime? UpdateTime { set; get; }

        public int DelSign { set; get; }
        /// <summary>
        /// 从数据行转换为实体集
        /// </summary>
        public static T DataRowToModel<T>(DataRow row)
             where T : TrainingExam, new()
        {
            var model = new T();
            model.TrainingExamId = row.Field<Guid>("TrainingExamId");

            model.TrainingProgramId = row.Field<Guid>("TrainingProgramId");

            model.ExamId = row.Field<Guid?>("ExamId");

            model.ExamName = row.Field<string>("ExamName");

            model.ExamType = row.Field<string>("ExamType");

            // BeginTime and EndTime are non-nullable DateTime, so DBNull in either throws
            // InvalidCastException. No code here relates EndTime to BeginTime.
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
        /// 从数据表转换为列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
              where T : TrainingExam, new()
        {
            var list = new List<T>(dt.Rows.Count);
            // Rows are copied in table order, so list index i matches dt.Rows[i].
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }


            return list;
        }

        /// <summary>
        /// 从实体序列转换为表
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
    where T : TrainingExam
        {
            var dt = new DataTable();
            dt.Columns.Add("TrainingExamId", typeof(Guid));
            dt.Columns.Add("TrainingProgramId", typeof(Guid));
            // The column is typed Guid because DataColumn cannot take Nullable<T>. A null ExamId
            // is stored as DBNull by SetField<Guid?>.
            dt.Columns.Add("ExamId", typeof(Guid));
            dt.Columns.Add("ExamName", typeof(string));
            dt.Columns.Add("ExamType", typeof(string));
            dt.Columns.Add("BeginTime", typeof(DateTime));
            dt.Columns.Add("EndTime", typeof(DateTime));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));

            // A null list throws on enumeration. An empty list yields a table with all thirteen
            // columns and no rows.
            foreach (T m in list)
            {
                var row = dt.NewRow();
                row.SetField<Guid>("TrainingExamId", m.TrainingExamId);
                row.SetField<Guid>("TrainingProgramId", m.TrainingProgramId);
                row.SetField<Guid?>("ExamId", m.ExamId);
                row.SetField<string>("ExamName", m.ExamName);
                row.SetField<string>("ExamType", m.ExamType);
                row.SetField<DateTime>("BeginTime", m.BeginTime);
                row.SetField<DateTime>("EndTime", m.EndTime);
                row.SetField<string>("Remark", m.Remark);
                row.SetField<string>("Creator", m.Creator);
                row.SetField<DateTime>("AddTime", m.AddTime);
                row.SetField<string>("UpdatePerson", m.UpdatePerson);
                row.SetField<DateTime?>("UpdateTime", m.UpdateTime);
                row.SetField<int>("DelSign", m.DelSign);
                // Rows.Add attaches the row built by NewRow; without it the row has the schema but
                // never appears in the returned table.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
