/*
 * Maps a yearly record of collected company fees between a model object and ADO.NET rows. Each
 * record has a Guid key and an optional payee Guid. DataRowToModel reads one row, and
 * DataTableToList applies it to every row in order. ListToTable builds the reverse table with the
 * same eight column names, so a table it produces can be read back by DataTableToList. The methods
 * are generic over subclasses, so derived types reuse the mapping, and any members a subclass adds
 * keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.Model.Cost
{
    /// <summary>
    /// 公司费用实收情况记录, CollectionRecord
    /// </summary>
    [Serializable]
    public class CollectionRecord
    {
        public CollectionRecord()
        { }
        #region Model


        public Guid Id { get; set; }


        public Guid? PayeeId { get; set; }


        public int Year { get; set; }


        public int DeleteSign { get; set; }


        public string Creator { get; set; }


        public DateTime CreateTime { get; set; }


        public string UpdateUser { get; set; }


        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// Every named column must exist in the row. Id, Year, DeleteSign and CreateTime are
        /// non-nullable, so a DBNull cell in any of them throws. A DBNull in PayeeId or UpdateTime
        /// becomes null, and string columns read DBNull as null. The inner braces only group the
        /// assignments and have no effect.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : CollectionRecord, new()
        {

            T model = new T();
            {
                model.Id = row.Field<Guid>("Id");
                model.PayeeId = row.Field<Guid?>("PayeeId");
                model.Year = row.Field<int>("Year");
                model.DeleteSign = row.Field<int>("DeleteSign");
                model.Creator = row.Field<string>("Creator");
                model.CreateTime = row.Field<DateTime>("CreateTime");
                model.UpdateUser = row.Field<string>("UpdateUser");
                model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            }

            return model;
        }

        /// <summary>
        /// The list is sized to the row count up front and keeps row order. An empty table gives an
        /// empty list, and one row that fails DataRowToModel aborts the whole conversion.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : CollectionRecord, new()
        {
            List<T> modelList = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CollectionRecord
        {
            var dt = new DataTable();
            dt.Columns.Add("Id", typeof(Guid));
            // PayeeId and UpdateTime use the plain Guid and DateTime column types, and SetField
            // stores DBNull for a null value. An unset payee or update time therefore becomes an
            // empty cell.
            dt.Columns.Add("PayeeId", typeof(Guid));
            dt.Columns.Add("Year", typeof(int));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            // An empty sequence yields a table with all eight columns and no rows, and a null
            // sequence throws here.
            foreach (var model in list)
            {
                DataRow dr = dt.NewRow();
                {
                    dr.SetField("Id", model.Id);
                    dr.SetField("PayeeId", model.PayeeId);
                    dr.SetField("Year", model.Year);
                    dr.SetField("DeleteSign", model.DeleteSign);
                    dr.SetField("Creator", model.Creator);
                    dr.SetField("CreateTime", model.CreateTime);
                    dr.SetField("UpdateUser", model.UpdateUser);
                    dr.SetField("UpdateTime", model.UpdateTime);
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion Model

    }

}
