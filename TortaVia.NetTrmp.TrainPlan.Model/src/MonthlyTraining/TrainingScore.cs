/*
 * Maps score entries between DataRow/DataTable form and objects. An entry has the same Content,
 * ScoreConfigurationType, Fraction, IsAutomatic and IsFillIn members as
 * TrainingScoreConfiguration, an optional ScoreConfigurationId, and FillIn. DataRowToModel copies
 * one row by column name, and DataTableToList applies it to each row in order. ListToTable writes
 * the same fourteen columns, so its output can be read back.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining
{
    /// <summary>
    /// 得分表
    /// </summary>
    [Serializable]
    public class TrainingScore
    {
        //默认构造方法
        public TrainingScore()
        {

        }
        public Guid ScoreId { get; set; }

        public Guid EvaluationId { get; set; }

        public Guid? ScoreConfigurationId { get; set; }

        public String Content { get; set; }

        public Int32 ScoreConfigurationType { get; set; }

        public Decimal Fraction { get; set; }

        public Int32 IsAutomatic { get; set; }

        public Int32 IsFillIn { get; set; }

        public Int32 FillIn { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public Int32 DelSign { get; set; }

        #region ModelHelper
        /// <summary>
        /// 将DataRow转化为model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingScore, new()
        {
            // T needs a parameterless constructor; members a subclass adds stay at their defaults.
            T model = new T();
            // A missing column throws. Only ScoreConfigurationId and UpdateTime are read as
            // nullable; DBNull in any other value-type column, such as Fraction or EvaluationId,
            // throws InvalidCastException. String reads return null.
            model.ScoreId = row.Field<Guid>("ScoreId");
            model.EvaluationId = row.Field<Guid>("EvaluationId");
            model.ScoreConfigurationId = row.Field<Guid?>("ScoreConfigurationId");
            model.Content = row.Field<string>("Content");
            model.ScoreConfigurationType = row.Field<Int32>("ScoreConfigurationType");
            model.Fraction = row.Field<Decimal>("Fraction");
            // Here IsFillIn and FillIn are read before IsAutomatic, unlike the property order.
            // Each column is found by name, so the order has no effect on the result.
            model.IsFillIn = row.Field<Int32>("IsFillIn");
            model.FillIn = row.Field<Int32>("FillIn");
            model.IsAutomatic = row.Field<Int32>("IsAutomatic");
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
            where T : TrainingScore, new()
        {
            // The capacity is preset to the row count. An empty table returns an empty list, and
            // the first failing row aborts the call.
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
         where T : TrainingScore
        {
            // Column order follows the Add calls, which puts IsFillIn and FillIn before
            // IsAutomatic; anything reading this table by index sees that order. The nullable
            // properties get plain Guid and DateTime columns, which allow DBNull.
            var table = new DataTable();
            table.Columns.Add("ScoreId", typeof(Guid));
            table.Columns.Add("EvaluationId", typeof(Guid));
            table.Columns.Add("ScoreConfigurationId", typeof(Guid));
            table.Columns.Add("Content", typeof(string));
            table.Columns.Add("ScoreConfigurationType", typeof(Int32));
            table.Columns.Add("Fraction", typeof(Decimal));
            table.Columns.Add("IsFillIn", typeof(Int32));
            table.Columns.Add("FillIn", typeof(Int32));
            table.Columns.Add("IsAutomatic", typeof(Int32));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("AddTime", typeof(DateTime));
            table.Columns.Add("UpdatePerson", typeof(string));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("DelSign", typeof(Int32));


            foreach (var model in list)
            {
                // The row is in the table only after Rows.Add. An empty sequence gives the columns
                // and no rows.
                var row = table.NewRow();
                row.SetField("ScoreId", model.ScoreId);
                row.SetField("EvaluationId", model.EvaluationId);
                // A null ScoreConfigurationId is written as DBNull.Value and read back as null by
                // DataRowToModel.
                row.SetField("ScoreConfigurationId", model.ScoreConfigurationId);
                row.SetField("Content", model.Content);
                row.SetField("ScoreConfigurationType", model.ScoreConfigurationType);
                row.SetField("Fraction", model.Fraction);
                row.SetField("IsFillIn", model.IsFillIn);
                row.SetField("FillIn", model.FillIn);
                row.SetField("IsAutomatic", model.IsAutomatic);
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
