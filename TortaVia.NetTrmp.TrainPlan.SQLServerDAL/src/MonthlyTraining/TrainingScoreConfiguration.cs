/*
 * Reads and writes rows of tdTraMS_TrainingScoreConfiguration, implementing
 * ITrainingScoreConfiguration with parameterised SQL run through a helper chosen by the customer
 * token. Add and Update combine the static insertsql and updatesql texts with the
 * fourteen-parameter array from GetModelPara, so the column and parameter names in those strings
 * and in that array must stay in step. Exists and Delete key on ScoreConfigurationId and narrow by
 * YearInfo only when one is supplied. Search builds an AND-chained filter from its non-null
 * arguments, hands it to the paging helper with pageInfo, and converts the returned table into
 * model instances.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;

using TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining;
using TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.MonthlyTraining
{
    /// <summary>
	/// 数据访问类:TrainingScoreConfiguration
	/// </summary>
	public class TrainingScoreConfiguration : ITrainingScoreConfiguration
	{
        /// <summary>
        /// Keeps no fields, so one instance can serve calls for different customer tokens.
        /// </summary>
        public TrainingScoreConfiguration()
		{}
       

        #region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string customerToken,Guid ScoreConfigurationId  , int? YearInfo )
		{
			// Counts the rows that match the key, with YearInfo added as a second condition when
			// given; the query and its parameters are passed to SqlHelper_Extend.Exists to produce
			// the result.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_TrainingScoreConfiguration]");
			strSql.Append(" where  [ScoreConfigurationId]=@ScoreConfigurationId ");
            var _params = new List<SqlParameter>();
            _params.Add(new SqlParameter("@ScoreConfigurationId", SqlDbType.UniqueIdentifier,16) { Value = ScoreConfigurationId });
            // Without YearInfo, the check matches the ID in any year; with YearInfo given, only
            // rows carrying both that ID and that YearInfo are counted.
            if (YearInfo.HasValue)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                _params.Add(new SqlParameter("@YearInfo", SqlDbType.Int, 4) { Value = YearInfo.Value });
            }
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), _params.ToArray());
        }


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration model)
		{            
			// Writes every column supplied by GetModelPara; returns true only when the database
			// reports an inserted row.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(TrainingScoreConfiguration.insertsql, GetModelPara(model), System.Data.CommandType.Text) > 0;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration model)
		{
            // Every non-key column, including Creator and AddTime, is overwritten from the model,
            // and the row is chosen by ScoreConfigurationId alone, so YearInfo is rewritten rather
            // than used to pick the row; the result is false when no row has that ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(TrainingScoreConfiguration.updatesql, GetModelPara(model), System.Data.CommandType.Text) > 0;
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken,Guid ScoreConfigurationId, int? YearInfo)
		{
            // Deletes by ScoreConfigurationId. When YearInfo is given, the row must also match it,
            // so a mismatched YearInfo deletes nothing and returns false. Without YearInfo, every
            // row with that ID is removed.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_TrainingScoreConfiguration] ");
            strSql.Append(" where  [ScoreConfigurationId]=@ScoreConfigurationId ");
            var _params = new List<SqlParameter>();
            _params.Add(new SqlParameter("@ScoreConfigurationId", SqlDbType.UniqueIdentifier,16) { Value = ScoreConfigurationId });
            if (YearInfo.HasValue)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                _params.Add(new SqlParameter("@YearInfo", SqlDbType.Int, 4) { Value = YearInfo.Value });
            }
            // True when at least one row was removed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), _params.ToArray(), System.Data.CommandType.Text) > 0;
		}
        /// <summary>
        /// Each nullable argument is an optional filter where null leaves that column
        /// unconstrained; pageInfo is applied afterwards through SqlHelper_Extend.DoPageInfo.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ScoreConfigurationId,
            Guid? ExecutionId, string Content, int? ScoreConfigurationType, decimal? Fraction,
            int? IsAutomatic, int? IsFillIn,
            int? IsTurnOn, int? YearInfo,
            string Creator, DateTime? AddTime,
            string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration, new()
        {

            StringBuilder strSql = new StringBuilder();
            var _params = new List<SqlParameter>();
            // WHERE 1=1 lets each later condition start with AND whether or not earlier ones were
            // added; with all filters null, the query selects the whole table.
            strSql.Append("select * FROM tdTraMS_TrainingScoreConfiguration where 1=1 ");
            if (ScoreConfigurationId.HasValue)
            {
                strSql.Append(" AND [ScoreConfigurationId] = @ScoreConfigurationId ");
                SqlParameter param = new SqlParameter("@ScoreConfigurationId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ScoreConfigurationId.Value };
                _params.Add(param);
            }
            if (ExecutionId.HasValue)
            {
                strSql.Append(" AND [ExecutionId] = @ExecutionId ");
                SqlParameter param = new SqlParameter("@ExecutionId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ExecutionId.Value };
                _params.Add(param);
            }
            // Content is tested only for null, so an empty string still adds a LIKE condition with
            // an empty pattern instead of skipping the filter; wildcards must be supplied in the
            // value itself.
            if (Content != null)
            {
                strSql.Append(" AND [Content] like @Content ");
                SqlParameter param = new SqlParameter("@Content", SqlDbType.NVarChar, 256) { SqlValue = Content };
                _params.Add(param);
            }
            if (ScoreConfigurationType.HasValue)
            {
                strSql.Append(" AND [ScoreConfigurationType] = @ScoreConfigurationType ");
                SqlParameter param = new SqlParameter("@ScoreConfigurationType", SqlDbType.Int, 4) { SqlValue = ScoreConfigurationType.Value };
                _params.Add(param);
            }
            // Fraction is compared by exact equality, so the stored decimal must match the
            // argument exactly.
            if (Fraction.HasValue)
            {
                strSql.Append(" AND [Fraction] = @Fraction ");
                SqlParameter param = new SqlParameter("@Fraction", SqlDbType.Decimal, 9) { SqlValue = Fraction.Value };
                _params.Add(param);
            }
            // A value of -1 means no filter for IsAutomatic and adds no condition, while any other
            // value filters normally; the other flag filters have no such special value.
            if (IsAutomatic.HasValue && IsAutomatic.GetValueOrDefault() != -1)
            {
                strSql.Append(" AND [IsAutomatic] = @IsAutomatic ");
                SqlParameter param = new SqlParameter("@IsAutomatic", SqlDbType.Int, 4) { SqlValue = IsAutomatic.Value };
                _params.Add(param);
            }
            if (IsFillIn.HasValue)
            {
                strSql.Append(" AND [IsFillIn] = @IsFillIn ");
                SqlParameter param = new SqlParameter("@IsFillIn", SqlDbType.Int, 4) { SqlValue = IsFillIn.Value };
                _params.Add(param);
            }
            if (IsTurnOn.HasValue)
            {
                strSql.Append(" AND [IsTurnOn] = @IsTurnOn ");
                SqlParameter param = new SqlParameter("@IsTurnOn", SqlDbType.Int, 4) { SqlValue = IsTurnOn.Value };
                _params.Add(param);
            }
            if (YearInfo.HasValue)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter param = new SqlParameter("@YearInfo", SqlDbType.Int, 4) { SqlValue = YearInfo.Value };
                _params.Add(param);
            }
            // Creator and UpdatePerson follow the Content rule: null skips the filter, an empty
            // string does not, and matching uses only the wildcards the caller puts in the value.
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter param = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                _params.Add(param);
            }
            // AddTime and UpdateTime use exact equality at DateTime precision, so a date with no
            // time part matches only rows stamped at midnight.
            if (AddTime.HasValue)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter param = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                _params.Add(param);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter param = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                _params.Add(param);
            }
            if (UpdateTime.HasValue)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter param = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                _params.Add(param);
            }
            // DelSign is filtered only when supplied, so a null DelSign returns rows with any
            // DelSign value.
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter param = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                _params.Add(param);
            }
            // The paged text that DoPageInfo returns is run with the same parameter array built
            // above.
            SqlParameter[] spms = _params.ToArray();
            string cmdText = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, spms, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(cmdText, spms, CommandType.Text);
            // Rows become instances of T, which must derive from the model and have a
            // parameterless constructor, through the model's DataTableToList.
            return TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration.DataTableToList<T>(dt);
        }
		#endregion  BasicMethod
        #region  ExtensionMethod
		/// <summary>
		/// 得到实体的参数数组
		/// </summary>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingScoreConfiguration model)
		{            
            // ExecutionId, UpdatePerson and UpdateTime fall back to DBNull.Value, so an absent
            // value is written as SQL NULL; all other fields, the key included, are passed
            // unchanged.
            SqlParameter[] parameters = {
					new SqlParameter("@ScoreConfigurationId", SqlDbType.UniqueIdentifier,16){ SqlValue = model.ScoreConfigurationId },
					new SqlParameter("@ExecutionId", SqlDbType.UniqueIdentifier,16){ SqlValue = (object)model.ExecutionId ?? DBNull.Value },
					new SqlParameter("@Content", SqlDbType.NVarChar,256){ SqlValue = model.Content },
					new SqlParameter("@ScoreConfigurationType", SqlDbType.Int,4){ SqlValue = model.ScoreConfigurationType },
					new SqlParameter("@Fraction", SqlDbType.Decimal,9){ SqlValue = model.Fraction },
					new SqlParameter("@IsAutomatic", SqlDbType.Int,4){ SqlValue = model.IsAutomatic },
					new SqlParameter("@IsFillIn", SqlDbType.Int,4){ SqlValue = model.IsFillIn },
					new SqlParameter("@IsTurnOn", SqlDbType.Int,4){ SqlValue = model.IsTurnOn },
					new SqlParameter("@YearInfo", SqlDbType.Int,4){ SqlValue = model.YearInfo },
					new SqlParameter("@Creator", SqlDbType.VarChar,32){ SqlValue = model.Creator },
					new SqlParameter("@AddTime", SqlDbType.DateTime){ SqlValue = model.AddTime },
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){ SqlValue = (object)model.UpdatePerson ?? DBNull.Value },
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue = (object)model.UpdateTime ?? DBNull.Value },
					new SqlParameter("@DelSign", SqlDbType.Int,4){ SqlValue = model.DelSign }};
            return parameters;
		}
        #endregion
        #region  超文本

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainingScoreConfiguration]([ScoreConfigurationId],[ExecutionId],[Content],[ScoreConfigurationType],[Fraction],[IsAutomatic],[IsFillIn],[IsTurnOn],[YearInfo],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@ScoreConfigurationId,@ExecutionId,@Content,@ScoreConfigurationType,@Fraction,@IsAutomatic,@IsFillIn,@IsTurnOn,@YearInfo,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainingScoreConfiguration] set [ExecutionId]=@ExecutionId,[Content]=@Content,[ScoreConfigurationType]=@ScoreConfigurationType,[Fraction]=@Fraction,[IsAutomatic]=@IsAutomatic,[IsFillIn]=@IsFillIn,[IsTurnOn]=@IsTurnOn,[YearInfo]=@YearInfo,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign where [ScoreConfigurationId]=@ScoreConfigurationId";

        #endregion
	}
}
