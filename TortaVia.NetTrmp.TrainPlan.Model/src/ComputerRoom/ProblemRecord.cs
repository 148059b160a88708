/*
 * Converts room problem records between DataRow/DataTable form and typed objects, in both
 * directions. DataRowToModel reads one row by column name into a new instance and is the single
 * place that knows the read mapping. DataTableToArray applies it to every row. ListToTable builds
 * a table with exactly the column names DataRowToModel reads, so a table it produces can be read
 * back into objects. The three form fields inherited from CustomerFormBase travel with the
 * entity's own columns in both directions. No state is shared between calls; each method works
 * only on its arguments.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom
{
    /// <summary>
    /// 机房问题记录实体类
    /// </summary>
    [Serializable]
    public class ProblemRecord : CustomerFormBase
    {
        /// <summary>
        /// The public parameterless constructor satisfies the new() constraint that DataRowToModel
        /// and DataTableToArray put on T, so the same mapping can fill ProblemRecord or any
        /// subclass that also has one.
        /// </summary>
        public ProblemRecord()
        { }
        #region Model
        /// <summary>
        /// 机房信息Id
        /// </summary>
        public Guid RoomID { get; set; }
        /// <summary>
        /// 主键Id
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// 机房名称
        /// </summary>
        public string RoomName { get; set; }
        /// <summary>
        /// 问题备注
        /// </summary>
        public string Info { get; set; }
        /// <summary>
        /// 问题类型：1-机柜  2-电话  3-网络  4-水、电 5-墙体、房门  6-感动器 7-消防 8-地面 9-配电柜 10-光纤 11-关
        ///6-UPS 12-空调 13-其他
        /// </summary>
        public int? Type { get; set; }
        /// <summary>
        /// 删除标记：1-已删除
        /// </summary>
        public int DeleteSign { get; set; }
        /// <summary>
        /// 创建人Id
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 修改人Id
        /// </summary>
        public string UpdateUser { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        public int? isView { get; set; }
        /// <summary>
        /// 是否审核通过
        /// </summary>
        public int? AuditState { get; set; }
        #endregion Model

        /// <summary>
        /// Each property is read by column name through DataRowExtensions.Field&lt;T&gt;, so the
        /// column order in the row does not matter. A missing column throws ArgumentException. For
        /// non-nullable targets (Guid, int, DateTime), a DBNull cell throws InvalidCastException,
        /// so RoomID, ID, DeleteSign and CreateTime must hold values. For int? and DateTime?
        /// targets, DBNull becomes null. When T is a subclass, only the members assigned here are
        /// filled, and its own properties keep their defaults.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : ProblemRecord, new()
        {
            T model = new T();
            model.RoomID = row.Field<Guid>("RoomID");
            model.ID = row.Field<Guid>("ID");
            model.RoomName = row.Field<string>("RoomName");
            model.Info = row.Field<string>("Info");
            model.Type = row.Field<int?>("Type");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.isView = row.Field<int?>("isView");
            model.AuditState = row.Field<int?>("AuditState");

            // The inherited form fields are read from the same row, so any query feeding this
            // method must also return ViewFormId, EditFormId and ExtendData columns. ViewFormId
            // and EditFormId are read as non-nullable Guid, so DBNull in either throws.
            model.ViewFormId = row.Field<Guid>("ViewFormId");
            model.EditFormId = row.Field<Guid>("EditFormId");
            model.ExtendData = row.Field<string>("ExtendData");
            return model;
        }

        /// <summary>
        /// The array is sized to the row count up front, and slot i is filled from row i, so the
        /// order is kept. A table with 0 rows gives an empty array, not null. If any row fails in
        /// DataRowToModel, the exception propagates and no partial array is returned.
        /// </summary>
        public static T[] DataTableToArray<T>(DataTable dt) where T : ProblemRecord, new()
        {
            int count = dt.Rows.Count;
            T[] arr = new T[count];
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = DataRowToModel<T>(dt.Rows[i]);
            }

            return arr;
        }

        /// <summary>
        /// Builds a new, detached table whose 15 column names match the 15 reads in DataRowToModel,
        /// so the result can be passed back through DataTableToArray. Nullable properties get plain
        /// int or DateTime columns. This works because a DataColumn allows DBNull by default.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : ProblemRecord
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("RoomID", typeof(Guid));
            dt.Columns.Add("ID", typeof(Guid));
            dt.Columns.Add("RoomName", typeof(string));
            dt.Columns.Add("Info", typeof(string));
            dt.Columns.Add("Type", typeof(int));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("isView", typeof(int));
            dt.Columns.Add("AuditState", typeof(int));
            dt.Columns.Add("ViewFormId", typeof(Guid));
            dt.Columns.Add("EditFormId", typeof(Guid));
            dt.Columns.Add("ExtendData", typeof(string));

            foreach (T item in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("RoomID", item.RoomID);
                row.SetField("ID", item.ID);
                row.SetField("RoomName", item.RoomName);
                row.SetField("Info", item.Info);
                // SetField stores DBNull.Value when the nullable value is null. The same holds for
                // UpdateTime, isView and AuditState below, and DataRowToModel turns DBNull back
                // into null. For example, a record with Type = null gives a DBNull cell, which
                // reads back as Type = null.
                row.SetField("Type", item.Type);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("isView", item.isView);
                row.SetField("AuditState", item.AuditState);

                row.SetField("ViewFormId", item.ViewFormId);
                row.SetField("EditFormId", item.EditFormId);
                row.SetField("ExtendData", item.ExtendData);

                // NewRow only creates a row carrying the table's schema. It becomes part of the
                // table only when added here, so rows follow the enumeration order of list. A null
                // list throws when enumerated.
                dt.Rows.Add(row);
            }

            return dt;
        }
    }
}
