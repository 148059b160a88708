/*
 * Holds one link between a user ID and a message's Message_ID, with its own DeleteId key and an
 * optional time, and converts such links between ADO.NET rows and objects. The three static
 * methods share the four column names DeleteId, Message_ID, UserID and Add_Time. Because of this,
 * the output of ListToTable can be read straight back by DataTableToList, which calls
 * DataRowToModel for each row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.Notification.Model.Warning
{
    /// <summary>
    /// 我删除的消息实体类 
    /// </summary>
    [Serializable]
    public class MyselfDeleteInfo
    {
        #region 构造函数
        public MyselfDeleteInfo()
        {
            // Each instance starts with a random key, which is replaced by the row's DeleteId when
            // it is read through DataRowToModel.
            this.DeleteId = Guid.NewGuid();
        }
        #endregion
        #region  数据库字段属性
        /// <summary>
        /// 主键
        /// </summary>
        public Guid DeleteId
        {
            get;
            set;
        }
        /// <summary>
        /// 消息ID
        /// </summary>
        public Guid MessageId
        {
            get;
            set;
        }
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserId
        {
            get;
            set;
        }
        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime? AddTime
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
        public static T DataRowToModel<T>(DataRow row) where T : MyselfDeleteInfo, new()
        {
            var t = new T();
            // DeleteId and Message_ID are non-nullable Guid reads and throw InvalidCastException
            // on DBNull; UserID and Add_Time become null instead, and a missing column name throws
            // ArgumentException.
            t.DeleteId = row.Field<Guid>("DeleteId");
            t.MessageId = row.Field<Guid>("Message_ID");
            t.UserId = row.Field<string>("UserID");
            t.AddTime = row.Field<DateTime?>("Add_Time");
            return t;
        }

        /// <summary>
        /// DataTable转化为List集合
        /// </summary>
        /// <param name="dt"></param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : MyselfDeleteInfo, new()
        {
            // Row order is preserved, and an empty table gives an empty list.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(MyselfDeleteInfo.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }
        /// <summary>
        /// list集合转table表
        /// </summary>
        /// <param name="list"></param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : MyselfDeleteInfo
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("DeleteId", typeof(Guid));
            dt.Columns.Add("Message_ID", typeof(Guid));
            dt.Columns.Add("UserID", typeof(String));
            dt.Columns.Add("Add_Time", typeof(DateTime));
            // A null list throws NullReferenceException; an empty one returns the four-column
            // table with no rows. A null AddTime is written as DBNull, and DataRowToModel reads it
            // back as null.
            foreach (T m in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("DeleteId", m.DeleteId);
                row.SetField("Message_ID", m.MessageId);
                row.SetField("UserID", m.UserId);
                row.SetField("Add_Time", m.AddTime);
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
