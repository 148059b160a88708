/*
 * Holds one user's record for one message type, with an optional IsAttention flag and time, and
 * converts such records between ADO.NET rows and objects. The message type is linked through
 * Type_ID to MessageType. DataRowToModel reads one row by column name, and DataTableToList applies
 * it to each row in order. ListToTable builds a table with the same five columns, so its output
 * feeds straight back into DataTableToList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.Notification.Model.Warning
{
    /// <summary>
    ///个人关注实体类 
    /// </summary>
    [Serializable]
    public class PersonalAttention
    {
        #region 构造函数
        public PersonalAttention()
        {
            // Each instance gets a random key; DataRowToModel overwrites it with the row's
            // PersonalAttentionId.
            this.PersonalAttentionId = Guid.NewGuid();
        }
        #endregion
        #region  数据库字段属性
        /// <summary>
        /// 主键
        /// </summary>
        public Guid PersonalAttentionId
        {
            get;
            set;
        }
        /// <summary>
        /// 消息类型主键
        /// </summary>
        public Guid TypeId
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
        /// 是否关注
        /// </summary>
        public int? IsAttention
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
        public static T DataRowToModel<T>(DataRow row) where T : PersonalAttention, new()
        {
            var t = new T();
            // PersonalAttentionId and Type_ID must be non-null because Field<Guid> throws
            // InvalidCastException on DBNull; IsAttention, UserID and Add_Time read DBNull as
            // null, so a missing flag shows up as null rather than 0.
            t.PersonalAttentionId = row.Field<Guid>("PersonalAttentionId");
            t.TypeId = row.Field<Guid>("Type_ID");
            t.UserId = row.Field<string>("UserID");
            t.IsAttention = row.Field<int?>("IsAttention");
            t.AddTime = row.Field<DateTime?>("Add_Time");
            return t;
        }

        /// <summary>
        /// DataTable转化为List集合
        /// </summary>
        /// <param name="dt"></param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PersonalAttention, new()
        {
            // Capacity equals the row count; zero rows give an empty list, and row order is kept.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(PersonalAttention.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }
        /// <summary>
        /// list集合转table表
        /// </summary>
        /// <param name="list"></param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PersonalAttention
        {
            // IsAttention is typed int but still accepts DBNull, which SetField stores when the
            // property is null.
            DataTable dt = new DataTable();
            dt.Columns.Add("PersonalAttentionId", typeof(Guid));
            dt.Columns.Add("Type_ID", typeof(Guid));
            dt.Columns.Add("UserID", typeof(String));
            dt.Columns.Add("IsAttention", typeof(int));
            dt.Columns.Add("Add_Time", typeof(DateTime));
            // A null list throws NullReferenceException; an empty list gives the five-column
            // schema without rows.
            foreach (T m in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("PersonalAttentionId", m.PersonalAttentionId);
                row.SetField("Type_ID", m.TypeId);
                row.SetField("UserID", m.UserId);
                row.SetField("IsAttention", m.IsAttention);
                row.SetField("Add_Time", m.AddTime);
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
