/*
 * Maps score configuration records between DataRow/DataTable form and objects. DataRowToModel
 * copies one row by column name, and DataTableToList applies it to each row in order. ListToTable
 * writes the same fourteen columns, so its table can be read back by DataTableToList. ExecutionId
 * and UpdateTime are the only nullable members, and that decides which columns may hold DBNull
 * when reading.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining
{
    /// <summary>
    /// 得分配置
    /// </summary>
    [Serializable]
    public class TrainingScoreConfiguration
    {
        //默认构造方法
        public TrainingScoreConfiguration()
        {

        }
        public Guid ScoreConfigurationId { get; set; }

        public Guid? ExecutionId { get; set; }

        public String Content { get; set; }

        public Int32 ScoreConfigurationType { get; set; }

        public Decimal Fraction { get; set; }

        public Int32 IsAutomatic { get; set; }

        public Int32 IsFillIn { get; set; }

        public Int32 IsTurnOn { get; set; }

        public Int32 YearInfo { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public Int32 DelSign { get; set; }

        #region ModelHelper
        /// <summary>
        /// 将DataRow转化为model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingScoreConfiguration, new()
        {
            // T needs a parameterless constructor so a fresh instance can be filled; members a
            // subclass adds keep their defaults.
            T model = new T();
            // Columns are found by name, and a missing one throws. Non-nullable reads such as
            // Fraction, IsTurnOn, YearInfo and AddTime throw InvalidCastException on DBNull or on
            // a differently typed column, such as Int64 for Int32. String reads return null.
            model.ScoreConfigurationId = row.Field<Guid>("ScoreConfigurationId");
            model.ExecutionId = row.Field<Guid?>("ExecutionId");
            model.Content = row.Field<string>("Content");
            model.ScoreConfigurationType = row.Field<Int32>("ScoreConfigurationType");
            model.Fraction = row.Field<Decimal>("Fraction");
            model.IsAutomatic = row.Field<Int32>("IsAutomatic");
            model.IsFillIn = row.Field<Int32>("IsFillIn");
            model.IsTurnOn = row.Field<Int32>("IsTurnOn");
            model.YearInfo = row.Field<Int32>("YearInfo");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<Int32>("DelSign");

            return model as T;
        }

        /// <summary>
        /// 将DataTable转化为model列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : TrainingScoreConfiguration, new()
        {
            // The capacity is preset to the row count. An empty table returns an empty list, and
            // the first row that fails conversion aborts the call with no partial list.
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
         where T : TrainingScoreConfiguration
        {
            // Column order follows the Add calls. The nullable ExecutionId and UpdateTime get
            // plain Guid and DateTime columns because a DataColumn cannot be Nullable; both allow
            // DBNull by default.
            var table = new DataTable();
            table.Columns.Add("ScoreConfigurationId", typeof(Guid));
            table.Columns.Add("ExecutionId", typeof(Guid));
            table.Columns.Add("Content", typeof(string));
            table.Columns.Add("ScoreConfigurationType", typeof(Int32));
            table.Columns.Add("Fraction", typeof(Decimal));
            table.Columns.Add("IsAutomatic", typeof(Int32));
            table.Columns.Add("IsFillIn", typeof(Int32));
            table.Columns.Add("IsTurnOn", typeof(Int32));
            table.Columns.Add("YearInfo", typeof(Int32));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DelSign", typeof(Int32));


            foreach (var model in list)
            {
                // NewRow only creates a row with this schema; Rows.Add puts it in the table in
                // Added state. An empty sequence yields a table with columns and no rows.
                var row = table.NewRow();
                row.SetField("ScoreConfigurationId", model.ScoreConfigurationId);
                // A null ExecutionId becomes DBNull.Value, and DataRowToModel reads it back as
                // null, so a configuration with no ExecutionId survives the round trip.
                row.SetField("ExecutionId", model.ExecutionId);
                row.SetField("Content", model.Content);
                row.SetField("ScoreConfigurationType", model.ScoreConfigurationType);
                row.SetField("Fraction", model.Fraction);
                row.SetField("IsAutomatic", model.IsAutomatic);
                row.SetField("IsFillIn", model.IsFillIn);
                row.SetField("IsTurnOn", model.IsTurnOn);
                row.SetField("YearInfo", model.YearInfo);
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
