/*
 * Holds one notification message as a mutable record and converts it between ADO.NET rows and
 * objects. DataRowToModel reads one row by fixed column names, and DataTableToList applies it to
 * each row in table order. ListToTable builds a table with the same column names and types, so a
 * list passed through ListToTable and back through DataTableToList returns equal property values.
 * Type_ID carries the key of a MessageType record, and the other records in this namespace point
 * back at a message through the same Message_ID column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace TortaVia.NetTrmp.Notification.Model.Warning
{
    /// <summary>
    ///消息实体类
    /// </summary>
    [Serializable]
    public class MessageInfo
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public MessageInfo()
        {
            // Each new instance gets its own random key, so it can be inserted without assigning
            // one; DataRowToModel overwrites this value with the row's Message_ID.
            this.MessageId = Guid.NewGuid();
        }
        #endregion

        #region  数据库字段属性
        /// <summary>
        /// 主键：消息ID
        /// </summary>
        public Guid MessageId
        {
            get;
            set;
        }
        /// <summary>
        /// 项目ID
        /// </summary>
        public Guid? ProjId
        {
            get;
            set;
        }
        /// <summary>
        /// 类型主键
        /// </summary>
        public Guid TypeId
        {
            get;
            set;
        }
        /// <summary>
        /// 消息标题
        /// </summary>
        public string MessageTitle
        {
            get;
            set;
        }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string MessageContent
        {
            get;
            set;
        }
        /// <summary>
        /// 请求的url地址
        /// </summary>
        public string Url
        {
            get;
            set;
        }
        /// <summary>
        /// 消息的处理状态,未办理:0，已办理:1，撤销:2
        /// </summary>
        public int HandleStatus
        {
            // The numbers match the implicit values of HandleStatusEnum (None 0, HasHandled 1,
            // HasCanceled 2), but nothing here converts or range-checks them, so any int is kept
            // as given.
            get;
            set;
        }
        /// <summary>
        ///接受人类型 , 个人:0 ， 企业:1
        /// </summary>
        public int RecipientType
        {
            // Matches RecipientTypeEnum (Persons 0, Company 1) in the same way, with no check on
            // the value.
            get;
            set;
        }
        /// <summary>
        /// 预警开始的时间
        /// </summary>
        public DateTime? StartTime
        {
            get;
            set;
        }
        /// <summary>
        /// 预警结束的时间
        /// </summary>
        public DateTime? EndTime
        {
            get;
            set;
        }
        /// <summary>
        /// 消息处理完毕的时间，如果为NULL则表示没有处理完毕
        /// </summary>
        public DateTime? FinishTime
        {
            get;
            set;
        }
        /// <summary>
        /// 消息创建人
        /// </summary>
        public string Creator
        {
            get;
            set;
        }
        /// <summary>
        /// 消息生成的时间
        /// </summary>
        public DateTime AddTime
        {
            get;
            set;
        }
        /// <summary>
        /// 接受人办理时间
        /// </summary>
        public DateTime? HandleTime
        {
            get;
            set;
        }
        /// <summary>
        /// 撤销时间
        /// </summary>
        public DateTime? CancelTime
        {
            get;
            set;
        }
        #endregion
        #region 通过DataRow、DataTable获取实体对象
        /// <summary>
        /// DataRow转化为实体
        /// </summary>
        /// <param name="row">数据行</param>
        public static T DataRowToModel<T>(DataRow row) where T : MessageInfo, new()
        {
            // T may be a subclass with a parameterless constructor; only the MessageInfo
            // properties are filled, so members added by T keep their defaults.
            var t = new T();
            // Field with a non-nullable type (Guid, int, DateTime) throws InvalidCastException on
            // a DBNull cell, so Message_ID, Type_ID, Handle_Status, Recipient_Type and Add_Time
            // must hold values; nullable and string reads turn DBNull into null, and a column name
            // missing from the table throws ArgumentException.
            t.MessageId = row.Field<Guid>("Message_ID");
            t.ProjId = row.Field<Guid?>("Proj_ID");
            t.TypeId = row.Field<Guid>("Type_ID");
            t.MessageTitle = row.Field<string>("Message_Title");
            t.MessageContent = row.Field<string>("Message_Content");
            t.Url = row.Field<string>("Url");
            t.HandleStatus = row.Field<int>("Handle_Status");
            t.RecipientType = row.Field<int>("Recipient_Type");
            t.StartTime = row.Field<DateTime?>("Start_Time");
            t.EndTime = row.Field<DateTime?>("End_Time");
            t.FinishTime = row.Field<DateTime?>("Finish_Time");
            t.Creator = row.Field<string>("Creator");
            t.AddTime = row.Field<DateTime>("Add_Time");
            t.HandleTime = row.Field<DateTime?>("Handle_Time");
            t.CancelTime = row.Field<DateTime?>("Cancel_Time");
            return t;
        }

        /// <summary>
        /// DataTable转化为List集合
        /// </summary>
        /// <param name="dt"></param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : MessageInfo, new()
        {
            // Capacity is preset to the row count; an empty table yields an empty list, and rows
            // keep their table order.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(MessageInfo.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }
        /// <summary>
        /// list集合转table表
        /// </summary>
        /// <param name="list"></param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : MessageInfo
        {
            // Columns use the non-nullable types but allow DBNull by default, which is how the
            // nullable properties are stored.
            DataTable dt = new DataTable();
            dt.Columns.Add("Message_ID", typeof(Guid));
            dt.Columns.Add("Proj_ID", typeof(Guid));
            dt.Columns.Add("Type_ID", typeof(Guid));
            dt.Columns.Add("Message_Title", typeof(String));
            dt.Columns.Add("Message_Content", typeof(String));
            dt.Columns.Add("Url", typeof(String));
            dt.Columns.Add("Handle_Status", typeof(int));
            dt.Columns.Add("Recipient_Type", typeof(int));
            dt.Columns.Add("Start_Time", typeof(DateTime));
            dt.Columns.Add("End_Time", typeof(DateTime));
            dt.Columns.Add("Finish_Time", typeof(DateTime));
            dt.Columns.Add("Creator", typeof(String));
            dt.Columns.Add("Add_Time", typeof(DateTime));
            dt.Columns.Add("Handle_Time", typeof(DateTime));
            dt.Columns.Add("Cancel_Time", typeof(DateTime));
            // A null list throws NullReferenceException here; an empty one returns a table with
            // all fifteen columns and no rows.
            foreach (T m in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("Message_ID", m.MessageId);
                // SetField writes DBNull.Value for null, so ProjId null gives a DBNull Proj_ID
                // cell that DataRowToModel reads back as null.
                row.SetField("Proj_ID", m.ProjId);
                row.SetField("Type_ID", m.TypeId);
                row.SetField("Message_Title", m.MessageTitle);
                row.SetField("Message_Content", m.MessageContent);
                row.SetField("Url", m.Url);
                row.SetField("Handle_Status", m.HandleStatus);
                row.SetField("Recipient_Type", m.RecipientType);
                row.SetField("Start_Time", m.StartTime);
                row.SetField("End_Time", m.EndTime);
                row.SetField("Finish_Time", m.FinishTime);
                row.SetField("Creator", m.Creator);
                row.SetField("Add_Time", m.AddTime);
                row.SetField("Handle_Time", m.HandleTime);
                row.SetField("Cancel_Time", m.CancelTime);
                // NewRow only made a detached row with this table's schema; it joins dt.Rows here
                // with RowState Added.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
