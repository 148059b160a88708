/*
 * Describes one notification category, keyed by TypeId and referenced from messages through the
 * Type_ID column, and converts it between ADO.NET rows and objects. DataRowToModel maps one row by
 * fixed column names, and DataTableToList repeats that for each row in table order. ListToTable
 * produces a table with the same eleven columns, so a list run through ListToTable and back
 * through DataTableToList keeps its values. Every column except Type_ID maps to a nullable or
 * string property, so those cells may hold DBNull.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.Notification.Model.Warning
{
    /// <summary>
    ///消息类型实体类 
    /// </summary>
    [Serializable]
    public class MessageType
    {
        #region 构造函数
        public MessageType()
        {
            // Each instance starts with a fresh random key; DataRowToModel replaces it with the
            // row's Type_ID.
            this.TypeId = Guid.NewGuid();
        }
        #endregion
        #region  数据库字段属性
        /// <summary>
        /// 类型ID
        /// </summary>
        public Guid TypeId
        {
            get;
            set;
        }
        /// <summary>
        /// 类型码
        /// </summary>
        public int? TypeCode
        {
            get;
            set;
        }
        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypeName
        {
            get;
            set;
        }
        /// <summary>
        /// 显示名
        /// </summary>
        public string ShowName
        {
            get;
            set;
        }
        /// <summary>
        /// 菜单Url
        /// </summary>
        public string Url
        {
            get;
            set;
        }
        /// <summary>
        /// 是否允许回复?回复框:回复下拉列表选中项
        /// </summary>
        public int? PostBackStatus
        {
            get;
            set;
        }
        /// <summary>
        /// 是否显示在桌面
        /// </summary>
        public int? ShowType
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
        /// 更新时间
        /// </summary>
        public DateTime? UpdateTime
        {
            get;
            set;
        }
        /// <summary>
        /// 软删除标记
        /// </summary>
        public int? DelSign
        {
            get;
            set;
        }
        /// <summary>
        /// 创建人
        /// </summary>
        public string Creator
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
        public static T DataRowToModel<T>(DataRow row) where T : MessageType, new()
        {
            var t = new T();
            // Type_ID is read as a non-nullable Guid, so a DBNull there throws
            // InvalidCastException; all the other reads turn DBNull into null, and a missing
            // column name throws ArgumentException.
            t.TypeId = row.Field<Guid>("Type_ID");
            t.TypeCode = row.Field<int?>("Type_Code");
            t.TypeName = row.Field<string>("Type_Name");
            t.ShowName = row.Field<string>("Show_Name");
            t.Url = row.Field<string>("Url");
            t.PostBackStatus = row.Field<int?>("PostBack_Status");
            t.ShowType = row.Field<int?>("Show_Type");
            t.AddTime = row.Field<DateTime?>("Add_Time");
            t.UpdateTime = row.Field<DateTime?>("Update_Time");
            // DelSign is copied as stored and nothing here filters on it, so soft-deleted types
            // are returned like any other row.
            t.DelSign = row.Field<int?>("Del_Sign");
            t.Creator = row.Field<string>("Creator");
            return t;
        }

        /// <summary>
        /// DataTable转化为List集合
        /// </summary>
        /// <param name="dt"></param>
        public static List<T> DataTableToList<T>(DataTable dt) where T : MessageType, new()
        {
            // An empty table gives an empty list; capacity is preset to the row count.
            List<T> list = new List<T>(dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(MessageType.DataRowToModel<T>(dt.Rows[i]));
            }

            return list;
        }
        /// <summary>
        /// list集合转table表
        /// </summary>
        /// <param name="list"></param>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T: MessageType
        {
            // The int and DateTime columns accept DBNull by default, which is what SetField writes
            // for a null nullable property; for example, TypeCode null gives a DBNull Type_Code
            // cell that reads back as null.
            DataTable dt = new DataTable();
            dt.Columns.Add("Type_ID", typeof(Guid));
            dt.Columns.Add("Type_Code", typeof(int));
            dt.Columns.Add("Type_Name", typeof(String));
            dt.Columns.Add("Show_Name", typeof(String));
            dt.Columns.Add("Url", typeof(String));
            dt.Columns.Add("PostBack_Status", typeof(int));
            dt.Columns.Add("Show_Type", typeof(int));
            dt.Columns.Add("Add_Time", typeof(DateTime));
            dt.Columns.Add("Update_Time", typeof(DateTime));
            dt.Columns.Add("Del_Sign", typeof(int));
            dt.Columns.Add("Creator", typeof(String));
            // A null list throws NullReferenceException; an empty one gives the eleven-column
            // schema with no rows.
            foreach (T m in list)
            {
                DataRow row = dt.NewRow();
                row.SetField("Type_ID", m.TypeId);
                row.SetField("Type_Code", m.TypeCode);
                row.SetField("Type_Name", m.TypeName);
                row.SetField("Show_Name", m.ShowName);
                row.SetField("Url", m.Url);
                row.SetField("PostBack_Status", m.PostBackStatus);
                row.SetField("Show_Type", m.ShowType);
                row.SetField("Add_Time", m.AddTime);
                row.SetField("Update_Time", m.UpdateTime);
                row.SetField("Del_Sign", m.DelSign);
                row.SetField("Creator", m.Creator);
                // Rows are added in enumeration order, so a sorted list keeps its order in the
                // table.
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion
    }
}
