/*
 * Reads and writes rows of the tdTraMS_TrainingEvaluation table, which links each evaluation to a
 * monthly training through MonthlyTrainingId, in the database chosen by a customer token. Every
 * method resolves a SQL helper from that token through DBConnection.GetSqlHelper. Add and Update
 * send the same parameter array from GetModelPara to the fixed insertsql and updatesql statements.
 * Exists and Delete key on EvaluationId and can also require a matching MonthlyTrainingId. Search
 * adds one AND condition per non-null filter and lets the helper's DoPageInfo turn the query into
 * the paged SQL it runs. It then maps the resulting rows to the caller's model type.
 */
using TortaVia.Utility.DataBase;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.MonthlyTraining
{
	/// <summary>
	/// 数据访问:培训评价
	/// </summary>
	public class TrainingEvaluation : TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.ITrainingEvaluation
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public TrainingEvaluation()
		{}
		#region 处理[TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation]的私有方法
		/// <summary>
		/// Builds fourteen parameters, one per column, under the names that insertsql and updatesql
		/// use. The points, deductions, reasons, Score, Company, UpdatePerson and UpdateTime fall
		/// back to DBNull.Value when null, so those columns can stay empty; EvaluationId,
		/// MonthlyTrainingId, AuditState, Creator, AddTime and DelSign are taken from the model as
		/// given. Score is passed through as the model holds it and is not worked out here from
		/// AddPoints and Deduction.
		/// </summary>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation model)
		{
			SqlParameter[] parameters = new[] {
					new SqlParameter("@EvaluationId", SqlDbType.UniqueIdentifier,16){SqlValue= model.EvaluationId},
					new SqlParameter("@MonthlyTrainingId", SqlDbType.UniqueIdentifier,16){SqlValue= model.MonthlyTrainingId},
					new SqlParameter("@AddPoints", SqlDbType.Decimal,9){SqlValue= model.AddPoints??(object)DBNull.Value},
					new SqlParameter("@AddPointsReasons", SqlDbType.NVarChar,512){SqlValue= model.AddPointsReasons??(object)DBNull.Value},
					new SqlParameter("@Deduction", SqlDbType.Decimal,9){SqlValue= model.Deduction??(object)DBNull.Value},
					new SqlParameter("@DeductionReasons", SqlDbType.NVarChar,512){SqlValue= model.DeductionReasons??(object)DBNull.Value},
					new SqlParameter("@Score", SqlDbType.Decimal,9){SqlValue= model.Score??(object)DBNull.Value},
					new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue= model.Company??(object)DBNull.Value},
					new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue= model.AuditState},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue= model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue= model.AddTime},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue= model.UpdatePerson??(object)DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue= model.UpdateTime??(object)DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue= model.DelSign}};
			return parameters;
		}
		#endregion

		#region BasicMethod
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string customerToken, Guid EvaluationId, Guid? MonthlyTrainingId)
		{
			// Counts the rows with this EvaluationId for the helper's Exists. When
			// MonthlyTrainingId is given, the evaluation must also belong to that monthly
			// training; a null MonthlyTrainingId matches it under any training.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_TrainingEvaluation]");
			strSql.Append(" where  [EvaluationId]=@EvaluationId ");
			List<SqlParameter> parameters = new List<SqlParameter>
			{
				new SqlParameter("@EvaluationId", SqlDbType.UniqueIdentifier,16){Value = EvaluationId} 		};
            if (MonthlyTrainingId != null)
            {
                strSql.Append(" AND [MonthlyTrainingId] = @MonthlyTrainingId ");            
                parameters.Add(new SqlParameter("@MonthlyTrainingId", SqlDbType.UniqueIdentifier,16){Value = MonthlyTrainingId.Value});
            }
			return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), parameters.ToArray());
		}

		/// <summary>
		/// Inserts the model as a new evaluation row and returns true only when at least one row is
		/// reported as affected.
		/// </summary>
		public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation model)
		{
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql,GetModelPara(model),System.Data.CommandType.Text)>0;
		}

		/// <summary>
		/// Rewrites every column except EvaluationId in the matching row, MonthlyTrainingId
		/// included, so an update can move an evaluation to a different monthly training. Any field
		/// the caller leaves null in the model is written as NULL rather than kept. Returns false
		/// when no row has the EvaluationId.
		/// </summary>
		public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation model)
		{
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql,GetModelPara(model),System.Data.CommandType.Text)>0;
		}

		public bool Delete(string customerToken, Guid EvaluationId, Guid? MonthlyTrainingId)
		{
			// Deletes by EvaluationId. A supplied MonthlyTrainingId also has to match, so a
			// mismatched pair deletes nothing and the method returns false. With a null
			// MonthlyTrainingId, every row holding the EvaluationId is removed.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("delete from [tdTraMS_TrainingEvaluation] ");
			strSql.Append(" where  [EvaluationId]=@EvaluationId ");
			List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@EvaluationId", SqlDbType.UniqueIdentifier, 16) { Value = EvaluationId }};
            if (MonthlyTrainingId != null)
            {
                strSql.Append(" AND [MonthlyTrainingId] = @MonthlyTrainingId ");            
                parameters.Add(new SqlParameter("@MonthlyTrainingId", SqlDbType.UniqueIdentifier,16){Value = MonthlyTrainingId.Value});
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), System.Data.CommandType.Text) > 0;
		}
		/// <summary>
		/// 查询数据
		/// </summary>
		/// <returns></returns>
		public List<T> Search<T>(string customerToken,
                                  Guid? EvaluationId,
								  Guid? MonthlyTrainingId,
								  decimal? AddPoints,
								  string AddPointsReasons,
								  decimal? Deduction,
								  string DeductionReasons,
								  decimal? Score,
								  string Company,
								  int? AuditState,
								  string Creator,
								  DateTime? AddTime,
								  string UpdatePerson,
								  DateTime? UpdateTime,
								  int? DelSign,
		PageInfo pageInfo)where T:TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation,new()
		{
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> parameters = new List<SqlParameter>();
			strSql.Append("select * FROM tdTraMS_TrainingEvaluation where 1=1 ");
            if (EvaluationId != null)
            {
                // The base query ends with "where 1=1" so that each filter can be appended as an
                // AND condition. Each non-null argument narrows the result, and a null argument
                // leaves its column unchecked.
                strSql.Append(" AND [EvaluationId] = @EvaluationId ");                                                        
                var para = new SqlParameter("@EvaluationId", SqlDbType.UniqueIdentifier,16){SqlValue= EvaluationId.Value}; 
                parameters.Add(para);
            }
            if (MonthlyTrainingId != null)
            {
                strSql.Append(" AND [MonthlyTrainingId] = @MonthlyTrainingId ");                                                        
                var para = new SqlParameter("@MonthlyTrainingId", SqlDbType.UniqueIdentifier,16){SqlValue= MonthlyTrainingId.Value}; 
                parameters.Add(para);
            }
            if (AddPoints != null)
            {
                // AddPoints, Deduction and Score are compared for exact equality: a filter of 85
                // matches a stored 85.00 but not 85.5, and no range search is offered.
                strSql.Append(" AND [AddPoints] = @AddPoints ");                                                        
                var para = new SqlParameter("@AddPoints", SqlDbType.Decimal,9){SqlValue= AddPoints.Value}; 
                parameters.Add(para);
            }
            if (AddPointsReasons != null)
            {
                // Reason texts are matched with LIKE, using the caller's string as the pattern
                // unchanged. Only a value containing % or _ wildcards gives a partial match; for
                // example, "%late%" finds any reason containing "late".
                strSql.Append(" AND [AddPointsReasons] like @AddPointsReasons ");                                                        
                var para = new SqlParameter("@AddPointsReasons", SqlDbType.NVarChar,512){SqlValue= AddPointsReasons}; 
                parameters.Add(para);
            }
            if (Deduction != null)
            {
                strSql.Append(" AND [Deduction] = @Deduction ");                                                        
                var para = new SqlParameter("@Deduction", SqlDbType.Decimal,9){SqlValue= Deduction.Value}; 
                parameters.Add(para);
            }
            if (DeductionReasons != null)
            {
                strSql.Append(" AND [DeductionReasons] like @DeductionReasons ");                                                        
                var para = new SqlParameter("@DeductionReasons", SqlDbType.NVarChar,512){SqlValue= DeductionReasons}; 
                parameters.Add(para);
            }
            if (Score != null)
            {
                strSql.Append(" AND [Score] = @Score ");                                                        
                var para = new SqlParameter("@Score", SqlDbType.Decimal,9){SqlValue= Score.Value}; 
                parameters.Add(para);
            }
            if (Company != null)
            {
                // Company is a plain LIKE pattern here, with no option to also match codes that
                // extend it after a colon.
                strSql.Append(" AND [Company] like @Company ");                                                        
                var para = new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue= Company}; 
                parameters.Add(para);
            }
            if (AuditState != null)
            {
                // AuditState is matched by exact integer equality, so each call can select only
                // one state.
                strSql.Append(" AND [AuditState] = @AuditState ");                                                        
                var para = new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue= AuditState.Value}; 
                parameters.Add(para);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");                                                        
                var para = new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue= Creator}; 
                parameters.Add(para);
            }
            if (AddTime != null)
            {
                // Both date filters use equality, so they match only rows whose stored value
                // equals the given date and time exactly.
                strSql.Append(" AND [AddTime] = @AddTime ");                                                        
                var para = new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue= AddTime.Value}; 
                parameters.Add(para);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");                                                        
                var para = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue= UpdatePerson}; 
                parameters.Add(para);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");                                                        
                var para = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue= UpdateTime.Value}; 
                parameters.Add(para);
            }
            if (DelSign != null)
            {
                // DelSign is the last optional filter. The parameter array built here serves both
                // the paging step and the query run afterwards, so every name in the WHERE clause
                // stays bound in the final SQL.
                strSql.Append(" AND [DelSign] = @DelSign ");                                                        
                var para = new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue= DelSign.Value}; 
                parameters.Add(para);
            }
            var parameterArr = parameters.ToArray();
            string sql =  DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameterArr,pageInfo);
            var dt=DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql,parameterArr,System.Data.CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingEvaluation.DataTableToList<T>(dt);	

		}



        #endregion  BasicMethod
        #region  ExtensionMethod
        /// <summary>
        /// Inserts all fourteen columns in the same order as the values list, with each value a
        /// named parameter from GetModelPara.
        /// </summary>
        public static readonly string insertsql =
				@"insert into [tdTraMS_TrainingEvaluation]([EvaluationId],[MonthlyTrainingId],[AddPoints],[AddPointsReasons],[Deduction],[DeductionReasons],[Score],[Company],[AuditState],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@EvaluationId,@MonthlyTrainingId,@AddPoints,@AddPointsReasons,@Deduction,@DeductionReasons,@Score,@Company,@AuditState,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";
		public static readonly string updatesql =
				@"update [tdTraMS_TrainingEvaluation] set [MonthlyTrainingId]=@MonthlyTrainingId,[AddPoints]=@AddPoints,[AddPointsReasons]=@AddPointsReasons,[Deduction]=@Deduction,[DeductionReasons]=@DeductionReasons,[Score]=@Score,[Company]=@Company,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign where [EvaluationId]=@EvaluationId";
        #endregion  ExtensionMethod
	}
}
