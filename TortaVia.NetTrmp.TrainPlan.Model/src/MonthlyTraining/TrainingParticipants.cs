/*
 * Maps training participant records between DataRow/DataTable form and objects. DataRowToModel
 * copies one row by column name, and DataTableToList applies it to each row in order. ListToTable
 * writes the same fourteen columns, so its table can be read back by DataTableToList. The generic
 * T lets a subclass reuse the mapping, but only for the members declared here.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining
{
    /// <summary>
    /// 参与人员
    /// </summary>
    [Serializable]
    public class TrainingParticipants
    {
        //默认构造方法
        public TrainingParticipants()
        {

        }
        public Guid ParticipantsId { get; set; }

        public String StudentId { get; set; }

        public String StudentName { get; set; }

        public String Company { get; set; }

        public String CompanyName { get; set; }

        public DateTime? TrainingTime { get; set; }

        public Decimal? Score { get; set; }

        public Guid ProjId { get; set; }

        /// <summary>
        /// 来源
        /// 1:外部导入
        /// 2报名申请
        /// </summary>
        public Int32 Source { get; set; }

        public String Creator { get; set; }

        public DateTime AddTime { get; set; }

        public String UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public Int32 DelSign { get; set; }

        #region ModelHelper
        /// <summary>
        /// 将DataRow转化为model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingParticipants, new()
        {
            // T needs a parameterless constructor; any properties a subclass adds keep their
            // defaults.
            T model = new T();
            // Each column is found by name, and a missing one throws. ParticipantsId, ProjId,
            // Source, AddTime and DelSign are read as non-nullable, so DBNull in those columns
            // throws InvalidCastException. TrainingTime, Score and UpdateTime are read as
            // nullable, and string reads return null.
            model.ParticipantsId = row.Field<Guid>("ParticipantsId");
            model.StudentId = row.Field<String>("StudentId");
            model.StudentName = row.Field<String>("StudentName");
            model.Company = row.Field<String>("Company");
            model.CompanyName = row.Field<String>("CompanyName");
            model.TrainingTime = row.Field<DateTime?>("TrainingTime");
            model.Score = row.Field<Decimal?>("Score");
            model.ProjId = row.Field<Guid>("ProjId");
            // The stored number is copied as is; nothing here checks it against the values listed
            // on the Source property.
            model.Source = row.Field<Int32>("Source");
            model.Creator = row.Field<String>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<String>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<Int32>("DelSign");

            return model as T;
        }

        /// <summary>
        /// 将DataTable转化为model列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : TrainingParticipants, new()
        {
            // The capacity is preset to the row count. An empty table gives an empty list, and one
            // failing row aborts the call with no partial result.
            var list = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }

        /// <summary>
        /// 将实体类转换成DataTable表，
        /// 需要给定实体类的类型
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list)
         where T : TrainingParticipants
        {
            // Column order follows the Add calls. The nullable TrainingTime, Score and UpdateTime
            // get plain DateTime and Decimal columns, which allow DBNull by default.
            var table = new DataTable();
            table.Columns.Add("ParticipantsId", typeof(Guid));
            table.Columns.Add("StudentId", typeof(String));
            table.Columns.Add("StudentName", typeof(String));
            table.Columns.Add("Company", typeof(String));
            table.Columns.Add("CompanyName", typeof(String));
            table.Columns.Add("TrainingTime", typeof(DateTime));
            table.Columns.Add("Score", typeof(Decimal));
            table.Columns.Add("ProjId", typeof(Guid));
            table.Columns.Add("Source", typeof(Int32));
            table.Columns.Add("Creator", typeof(String));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(String));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DelSign", typeof(Int32));

            foreach (var model in list)
            {
                // The new row joins the table, in Added state, only through Rows.Add. An empty
                // sequence leaves the columns with no rows.
                var row = table.NewRow();
                row.SetField("ParticipantsId", model.ParticipantsId);
                row.SetField("StudentId", model.StudentId);
                row.SetField("StudentName", model.StudentName);
                row.SetField("Company", model.Company);
                row.SetField("CompanyName", model.CompanyName);
                row.SetField("TrainingTime", model.TrainingTime);
                // A null Score is stored as DBNull.Value, so a participant with no score comes
                // back from DataRowToModel as null rather than 0.
                row.SetField("Score", model.Score);
                row.SetField("ProjId", model.ProjId);
                row.SetField("Source", model.Source);
                row.SetField("Creator", model.Creator);
                row.SetField("AddTime", model.AddTime);
                row.SetField("UpdatePerson", model.UpdatePerson);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("DelSign", model.DelSign);

                table.Rows.Add(row);
            }

            return table;
        }
        #endregion
    }
}
