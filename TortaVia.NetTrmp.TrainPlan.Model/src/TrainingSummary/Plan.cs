/*
 * Holds one training-class plan record and converts between such records and DataTable rows.
 * DataRowToModel fills a new instance from thirteen named columns, and DataTableToList runs it
 * over every row in index order. ListToTable builds a table declaring those same thirteen columns
 * and adds one row per record. The column names are separate literals in each method, so a rename
 * must be made in all three places.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.CustomerForm.Model;

namespace TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary
{
	/// <summary>  
    /// 培训班计划表
	/// </summary>
	[Serializable]
	public class Plan : CustomerFormBase
	{
	
                /// <summary>  
                /// 年度计划主键
                /// </summary>
				public Guid PlanId { get; set; }
				/// <summary> 
				/// 来源类型
				/// </summary>
				public string PlanSourceType { get; set; }
				/// <summary>
				/// 计划类型
				/// </summary>
				public Guid? PlanTypeId { get; set; }
				/// <summary> 
				/// 备注
				/// </summary>
				public string Remark { get; set; }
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
        public static T DataRowToModel<T>(DataRow row) where T : Plan, new()
        {
            // PlanTypeId and UpdateTime are read as nullable, so DBNull there yields null. PlanId,
            // YearInfo, AddTime, DelSign and the two form Guids must hold values, or Field throws
            // InvalidCastException. The last three assignments set inherited members that Plan
            // does not declare.
            var model = new T
            {		
				PlanId = row.Field<Guid>("PlanId"),								
				PlanSourceType = row.Field<string>("PlanSourceType"),								
				PlanTypeId = row.Field<Guid?>("PlanTypeId"),								
				Remark = row.Field<string>("Remark"),								
				YearInfo = row.Field<int>("YearInfo"),								
				Creator = row.Field<string>("Creator"),								
				AddTime = row.Field<DateTime>("AddTime"),								
				UpdatePerson = row.Field<string>("UpdatePerson"),								
				UpdateTime = row.Field<DateTime?>("UpdateTime"),								
				DelSign = row.Field<int>("DelSign"),								
				 ViewFormId = row.Field<Guid>("ViewFormId"),					
				 EditFormId = row.Field<Guid>("EditFormId"),					
				 ExtendData = row.Field<string>("ExtendData")				
				};
			return model;
		}

        /// <summary>
        /// DataTable去除对象集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param                                            >
        /// <returns></returns>
        public static List<T> DataTableToList<T>(DataTable dt) where T : Plan, new()
        {
            // Works for any subclass T with a parameterless constructor, but only the mapped
            // members are filled; extra members of T keep their defaults.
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
        public static DataTable ListToTable<T>(IEnumerable<T> list) where T : Plan
        {
			DataTable table = new DataTable();															
			table.Columns.Add("PlanId", typeof(Guid));													
			table.Columns.Add("PlanSourceType", typeof(string));													
			// Declared as Guid, not Guid?, because DataTable columns cannot use Nullable types; a
			// plan without a PlanTypeId is stored as DBNull in this column.
			table.Columns.Add("PlanTypeId", typeof(Guid));													
			table.Columns.Add("Remark", typeof(string));													
			table.Columns.Add("YearInfo", typeof(int));													
			table.Columns.Add("Creator", typeof(string));													
			table.Columns.Add("AddTime", typeof(DateTime));													
			table.Columns.Add("UpdatePerson", typeof(string));													
			table.Columns.Add("UpdateTime", typeof(DateTime));													
			table.Columns.Add("DelSign", typeof(int));													
			table.Columns.Add("ViewFormId", typeof(Guid));													
			table.Columns.Add("EditFormId", typeof(Guid));													
			table.Columns.Add("ExtendData", typeof(string));													
			// A null list throws NullReferenceException here; an empty one returns the bare
			// thirteen-column schema.
			foreach (T model in list)
			{
				var row = table.NewRow();																
				row.SetField("PlanId", model.PlanId);																
				row.SetField("PlanSourceType", model.PlanSourceType);																
				// A plan whose PlanTypeId is null gets DBNull in this cell, and DataRowToModel
				// later reads it back as null rather than throwing.
				row.SetField("PlanTypeId", model.PlanTypeId);																
				row.SetField("Remark", model.Remark);																
				// YearInfo is copied as a plain int with no range check, so a record that never
				// set it stores 0.
				row.SetField("YearInfo", model.YearInfo);																
				row.SetField("Creator", model.Creator);																
				row.SetField("AddTime", model.AddTime);																
				row.SetField("UpdatePerson", model.UpdatePerson);																
				row.SetField("UpdateTime", model.UpdateTime);																
				row.SetField("DelSign", model.DelSign);																
				row.SetField("ViewFormId", model.ViewFormId);																
				row.SetField("EditFormId", model.EditFormId);																
				row.SetField("ExtendData", model.ExtendData);																	
				table.Rows.Add(row);
			}
			// The table has no primary key, so duplicate PlanId values become separate rows.
			return table;
        }		
		
        #endregion
	}
}
