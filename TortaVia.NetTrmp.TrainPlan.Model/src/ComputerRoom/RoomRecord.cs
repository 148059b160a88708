/*
 * Converts room-usage records between DataRow/DataTable form and RoomRecord objects.
 * DataRowToModel maps one row by column name, DataTableToList applies it to each row in order, and
 * ListToTable writes the same 19 columns back. A table built by ListToTable can therefore be
 * passed to DataTableToList. StartInterval and EndInterval sit outside the Model region and
 * outside both conversions, so they do not survive a round trip. The constructor gives the two
 * times a current value for records created in code, and row mapping overwrites them.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom
{
	/// <summary>
	/// 机房记录实体类
	/// </summary>
	[Serializable]
    public class RoomRecord
	{
        /// <summary>
        /// Both times start at the current local time rather than DateTime.MinValue. Each is read
        /// from the clock separately. DataRowToModel assigns both from the row, so these defaults
        /// only matter for records built directly in code.
        /// </summary>
        public RoomRecord()
        {
            StartTime = DateTime.Now;
            StopTime = DateTime.Now;
        }

        #region Model
        /// <summary>
        /// 主键id
        /// </summary>
        public Guid RoomRecordID { get; set; }
        /// <summary>
        /// 审批单主键id
        /// </summary>
        public Guid? ApplicationID { get; set; }
        /// <summary>
        /// 机房id
        /// </summary>
        public Guid? RoomID { get; set; }
        /// <summary>
        /// 每场机房使用时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 机房使用结束时间
        /// </summary>
        public DateTime StopTime { get; set; }
        public string DateFormat { get; set; }
        /// <summary>
        /// 最大人数
        /// </summary>
        public int MaxCount { get; set; }
        /// <summary>
        /// 当前人数
        /// </summary>
        public int? NowCount { get; set; }
        public int? CurTerm { get; set; }
        public string UseClass { get; set; }
        /// <summary>
        /// 用途
        /// </summary>
        public int? PurposeType { get; set; }
        /// <summary>
        /// 审批说明
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 审批状态：1-等待审批2-审批通过
        /// </summary>
        public int? Status { get; set; }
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
        /// <summary>
        /// 期
        /// </summary>
        public string Period { get; set; }
        #endregion Model

        /// <summary>
        /// Columns are looked up by name with Field&lt;T&gt;, and a missing column throws
        /// ArgumentException. ApplicationID, RoomID, NowCount, CurTerm, PurposeType, Status and
        /// UpdateTime are nullable and become null on DBNull. RoomRecordID, StartTime, StopTime,
        /// MaxCount, DeleteSign and CreateTime are non-nullable and throw InvalidCastException on
        /// DBNull. StartInterval and EndInterval are not read, so they stay 0.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : RoomRecord, new()
        {
            T model = new T();
            model.RoomRecordID = row.Field<Guid>("RoomRecordID");
            model.ApplicationID = row.Field<Guid?>("ApplicationID");
            model.RoomID = row.Field<Guid?>("RoomID");
            model.StartTime = row.Field<DateTime>("StartTime");
            model.StopTime = row.Field<DateTime>("StopTime");
            model.DateFormat = row.Field<string>("DateFormat");
            model.MaxCount = row.Field<int>("MaxCount");
            model.NowCount = row.Field<int?>("NowCount");
            model.CurTerm = row.Field<int?>("CurTerm");
            model.UseClass = row.Field<string>("UseClass");
            model.PurposeType = row.Field<int?>("PurposeType");
            model.Remark = row.Field<string>("Remark");
            model.Status = row.Field<int?>("Status");
            model.DeleteSign = row.Field<int>("DeleteSign");
            model.Creator = row.Field<string>("Creator");
            model.CreateTime = row.Field<DateTime>("CreateTime");
            model.UpdateUser = row.Field<string>("UpdateUser");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.Period = row.Field<string>("Period");
            return model;
        }

        /// <summary>
        /// The capacity is preset to the row count, and rows map in table order. An empty table
        /// gives an empty list, and a failing row stops the whole call with its exception.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dt) where T : RoomRecord, new()
        {
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }

        /// <summary>
        /// Adds 19 columns, matching the 19 reads in DataRowToModel by name, though not in the same
        /// order. The nullable Guid and int properties get plain Guid and int columns, which still
        /// accept DBNull because DataColumn allows it by default.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RoomRecord
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("RoomRecordID", typeof(Guid));
            dt.Columns.Add("ApplicationID", typeof(Guid));
            dt.Columns.Add("RoomID", typeof(Guid));
            dt.Columns.Add("StartTime", typeof(DateTime));
            dt.Columns.Add("StopTime", typeof(DateTime));
            dt.Columns.Add("MaxCount", typeof(int));
            dt.Columns.Add("NowCount", typeof(int));
            dt.Columns.Add("DateFormat", typeof(string));
            dt.Columns.Add("CurTerm", typeof(int));
            dt.Columns.Add("UseClass", typeof(string));
            dt.Columns.Add("PurposeType", typeof(int));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("Status", typeof(int));
            dt.Columns.Add("DeleteSign", typeof(int));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("CreateTime", typeof(DateTime));
            dt.Columns.Add("UpdateUser", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("Period", typeof(string));

            foreach (T item in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("RoomRecordID", item.RoomRecordID);
                // SetField writes DBNull.Value for a null ApplicationID. The same happens for
                // RoomID, NowCount, CurTerm, PurposeType, Status and UpdateTime below. For
                // example, ApplicationID = null gives a DBNull cell, which DataRowToModel reads
                // back as null.
                row.SetField("ApplicationID", item.ApplicationID);
                row.SetField("RoomID", item.RoomID);
                row.SetField("StartTime", item.StartTime);
                row.SetField("StopTime", item.StopTime);
                row.SetField("MaxCount", item.MaxCount);
                row.SetField("NowCount", item.NowCount);
                row.SetField("DateFormat", item.DateFormat);
                row.SetField("CurTerm", item.CurTerm);
                row.SetField("UseClass", item.UseClass);
                row.SetField("PurposeType", item.PurposeType);
                row.SetField("Remark", item.Remark);
                row.SetField("Status", item.Status);
                row.SetField("DeleteSign", item.DeleteSign);
                row.SetField("Creator", item.Creator);
                row.SetField("CreateTime", item.CreateTime);
                row.SetField("UpdateUser", item.UpdateUser);
                row.SetField("UpdateTime", item.UpdateTime);
                row.SetField("Period", item.Period);

                // Adding the row is what makes it part of the table, so the rows keep the order
                // list yields. A null list throws on enumeration.
                dt.Rows.Add(row);
            }

            return dt;
        }

        //临时组装属性
        public double StartInterval { get; set; } //开始小时
        /// <summary>
        /// StartInterval and EndInterval are not mapped by DataRowToModel or ListToTable. They keep
        /// 0 until a caller sets them and are lost when a record passes through a DataTable.
        /// </summary>
        public double EndInterval { get; set; } //结束小时
    }
}
