/*
 * Represents one row of the level-type table: a name, an integer sort order, a remark and the
 * shared audit fields. DataRowToModel fills an instance from a DataRow by column name, and
 * DataTableToList applies it to every row of a table. ListToTable rebuilds a table with identical
 * column names and types from any sequence of instances. The column set must be changed in both
 * directions together, or reading a table built here fails on the missing or renamed column.
 */
using System;
using System.Data;
namespace TortaVia.NetTrmp.TrainPlan.Model.Summary
{
    /// <summary>
    /// 层级类型 表实体类
    /// </summary>
	[Serializable]
	public class LevelType
	{   
		/// <summary>
		/// These are the defaults for objects built in code: the add time is the local clock at
		/// construction and the delete mark is Normal. OrderNumber keeps the int default of 0.
		/// </summary>
		public LevelType()
		{
            AddTime = DateTime.Now;
            DelSign = (int)Model.Enums.DelSignValue.Normal;
		}
        #region 属性
        /// <summary>
        /// 层级类型ID
        /// </summary>
        public Guid LevelTypeId { get; set; }

        /// <summary>
        ///层级类型名称
        /// </summary>
        public string LevelTypeName { get; set; }

        /// <summary>
        ///排序
        /// </summary>
        public int OrderNumber { get; set; }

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
        public static T DataRowToModel<T>(System.Data.DataRow row) where T : LevelType, new()
        {
			T model = new T();
            model.LevelTypeId = row.Field<Guid>("LevelTypeId");
            model.LevelTypeName = row.Field<String>("LevelTypeName");
            // OrderNumber is non-nullable, so a row whose OrderNumber is DBNull throws
            // InvalidCastException rather than reading as 0. The column must also hold Int32, not
            // a wider integer type.
            model.OrderNumber = row.Field<Int32>("OrderNumber");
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
        public static System.Collections.Generic.List<T> DataTableToList<T>(System.Data.DataTable dt) where T : LevelType, new()
        {
			// There is one entry per row, in table order. A null table throws on dt.Rows before
			// the loop starts.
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
        public static System.Data.DataTable ListToTable<T>(System.Collections.Generic.IEnumerable<T> list) where T : LevelType
        {
            var dt = new System.Data.DataTable();
            dt.Columns.Add("LevelTypeId", typeof(Guid));
            dt.Columns.Add("LevelTypeName", typeof(string));
            dt.Columns.Add("OrderNumber", typeof(int));
            dt.Columns.Add("Remark", typeof(string));
            dt.Columns.Add("AddTime", typeof(DateTime));
            dt.Columns.Add("Creator", typeof(string));
            dt.Columns.Add("UpdateTime", typeof(DateTime));
            dt.Columns.Add("UpdatePerson", typeof(string));
            dt.Columns.Add("DelSign", typeof(int));
            // The sequence is enumerated once. An empty one returns a table with all columns and
            // no rows.
            foreach (var item in list)
            {
                var row = dt.NewRow();
                
                row.SetField<Guid>("LevelTypeId",item.LevelTypeId);
                row.SetField<string>("LevelTypeName",item.LevelTypeName);
                row.SetField<int>("OrderNumber",item.OrderNumber);
                row.SetField<string>("Remark",item.Remark);
                row.SetField<DateTime>("AddTime",item.AddTime);
                row.SetField<string>("Creator",item.Creator);
                // A null UpdateTime is stored as DBNull, so DataRowToModel on the same row reads
                // it back as null.
                row.SetField<DateTime?>("UpdateTime",item.UpdateTime);
                row.SetField<string>("UpdatePerson",item.UpdatePerson);
                row.SetField<int>("DelSign",item.DelSign);
            
                dt.Rows.Add(row);
            }
            return dt;
        }
        #endregion

    }
}
