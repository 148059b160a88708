/*
 * Maps a summary node between the DataRow/DataTable form and a typed entity. Each node can point
 * to the next node through NextSummaryNodeId. DataRowToModel reads one row, DataTableToList
 * applies it to every row, and ListToTable builds a table with the same column names and types, so
 * a list can make a round trip through a table. MySummaryNode is a plain serializable holder that
 * puts node, unit and level-type fields side by side; it has no conversion helpers.
 */
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Summary
{
    /// <summary>
    /// 总结节点
    /// </summary>
    [Serializable]
    public class SummaryNode
    {
        /// <summary>
        /// Defaults a new node to the current local time and to not deleted; DataRowToModel
        /// overwrites both from the row.
        /// </summary>
        public SummaryNode()
        {
            this.AddTime = DateTime.Now;
            this.DelSign = (int)Model.Enums.DelSignValue.Normal;
        }
        public System.Guid SummaryNodeId { get; set; }
        public string SummaryNodeName { get; set; }
        /// <summary>
        /// A null value means no next node is linked.
        /// </summary>
        public Nullable<System.Guid> NextSummaryNodeId { get; set; }
        /// <summary>
        /// DataRowToModel reads this as a non-nullable int, so a DBNull IsHead cell makes it throw.
        /// </summary>
        public int IsHead { get; set; }
        public int MoudleCode { get; set; }
        public System.DateTime AddTime { get; set; }
        public string Creator { get; set; }
        public Nullable<System.DateTime> UpdateTime { get; set; }
        public string UpdatePerson { get; set; }
        public int DelSign { get; set; }
        /// <summary>
        /// 数据行转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : SummaryNode, new()
        {
            // Every column named below must exist in the row's table, or Field throws
            // ArgumentException. Non-nullable reads (Guid, int, DateTime) throw
            // InvalidCastException on DBNull. T lets subclasses reuse this mapping.
            T t = new T();
            t.SummaryNodeId = row.Field<System.Guid>("SummaryNodeId");
            t.SummaryNodeName = row.Field<string>("SummaryNodeName");
            // A DBNull cell becomes null here, meaning no next node, instead of throwing.
            t.NextSummaryNodeId = row.Field<Nullable<System.Guid>>("NextSummaryNodeId");
            t.IsHead = row.Field<int>("IsHead");
            t.MoudleCode = row.Field<int>("MoudleCode");
            t.AddTime = row.Field<System.DateTime>("AddTime");
            t.Creator = row.Field<string>("Creator");
            t.UpdateTime = row.Field<Nullable<System.DateTime>>("UpdateTime");
            t.UpdatePerson = row.Field<string>("UpdatePerson");
            t.DelSign = row.Field<int>("DelSign");
            return t;
        }
        /// <summary>
        /// datatable转实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : SummaryNode, new()
        {
            // Capacity is preset to the row count, and an empty table gives an empty list. Rows
            // are mapped in table order. The first row that fails stops the loop, so no partial
            // list is returned.
            var rs = new System.Collections.Generic.List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                rs.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return rs;
        }
        /// <summary>
        /// list转datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : SummaryNode
        {
            // Names and types must stay in step with DataRowToModel, or a table built here will
            // not read back through DataTableToList.
            var dt = new System.Data.DataTable();
            dt.Columns.Add("SummaryNodeId", typeof(System.Guid));
            dt.Columns.Add("SummaryNodeName", typeof(string));
            // SetField writes DBNull into this Guid column when NextSummaryNodeId is null.
            // UpdateTime works the same way.
            dt.Columns.Add("NextSummaryNodeId", typeof(System.Guid));
            dt.Columns.Add("IsHead", typeof(int));
            dt.Columns.Add("MoudleCode", typeof(int));
            dt.Columns.Add("AddTime", typeof(System.DateTime));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(System.DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            // One row is added per model, in input order. An empty input gives a table with
            // columns and no rows, and a null model throws on its first property read.
            foreach (var model in list)
            {
                var row = dt.NewRow();
                row.SetField<System.Guid>("SummaryNodeId", model.SummaryNodeId);
                row.SetField<string>("SummaryNodeName", model.SummaryNodeName);
                row.SetField<Nullable<System.Guid>>("NextSummaryNodeId", model.NextSummaryNodeId);
                row.SetField<int>("IsHead", model.IsHead);
                row.SetField<int>("MoudleCode", model.MoudleCode);
                row.SetField<System.DateTime>("AddTime", model.AddTime);
                row.SetField<string>("Creator", model.Creator);
                row.SetField<Nullable<System.DateTime>>("UpdateTime", model.UpdateTime);
                row.SetField<string>("UpdatePerson", model.UpdatePerson);
                row.SetField<int>("DelSign", model.DelSign);
                dt.Rows.Add(row);
            }
            return dt;
        }
    }


    /// <summary>
    /// 总结节点，我的需求
    /// </summary>
    [Serializable]
    public class MySummaryNode
    {
        public int MoudleCode { get; set; }

        /// <summary>
        /// Held as a string, like CompanyId in SummaryCompany and SummaryManager.
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// 总结节点Id
        /// </summary>
        public Guid SummaryNodeId { get; set; }

        public string SummaryNodeName { get; set; }

        /// <summary>
        /// Non-nullable here, while SummaryLevel.LevelTypeId is Guid?, so a null level type has to
        /// be resolved before it is copied in.
        /// </summary>
        public System.Guid LevelTypeId { get; set; }

        public string LevelTypeName { get; set; }


    }

}
