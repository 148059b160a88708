/*
 * Records how many places a company is given on one training notice, and converts that record
 * between ADO.NET rows and typed objects. DataRowToModel reads eleven named columns from one row,
 * and DataTableToList applies it to every row in table order. ListToTable builds a new table with
 * the same eleven names and types, so a list written by it can be read back unchanged. The static
 * methods keep no shared state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess
{
    [Serializable]
    public class TrainingNoticeQuota
    {
        public TrainingNoticeQuota()
        { }

        public Guid NoticeQuotaId { get; set; }

        public Guid TrainingNoticeId { get; set; }

        public string Company { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// A plain int with no range check, so any value from the row or caller is kept as it is,
        /// including zero or a negative number.
        /// </summary>
        public int QuotaNum { get; set; }

        public string Creator { get; set; }

        public DateTime AddTime { get; set; }

        public string UpdatePerson { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int DelSign { get; set; }

        /// <summary>
        /// Unlike the other integers, Source is nullable, so DBNull in that column reads as null
        /// instead of throwing.
        /// </summary>
        public Nullable<int> Source { get; set; }

        #region DataRow转为Model对象

        /// <summary>
        /// DataRow转为Model
        /// </summary>
        /// <param name="row">数据行</param>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingNoticeQuota, new()
        {
            // Field<T> only unboxes, so QuotaNum, DelSign, AddTime and both Guids throw
            // InvalidCastException on DBNull or on a value of another type, such as a long in
            // QuotaNum. Company, CompanyName, Creator, UpdatePerson, UpdateTime and Source return
            // null, and an absent column throws ArgumentException.
            T model = new T()
            {
                NoticeQuotaId = row.Field<Guid>("NoticeQuotaId"),
                TrainingNoticeId = row.Field<Guid>("TrainingNoticeId"),
                Company = row.Field<string>("Company"),
                CompanyName = row.Field<string>("CompanyName"),
                QuotaNum = row.Field<int>("QuotaNum"),
                Creator = row.Field<string>("Creator"),
                AddTime = row.Field<DateTime>("AddTime"),
                UpdatePerson = row.Field<string>("UpdatePerson"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                DelSign = row.Field<int>("DelSign"),
                Source = row.Field<Nullable<int>>("Source")
            };
            return model;
        }
        #endregion
        #region DataTable转为List<T>

        /// <summary>
        /// DataTable转List<T>
        /// </summary>
        /// <param name="dt">数据表</param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingNoticeQuota, new()
        {
            // The list is pre-sized to the row count, so it never regrows. A table without rows
            // returns an empty list.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return list;
        }
        #endregion

        #region List<T>转为DataTable

        /// <summary>
        ///  List<T>转为DataTable
        /// </summary>
        /// <param name="list">集合</param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingNoticeQuota
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("NoticeQuotaId", typeof(Guid));
            dt.Columns.Add("TrainingNoticeId", typeof(Guid));
            dt.Columns.Add("Company", typeof(string));
            dt.Columns.Add("CompanyName", typeof(string));
            dt.Columns.Add("QuotaNum", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            // Source and UpdateTime use plain int and DateTime, because column types cannot be
            // nullable. When the property is null, DBNull is stored.
            dt.Columns.Add("Source", typeof(int));

            // Example: an item with QuotaNum = 5 and Source = null becomes a row holding 5 and
            // DBNull, which DataRowToModel reads back as 5 and null.
            foreach (T item in list)
            {
                DataRow row = dt.NewRow();
                row.SetField<Guid>("NoticeQuotaId", item.NoticeQuotaId);
                row.SetField<Guid>("TrainingNoticeId", item.TrainingNoticeId);
                row.SetField<string>("Company", item.Company);
                row.SetField<string>("CompanyName", item.CompanyName);
                row.SetField<int>("QuotaNum", item.QuotaNum);
                row.SetField<string>("Creator", item.Creator);
                row.SetField<DateTime>("AddTime", item.AddTime);
                row.SetField<string>("UpdatePerson", item.UpdatePerson);
                row.SetField<DateTime?>("UpdateTime", item.UpdateTime);
                row.SetField<int>("DelSign", item.DelSign);
                row.SetField<Nullable<int>>("Source", item.Source);
                // Rows.Add attaches the row from NewRow in the Added state; before that, the row
                // is not part of the table.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
