/*
 * Holds one approval-flow operation record and converts it between DataRow, DataTable and typed
 * lists. DataRowToModel maps one row by columns named exactly like the properties, DataTableToList
 * calls it for each row, and ListToTable produces a new table with the same thirteen columns in
 * the same order, so its output feeds straight back into DataTableToList. Among the value-type
 * fields, Proj2Id and UpdateTime are the only nullable ones and the only ones that survive DBNull
 * on read.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.Common
{
    /// <summary>
    /// OperationRecord 实体类
    /// </summary>
    [Serializable]
    public class OperationRecord
    {
        /// <summary>
        /// Records created in code start with DelSign set to DelSignValue.Normal; DataRowToModel
        /// overwrites it with the row's value because the object initializer runs after this
        /// constructor.
        /// </summary>
        public OperationRecord() { DelSign = (int)Model.Enums.DelSignValue.Normal; }

        #region Property
        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// 年
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 项目类型
        /// </summary>
        public int ProjType { get; set; }

        /// <summary>
        /// 项目对应的ID
        /// </summary>
        public Guid ProjId { get; set; }

        /// <summary>
        /// 流程1对应ProjId2
        /// </summary>
        public Guid? Proj2Id { get; set; }

        /// <summary>
        /// 审批流程的阶段
        /// </summary>
        public Guid StepId { get; set; }

        /// <summary>
        /// 审批流程的状态,最终的值是 1-待审批 2-审批中 3-审批成功 4-审核不通过5-已废弃，0是枚举的初始值
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 审批流程的信息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 更新人，枚举0
        /// </summary>
        public string UpdatePerson { get; set; }

        /// <summary>
        /// 创建人，枚举0
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 删除，枚举0
        /// </summary>
        public int DelSign { get; set; }

        #endregion Property

        #region DataTableToModel
        /// <summary>
        /// 将一个指定的datarow转换为实体对象
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : OperationRecord, new()
        {
            // Field<T> throws ArgumentException if a named column is missing and
            // InvalidCastException if a non-nullable int, Guid or DateTime column holds DBNull;
            // Msg, UpdatePerson and Creator come back as null strings on DBNull. T only needs to
            // derive from OperationRecord, and any properties a subclass adds are left at their
            // defaults.
            var model = new T
            {
                Id = row.Field<Guid>("Id"),
                Year = row.Field<int>("Year"),
                ProjType = row.Field<int>("ProjType"),
                ProjId = row.Field<Guid>("ProjId"),
                Proj2Id = row.Field<Guid?>("Proj2Id"),
                StepId = row.Field<Guid>("StepId"),
                State = row.Field<int>("State"),
                Msg = row.Field<string>("Msg"),
                UpdateTime = row.Field<DateTime?>("UpdateTime"),
                UpdatePerson = row.Field<string>("UpdatePerson"),
                Creator = row.Field<string>("Creator"),
                AddTime = row.Field<DateTime>("AddTime"),
                DelSign = row.Field<int>("DelSign")
            };

            return model;
        }

        /// <summary>
        /// 将一个指定的datatable 转换为实体对象列表
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : OperationRecord, new()
        {
            // Capacity is preset to the row count so the list does not regrow; an empty table
            // yields an empty list, not null.
            var models = new List<T>(dt.Rows.Count);
            for (int n = 0; n < dt.Rows.Count; n++)
            {
                models.Add(DataRowToModel<T>(dt.Rows[n]));
            }

            return models;
        }

        /// <summary>
        /// 将实体对象列表转换为一个指定的datatable
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : OperationRecord
        {
            DataTable dtReturned = new DataTable();

            dtReturned.Columns.Add(new DataColumn("Id", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("Year", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("ProjType", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("ProjId", typeof(Guid)));
            // The column is plain Guid while the property is Guid?; SetField turns a null Proj2Id
            // into DBNull, which the column allows by default, and Field<Guid?> restores null on
            // the way back. UpdateTime works the same way.
            dtReturned.Columns.Add(new DataColumn("Proj2Id", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("StepId", typeof(Guid)));
            dtReturned.Columns.Add(new DataColumn("State", typeof(int)));
            dtReturned.Columns.Add(new DataColumn("Msg", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("UpdateTime", typeof(DateTime)));
            dtReturned.Columns.Add(new DataColumn("UpdatePerson", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("Creator", typeof(string)));
            dtReturned.Columns.Add(new DataColumn("AddTime", typeof(DateTime)));
            dtReturned.Columns.Add(new DataColumn("DelSign", typeof(int)));

            // Rows are appended in the enumeration order of list, so a table built here and read
            // by DataTableToList keeps the original order; an empty list gives a table with
            // columns but no rows.
            foreach (var model in list)
            {
                DataRow dr = dtReturned.NewRow();
                dr.SetField<Guid>("Id", model.Id);
                dr.SetField<int>("Year", model.Year);
                dr.SetField<int>("ProjType", model.ProjType);
                dr.SetField<Guid>("ProjId", model.ProjId);
                dr.SetField<Guid?>("Proj2Id", model.Proj2Id);
                dr.SetField<Guid>("StepId", model.StepId);
                dr.SetField<int>("State", model.State);
                dr.SetField<string>("Msg", model.Msg);
                dr.SetField<DateTime?>("UpdateTime", model.UpdateTime);
                dr.SetField<string>("UpdatePerson", model.UpdatePerson);
                dr.SetField<string>("Creator", model.Creator);
                dr.SetField<DateTime>("AddTime", model.AddTime);
                dr.SetField<int>("DelSign", model.DelSign);
                dtReturned.Rows.Add(dr);
            }
            return dtReturned;
        }
        #endregion DataTableToModel
    }
}
