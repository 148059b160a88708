/*
 * Maps evaluation records between ADO.NET rows and typed objects in both directions.
 * DataRowToModel fills one instance from a DataRow by column name, and DataTableToList applies it
 * to every row in order. ListToTable builds a new DataTable with the same fourteen column names,
 * so its output can be read back by DataTableToList. Three of those columns fill ViewFormId,
 * EditFormId and ExtendData, which are inherited from CustomerFormBase and not declared in this
 * class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.CustomerForm.Model;
using System.Data;
namespace TortaVia.NetTrmp.TrainPlan.Model.Implement
{
	/// <summary>
	/// 效果评估(实体对象)
	/// </summary>
	[Serializable]
	public class Assess : TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase
	{
		#region Model
        public Assess()
        {   }
		#region Model
	    /// <summary>
        /// 评估Id
        /// </summary>
		public Guid AssessId { get; set; }

        /// <summary>
        /// 方案Id
        /// </summary>
        public Guid ImpId { get; set; }

        /// <summary>
        /// 任务Id
        /// </summary>
        public Guid PeriodId { get; set; }

        /// <summary>
        /// 意见与建议
        /// </summary>
        public string Suggest { get; set; }

        /// <summary>
        /// 存在问题
        /// </summary>
        public string ExistProblem { get; set; }

        /// <summary>
        /// 总结
        /// </summary>
        public string Summary { get; set; }

        /// <summary>
        /// 删除(0默认-1删除)
        /// </summary>
		public int DeleteSign { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
		public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
		public DateTime CreateTime { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
		public string UpdateUser { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
		public DateTime? UpdateTime { get; set; }


		#endregion Model
        

        /// <summary>
        /// 将DataRow转换到模型
        /// </summary> 
        public static new T DataRowToModel<T>(DataRow row) where T : Assess, new()
        { 
			// Creating the instance through the new() constraint lets a subclass reuse this
			// mapping, and any properties the subclass adds stay at their defaults.
			T entity = new T();
			
					// Field<T> unboxes to the exact type. A DBNull in a non-nullable column such
					// as AssessId, or a column stored as another type, throws
					// InvalidCastException, and a missing column name throws ArgumentException.
					entity.AssessId = row.Field<Guid>("AssessId");
					entity.ImpId = row.Field<Guid>("ImpId");
					entity.PeriodId = row.Field<Guid>("PeriodId");
					// String columns map DBNull to null, so these three can come back null.
					entity.Suggest = row.Field<string>("Suggest");
					entity.ExistProblem = row.Field<string>("ExistProblem");
					entity.Summary = row.Field<string>("Summary");
                    entity.ViewFormId = row.Field<Guid>("ViewFormId");
                    entity.EditFormId = row.Field<Guid>("EditFormId");
                    entity.ExtendData = row.Field<string>("ExtendData");
					entity.DeleteSign = row.Field<int>("DeleteSign");
					entity.Creator = row.Field<string>("Creator");
					// Every row must have a CreateTime, while UpdateTime is read as nullable, so a
					// never-edited row with DBNull there gives null instead of an exception.
					entity.CreateTime = row.Field<DateTime>("CreateTime");
					entity.UpdateUser = row.Field<string>("UpdateUser");
					entity.UpdateTime = row.Field<DateTime?>("UpdateTime");

			return entity;
             
        } 

        /// <summary>
        /// 将DataTable转换到模型列表
        /// </summary> 
        public static new  List<T> DataTableToList<T>(DataTable dt) where T : Assess, new()
        {  
            // Capacity is preset to the row count, and an empty table yields an empty list.
            var modelList = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                // Rows are converted in table order, and one failing row aborts the whole call
                // with no partial list.
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;

        }

        /// <summary>
        /// 将模型列表转换到DataTable
        /// </summary> 
        public static new  DataTable ListToTable<T>(IEnumerable<T> list) where T : Assess
        {
			// The table gets no name and no primary key, so duplicate AssessId values are
			// accepted.
			var listTable = new DataTable(); 
            listTable.Columns.Add("AssessId", typeof(Guid));
            listTable.Columns.Add("ImpId", typeof(Guid));
            listTable.Columns.Add("PeriodId", typeof(Guid));
            listTable.Columns.Add("Suggest", typeof(string));
            listTable.Columns.Add("ExistProblem", typeof(string));
            listTable.Columns.Add("Summary", typeof(string));
            listTable.Columns.Add("ViewFormId", typeof(Guid));
            listTable.Columns.Add("EditFormId", typeof(Guid));
            listTable.Columns.Add("ExtendData", typeof(string));
            listTable.Columns.Add("DeleteSign", typeof(int));
            listTable.Columns.Add("Creator", typeof(string));
            listTable.Columns.Add("CreateTime", typeof(DateTime));
            listTable.Columns.Add("UpdateUser", typeof(string));
            // The column is plain DateTime, and it still accepts empty values because DataColumn
            // allows DBNull by default.
            listTable.Columns.Add("UpdateTime", typeof(DateTime));
			// An empty list yields the column schema with no rows, and a null list or a null
			// element throws NullReferenceException.
			foreach (T entity in list)
            {
				 var row = listTable.NewRow();
				row.SetField<Guid>("AssessId", entity.AssessId);
				row.SetField<Guid>("ImpId", entity.ImpId);
				row.SetField<Guid>("PeriodId", entity.PeriodId);
				 row.SetField<string>("Suggest", entity.Suggest);
				 row.SetField<string>("ExistProblem", entity.ExistProblem);
				 row.SetField<string>("Summary", entity.Summary);
                row.SetField<Guid>("ViewFormId", entity.ViewFormId);
                row.SetField<Guid>("EditFormId", entity.EditFormId);
                row.SetField<string>("ExtendData", entity.ExtendData);
                row.SetField<int>("DeleteSign", entity.DeleteSign);
				 row.SetField<string>("Creator", entity.Creator);
				row.SetField<DateTime>("CreateTime", entity.CreateTime);
				 row.SetField<string>("UpdateUser", entity.UpdateUser);
				// A null UpdateTime is written as DBNull, which DataRowToModel turns back into
				// null.
				row.SetField<DateTime?>("UpdateTime", entity.UpdateTime);
				listTable.Rows.Add(row);
			    }
            return listTable;
        
            }
        #endregion
	}
}
