/*
 * Holds one row of a requirement's job-type and head-count link table and converts between that
 * row shape and ADO.NET tables. DataTableToArray walks a DataTable and passes each row to
 * DataRowToModel, which copies the seven named columns into a new instance. ListToTable goes the
 * other way, building a table with the same seven column names and one row per item. Because the
 * names and types match, a table from ListToTable can be read back by DataTableToArray.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.Requirement
{
    /// <summary>
    /// 工种及人数的中间表
    /// </summary>
   [Serializable]
    public class JobPeople
    {
        /// <summary>
        /// The public parameterless constructor meets the new() constraint that DataRowToModel uses
        /// to create instances.
        /// </summary>
        public JobPeople()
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
        /// 要求信息ID
        /// </summary>		
        public System.Guid AppID
        {
            get;
            set;
        }
        /// <summary>
        /// 工种名称
        /// </summary>		
        public string EquipName
        {
            get;
            set;
        }
        /// <summary>
        /// 人数
        /// </summary>		
        public int? Num
        {
            // Num is nullable, so a DBNull Num cell reads as null instead of throwing, and
            // ListToTable writes a null here back as DBNull.
            get;
            set;
        }
        /// <summary>
        /// 内容
        /// </summary>		
        public string Content
        {
            get;
            set;
        }
        /// <summary>
        /// 工种机构
        /// </summary>		
        public string Company
        {
            get;
            set;
        }
        /// <summary>
        /// 项目类别
        /// </summary>		
        public string ProjectType
        {
            get;
            set;
        }
        #endregion Model
        #region 扩展方法
        /// <summary>
        /// Field&lt;T&gt; casts each cell by column name, so a missing column throws. A DBNull in
        /// ID or AppID also throws because Guid is not nullable, while the string and int? fields
        /// take null.
        /// </summary>
        public static T DataRowToModel<T>(DataRow row) where T : JobPeople, new()
        {
            T model = new T();
            model.ID = row.Field<System.Guid>("ID");
            model.AppID = row.Field<System.Guid>("AppID");
            model.EquipName = row.Field<string>("EquipName");
            model.Num = row.Field<int?>("Num");
            model.Content = row.Field<string>("Content");
            model.Company = row.Field<string>("Company");
            model.ProjectType = row.Field<string>("ProjectType");
            return model;
        }
        public static T[] DataTableToArray<T>(DataTable dt) where T : JobPeople, new()
        {
            // The array is sized from the row count and filled in row order, so an empty table
            // gives an empty array rather than null.
            T[] r = new T[dt.Rows.Count];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = DataRowToModel<T>(dt.Rows[i]);
            }
            return r;
        }

        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : JobPeople
        {
            var r = new DataTable();
            r.Columns.Add("ID", typeof(System.Guid));
            r.Columns.Add("AppID", typeof(System.Guid));
            r.Columns.Add("EquipName", typeof(string));
            // A DataColumn cannot be typed int?, so Num is declared int and SetField stores a null
            // value as DBNull.
            r.Columns.Add("Num", typeof(int));
            r.Columns.Add("Content", typeof(string));
            r.Columns.Add("Company", typeof(string));
            r.Columns.Add("ProjectType", typeof(string));
            foreach (var l in list)
            {
                var row = r.NewRow();
                row.SetField("ID", l.ID);
                row.SetField("AppID", l.AppID);
                row.SetField("EquipName", l.EquipName);
                row.SetField("Num", l.Num);
                row.SetField("Content", l.Content);
                row.SetField("Company", l.Company);
                row.SetField("ProjectType", l.ProjectType);
                r.Rows.Add(row);
            }
            return r;
        }
        #endregion
    }
}
