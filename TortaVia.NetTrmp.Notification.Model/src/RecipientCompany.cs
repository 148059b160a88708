/*
 * Links one message, through Message_ID, to one company ID, with a time and a DelSign marker, and
 * converts these links between ADO.NET rows and objects. DataRowToModel maps one row by column
 * name, and DataTableToList maps each row in table order. ListToTable builds a five-column table
 * with the same names, so a list converted to a table and back keeps its values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.Notification.Model.Warning
{
    /// <summary>
    ///接受人为企业实体类 
    /// </summary>
    [Serializable]
    public class RecipientCompany
    {
        #region 构造函数
        public RecipientCompany()
        {
            // Each instance gets a random key, which DataRowToModel replaces with the row's
            // RecipientCompanyId.
            this.RecipientCompanyId = Guid.NewGuid();
        }
        #endregion
        #region  数据库字段属性
        /// <summary>
        /// 主键
        /// </summary>
        public Guid RecipientCompanyId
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
        /// 企业ID
        /// </summary>
        public string CompanyId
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
        public static T DataRowToModel<T>(DataRow row) where T : RecipientCompany, new()
        {
            var t = new T();
            // RecipientCompanyId and Message_ID are non-nullable reads that throw
            // InvalidCastException on DBNull; CompanyID, Add_Time and Del_Sign come back null for
            // DBNull. Rows are returned whatever their Del_Sign value, since nothing here filters
            // on it.
            t.RecipientCompanyId = row.Field<Guid>("RecipientCompanyId");
            t.MessageId = row.Field<Guid>("Message_ID");
            t.CompanyId = row.Field<string>("CompanyID");
            t.AddTime = row.Field<DateTime?>("Add_Time");
            t.DelSign = row.Field<int?>("Del_Sign");
            return t;
        }

        /// <summary>
        /// DataTable转化为List集合
        /// </summary>
        /// <param name="dt"></param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : RecipientCompany, new()
        {
            // An empty table gives an empty list; row order is kept and capacity matches the row
            // count.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(RecipientCompany.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }
        /// <summary>
        /// list集合转table表
        /// </summary>
        /// <param name="list"></param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RecipientCompany
        {
            // A null DelSign or AddTime is stored as DBNull by SetField, because the columns allow
            // DBNull by default, and DataRowToModel reads it back as null.
            DataTable dt = new DataTable();
            dt.Columns.Add("RecipientCompanyId", typeof(Guid));
            dt.Columns.Add("Message_ID", typeof(Guid));
            dt.Columns.Add("CompanyID", typeof(string));
            dt.Columns.Add("Add_Time", typeof(DateTime));
            dt.Columns.Add("Del_Sign", typeof(int));
            // A null list throws NullReferenceException; an empty list yields the five columns
            // with no rows.
            foreach (T m in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("RecipientCompanyId", m.RecipientCompanyId);
                row.SetField("Message_ID", m.MessageId);
                row.SetField("CompanyID", m.CompanyId);
                row.SetField("Add_Time", m.AddTime);
                row.SetField("Del_Sign", m.DelSign);
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
