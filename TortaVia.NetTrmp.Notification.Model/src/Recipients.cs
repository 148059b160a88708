/*
 * Links one message, through Message_ID, to one user ID, with a time and a DelSign marker, and
 * converts these links between ADO.NET rows and objects. Its columns match RecipientCompany's one
 * for one, except that the key is RecipientsId and the recipient column is UserID. DataTableToList
 * reads each row through DataRowToModel in table order. ListToTable writes the same five columns,
 * so its output reads back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.Notification.Model.Warning
{
    /// <summary>
    ///接受人为个人实体类 
    /// </summary>
    [Serializable]
    public class Recipients
    {
        #region 构造函数
        public Recipients()
        {
            // Each instance gets a random key; reading a row through DataRowToModel replaces it
            // with the row's RecipientsId.
            this.RecipientsId = Guid.NewGuid();
        }
        #endregion
        #region  数据库字段属性
        /// <summary>
        /// 主键
        /// </summary>
        public Guid RecipientsId
        {
            get;
            set;
        }
        /// <summary>
        /// 消息ID主键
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
        /// <summary>
        /// 是否删除 : 0 -- 删除
        /// </summary>
        public int? DelSign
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
        public static T DataRowToModel<T>(DataRow row) where T : Recipients, new()
        {
            var t = new T();
            // RecipientsId and Message_ID throw InvalidCastException on DBNull because they are
            // read as Guid; UserID, Add_Time and Del_Sign read DBNull as null. Del_Sign is copied,
            // not filtered on.
            t.RecipientsId = row.Field<Guid>("RecipientsId");
            t.MessageId = row.Field<Guid>("Message_ID");
            t.UserId = row.Field<string>("UserID");
            t.AddTime = row.Field<DateTime?>("Add_Time");
            t.DelSign = row.Field<int?>("Del_Sign");
            return t;
        }

        /// <summary>
        /// DataTable转化为List集合
        /// </summary>
        /// <param name="dt"></param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Recipients, new()
        {
            // Zero rows give an empty list; order follows the table.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(Recipients.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }
        /// <summary>
        /// list集合转table表
        /// </summary>
        /// <param name="list"></param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Recipients
        {
            // A null AddTime or DelSign becomes a DBNull cell, since the columns allow DBNull by
            // default.
            DataTable dt = new DataTable();
            dt.Columns.Add("RecipientsId", typeof(Guid));
            dt.Columns.Add("Message_ID", typeof(Guid));
            dt.Columns.Add("UserID", typeof(String));
            dt.Columns.Add("Add_Time", typeof(DateTime));
            dt.Columns.Add("Del_Sign", typeof(int));
            // A null list throws NullReferenceException; an empty one returns the schema with no
            // rows.
            foreach (T m in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("RecipientsId", m.RecipientsId);
                row.SetField("Message_ID", m.MessageId);
                row.SetField("UserID", m.UserId);
                row.SetField("Add_Time", m.AddTime);
                row.SetField("Del_Sign", m.DelSign);
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
