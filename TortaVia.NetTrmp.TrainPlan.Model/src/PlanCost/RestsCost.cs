/*
 * Converts project cost line items between DataTable rows and typed objects; each item has a cost
 * type, a unit price and a quantity. DataTableToList iterates the table and passes each row to
 * DataRowToModel, which reads the thirteen columns by name through DataRow.Field. ListToTable
 * creates matching columns and adds one row per object via SetField. Only UpdateTime and the
 * string fields may be null; every other column needs a value of exactly the declared type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace TortaVia.NetTrmp.TrainPlan.Model.PlanCost
{
    [Serializable]
    public class RestsCost
    {
        #region 属性

        /// <summary>
        /// 主键
        /// </summary>	
        public Guid Id { get; set; }

        /// <summary>
        /// 年份
        /// </summary>	
        public int Year { get; set; }

        /// <summary>
        /// 项目类型0计划1商务
        /// </summary>	
        public int ProjType { get; set; }

        /// <summary>
        /// 项目ID
        /// </summary>	
        public Guid ProjId { get; set; }

        /// <summary>
        /// 费用类型ID
        /// </summary>	
        public Guid CostTypeId { get; set; }

        /// <summary>
        /// 单价
        /// </summary>	
        public decimal OneCost { get; set; }

        /// <summary>
        /// 数量
        /// </summary>	
        public int Number { get; set; }

        /// <summary>
        /// 备注
        /// </summary>	
        public string Remark { get; set; }

        /// <summary>
        /// 数据是否可被用户删除，1：可删除，0：无删除权限
        /// </summary>	
        public int DeleteSign { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>	
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>	
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 更新人
        /// </summary>	
        public string UpdateUser { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>	
        public DateTime? UpdateTime { get; set; }
        #endregion

        #region 工具方法

        /// <summary>
        /// 将DataRow转换为MODEL
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : RestsCost, new()
        {
            // T is built through its parameterless constructor, and only the properties declared
            // on this class are filled.
            var m = new T();
            m.Id = row.Field<Guid>("Id");
            m.Year = row.Field<int>("Year");
            m.ProjType = row.Field<int>("ProjType");
            m.ProjId = row.Field<Guid>("ProjId");
            m.CostTypeId = row.Field<Guid>("CostTypeId");
            // OneCost and Number are stored separately and no line total is computed here. Both
            // are non-nullable, so DBNull in either throws InvalidCastException, and OneCost needs
            // a Decimal column, not Double.
            m.OneCost = row.Field<decimal>("OneCost");
            m.Number = row.Field<int>("Number");
            m.Remark = row.Field<string>("Remark");
            // DeleteSign is copied as a raw int; the permission meaning given in its summary is
            // not enforced by this class.
            m.DeleteSign = row.Field<int>("DeleteSign");
            m.Creator = row.Field<string>("Creator");
            m.CreateTime = row.Field<DateTime>("CreateTime");
            m.UpdateUser = row.Field<string>("UpdateUser");
            m.UpdateTime = row.Field<DateTime?>("UpdateTime");
            return m;
        }

        /// <summary>
        /// 将DataTable转换为List列表，重量级方法，注意性能
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : RestsCost, new()
        {
            // Capacity equals the row count. An empty table yields an empty list, and any row that
            // fails conversion stops the whole call.
            List<T> ls = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                ls.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return ls;
        }

        /// <summary>
        /// 将IEnumerable{T}转换为DataTable，重量级方法，注意性能
        /// 适用于字段和属性名称一致的情况，不一致的情况请复制代码修改
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RestsCost
        {
            var dt = new DataTable();



            // Keep these names and types aligned with DataRowToModel, since Field<T> unboxes: a
            // mismatched type, such as Double for OneCost, would fail on the way back.
            dt.Columns.Add("Id", typeof(System.Guid));
            dt.Columns.Add("Year", typeof(System.Int32));
            dt.Columns.Add("ProjType", typeof(System.Int32));
            dt.Columns.Add("ProjId", typeof(System.Guid));
            dt.Columns.Add("CostTypeId", typeof(System.Guid));
            dt.Columns.Add("OneCost", typeof(System.Decimal));
            dt.Columns.Add("Number", typeof(System.Int32));
            dt.Columns.Add("Remark", typeof(System.String));
            dt.Columns.Add("DeleteSign", typeof(System.Int32));
            dt.Columns.Add("Creator", typeof(System.String));
            dt.Columns.Add("CreateTime", typeof(System.DateTime));
            dt.Columns.Add("UpdateUser", typeof(System.String));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));

            // Rows follow enumeration order; a null sequence throws at the foreach, and an empty
            // one returns a table with columns and no rows.
            foreach (var m in list)
            {
                var row = dt.NewRow();

                row.SetField<Guid>("Id", m.Id);
                row.SetField<int>("Year", m.Year);
                row.SetField<int>("ProjType", m.ProjType);
                row.SetField<Guid>("ProjId", m.ProjId);
                row.SetField<Guid>("CostTypeId", m.CostTypeId);
                row.SetField<decimal>("OneCost", m.OneCost);
                row.SetField<int>("Number", m.Number);
                row.SetField<string>("Remark", m.Remark);
                row.SetField<int>("DeleteSign", m.DeleteSign);
                row.SetField<string>("Creator", m.Creator);
                row.SetField<DateTime>("CreateTime", m.CreateTime);
                row.SetField<string>("UpdateUser", m.UpdateUser);
                // A null UpdateTime becomes DBNull.Value in the row and reads back as null.
                row.SetField<DateTime?>("UpdateTime", m.UpdateTime);

                // The row from NewRow belongs to the table only after this Add.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
