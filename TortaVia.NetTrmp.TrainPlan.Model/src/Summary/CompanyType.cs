/*
 * Holds one row of the company-type table as a serializable object with a code, a name, a remark
 * and the shared audit fields: add time, creator, update time, updater and delete mark.
 * DataTableToList walks a DataTable and hands each row to DataRowToModel, which reads every column
 * by name. ListToTable goes the other way and builds a table with the same column names and types.
 * Because the names match, a table made by ListToTable reads back through DataTableToList with the
 * same values, including null update times.
 */
using System;
using System.Data;
namespace TortaVia.NetTrmp.TrainPlan.Model.Summary
{
    /// <summary>
    /// 单位类型 表实体类
    /// </summary>
	[Serializable]
	public class CompanyType
	{   
		/// <summary>
		/// New instances start with the local current time and the Normal delete mark.
		/// DataRowToModel overwrites both from the row, so these defaults matter only for objects
		/// created in code.
		/// </summary>
		public CompanyType()
		{
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
		}
        #region 属性
        /// <summary>
        /// 单位ID
        /// </summary>
        public Guid CompanyTypeId { get; set; }

        /// <summary>
        ///单位类型
        /// </summary>
        public string CompanyTypeCode { get; set; }

        /// <summary>
        ///单位类型名称
        /// </summary>
        public string CompanyTypeName { get; set; }

        /// <summary>
        ///备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        ///新增时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        ///新增人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        ///更新时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        ///更新人
        /// </summary>
        public string UpdatePerson { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        public int DelSign { get; set; }
        #endregion
        //表结构更改后相应的更改            
        #region 实体类与DataRow、DataTable、List转换
        /// <summary>
        /// 数据行转换为实体类
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : CompanyType, new()
        {
			// The new() constraint lets callers get a subclass instance back. Every column read
			// below must exist in the row or Field throws, though the order of the columns does
			// not matter.
			T model = new T();
            // Field unboxes directly, so the column must hold exactly a Guid. A DBNull here, or in
            // AddTime or DelSign, throws instead of giving a default, while the string columns and
            // UpdateTime come back as null.
            model.CompanyTypeId = row.Field<Guid>("CompanyTypeId");
            model.CompanyTypeCode = row.Field<String>("CompanyTypeCode");
            model.CompanyTypeName = row.Field<String>("CompanyTypeName");
            model.Remark = row.Field<String>("Remark");
            model.AddTime = row.Field<DateTime>("AddTime");
            model.Creator = row.Field<String>("Creator");
            model.UpdateTime = row.Field<DateTime?>("UpdateTime");
            model.UpdatePerson = row.Field<String>("UpdatePerson");
            model.DelSign = row.Field<int>("DelSign");

            return model;
        }

        /// <summary>
        /// 数据表转换为实体列表
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : CompanyType, new()
        {
			// Capacity is preset to the row count. An empty table yields an empty list, and the
			// rows keep their table order.
			System.Collections.Generic.List<T> models = new System.Collections.Generic.List<T>(dt.Rows.Count);
            foreach (System.Data.DataRow row in dt.Rows)
            {
                models.Add(DataRowToModel<T>(row));
            }

            return models;
        }


        /// <summary>
        /// 转换list为数据表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : CompanyType
        {
            var dt = new System.Data.DataTable();
            dt.Columns.Add("CompanyTypeId", typeof(Guid));
            dt.Columns.Add("CompanyTypeCode", typeof(string));
            dt.Columns.Add("CompanyTypeName", typeof(string));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("Creator", typeof(string));
            // The column is a plain DateTime. SetField turns a null UpdateTime into DBNull, which
            // the column accepts.
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            foreach (var item in list)
            {
                var row = dt.NewRow();
                
                row.SetField<Guid>("CompanyTypeId",item.CompanyTypeId);
                row.SetField<string>("CompanyTypeCode",item.CompanyTypeCode);
                row.SetField<string>("CompanyTypeName",item.CompanyTypeName);
                row.SetField<string>("Remark",item.Remark);
                row.SetField<DateTime>("AddTime",item.AddTime);
                row.SetField<string>("Creator",item.Creator);
                row.SetField<DateTime?>("UpdateTime",item.UpdateTime);
                row.SetField<string>("UpdatePerson",item.UpdatePerson);
                row.SetField<int>("DelSign",item.DelSign);
            
                dt.Rows.Add(row);
            }
            // No primary key is defined, so duplicate ids in the list become duplicate rows.
            return dt;
        }
        #endregion

    }
}
