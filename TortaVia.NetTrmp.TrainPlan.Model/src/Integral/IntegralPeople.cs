/*
 * Maps per-person score records between ADO.NET DataRow/DataTable form and this serializable
 * object. DataRowToModel copies one row into a new instance by column name, and DataTableToList
 * applies it to each row in order. ListToTable builds a table with the same column names, so its
 * output can be read back by DataTableToList. The generic T lets a subclass reuse the mapping,
 * though only the members declared here are copied.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Integral
{
    /// <summary>
    /// 积分人
    /// </summary>
    [Serializable]
    public class IntegralPeople
    {
        //默认构造方法
        public IntegralPeople()
        {

        }
        public Guid ID { get; set; }

        public string UserName { get; set; }

        public string RealName { get; set; }

        public string CompanyId { get; set; }

        public Int32 FirstCategoryId { get; set; }

        public Int32 SecondCategoryId { get; set; }

        public Decimal Score { get; set; }

        public Int32 ScoreYear { get; set; }

        public Int32 ScoreMonth { get; set; }

        public string Remark { get; set; }

        public string Creator { get; set; }

        public DateTime? CreateTime { get; set; }

        public DateTime? UpdateTime { get; set; }

        public string UpdateUser { get; set; }

        public Int32? State { get; set; }

        public string DataSources { get; set; }

        #region ModelHelper
        /// <summary>
        /// 将DataRow转化为model
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : IntegralPeople, new()
        {
            // T needs a parameterless constructor so a fresh instance can be filled; any
            // properties a subclass adds keep their default values.
            T model = new T();
            // Field<T> finds each column by name and throws if it is absent. For the non-nullable
            // value types (Guid, Int32, Decimal), a DBNull cell throws InvalidCastException, as
            // does a column stored as another type, such as Int64 read as Int32. String reads
            // return null for DBNull.
            model.ID = row.Field<Guid>("ID");
            model.UserName = row.Field<string>("UserName");
            model.RealName = row.Field<string>("RealName");
            model.CompanyId = row.Field<string>("CompanyId");
            model.FirstCategoryId = row.Field<Int32>("FirstCategoryId");
            model.SecondCategoryId = row.Field<Int32>("SecondCategoryId");
            model.Score = row.Field<Decimal>("Score");
            model.ScoreYear = row.Field<Int32>("ScoreYear");
            model.ScoreMonth = row.Field<Int32>("ScoreMonth");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            // CreateTime, UpdateTime and State are read as nullable types, so a DBNull cell in
            // these columns comes back as null instead of throwing.
            model.CreateTime = row.Field<DateTime?>("CreateTime");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.State = row.Field<int?>("State");
            model.DataSources = row.Field<string>("DataSources");

            return model;
        }

        /// <summary>
        /// 将DataTable转化为model列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt)
            where T : IntegralPeople, new()
        {
            // The capacity is preset to the row count so the list never regrows. An empty table
            // returns an empty list, and the first row that fails conversion aborts the whole call
            // with no partial list returned.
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
         where T : IntegralPeople
        {
            // Column order follows the Add calls. A DataColumn cannot have a Nullable type, so the
            // nullable properties get plain DateTime and int columns, which allow DBNull by
            // default.
            var table = new DataTable();
            table.Columns.Add("ID", typeof(Guid));
            table.Columns.Add("UserName", typeof(string));
            table.Columns.Add("RealName", typeof(string));
            table.Columns.Add("CompanyId", typeof(string));
            table.Columns.Add("FirstCategoryId", typeof(Int32));
            table.Columns.Add("SecondCategoryId", typeof(Int32));
            table.Columns.Add("Score", typeof(Decimal));
            table.Columns.Add("ScoreYear", typeof(Int32));
            table.Columns.Add("ScoreMonth", typeof(Int32));
            table.Columns.Add("Remark", typeof(string));
            table.Columns.Add("Creator", typeof(string));
            table.Columns.Add("CreateTime", typeof(DateTime));
            table.Columns.Add("UpdateTime", typeof(DateTime));
            table.Columns.Add("UpdateUser", typeof(string));
            table.Columns.Add("State", typeof(int));
            table.Columns.Add("DataSources", typeof(string));

            foreach (var model in list)
            {
                // NewRow only creates a row with this table's schema; the row becomes part of the
                // table, in Added state, only after Rows.Add. An empty sequence yields a table
                // with all columns and no rows.
                var row = table.NewRow();
                row.SetField("ID", model.ID);
                row.SetField("UserName", model.UserName);
                row.SetField("RealName", model.RealName);
                row.SetField("CompanyId", model.CompanyId);
                row.SetField("FirstCategoryId", model.FirstCategoryId);
                row.SetField("SecondCategoryId", model.SecondCategoryId);
                row.SetField("Score", model.Score);
                row.SetField("ScoreYear", model.ScoreYear);
                row.SetField("ScoreMonth", model.ScoreMonth);
                row.SetField("Remark", model.Remark);
                row.SetField("Creator", model.Creator);
                // SetField stores DBNull.Value when the nullable value is null. For example, a
                // null CreateTime becomes DBNull here, and DataRowToModel reads it back as null.
                row.SetField("CreateTime", model.CreateTime);
                row.SetField("UpdateTime", model.UpdateTime);
                row.SetField("UpdateUser", model.UpdateUser);
                row.SetField("State", model.State);
                row.SetField("DataSources", model.DataSources);
                table.Rows.Add(row);
            }

            return table;
        }
        #endregion
        /// <summary>
        /// Set once from typeof(IntegralPeople), so subclasses also get
        /// "TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralPeople".
        /// </summary>
        public static string MessageTypeId { get; } = typeof(IntegralPeople).FullName;
    }
}
