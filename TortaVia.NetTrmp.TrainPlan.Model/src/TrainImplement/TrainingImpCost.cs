/*
 * Represents one training cost line tied to an implementation and converts it to and from
 * DataRow/DataTable form by column name. DataRowToModel fills one object from a row,
 * DataTableToList does so for each row in order, and ListToTable builds a 12-column table with the
 * same names and types that DataRowToModel reads. PayeeName is not among the mapped columns, so it
 * exists only in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainImplement
{
    /// <summary>
    /// <para>培训费用表</para>
    /// </summary>
    [Serializable] //序列化标记
    public class TrainingImpCost
    {
        #region 字段属性
        /// <summary>
        /// <para>Model属性【TrainingCostId】</para>
        /// <para>培训费用ID</para>
        /// <para>NOT NULL、PK</para>
        /// </summary>
        public Guid TrainingCostId { get; set; }

        /// <summary>
        /// <para>Model属性【TrainImpId】</para>
        /// <para>培训实施或教育方案ID</para>
        /// </summary>
        public Guid TrainImpId { get; set; }

        /// <summary>
        /// <para>Model属性【CostTypeId】</para>
        /// <para>费用类型ID</para>
        /// </summary>
        public Guid? CostTypeId { get; set; }

        /// <summary>
        /// <para>Model属性【Cost】</para>
        /// <para>费用</para>
        /// </summary>
        public decimal? Cost { get; set; }

        /// <summary>
        /// <para>Model属性【Remark】</para>
        /// <para>备注</para>
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// <para>Model属性【AddTime】</para>
        /// <para>创建时间</para>
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        public string UpdatePerson { get; set; }

        /// <summary>
        /// <para>Model属性【UpdateTime】</para>
        /// <para>修改时间</para>
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// <para>Model属性【DelSign】</para>
        /// <para>删除标志</para>
        /// </summary>
        public int DelSign { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 收款方Id
        /// </summary>
        public string PayeeId { get; set; }

        /// <summary>
        /// 收款方名字
        /// </summary>
        public string PayeeName { get; set; }
        #endregion

        #region 数据处理
        /// <summary>
        /// 将指定的行数据赋值给类实进体中
        /// </summary>
        /// <typeparam name="T">返回实例类型</typeparam>
        /// <param name="row">行数据</param>
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : TrainingImpCost,new()
        {
            // T needs a parameterless constructor, and any property not assigned below, such as
            // PayeeName, stays at its default.
            T model = new T() ;

            // Guid, int and DateTime columns are read as non-nullable, so DBNull in
            // TrainingCostId, TrainImpId, AddTime, DelSign or Year throws; a missing column throws
            // too.
            model.TrainingCostId = row.Field<Guid>("TrainingCostId");
            model.TrainImpId = row.Field<Guid>("TrainImpId");
            // CostTypeId and Cost are nullable, so a cost line with no type or amount reads as
            // null rather than failing.
            model.CostTypeId = row.Field<Guid?>("CostTypeId");
            model.Cost = row.Field<decimal?>("Cost");
            model.Remark = row.Field<string>("Remark");
            model.Creator = row.Field<string>("Creator");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.UpdatePerson = row.Field<string>("UpdatePerson");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.DelSign = row.Field<int>("DelSign");
            // Year is a plain int, so a row with DBNull here throws instead of becoming 0.
            model.Year = row.Field<int>("Year");
            model.PayeeId = row.Field<string>("PayeeId");
            return model;
        }

        /// <summary>
        /// 读取表为实体列表
        /// </summary>
        /// <typeparam name="T">要返回的model类型</typeparam>
        /// <param name="dt">指定的行</param>
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingImpCost, new()
        {
            // Sized to the row count, and an empty table returns an empty list.
            var list = new List<T>(dt.Rows.Count);
            for (var n = 0; n < dt.Rows.Count; n++)
            {
                // Order is kept: list item n is built from row n, and one bad row throws for the
                // whole table.
                var t = DataRowToModel<T>(dt.Rows[n]);
                list.Add(t);
            }

            return list;
        }

        /// <summary>
        /// 将指定的列表进行转换为指定的表格数据
        /// </summary>
        /// <typeparam name="T">进行转换的实体类型</typeparam>
        /// <param name="list">指定的列表</param>
        /// <returns></returns>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingImpCost
        {
            // The schema is set before rows are created so that NewRow matches it; an empty list
            // gives a 12-column table with no rows.
            var dt = new DataTable();
            dt.Columns.Add("TrainingCostId", typeof(Guid));
            dt.Columns.Add("TrainImpId", typeof(Guid));
            // Typed as Guid even though CostTypeId is nullable; columns allow DBNull by default,
            // which is what SetField stores for null.
            dt.Columns.Add("CostTypeId", typeof(Guid));
            dt.Columns.Add("Cost", typeof(decimal));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("DelSign", typeof(int));
            dt.Columns.Add("Year", typeof(int));
            dt.Columns.Add("PayeeId", typeof(string));
            foreach (var model in list)
            {
                // The row stays detached until Rows.Add, so a failure partway through does not add
                // a partial row.
                var dr = dt.NewRow();
                // A null model in the list throws here at the first property access.
                dr.SetField("TrainingCostId", model.TrainingCostId);
                dr.SetField("TrainImpId", model.TrainImpId);
                dr.SetField("CostTypeId", model.CostTypeId);
                // A null Cost is written as DBNull and reads back as null through DataRowToModel.
                dr.SetField("Cost", model.Cost);
                dr.SetField("Remark", model.Remark);
                dr.SetField("Creator", model.Creator);
                dr.SetField("AddTime", model.AddTime);
                dr.SetField("UpdatePerson", model.UpdatePerson);
                dr.SetField("UpdateTime", model.UpdateTime);
                dr.SetField("DelSign", model.DelSign);
                dr.SetField("Year", model.Year);
                dr.SetField("PayeeId", model.PayeeId);
                dt.Rows.Add(dr);
            }

            return dt;
        }
        #endregion
    }
}
