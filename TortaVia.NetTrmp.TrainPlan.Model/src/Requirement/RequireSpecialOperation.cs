/*
 * Holds one operation line record with a name, creator, add date, delete flag, sort number and
 * year, and converts it to and from ADO.NET tables. DataTableToArray reads every row through
 * DataRowToModel, and ListToTable writes the same seven columns, so a table from one can be read
 * by the other.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 对特设要求中操作明细
    /// </summary>
	[Serializable]
    public class RequireSpecialOperation
    {
        /// <summary>
        /// Needed by the new() constraint that DataRowToModel uses.
        /// </summary>
        public RequireSpecialOperation()
        { }
        #region Model
        /// <summary>
        /// 唯一ID
        /// </summary>		
        public System.Guid ID
        {
            get;
            set;
        }
        /// <summary>
        /// 操作内容
        /// </summary>		
        public string Name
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
        /// <summary>
        /// 添加时间
        /// </summary>		
        public DateTime? AddDate
        {
            get;
            set;
        }
        /// <summary>
        /// 是否删除
        /// </summary>		
        public int DelSign
        {
            get;
            set;
        }
        /// <summary>
        /// 排序编号
        /// </summary>		
        public int? OrderNum
        {
            // OrderNum is nullable and is not used for sorting anywhere in this class; ordering by
            // it is left to the code that uses these records.
            get;
            set;
        }
        /// <summary>
        /// 年份
        /// </summary>		
        public int? Year
        {
            get;
            set;
        }
        #endregion Model
        #region 扩展方法
        /// <summary>
        /// Only ID and DelSign are non-nullable and throw on DBNull. AddDate, OrderNum and Year
        /// read as null, and Name and Creator read as null strings.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : RequireSpecialOperation, new()
        {
            T model = new T();
            model.ID = row.Field<System.Guid>("ID");
            model.Name = row.Field<string>("Name");
            model.Creator = row.Field<string>("Creator");
            model.AddDate = row.Field<DateTime?>("AddDate");
            model.DelSign = row.Field<int>("DelSign");
            model.OrderNum = row.Field<int?>("OrderNum");
            model.Year = row.Field<int?>("Year");
            return model;
        }
        public static T[] DataTableToArray<T>(DataTable dt) where T : RequireSpecialOperation, new()
        {
            // The array is sized by row count and filled in row order, so an empty table gives an
            // empty array.
            T[] r = new T[dt.Rows.Count];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return r;
        }

        /// <summary>
        /// Builds a new table on each call. AddDate, OrderNum and Year use the underlying column
        /// types, since a DataColumn cannot be nullable, and SetField stores their nulls as DBNull.
        /// Rows follow the list's enumeration order, not OrderNum.
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : RequireSpecialOperation
        {
            var r = new DataTable();
            r.Columns.Add("ID", typeof(System.Guid));
            r.Columns.Add("Name", typeof(string));
            r.Columns.Add("Creator", typeof(string));
            r.Columns.Add("AddDate", typeof(DateTime));
            r.Columns.Add("DelSign", typeof(int));
            r.Columns.Add("OrderNum", typeof(int));
            r.Columns.Add("Year", typeof(int));
            foreach (var l in list)
            {
                var row = r.NewRow();
                row.SetField("ID", l.ID);
                row.SetField("Name", l.Name);
                row.SetField("Creator", l.Creator);
                row.SetField("AddDate", l.AddDate);
                row.SetField("DelSign", l.DelSign);
                row.SetField("OrderNum", l.OrderNum);
                row.SetField("Year", l.Year);
                r.Rows.Add(row);
            }
            return r;
        }
        #endregion
    }
}
