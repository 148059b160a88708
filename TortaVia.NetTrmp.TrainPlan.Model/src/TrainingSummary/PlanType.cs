/*
 * Holds one plan-type record with a name, a sort number and a year, and converts such records to
 * and from DataTable rows. It has no base class, so unlike Plan its nine columns carry no form
 * Guids or extension data. DataRowToModel maps one row, DataTableToList maps every row in index
 * order, and ListToTable builds the matching nine-column table with one row per record.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary
{
	/// <summary>  
    /// 计划类型
	/// </summary>
	[Serializable]
	public class PlanType
	{
	
                /// <summary>  
                /// 计划类型主键
                /// </summary>
				public Guid PlanTypeId { get; set; }
				/// <summary> 
				/// 名称
				/// </summary>
				public string PlanTypeName { get; set; }
				/// <summary>
				/// 排序
				/// </summary>
				public int OrderNum { get; set; }
				/// <summary>
				/// 年度信息
				/// </summary>
				public int YearInfo { get; set; }
				/// <summary> 
				/// 创建人
				/// </summary>
				public string Creator { get; set; }
				/// <summary>
				///  创建时间
				/// </summary>
				public DateTime AddTime { get; set; }
				/// <summary> 
				/// 最后操作人
				/// </summary>
				public string UpdatePerson { get; set; }
				/// <summary>
				///最后操作时间
				/// </summary>
				public DateTime? UpdateTime { get; set; }
				/// <summary>
				/// 删除标识
				/// </summary>
				public int DelSign { get; set; }
						 
		#region 工具类方法
       
        /// <summary>
        /// DataRow转化对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param                                                      >
        /// <returns></returns>
        public static T DataRowToModel<T>(DataRow row) where T : PlanType, new()
        {
            // Only PlanTypeName, Creator, UpdatePerson and UpdateTime accept DBNull, coming back
            // as null. PlanTypeId, OrderNum, YearInfo, AddTime and DelSign throw
            // InvalidCastException on DBNull, and any missing column throws ArgumentException.
            var model = new T
            {		
				PlanTypeId = row.Field<Guid>("PlanTypeId"),								
				PlanTypeName = row.Field<string>("PlanTypeName"),								
				OrderNum = row.Field<int>("OrderNum"),								
				YearInfo = row.Field<int>("YearInfo"),								
				Creator = row.Field<string>("Creator"),								
				AddTime = row.Field<DateTime>("AddTime"),								
				UpdatePerson = row.Field<string>("UpdatePerson"),								
				UpdateTime = row.Field<DateTime?>("UpdateTime"),								
				DelSign = row.Field<int>("DelSign")								
				};
			return model;
		}

        /// <summary>
        /// DataTable去除对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param                                            >
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : PlanType, new()
        {
            // Rows are read in index order, so the list keeps the table's current order and is not
            // sorted by OrderNum.
            var modelList = new List<T>(dt.Rows.Count);
            for (var n = 0; n < dt.Rows.Count; n++)
            {
                modelList.Add(DataRowToModel<T>(dt.Rows[n]));
            }
            return modelList;
        }


	
        /// <summary>
        /// 根据List批量生成DataTable,所有字段
        /// </summary>
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : PlanType
        {
			// The nine columns mirror DataRowToModel's reads; UpdateTime is typed DateTime because
			// columns reject Nullable types, and a null value goes in as DBNull.
			DataTable table = new DataTable();															
			table.Columns.Add("PlanTypeId", typeof(Guid));													
			table.Columns.Add("PlanTypeName", typeof(string));													
			table.Columns.Add("OrderNum", typeof(int));													
			table.Columns.Add("YearInfo", typeof(int));													
			table.Columns.Add("Creator", typeof(string));													
			table.Columns.Add("AddTime", typeof(DateTime));													
			table.Columns.Add("UpdatePerson", typeof(string));													
			table.Columns.Add("UpdateTime", typeof(DateTime));													
			table.Columns.Add("DelSign", typeof(int));													
			// An empty sequence gives a schema-only table; a null list or a null element throws
			// NullReferenceException.
			foreach (T model in list)
			{
				var row = table.NewRow();																
				row.SetField("PlanTypeId", model.PlanTypeId);																
				row.SetField("PlanTypeName", model.PlanTypeName);																
				// OrderNum is copied unchanged; rows are neither sorted by it nor checked for
				// repeated values.
				row.SetField("OrderNum", model.OrderNum);																
				row.SetField("YearInfo", model.YearInfo);																
				row.SetField("Creator", model.Creator);																
				row.SetField("AddTime", model.AddTime);																
				row.SetField("UpdatePerson", model.UpdatePerson);																
				row.SetField("UpdateTime", model.UpdateTime);																
				row.SetField("DelSign", model.DelSign);																						
				table.Rows.Add(row);
			}
			// No primary key is defined, so two records with the same PlanTypeId give two rows.
			return table;
        }		
		
        #endregion
	}
}
