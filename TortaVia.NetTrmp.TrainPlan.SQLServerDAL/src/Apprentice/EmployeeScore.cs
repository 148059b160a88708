/*
 * Reads and writes employee score rows in the tdTraMS_ApprenticeEmployeeScore table through the
 * SQL helper that DBConnection returns for each customer token. GetModelPara turns one model into
 * the parameter set that both the insert and the update statement use, so single writes and batch
 * writes bind values the same way. Deletes come in two forms: a physical delete by ScoreId and a
 * soft delete that flags every row of a username. Search builds an optional-filter query, hands it
 * to the paging helper, and maps the returned table to typed models. InsertWithTrans queues
 * inserts before updates and runs them as one transactional batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apprentice
{
    /// <summary>
    /// Holds no instance state; every method takes the customer token and resolves its SQL helper
    /// on each call.
    /// </summary>
    public class EmployeeScore : IEmployeeScore
    {
        /// <summary>
        /// The eleven column placeholders match the parameter names built in GetModelPara, so a
        /// model must supply every column, including ScoreId, on insert.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_ApprenticeEmployeeScore]([ScoreId],[Username],[ExamTypeId],[Score],[ScoreSource],[ScoreSourceId],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign]) values (@ScoreId,@Username,@ExamTypeId,@Score,@ScoreSource,@ScoreSourceId,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign)";
        /// <summary>
        /// Overwrites every non-key column, including Creator and AddTime, so callers must pass a
        /// fully loaded model or those values are replaced by whatever the model holds.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_ApprenticeEmployeeScore] set [Username]=@Username,[ExamTypeId]=@ExamTypeId,[Score]=@Score,[ScoreSource]=@ScoreSource,[ScoreSourceId]=@ScoreSourceId,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [ScoreId]=@ScoreId";
        /// <summary>
        /// Builds a fresh array on each call, which lets every statement in a batch own its own
        /// parameters, since a SqlParameter can belong to only one command's parameter collection
        /// at a time.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.Apprentice.EmployeeScore model)
        {
            // Only ScoreSourceId, UpdateTime and UpdatePerson map a missing value to DBNull; the
            // other fields are bound exactly as the model holds them.
            SqlParameter[] para = {
				new SqlParameter("@ScoreId", SqlDbType.UniqueIdentifier){SqlValue = model.ScoreId},
				new SqlParameter("@Username", SqlDbType.VarChar){SqlValue = model.Username},
				new SqlParameter("@ExamTypeId", SqlDbType.UniqueIdentifier){SqlValue = model.ExamTypeId},
				new SqlParameter("@Score", SqlDbType.Float){SqlValue = model.Score},
				new SqlParameter("@ScoreSource", SqlDbType.Int){SqlValue = model.ScoreSource},
				new SqlParameter("@ScoreSourceId", SqlDbType.UniqueIdentifier){SqlValue = model.ScoreSourceId.HasValue ? (object)model.ScoreSourceId.Value : DBNull.Value},
				new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue = model.Creator},
				new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
				new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = model.UpdateTime.HasValue ? (object)model.UpdateTime.Value : DBNull.Value},
				new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson??DBNull.Value},
				new SqlParameter("@DelSign", SqlDbType.Int){SqlValue = model.DelSign}};
            return para;
        }

        /// <summary>
        /// 添加相关实体类信息
        /// </summary>
        /// <param name="customerToken">客户标识符</param>
        /// <param name="model">实体类对象信息</param>
        /// <returns></returns>
        public bool Add(string customerToken, Model.Apprentice.EmployeeScore model)
        {
            // Returns true when at least one row was inserted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 修改相关实体信息
        /// </summary>
        /// <param name="customerToken">客户标识符</param>
        /// <param name="model">实体类对象信息</param>
        /// <returns></returns>
        public bool Update(string customerToken, Model.Apprentice.EmployeeScore model)
        {
            // Matches on ScoreId, so an id with no row affects zero rows and returns false instead
            // of throwing.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 永久删除
        /// </summary>
        /// <param name="customerToken">客户在线凭据</param>
        /// <param name="ScoreId">实体唯一键值</param>
        /// <returns>执行结果</returns>
        public bool Delete(string customerToken, Guid ScoreId)
        {
            string sql = @"DELETE FROM [tdTraMS_ApprenticeEmployeeScore] WHERE  [ScoreId]=@ScoreId ";

            // Removes the row outright, unlike the username overload, which only flags rows.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new SqlParameter[] { new SqlParameter("@ScoreId", SqlDbType.UniqueIdentifier) { SqlValue = ScoreId } }, CommandType.Text) > 0;
        }

        /// <summary>
        /// 伪删除
        /// </summary>
        /// <param name="customerToken">客户标识符</param>
        /// <param name="username">账号</param>
        /// <returns></returns>
        public bool Delete(string customerToken, String username)
        {
            // Flags every row of that username rather than one score, and rows already flagged are
            // counted again.
            string sql = @"Update [tdTraMS_ApprenticeEmployeeScore] set DelSign = 1 where Username = @Username";
            List<SqlParameter> parms = new List<SqlParameter>
            {
                new SqlParameter("@Username", SqlDbType.NVarChar, 32){Value = username} 
            };

            // True if any row for the username existed, whatever its previous DelSign value.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parms.ToArray(), CommandType.Text) > 0;
        }
        /// <summary>
        /// 按条件查询相关实体信息
        /// </summary>
        /// <typeparam name="T">泛型类</typeparam>
        /// <param name="customerToken">客户标识符</param>
        /// <param name="ScoreId">考核成绩主键</param>
        /// <param name="Username">账号</param>
        /// <param name="ExamTypeId">考核类型</param>
        /// <param name="Score">考核</param>
        /// <param name="ScoreSource">成绩来源</param>
        /// <param name="ScoreSourceId">成绩来源Id</param>
        /// <param name="Creator">创建人</param>
        /// <param name="AddTime">创建时间</param>
        /// <param name="UpdateTime">修改时间</param>
        /// <param name="UpdatePerson">修改人</param>
        /// <param name="DelSign">删除标记</param>
        /// <returns>实体列表</returns>
        public List<T> Search<T>(string customerToken,
            Guid? ScoreId,
			string Username,
			Guid? ExamTypeId,
			decimal? Score,
			int? ScoreSource,
			Guid? ScoreSourceId,
			string Creator,
			DateTime? AddTime,
			DateTime? UpdateTime,
			string UpdatePerson,
			int? DelSign,
			PageInfo pageInfo)
			where T : Model.Apprentice.EmployeeScore, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();

            strSql.Append("SELECT * FROM [tdTraMS_ApprenticeEmployeeScore] WHERE 1=1 ");
            if (ScoreId.HasValue)
            {
                // Each filter is appended after "WHERE 1=1" so every clause can start with AND,
                // and a null argument leaves its column unfiltered; for example, Username "ab%"
                // with DelSign 0 yields "... WHERE 1=1  AND [Username] like @Username  AND
                // [DelSign] = @DelSign " with two parameters.
                strSql.Append(" AND [ScoreId] = @ScoreId ");
                SqlParameter param = new SqlParameter("@ScoreId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ScoreId.Value };
                paras.Add(param);
            }
            if (Username != null)
            {
                // Compared with LIKE, so the caller controls matching: a value without wildcards
                // matches whole values only, and "ab%" matches any username starting with ab.
                strSql.Append(" AND [Username] like @Username ");
                SqlParameter param = new SqlParameter("@Username", SqlDbType.VarChar, 32) { SqlValue = Username };
                paras.Add(param);
            }
            if (ExamTypeId.HasValue)
            {
                strSql.Append(" AND [ExamTypeId] = @ExamTypeId ");
                SqlParameter param = new SqlParameter("@ExamTypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ExamTypeId.Value };
                paras.Add(param);
            }
            if (Score.HasValue)
            {
                strSql.Append(" AND [Score] = @Score ");
                // The decimal filter is bound as a float, so the equality test compares against
                // the converted double value.
                SqlParameter param = new SqlParameter("@Score", SqlDbType.Float, 8) { SqlValue = Score.Value };
                paras.Add(param);
            }
            if (ScoreSource.HasValue)
            {
                strSql.Append(" AND [ScoreSource] = @ScoreSource ");
                SqlParameter param = new SqlParameter("@ScoreSource", SqlDbType.Int) { SqlValue = ScoreSource.Value };
                paras.Add(param);
            }
            if (ScoreSourceId.HasValue)
            {
                strSql.Append(" AND [ScoreSourceId] = @ScoreSourceId ");
                SqlParameter param = new SqlParameter("@ScoreSourceId", SqlDbType.UniqueIdentifier) { SqlValue = ScoreSourceId.Value };
                paras.Add(param);
            }
            if (Creator != null)
            {
                // Uses LIKE, same as Username; wildcards must come from the caller.
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter param = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                paras.Add(param);
            }
            if (AddTime.HasValue)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter param = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                paras.Add(param);
            }
            if (UpdateTime.HasValue)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter param = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                paras.Add(param);
            }
            if (UpdatePerson != null)
            {
                // Uses LIKE as well; rows whose UpdatePerson is NULL never match once this filter
                // is given.
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter param = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                paras.Add(param);
            }
            if (DelSign.HasValue)
            {
                // Passing 0 or 1 restricts results to rows by their soft-delete flag; leaving it
                // null returns both kinds.
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter param = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                paras.Add(param);
            }


            SqlParameter[] parameters = paras.ToArray();

            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);

            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);

            return Model.Apprentice.EmployeeScore.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 批量修改or新增(带事务)
        /// </summary>
        /// <param name="customerToken">客户标识符</param>
        /// <param name="addScores">新增</param>
        /// <param name="updateScores">修改</param>
        /// <returns></returns>
        public bool InsertWithTrans(string customerToken, List<Model.Apprentice.EmployeeScore> addScores, List<Model.Apprentice.EmployeeScore> updateScores)
        {
            // sqlTrans and paras are index-aligned: entry i of one list pairs with entry i of the
            // other when the batch runs.
            List<string> sqlTrans = new List<string>();
            List<SqlParameter[]> paras = new List<SqlParameter[]>();

            // Inserts are queued before updates, so within the transaction every new row is
            // written before any existing row is changed.
            foreach (Model.Apprentice.EmployeeScore scoreInfo in addScores)
            {
                sqlTrans.Add(insertsql);
                paras.Add(GetModelPara(scoreInfo));
            }
            // Both lists must be non-null because foreach would throw on null; an empty list
            // simply adds no statements.
            foreach (Model.Apprentice.EmployeeScore scoreInfo in updateScores)
            {
                sqlTrans.Add(updatesql);
                paras.Add(GetModelPara(scoreInfo));
            }

            // The whole batch goes to the transactional helper in one call, and its boolean result
            // is returned unchanged to the caller.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlTrans, paras, false, null);
        }
    }
}
