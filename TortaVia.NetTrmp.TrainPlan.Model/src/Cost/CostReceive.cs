/*
 * Maps a claimed-cost detail line between a model object and ADO.NET rows. Each line holds a user
 * name, real name, optional year, amount, order number and a CostID Guid. DataRowToModel reads one
 * row, and DataTableToArray applies it to every row of a table in order. ListToTable produces the
 * reverse table with the same twelve columns, so its output can be read back. Unlike
 * CollectionRecord, Year is nullable here.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Cost
{
    /// <summary>
    /// 申领费用情况明细, CostReceive
    /// </summary>
    [Serializable]
    public class CostReceive
    {
        public CostReceive()
        { }
        #region Model

        public Guid Id { get; set; }

        public int DeleteSign { get; set; }

        public string Creator { get; set; }

        public DateTime CreateTime { get; set; }

        public string UpdateUser { get; set; }

        public DateTime? UpdateTime { get; set; }

        public int? Year { get; set; }

        public decimal? Cost { get; set; }

        public string Username { get; set; }

        public string RealName { get; set; }

        public int? OrderNum { get; set; }

        public Guid? CostID { get; set; }

        /// <summary>
        /// Every named column must exist. Id, DeleteSign and CreateTime are the only non-nullable
        /// value columns, so a DBNull in any of them throws. Year, Cost, OrderNum, CostID and
        /// UpdateTime map DBNull to null, and string columns read it as null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : CostReceive, new()
        {
            T model = new T()
            {
                Id = row.Field<Guid>("Id"),
                DeleteSign = row.Field<int>("DeleteSign"),
                Creator = row.Field<string>("Creator"),
                CreateTime = row.Field<DateTime>("CreateTime"),
                UpdateUser = row.Field<string>("UpdateUser"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                Year = row.Field<int?>("Year"),
                Cost = row.Field<decimal?>("Cost"),
                Username = row.Field<string>("Username"),
                RealName = row.Field<string>("RealName"),
                OrderNum = row.Field<int?>("OrderNum"),
                CostID = row.Field<Guid?>("CostID")
            };
            return model;
        }

        /// <summary>
        /// One slot per row, in row order. An empty table gives an empty array, and a failing row
        /// aborts the whole call.
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : CostReceive, new()
        {
            T[] modelList = new T[dt.Rows.Count];
            for (int i = 0; i < modelList.Length; i++)
            {
                modelList[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return modelList;
        }

        /// <summary>
        /// Nullable members go into columns typed with their underlying type, and SetField writes
        /// DBNull for null. For example, a record with no Year or Cost gets empty cells rather than
        /// zero. An empty sequence yields only the schema.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : CostReceive
        {
            var dt = new DataTable();
            dt.Columns.Add("Id", typeof(Guid));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("Year", typeof(int));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("RealName", typeof(string));
            dt.Columns.Add("OrderNum", typeof(int));
            dt.Columns.Add("CostID", typeof(Guid));
            foreach (var model in list)
            {
                DataRow dr = dt.NewRow();
                {
                    dr.SetField("Id", model.Id);
                    dr.SetField("DeleteSign", model.DeleteSign);
                    dr.SetField("Creator", model.Creator);
                    dr.SetField("CreateTime", model.CreateTime);
                    dr.SetField("UpdateUser", model.UpdateUser);
                    dr.SetField("UpdateTime", model.UpdateTime);
                    dr.SetField("Year", model.Year);
                    dr.SetField("Cost", model.Cost);
                    dr.SetField("Username", model.Username);
                    dr.SetField("RealName", model.RealName);
                    dr.SetField("OrderNum", model.OrderNum);
                    dr.SetField("CostID", model.CostID);
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion Model

    }

}
