/*
 * Moves exam records between ADO.NET rows and typed objects. DataRowToModel reads one row by
 * column name, and DataTableToList repeats that for every row in order. ListToTable rebuilds a
 * table whose twelve columns match the names DataRowToModel reads, so the output of one feeds the
 * other. LinkExamId and UpdateTime are the only value-type fields allowed to be empty, and the
 * other value-type columns must hold values of the exact type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.CustomerForm.Model;
using System.Data;
namespace TortaVia.NetTrmp.TrainPlan.Model.Implement
{
	/// <summary>
	/// 考试管理(实体对象)
	/// </summary>
	[Serializable]
	public class Exam 
	{
		#region Model
        public Exam()
        {   }
		#region Model
	    /// <summary>
        /// 考试Id
        /// </summary>
		public Guid ExamId { get; set; }

        /// <summary>
        /// 方案Id
        /// </summary>
        public Guid ImpId { get; set; }

        /// <summary>
        /// 期次Id
        /// </summary>
        public Guid PeriodId { get; set; }

        /// <summary>
        /// 关联考试Id
        /// </summary>
        public Guid? LinkExamId { get; set; }

        /// <summary>
        /// 考试名称
        /// </summary>
        public string ExamName { get; set; }

        /// <summary>
        /// 评价方式
        /// </summary>
        public string EvaluationMode { get; set; }

        /// <summary>
        /// 成绩比重
        /// </summary>
        public int GradeWeight { get; set; }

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
        public static T DataRowToModel<T>(DataRow row) where T : Exam, new()
        { 
			// Building through new() lets a derived exam type use this mapping, leaving its own
			// extra members unset.
			T entity = new T();
			
					// A missing column throws ArgumentException, and DBNull in any non-nullable
					// column such as ExamId throws InvalidCastException.
					entity.ExamId = row.Field<Guid>("ExamId");
					entity.ImpId = row.Field<Guid>("ImpId");
					entity.PeriodId = row.Field<Guid>("PeriodId");
					// Read as Guid?, so DBNull becomes null instead of throwing.
					entity.LinkExamId = row.Field<Guid?>("LinkExamId");
					entity.ExamName = row.Field<string>("ExamName");
					entity.EvaluationMode = row.Field<string>("EvaluationMode");
					// GradeWeight is copied with no range check, and a column stored as decimal or
					// long instead of int throws InvalidCastException, because Field unboxes
					// exactly.
					entity.GradeWeight = row.Field<int>("GradeWeight");
					entity.DeleteSign = row.Field<int>("DeleteSign");
					entity.Creator = row.Field<string>("Creator");
					entity.CreateTime = row.Field<DateTime>("CreateTime");
					entity.UpdateUser = row.Field<string>("UpdateUser");
					entity.UpdateTime = row.Field<DateTime?>("UpdateTime");

			return entity;
             
        } 

        /// <summary>
        /// 将DataTable转换到模型列表
        /// </summary> 
        public static  List<T> DataTableToList<T>(DataTable dt) where T : Exam, new()
        {  
            // Presized to the row count, and an empty table gives an empty list.
            var modelList = new List<T>(dt.Rows.Count);
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                // Row order is preserved, and one failing row aborts the whole conversion.
                modelList.Add(DataRowToModel<T>(dt.Rows[i]));
            }
            return modelList;

        }

        /// <summary>
        /// 将模型列表转换到DataTable
        /// </summary> 
        public static  DataTable ListToTable<T>(IEnumerable<T> list) where T : Exam
        {
			var listTable = new DataTable(); 
            listTable.Columns.Add("ExamId", typeof(Guid));
            listTable.Columns.Add("ImpId", typeof(Guid));
            listTable.Columns.Add("PeriodId", typeof(Guid));
            // Typed Guid but left nullable, so a null LinkExamId can be stored as DBNull.
            listTable.Columns.Add("LinkExamId", typeof(Guid));
            listTable.Columns.Add("ExamName", typeof(string));
            listTable.Columns.Add("EvaluationMode", typeof(string));
            listTable.Columns.Add("GradeWeight", typeof(int));
            listTable.Columns.Add("DeleteSign", typeof(int));
            listTable.Columns.Add("Creator", typeof(string));
            listTable.Columns.Add("CreateTime", typeof(DateTime));
            listTable.Columns.Add("UpdateUser", typeof(string));
            listTable.Columns.Add("UpdateTime", typeof(DateTime));
			// An empty sequence yields only the schema, and a null sequence or a null entry throws
			// NullReferenceException.
			foreach (T entity in list)
            {
				 var row = listTable.NewRow();
				row.SetField<Guid>("ExamId", entity.ExamId);
				row.SetField<Guid>("ImpId", entity.ImpId);
				row.SetField<Guid>("PeriodId", entity.PeriodId);
				// A null LinkExamId is written as DBNull, which DataRowToModel reads back as null.
				row.SetField<Guid?>("LinkExamId", entity.LinkExamId);
				 row.SetField<string>("ExamName", entity.ExamName);
				 row.SetField<string>("EvaluationMode", entity.EvaluationMode);
				row.SetField<int>("GradeWeight", entity.GradeWeight);
				row.SetField<int>("DeleteSign", entity.DeleteSign);
				 row.SetField<string>("Creator", entity.Creator);
				row.SetField<DateTime>("CreateTime", entity.CreateTime);
				 row.SetField<string>("UpdateUser", entity.UpdateUser);
				row.SetField<DateTime?>("UpdateTime", entity.UpdateTime);
				listTable.Rows.Add(row);
			    }
            return listTable;
        
            }
        #endregion
	}
}
