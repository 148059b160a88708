/*
 * Holds one cost line for an out-posted employee entry, linked by TrainOutEmpInfoId, with an
 * optional cost type and amount. DataRowToModel fills a new model from a DataRow by column name,
 * and DataTableToList runs it over each row in order. ListToTable goes the other way, creating
 * nine columns that use exactly the names DataRowToModel reads, so a table built here can be read
 * back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainOut
{
    /// <summary>
    /// CostTypeId and Cost are nullable, so a cost line can exist before its type or amount is
    /// known.
    /// </summary>
    [Serializable]
    public class TrainOutCost
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public TrainOutCost()
        {
        }

        /// <summary>
        /// 培训费用表主键Id
        /// </summary>
        public System.Guid TrainOutCostId { get; set; }
        /// <summary>
        /// 外派人员信息Id
        /// </summary>
        public System.Guid TrainOutEmpInfoId { get; set; }
        /// <summary>
        /// 费用类型字典Id
        /// </summary>
        public Nullable<System.Guid> CostTypeId { get; set; }
        /// <summary>
        /// 费用
        /// </summary>
        public Nullable<decimal> Cost { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime AddTime { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdatePerson { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public Nullable<System.DateTime> UpdateTime { get; set; }
        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 将 DataRow 转换为模型对象
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="row">输入 DataRow</param>
        /// <returns>模型对象</returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainOutCost, new()
        {
            // Field casts each stored value straight to the requested type, so a missing column, a
            // DBNull in a non-nullable column, or a stored type that differs from the requested
            // one (for example a long where int is asked) throws instead of converting.
            T module = new T();
            module.TrainOutCostId = row.Field<System.Guid>("TrainOutCostId");
            module.TrainOutEmpInfoId = row.Field<System.Guid>("TrainOutEmpInfoId");
            // Both are read as nullable, so DBNull gives null here instead of an exception.
            module.CostTypeId = row.Field<Nullable<System.Guid>>("CostTypeId");
            module.Cost = row.Field<Nullable<decimal>>("Cost");
            module.Creator = row.Field<string>("Creator");
            module.AddTime = row.Field<System.DateTime>("AddTime");
            module.UpdatePerson = row.Field<string>("UpdatePerson");
            module.UpdateTime = row.Field<Nullable<System.DateTime>>("UpdateTime");
            module.DelSign = row.Field<int>("DelSign");


            return module;
        }

        /// <summary>
        /// 将 DataTable 转换为模型列表
        /// </summary>
        /// <typeparam name="T">需要转换成为的模型类型</typeparam>
        /// <param name="dt">输入 DataTable</param>
        /// <returns>模型列表</returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainOutCost, new()
        {
            // Capacity is preset to the row count, and each row maps to the list entry at the same
            // index; an empty table gives an empty list.
            List<T> list = new List<T>(dt.Rows.Count);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(TrainOutCost.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }


        /// <summary>
        /// 将 IEnumerable 转换为 DataTable
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="list">类型集合</param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainOutCost
        {
            DataTable dt = new System.Data.DataTable();
            // Nullable properties get plain Guid and decimal columns; a missing value is kept as
            // DBNull, which these columns allow by default.
            dt.Columns.Add("TrainOutCostId", typeof(System.Guid));
            dt.Columns.Add("TrainOutEmpInfoId", typeof(System.Guid));
            dt.Columns.Add("CostTypeId", typeof(System.Guid));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("DelSign", typeof(int));

            foreach (var item in list)
            {
                DataRow row = dt.NewRow();

                row.SetField("TrainOutCostId", item.TrainOutCostId);
                row.SetField("TrainOutEmpInfoId", item.TrainOutEmpInfoId);
                // A null CostTypeId or Cost goes in as DBNull, and DataRowToModel turns it back
                // into null.
                row.SetField("CostTypeId", item.CostTypeId);
                row.SetField("Cost", item.Cost);
                row.SetField("Creator", item.Creator);
                row.SetField("AddTime", item.AddTime);
                row.SetField("UpdatePerson", item.UpdatePerson);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("DelSign", item.DelSign);

                // Each item adds one row in enumeration order; a null list throws before any row
                // is built.
                dt.Rows.Add(row);
            }

            return dt;
        }


    }
}
