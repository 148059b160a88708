/*
 * Reads and writes rows of the tdTraMS_Implement_AssessScore table through parameterized SQL.
 * Every public method gets a fresh helper from DBConnection using the caller's customerToken, so
 * the token decides which database each call reaches. Add and Update share the column list and the
 * same twelve-parameter array from GetModelPara. Search appends an equality or LIKE clause for
 * each supplied filter, lets SqlHelper_Extend.DoPageInfo wrap it for paging, and turns the
 * resulting DataTable into typed models. SaveList queues a delete of the target scope followed by
 * one insert per item and passes the whole batch to SqlHelper_Extend.ExeMulitSqlWithTrans.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Implement
{	
	/// <summary>
    /// 数据层[tdTraMS_Implement_AssessScore]
    /// </summary>
    public class AssessScore :IAssessScore
    {
    	#region SQL
        /// <summary>
        /// Parameter names here match those built by GetModelPara, so one array serves both this
        /// insert and updatesql.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Implement_AssessScore]([Id],[ImpId],[PeriodId],[TeacherId],[SatisfyTypeId],[ResultScore],[SumScore],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@Id,@ImpId,@PeriodId,@TeacherId,@SatisfyTypeId,@ResultScore,@SumScore,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
        /// <summary>
        /// Every column except Id is overwritten, including Creator and CreateTime, so the caller
        /// must pass a fully populated model or those stored values are replaced.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Implement_AssessScore] set [ImpId]=@ImpId,[PeriodId]=@PeriodId,[TeacherId]=@TeacherId,[SatisfyTypeId]=@SatisfyTypeId,[ResultScore]=@ResultScore,[SumScore]=@SumScore,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime where [Id]=@Id";
        #endregion
        #region GetModelPara
        /// <summary>
        /// Builds all twelve parameters in table order. Only TeacherId, UpdateUser and UpdateTime
        /// turn a null into DBNull; the other values are passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.Implement.AssessScore model)
        {
            SqlParameter[] parameters = {
					new SqlParameter("@Id", SqlDbType.UniqueIdentifier){ SqlValue = model.Id },
					new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier){ SqlValue = model.ImpId },
					new SqlParameter("@PeriodId", SqlDbType.UniqueIdentifier){ SqlValue = model.PeriodId },
					new SqlParameter("@TeacherId", SqlDbType.VarChar,64){ SqlValue = model.TeacherId == null ? DBNull.Value : (object) model.TeacherId},
					new SqlParameter("@SatisfyTypeId", SqlDbType.UniqueIdentifier){ SqlValue = model.SatisfyTypeId },
					new SqlParameter("@ResultScore", SqlDbType.Decimal){ SqlValue = model.ResultScore },
					new SqlParameter("@SumScore", SqlDbType.Decimal){ SqlValue = model.SumScore },
					new SqlParameter("@DeleteSign", SqlDbType.Int){ SqlValue = model.DeleteSign },
					new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue = model.Creator },
					new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue = model.CreateTime },
					new SqlParameter("@UpdateUser", SqlDbType.VarChar){ SqlValue = model.UpdateUser == null ? DBNull.Value : (object) model.UpdateUser},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue = (model.UpdateTime == null ? DBNull.Value : (object) model.UpdateTime) } };
            return parameters;
        }
        #endregion
        /// <summary>
        ///<see cref="Add"/>
        /// </summary>
        public bool Add(String customerToken,Model.Implement.AssessScore model)
        {
            // True when the insert affects at least one row; a single-row insert returns 1, giving
            // true.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        
        /// <summary>
        ///<see cref="Update"/>
        /// </summary>
        public bool Update(String customerToken,Model.Implement.AssessScore model)
        {
            // Returns false when no row has the model's Id, because zero rows are affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        
        /// <summary>
        ///<see cref="Delete"/>
        /// </summary>
        public bool Delete(String customerToken,System.Guid Id)
        {
            // Removes the row outright rather than setting DeleteSign.
            var sql = @"DELETE FROM [tdTraMS_Implement_AssessScore] WHERE  [Id]=@Id ";
            SqlParameter[] parameters = { new SqlParameter("@Id", SqlDbType.UniqueIdentifier) { SqlValue = Id }
							 };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameters, CommandType.Text) > 0;
        }
        
        /// <summary>
        ///<see cref="IAssessScore.Search"/>
        /// </summary>
		public List<T> Search<T>(String customerToken, 
            System.Guid? Id, 
            System.Guid? ImpId, 
            System.Guid? PeriodId, 
            String TeacherId, 
            System.Guid? SatisfyTypeId, 
            System.Decimal? ResultScore, 
            System.Decimal? SumScore, 
            System.Int32? DeleteSign, 
            String Creator, 
            System.DateTime? CreateTime, 
            String UpdateUser, 
            System.DateTime? UpdateTime, 
            TortaVia.NetTrmp.Common.Model.PageInfo pageInfo ) where T:Model.Implement.AssessScore,new()
        {
            var sbSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();
            // The constant "1=1" lets each optional filter below start with " AND " without
            // tracking whether it is the first condition.
            sbSql.Append("SELECT * FROM [tdTraMS_Implement_AssessScore] WHERE 1=1 ");
            if (Id != null)
            {
                sbSql.Append(" AND [Id] = @Id ");
                var parameter = new SqlParameter("@Id", SqlDbType.UniqueIdentifier,16){ SqlValue = Id.Value } ;
                paramList.Add(parameter);
            }
            if (ImpId != null)
            {
                sbSql.Append(" AND [ImpId] = @ImpId ");
                var parameter = new SqlParameter("@ImpId", SqlDbType.UniqueIdentifier,16){ SqlValue = ImpId.Value } ;
                paramList.Add(parameter);
            }
            if (PeriodId != null)
            {
                sbSql.Append(" AND [PeriodId] = @PeriodId ");
                var parameter = new SqlParameter("@PeriodId", SqlDbType.UniqueIdentifier,16){ SqlValue = PeriodId.Value } ;
                paramList.Add(parameter);
            }
            // TeacherId uses IsNullOrEmpty, so an empty string adds no filter. Creator and
            // UpdateUser check only for null, so passing "" adds a LIKE on the empty string.
            if (!string.IsNullOrEmpty(TeacherId))
            {
                sbSql.Append(" AND [TeacherId] = @TeacherId ");
                var parameter = new SqlParameter("@TeacherId", SqlDbType.VarChar,64){ SqlValue = TeacherId } ;
                paramList.Add(parameter);
            }
            if (SatisfyTypeId != null)
            {
                sbSql.Append(" AND [SatisfyTypeId] = @SatisfyTypeId ");
                var parameter = new SqlParameter("@SatisfyTypeId", SqlDbType.UniqueIdentifier,16){ SqlValue = SatisfyTypeId.Value } ;
                paramList.Add(parameter);
            }
            if (ResultScore != null)
            {
                sbSql.Append(" AND [ResultScore] = @ResultScore ");
                var parameter = new SqlParameter("@ResultScore", SqlDbType.Decimal,5){ SqlValue = ResultScore.Value } ;
                paramList.Add(parameter);
            }
            if (SumScore != null)
            {
                sbSql.Append(" AND [SumScore] = @SumScore ");
                var parameter = new SqlParameter("@SumScore", SqlDbType.Decimal,5){ SqlValue = SumScore.Value } ;
                paramList.Add(parameter);
            }
            if (DeleteSign != null)
            {
                sbSql.Append(" AND [DeleteSign] = @DeleteSign ");
                var parameter = new SqlParameter("@DeleteSign", SqlDbType.Int,4){ SqlValue = DeleteSign.Value } ;
                paramList.Add(parameter);
            }
            if (Creator != null)
            {
                // The value goes to LIKE unchanged and no wildcards are added, so a partial match
                // needs the caller to include them, e.g. "ab%" for values starting with "ab";
                // without wildcards this behaves like equality.
                sbSql.Append(" AND [Creator] like @Creator ");
                var parameter = new SqlParameter("@Creator", SqlDbType.VarChar,32){ SqlValue =  Creator } ;
                paramList.Add(parameter);
            }
            if (CreateTime != null)
            {
                sbSql.Append(" AND [CreateTime] = @CreateTime ");
                var parameter = new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue = CreateTime.Value } ;
                paramList.Add(parameter);
            }
            if (UpdateUser != null)
            {
                sbSql.Append(" AND [UpdateUser] like @UpdateUser ");
                var parameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){ SqlValue =  UpdateUser } ;
                paramList.Add(parameter);
            }
            if (UpdateTime != null)
            {
                sbSql.Append(" AND [UpdateTime] = @UpdateTime ");
                var parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue = UpdateTime.Value } ;
                paramList.Add(parameter);
            }
            // The same parameter array goes to both the paging step and the query, so every name
            // referenced in the paged SQL has a value.
            SqlParameter[] parameters = paramList.ToArray();
            // DoPageInfo takes the built WHERE query plus pageInfo and returns the SQL that is
            // actually executed.
            var pageSQl = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken),sbSql, parameters, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pageSQl, parameters, CommandType.Text);
            // T is constrained to AssessScore with a parameterless constructor so DataTableToList
            // can create and fill instances of the caller's subtype.
            return Model.Implement.AssessScore.DataTableToList<T> (dt);
        }
        /// <summary>
        ///<see cref="SaveList"/> 
        /// </summary>
        public bool SaveList(String customerToken,System.Guid ImpId,System.Guid? PeriodId,List<Model.Implement.AssessScore> data)
        {
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> sqlParameList = new List<SqlParameter[]>();
            // With no PeriodId the delete covers every row for ImpId across all periods; with one,
            // only that period's rows are cleared.
            string sql = "DELETE FROM [tdTraMS_Implement_AssessScore] WHERE  [ImpId]=@ImpId";
            if (PeriodId != null)
            {
                sql += @" AND [PeriodId] =@PeriodId ";
            }
            sqlList.Add(sql);
            // @PeriodId is added whether or not the SQL references it; when the clause is absent
            // the parameter is simply unused.
            sqlParameList.Add(new SqlParameter[]{
                new SqlParameter("@ImpId",ImpId),
                new SqlParameter("@PeriodId",PeriodId)
            });
            // Each insert reuses insertsql with its own parameter array, keeping sqlList[i] paired
            // with sqlParameList[i]. An empty list leaves only the delete, so the scope is
            // cleared. Item ImpId and PeriodId values are not compared with the arguments.
            foreach (var item in data)
            {
                sqlList.Add(insertsql);
                sqlParameList.Add(GetModelPara(item));
            }
            // The method's result is whatever the batch helper returns for the delete and all
            // inserts together.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken),sqlList, sqlParameList, false);
        }
    }
}
