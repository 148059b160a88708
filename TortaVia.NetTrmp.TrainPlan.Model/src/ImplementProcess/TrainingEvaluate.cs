/*
 * Holds one evaluation record tied to a training program by TrainingProgramId and converts it to
 * and from ADO.NET data rows. DataTableToList walks a table row by row through DataRowToModel.
 * ListToTable builds a table whose column names match the names DataRowToModel reads, so a list
 * survives a round trip through a table.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class TrainingEvaluate
    {
        #region Model
        public TrainingEvaluate() {

        }

        public Guid TrainingEvaluateId { set; get; }

        public Guid TrainingProgramId { set; get; }

        public string EvaluateId { set; get; }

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
             where T : TrainingEvaluate, new()
        {
            var model = new T();
            // Field unboxes to the exact type, so DBNull or a column of another type in any
            // non-nullable member here (Guid, DateTime, int) throws InvalidCastException. String
            // members come back as null for DBNull.
            model.TrainingEvaluateId = row.Field<Guid>("TrainingEvaluateId");

            model.TrainingProgramId = row.Field<Guid>("TrainingProgramId");

            model.EvaluateId = row.Field<string>("EvaluateId");

            model.Remark = row.Field<string>("Remark");

            model.Creator = row.Field<string>("Creator");

            model.AddTime = row.Field<DateTime>("AddTime");

            model.UpdatePerson = row.Field<string>("UpdatePerson");

            // UpdateTime is the only value-type member read as nullable, so a row with DBNull here
            // maps to null instead of throwing.
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");

            model.DelSign = row.Field<int>("DelSign");
            return model;
        }

        /// <summary>
        /// 从数据表转换为列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
              where T : TrainingEvaluate, new()
        {
            // Capacity equals the row count, so the list never grows. An empty table gives an
            // empty list, and a null table throws NullReferenceException at dt.Rows.
            var list = new List<T>(dt.Rows.Count);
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
    where T : TrainingEvaluate
        {
            var dt = new DataTable();
            dt.Columns.Add("TrainingEvaluateId", typeof(Guid));
            dt.Columns.Add("TrainingProgramId", typeof(Guid));
            dt.Columns.Add("EvaluateId", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            // The column is typed DateTime, not nullable, because DataColumn does not accept
            // Nullable<T>; a null UpdateTime is written through SetField<DateTime?> as DBNull.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));

            foreach (T m in list)
            {
                var row = dt.NewRow();
                row.SetField<Guid>("TrainingEvaluateId", m.TrainingEvaluateId);
                row.SetField<Guid>("TrainingProgramId", m.TrainingProgramId);
                row.SetField<string>("EvaluateId", m.EvaluateId);
                row.SetField<string>("Remark", m.Remark);
                row.SetField<string>("Creator", m.Creator);
                row.SetField<DateTime>("AddTime", m.AddTime);
                row.SetField<string>("UpdatePerson", m.UpdatePerson);
                row.SetField<DateTime?>("UpdateTime", m.UpdateTime);
                row.SetField<int>("DelSign", m.DelSign);
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
