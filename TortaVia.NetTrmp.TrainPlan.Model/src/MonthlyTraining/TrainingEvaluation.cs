/*
 * Carries one evaluation of a monthly training and converts it between ADO.NET rows and typed
 * objects. Each evaluation holds optional bonus and deduction points with their reasons, a score,
 * a company and an approval state. DataRowToModel reads each column by name, DataTableToList
 * repeats that for every row in order, and ListToTable builds a fresh table with matching names
 * and types so the two directions round-trip. The page members at the end give a fixed .vue route
 * and pass the id under the key EvaluationId, not Id as TrainingDetails does, so the page must
 * read that name.
 */
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.Model.Attributes;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining
{
    /// <summary>
    /// Marked Serializable and for audit, and implements IAuditBase. Unlike TrainingDetails it does
    /// not inherit CustomerFormBase, so no form columns are read or written. Its MessageTypeId
    /// names TrainingEvaluation whatever T the converters use.
    /// </summary>
    [Serializable]
    [SupportAudition()]
    public class TrainingEvaluation : IAuditBase
	{
		/// <summary>
		/// 培训评价Id
		/// </summary>
		public Guid EvaluationId { get; set; }
		/// <summary>
		/// 月度培训Id
		/// </summary>
		public Guid MonthlyTrainingId { get; set; }
		/// <summary>
		/// 加分
		/// </summary>
		public decimal? AddPoints { get; set; }
		/// <summary>
		/// 加分原因
		/// </summary>
		public string AddPointsReasons { get; set; }
		/// <summary>
		/// 扣分
		/// </summary>
		public decimal? Deduction { get; set; }
		/// <summary>
		/// 扣分原因
		/// </summary>
		public string DeductionReasons { get; set; }
		/// <summary>
		/// 得分
		/// </summary>
		public decimal? Score { get; set; }
		/// <summary>
		/// 单位
		/// </summary>
		public string Company { get; set; }
		/// <summary>
		/// 审核状态(1:草稿,2:提交审核,3:审批中,10:审批结束,20:审批作废,21:审批取消,22:审批拒绝)
		/// </summary>
		public int AuditState { get; set; }
		/// <summary>
		/// Only UpdateTime is nullable among these bookkeeping fields.
		/// </summary>
		public string Creator { get; set; }
		public DateTime AddTime { get; set; }
		public string UpdatePerson { get; set; }
		public DateTime? UpdateTime { get; set; }
		public int DelSign { get; set; }

		/// <summary>
		/// DataRow反射创建时的类型
		/// </summary>
		public static string MessageTypeId { get { return typeof(TrainingEvaluation).FullName; } }


		/// <summary>
		/// 静态转换方法 DataRow ==> Model
		/// </summary>
		public static T DataRowToModel<T>(DataRow row) where T : TrainingEvaluation, new()
		{
			// The three decimal? point fields and UpdateTime accept DBNull and become null. A
			// DBNull in EvaluationId, MonthlyTrainingId, AuditState, AddTime or DelSign throws
			// InvalidCastException.
			T model = new T();
			model.EvaluationId = row.Field<Guid>("EvaluationId");
			model.MonthlyTrainingId = row.Field<Guid>("MonthlyTrainingId");
			model.AddPoints = row.Field<decimal?>("AddPoints");
			model.AddPointsReasons = row.Field<string>("AddPointsReasons");
			model.Deduction = row.Field<decimal?>("Deduction");
			model.DeductionReasons = row.Field<string>("DeductionReasons");
			// Score is copied exactly as stored. Nothing in this class derives it from AddPoints
			// or Deduction.
			model.Score = row.Field<decimal?>("Score");
			model.Company = row.Field<string>("Company");
			model.AuditState = row.Field<int>("AuditState");
			model.Creator = row.Field<string>("Creator");
			model.AddTime = row.Field<DateTime>("AddTime");
			model.UpdatePerson = row.Field<string>("UpdatePerson");
			model.UpdateTime = row.Field<DateTime?>("UpdateTime");
			model.DelSign = row.Field<int>("DelSign");

			return model;
		}


		/// <summary>
		/// 静态转换方法 DataTable ==> Model List
		/// </summary>
		public static List<T> DataTableToList<T>(DataTable dt) where T : TrainingEvaluation, new()
		{
			// An empty table gives an empty list with capacity zero.
			var modelList = new List<T>(dt.Rows.Count);
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				// Row order is kept, and the first row that fails to convert ends the call with an
				// exception.
				T model = DataRowToModel<T>(dt.Rows[i]);
				modelList.Add(model);
			}

			return modelList;
		}


		/// <summary>
		/// 静态转换方法 Model List ==> DataTable
		/// </summary>
		public static DataTable ListToTable<T>(IEnumerable<T> list) where T : TrainingEvaluation
		{
			DataTable dt = new DataTable();
			dt.Columns.Add("EvaluationId",typeof(Guid));
			dt.Columns.Add("MonthlyTrainingId",typeof(Guid));
			// The decimal columns take the nullable properties written below. For example,
			// AddPoints = null is written as DBNull and read back as null, while 2.5 round-trips
			// as 2.5.
			dt.Columns.Add("AddPoints",typeof(decimal));
			dt.Columns.Add("AddPointsReasons",typeof(string));
			dt.Columns.Add("Deduction",typeof(decimal));
			dt.Columns.Add("DeductionReasons",typeof(string));
			dt.Columns.Add("Score",typeof(decimal));
			dt.Columns.Add("Company",typeof(string));
			dt.Columns.Add("AuditState",typeof(int));
			dt.Columns.Add("Creator",typeof(string));
			dt.Columns.Add("AddTime",typeof(DateTime));
			dt.Columns.Add("UpdatePerson",typeof(string));
			dt.Columns.Add("UpdateTime",typeof(DateTime));
			dt.Columns.Add("DelSign",typeof(int));
			// Items are appended in enumeration order, and an empty sequence leaves a table with
			// these fourteen columns and no rows.
			foreach (var item in list)
			{
				var row = dt.NewRow();
				row.SetField<Guid>("EvaluationId",item.EvaluationId);
				row.SetField<Guid>("MonthlyTrainingId",item.MonthlyTrainingId);
				row.SetField<decimal?>("AddPoints",item.AddPoints);
				row.SetField<string>("AddPointsReasons",item.AddPointsReasons);
				row.SetField<decimal?>("Deduction",item.Deduction);
				row.SetField<string>("DeductionReasons",item.DeductionReasons);
				row.SetField<decimal?>("Score",item.Score);
				row.SetField<string>("Company",item.Company);
				row.SetField<int>("AuditState",item.AuditState);
				row.SetField<string>("Creator",item.Creator);
				row.SetField<DateTime>("AddTime",item.AddTime);
				row.SetField<string>("UpdatePerson",item.UpdatePerson);
				row.SetField<DateTime?>("UpdateTime",item.UpdateTime);
				row.SetField<int>("DelSign",item.DelSign);
				dt.Rows.Add(row);
			}
			// The rows were added and never accepted, so each one has RowState Added.
			return dt;
		}


		/// <summary>
		/// 审批详情页面
		/// </summary>
		public string View => "/trainplan/monthlyTraining/trainingEvaluation/view.vue";
		/// <summary>
		/// 审批详情页面（VUE）传递的数据
		/// </summary>
		public object VueViewData => new { EvaluationId = EvaluationId, MonthlyTrainingId = MonthlyTrainingId };
		/// <summary>
		/// 预警连接地址
		/// </summary>
		public string WarningUrl { get => ""; }
	}
}
