/*
 * Reads and writes rows of the tdTraMS_TrainOutWholeResult table through the SQL helper that
 * DBConnection returns for a customer token. Add and Update share one parameter builder,
 * GetModelPara, whose eight named parameters feed both the fixed insertsql and updatesql
 * statements, so the two statements and the builder must keep the same column set. Exists and
 * Delete key on WholeResultId and narrow by TrainOutId only when one is given. Search assembles a
 * WHERE clause from whichever filters are non-null, has the helper wrap it for paging, and maps
 * the resulting table to a list of the model type.
 */
#region 命名空间
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.Utility;
using TortaVia.Utility.Data;
#endregion 命名空间


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
	/// <summary>
	///数据访问类:TrainOutWholeResult
	/// </summary>
	public class TrainOutWholeResult : ITrainOutWholeResult
	{

		#region 构造

		#endregion 构造

	
		#region BasicMethod

		#region GetModelPara
		
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static readonly string insertsql="insert into [tdTraMS_TrainOutWholeResult]([WholeResultId],[TrainOutId],[AuditState],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@WholeResultId,@TrainOutId,@AuditState,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainOutWholeResult] set [TrainOutId]=@TrainOutId,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign where [WholeResultId]=@WholeResultId";


        /// <summary>
        /// 构建语句及参数
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult model)
		{
			// Each parameter name matches a placeholder in both insertsql and updatesql. Binding
			// is by name, so array order does not matter, but a column added to either statement
			// needs a parameter here too. UpdatePerson and UpdateTime may be null on the model and
			// are sent as DBNull, so the columns store SQL NULL.
			SqlParameter[] parameters = {
					new SqlParameter("@WholeResultId", SqlDbType.UniqueIdentifier,16){SqlValue=model.WholeResultId},
					new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier,16){SqlValue=model.TrainOutId},
					new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue=model.AuditState},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue=model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue=model.UpdatePerson ?? (object)DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime ?? (object)DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue=model.DelSign}
			};
			return parameters;
		}
		#endregion GetModelPara

		#region Exists
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string customerToken, Guid WholeResultId, Guid? TrainOutId)
		{
			// Counts rows for the key. With TrainOutId null the check is on WholeResultId alone;
			// with a value it is true only when that row also carries that TrainOutId.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_TrainOutWholeResult]");
			strSql.Append(" where  [WholeResultId]=@WholeResultId ");
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@WholeResultId", SqlDbType.UniqueIdentifier,16) { Value = WholeResultId});
			if (TrainOutId != null)
			{
			    strSql.Append(" AND [TrainOutId] = @TrainOutId ");
			    parameters.Add(new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier,16) { Value = TrainOutId.Value });
			}

			return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(),parameters.ToArray());
		}
		#endregion  Exists

		#region Add	
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult model)
		{
            // True when the insert reports at least one affected row. Every column value,
            // including WholeResultId, comes from the model, so the caller must supply the key.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
		}
		#endregion  Add
		

		#region Update
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult model)
		{
            // Matches on WholeResultId and overwrites every other column, Creator and AddTime
            // included, with the model's values; false means no row had that WholeResultId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }
		#endregion  Update
		
		#region Delete
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid WholeResultId, Guid? TrainOutId)
		{
			
			// Removes the row outright instead of setting DelSign. As in Exists, a non-null
			// TrainOutId adds a second condition, so a mismatched pair deletes nothing and returns
			// false.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [tdTraMS_TrainOutWholeResult] ");
			strSql.Append(" where  [WholeResultId]=@WholeResultId ");
			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@WholeResultId", SqlDbType.UniqueIdentifier,16) { Value = WholeResultId});
			if (TrainOutId != null)
			{
			    strSql.Append(" AND [TrainOutId] = @TrainOutId ");
			    parameters.Add(new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier,16) { Value = TrainOutId.Value });
			}

            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray()) > 0;
		}

		#endregion  Delete


		#endregion BasicMethod

	
		#region Search


		/// <summary>
		/// 获得列表
		/// </summary>
		public List<T> Search<T>(
		    string customerToken,
			Guid? WholeResultId,
			Guid? TrainOutId,
			int? AuditState,
			string Creator,
			DateTime? AddTime,
			string UpdatePerson,
			DateTime? UpdateTime,
			int? DelSign,
			PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult,new()
		{
			StringBuilder strSql=new StringBuilder();
			List<SqlParameter> parameters=new List<SqlParameter>();
			// The constant 1=1 lets every optional filter below start with AND. For example,
			// TrainOutId = X and AuditState = 1 with all else null yields WHERE 1=1 AND
			// [TrainOutId] = @TrainOutId AND [AuditState] = @AuditState with two parameters, while
			// all nulls return every row, paged.
			strSql.Append("select * FROM tdTraMS_TrainOutWholeResult where 1=1 ");
			if (WholeResultId != null)
			{
				strSql.Append(" AND [WholeResultId] = @WholeResultId ");
				SqlParameter parameter=new SqlParameter("@WholeResultId", SqlDbType.UniqueIdentifier,16){SqlValue= WholeResultId.Value};
				parameters.Add(parameter);
			}
			if (TrainOutId != null)
			{
				strSql.Append(" AND [TrainOutId] = @TrainOutId ");
				SqlParameter parameter=new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier,16){SqlValue= TrainOutId.Value};
				parameters.Add(parameter);
			}
			if (AuditState != null)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
				SqlParameter parameter=new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue= AuditState.Value};
				parameters.Add(parameter);
			}
			if (Creator != null)
			{
				// Creator and UpdatePerson are compared with LIKE, so the caller supplies any %
				// wildcards; a value without wildcards behaves as an exact match.
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter parameter=new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue= Creator};
				parameters.Add(parameter);
			}
			if (AddTime != null)
			{
				// AddTime and UpdateTime use equality, so a filter value must match the stored
				// instant exactly, not just its date.
				strSql.Append(" AND [AddTime] = @AddTime ");
				SqlParameter parameter=new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue= AddTime.Value};
				parameters.Add(parameter);
			}
			if (UpdatePerson != null)
			{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				SqlParameter parameter=new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue= UpdatePerson};
				parameters.Add(parameter);
			}
			if (UpdateTime != null)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter parameter=new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue= UpdateTime.Value};
				parameters.Add(parameter);
			}
			if (DelSign != null)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
				SqlParameter parameter=new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue= DelSign.Value};
				parameters.Add(parameter);
			}

			var parameterItems = parameters.ToArray();

		    // The same parameter array serves the paged SQL and its execution, so the names
		    // appended to strSql above must stay in step with the array.
		    string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameterItems, pageInfo);
			DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterItems);
		    // Rows are mapped to T, which the constraint requires to be the model type or a
		    // subclass with a parameterless constructor.
		    return TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult.DataTableToList<T>(dataTable);
		}
		#endregion
	}
}
