/*
 * Converts evaluation score records between DataRow/DataTable form and typed objects.
 * DataRowToModel reads twelve named columns into a new instance, and DataTableToList maps each row
 * through it in order. ListToTable creates a table with the same column names and types, so the
 * two directions round-trip. ResultScore and SumScore are copied exactly as stored, and nothing
 * here computes, totals or range-checks them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.CustomerForm.Model;
using System.Data;
namespace TortaVia.NetTrmp.TrainPlan.Model.Implement
{
	/// <summary>
	/// 效果评估分数(实体对象)
	/// </summary>
	[Serializable]
	public class AssessScore 
	{
		#region Model
        public AssessScore()
        {   }
		#region Model
	    /// <summary>
        /// 打分id
        /// </summary>
		public Guid Id { get; set; }

        /// <summary>
        /// 方案Id
        /// </summary>
        public Guid ImpId { get; set; }

        /// <summary>
        /// 任务Id
        /// </summary>
        public Guid PeriodId { get; set; }

        /// <summary>
        /// 打分人
        /// </summary>
        public string TeacherId { get; set; }

        /// <summary>
        /// 满意度类型
        /// </summary>
        public Guid SatisfyTypeId { get; set; }

        /// <summary>
        /// 得分
        /// </summary>
        public decimal ResultScore { get; set; }

        /// <summary>
        /// 统计分数(SatisfyTypeId+TeacherId统计)
        /// </summary>
        public decimal SumScore { get; set; }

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
        public static T DataRowToModel<T>(DataRow row) where T : AssessScore, new()
        { 
			// The new() constraint lets derived score types share this mapping, and members they
			// add keep default values.
			T entity = new T();
			
					entity.Id = row.Field<Guid>("Id");
					entity.ImpId = row.Field<Guid>("ImpId");
					entity.PeriodId = row.Field<Guid>("PeriodId");
					// TeacherId is a string column, so DBNull becomes null here, unlike the Guid
					// columns around it, which throw on DBNull.
					entity.TeacherId = row.Field<string>("TeacherId");
					entity.SatisfyTypeId = row.Field<Guid>("SatisfyTypeId");
					// Field<decimal> unboxes exactly, so a score column stored as double throws
					// InvalidCastException, and so does DBNull in either score column. For
					// example, a row with ResultScore 85.5 but SumScore DBNull fails on the next
					// line.
					entity.ResultScore = row.Field<decimal>("ResultScore");
					entity.SumScore = row.Field<decimal>("SumScore");
					entity.DeleteSign = row.Field<int>("DeleteSign");
					entity.Creator = row.Field<string>("Creator");
					entity.CreateTime = row.Field<DateTime>("CreateTime");
					entity.UpdateUser = row.Field<string>("UpdateUser");
					// Only UpdateTime among the value-type columns tolerates DBNull, which it maps
					// to null.
					entity.UpdateTime = row.Field<DateTime?>("UpdateTime");

			return entity;
             
        } 

        /// <summary>
        /// 将DataTable转换到模型列表
        /// </summary> 
        public static  List<T> DataTableToList<T>(DataTable dt) where T : AssessScore, new()
        {  
            // The list is sized to the row count up front, and an empty table returns an empty
            // list.
            var modelList = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                // Conversion follows row order, and the first bad row throws out of the whole
                // call.
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;

        }

        /// <summary>
        /// 将模型列表转换到DataTable
        /// </summary> 
        public static  DataTable ListToTable<T>(IEnumerable<T> list) where T : AssessScore
        {
			// No primary key or unique constraint is set, so rows repeating an Id, or the same
			// TeacherId and SatisfyTypeId pair, are all kept.
			var listTable = new DataTable(); 
            listTable.Columns.Add("Id", typeof(Guid));
            listTable.Columns.Add("ImpId", typeof(Guid));
            listTable.Columns.Add("PeriodId", typeof(Guid));
            listTable.Columns.Add("TeacherId", typeof(string));
            listTable.Columns.Add("SatisfyTypeId", typeof(Guid));
            listTable.Columns.Add("ResultScore", typeof(decimal));
            listTable.Columns.Add("SumScore", typeof(decimal));
            listTable.Columns.Add("DeleteSign", typeof(int));
            listTable.Columns.Add("Creator", typeof(string));
            listTable.Columns.Add("CreateTime", typeof(DateTime));
            listTable.Columns.Add("UpdateUser", typeof(string));
            // Declared as DateTime, but null values still fit because columns allow DBNull unless
            // told otherwise.
            listTable.Columns.Add("UpdateTime", typeof(DateTime));
			// An empty sequence gives a table with columns only, and a null sequence or a null
			// item throws NullReferenceException.
			foreach (T entity in list)
            {
				 var row = listTable.NewRow();
				row.SetField<Guid>("Id", entity.Id);
				row.SetField<Guid>("ImpId", entity.ImpId);
				row.SetField<Guid>("PeriodId", entity.PeriodId);
				 row.SetField<string>("TeacherId", entity.TeacherId);
				row.SetField<Guid>("SatisfyTypeId", entity.SatisfyTypeId);
				row.SetField<decimal>("ResultScore", entity.ResultScore);
				row.SetField<decimal>("SumScore", entity.SumScore);
				row.SetField<int>("DeleteSign", entity.DeleteSign);
				 row.SetField<string>("Creator", entity.Creator);
				row.SetField<DateTime>("CreateTime", entity.CreateTime);
				 row.SetField<string>("UpdateUser", entity.UpdateUser);
				// A null UpdateTime is stored as DBNull, matching what DataRowToModel reads back
				// as null.
				row.SetField<DateTime?>("UpdateTime", entity.UpdateTime);
				listTable.Rows.Add(row);
			    }
            return listTable;
        
            }
        #endregion
	}
}
