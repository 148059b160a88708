/*
 * Stores, removes, checks and queries rows of the tdTraMS_TrainingEvaluate table for the
 * TrainingEvaluate model. All SQL is parameterized and runs through the helper that
 * DBConnection.GetSqlHelper returns for the caller's customer token. Add and Update both take
 * their parameters from GetModelPara, so its parameter names must match the placeholders in
 * insertsql and updatesql. Delete and Exists key on TrainingEvaluateId alone. Search adds one AND
 * clause per non-null filter, lets SqlHelper_Extend.DoPageInfo rewrite the query from the page
 * information, runs the rewritten text and converts the rows to typed models.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
	/// <summary>
	/// 数据访问类:TrainingEvaluate
	/// </summary>
	public class TrainingEvaluate : ITrainingEvaluate
    {
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate model)
        {
            // The affected-row count is compared with zero, so the result is true when the insert
            // reports at least one row and false when it reports none.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text)>0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate model)
        {
            // Every non-key column is overwritten from the model, including Creator and AddTime,
            // so the caller must pass a fully loaded model. An id with no matching row affects 0
            // rows and returns false; no row is inserted in that case.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text)>0;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, System.Guid TrainingEvaluateId)
        {
            // Removes the row outright, so the record is gone rather than marked; DelSign is
            // neither read nor set here.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_TrainingEvaluate] ");
            strSql.Append(" where  [TrainingEvaluateId]=@TrainingEvaluateId ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@TrainingEvaluateId", SqlDbType.UniqueIdentifier, 16) { Value = TrainingEvaluateId });
            // Returns false when no row had that id, for example when the record was already
            // deleted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text)>0;
        }

        #endregion  BasicMethod

        #region  ExtensionMethod
        /// <summary>
        /// 判断是否存在记录
        /// </summary>
        public bool Exists(string customerToken, Guid TrainingEvaluateId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_TrainingEvaluate]");
            strSql.Append(" where  [TrainingEvaluateId]=@TrainingEvaluateId ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@TrainingEvaluateId", SqlDbType.UniqueIdentifier, 16) { Value = TrainingEvaluateId });
            // The count(1) query returns how many rows carry the id. That text and its single
            // parameter go, with this customer's helper, to SqlHelper_Extend.Exists, which
            // produces the boolean.
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray());
        }

        /// <summary>
        /// 
        /// 查询
        /// 
        /// </summary>
        /// <param name="customerToken">客户标识</param>
        /// <param name="pageInfo">分页排序信息</param>
        public List<T> Search<T>(string customerToken,Guid? TrainingEvaluateId,Guid? TrainingProgramId,string EvaluateId,string Remark,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate,new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The constant "where 1=1" lets each filter below start with " AND " no matter which
            // of them are present. With every filter null, the query selects all rows, whatever
            // their DelSign.
            strSql.Append("select * FROM tdTraMS_TrainingEvaluate where 1=1 ");
                    // A null argument means no filter on that column; id filters compare by
                    // equality.
                    if (TrainingEvaluateId != null)
                    {
                        strSql.Append(" AND [TrainingEvaluateId] = @TrainingEvaluateId ");
                        SqlParameter parameter = new SqlParameter("@TrainingEvaluateId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainingEvaluateId };
                        parameters.Add(parameter);
                    }
                    if (TrainingProgramId != null)
                    {
                        strSql.Append(" AND [TrainingProgramId] = @TrainingProgramId ");
                        SqlParameter parameter = new SqlParameter("@TrainingProgramId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainingProgramId };
                        parameters.Add(parameter);
                    }
                    // Text filters use LIKE with the caller's value as the pattern. Wildcards such
                    // as "%abc%" must therefore be part of the argument; without them the clause
                    // needs a whole-value match.
                    if (EvaluateId != null)
                    {
                        strSql.Append(" AND [EvaluateId] like @EvaluateId ");
                        SqlParameter parameter = new SqlParameter("@EvaluateId", SqlDbType.Char, 10) { SqlValue = EvaluateId };
                        parameters.Add(parameter);
                    }
                    if (Remark != null)
                    {
                        strSql.Append(" AND [Remark] like @Remark ");
                        SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
                        parameters.Add(parameter);
                    }
                    if (Creator != null)
                    {
                        strSql.Append(" AND [Creator] like @Creator ");
                        SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                        parameters.Add(parameter);
                    }
                    // Times are matched with =, not as a range, so a date with no time part finds
                    // only rows stored at exactly midnight of that day.
                    if (AddTime != null)
                    {
                        strSql.Append(" AND [AddTime] = @AddTime ");
                        SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime };
                        parameters.Add(parameter);
                    }
                    if (UpdatePerson != null)
                    {
                        strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                        SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                        parameters.Add(parameter);
                    }
                    if (UpdateTime != null)
                    {
                        strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                        SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime };
                        parameters.Add(parameter);
                    }
                    // DelSign is filtered only when given, so a null DelSign returns rows whatever
                    // their deletion flag.
                    if (DelSign != null)
                    {
                        strSql.Append(" AND [DelSign] = @DelSign ");
                        SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign };
                        parameters.Add(parameter);
                    }
            // The same parameter array is passed to DoPageInfo and to ExecuteDataTable, so
            // whatever SQL DoPageInfo returns must use only these parameter names.
            SqlParameter[] cmd_parameters = parameters.ToArray();
            string newsql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, cmd_parameters, pageInfo);
            // A second GetSqlHelper call for the same token runs the rewritten text newsql, not
            // strSql.
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, cmd_parameters, CommandType.Text);
            // Rows become instances of T through the model's static DataTableToList. The
            // constraint makes T a TrainingEvaluate subtype with a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate.DataTableToList<T>(dataTable);
        }
        #endregion  ExtensionMethod

        #region  common
        /// <summary>
        /// Builds the full set of named parameters shared by insertsql and updatesql. SqlClient
        /// binds text-command parameters by name, so the order of the array does not matter.
        /// EvaluateId, Remark, UpdatePerson and UpdateTime turn null into DBNull.Value; Creator,
        /// AddTime, DelSign and both ids are assigned unchanged.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingEvaluate model)
        {
            SqlParameter[] parameters =
            {
                new SqlParameter("@TrainingEvaluateId", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.TrainingEvaluateId },
				new SqlParameter("@TrainingProgramId", SqlDbType.UniqueIdentifier, 16) { SqlValue = model.TrainingProgramId },
				new SqlParameter("@EvaluateId", SqlDbType.Char, 10) { SqlValue = (object)model.EvaluateId??DBNull.Value },
				new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = (object)model.Remark??DBNull.Value },
				new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = model.Creator },
				new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = model.AddTime },
				new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = (object)model.UpdatePerson??DBNull.Value },
				new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = (object)model.UpdateTime??DBNull.Value },
				new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = model.DelSign }
            };
            return parameters;
        }
        #endregion

        #region  insertsql
        /// <summary>
        /// Lists all nine columns with the key included, so the caller supplies TrainingEvaluateId,
        /// and every placeholder must appear in GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainingEvaluate]([TrainingEvaluateId],[TrainingProgramId],[EvaluateId],[Remark],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@TrainingEvaluateId,@TrainingProgramId,@EvaluateId,@Remark,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";
		
        #endregion  insertsql

        #region  updatesql
        /// <summary>
        /// The key appears only in the WHERE clause, so Update cannot change TrainingEvaluateId.
        /// The key parameter from GetModelPara serves only to select the row.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainingEvaluate] set [TrainingProgramId]=@TrainingProgramId,[EvaluateId]=@EvaluateId,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign where [TrainingEvaluateId]=@TrainingEvaluateId";
		
        #endregion  updatesql
    }
}
