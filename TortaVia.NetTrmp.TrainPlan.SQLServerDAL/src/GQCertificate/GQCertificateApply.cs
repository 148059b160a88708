/*
 * Persists rows of tdTraMS_GQCertificateApply, keyed by ApplyId, and looks them up by any mix of
 * filters. Add and Update share GetModelPara, whose named parameters bind to insertsql and
 * updatesql. Delete removes one row by ApplyId. Search builds the WHERE clause from the non-null
 * arguments, hands it with pageInfo to the helper's DoPageInfo, runs the returned SQL, and
 * converts the table with the model's DataTableToList. All SQL goes through the helper that
 * DBConnection.GetSqlHelper returns for customerToken.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using GQCertificateApplyModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateApply;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
	/// <summary>
	/// GQCertificateApply
	/// </summary>
	public class GQCertificateApply : IGQCertificateApply
	{

		#region  BasicMethod
		public static readonly string insertsql = @"insert into [tdTraMS_GQCertificateApply]([ApplyId],[ApplyType],[ProjectId],[AuditState],[Remark],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign],[CompanyId]) values (@ApplyId,@ApplyType,@ProjectId,@AuditState,@Remark,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign,@CompanyId)";
		/// <summary>
		/// The SET clause lists ProjectId before ApplyType, unlike the insert. This does not matter
		/// because parameters bind by name. ApplyId stays the key and is never updated.
		/// </summary>
		public static readonly string updatesql = @"update [tdTraMS_GQCertificateApply] set [ProjectId]=@ProjectId,[ApplyType]=@ApplyType,[AuditState]=@AuditState,[Remark]=@Remark,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign,[CompanyId]=@CompanyId WHERE [ApplyId]=@ApplyId";

		public static SqlParameter[] GetModelPara(GQCertificateApplyModel model)
		{
			// ProjectId, UpdateTime and the string members become DBNull.Value when null;
			// ApplyType, AuditState, DeleteSign and CreateTime are sent as they are. For example,
			// a model with ProjectId null stores NULL in that column.
			SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@ApplyId", SqlDbType.UniqueIdentifier,16){ SqlValue=model.ApplyId},
				new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier,16){ SqlValue=(model.ProjectId==null?(object)DBNull.Value: model.ProjectId.Value)},
				new SqlParameter("@ApplyType", SqlDbType.Int,4){ SqlValue=model.ApplyType},
				new SqlParameter("@AuditState", SqlDbType.Int,4){ SqlValue=model.AuditState},
				new SqlParameter("@Remark", SqlDbType.NVarChar,256){ SqlValue=(object)model.Remark??DBNull.Value},
				new SqlParameter("@Creator", SqlDbType.VarChar,32){ SqlValue=(object)model.Creator??DBNull.Value},
				new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
				new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){ SqlValue=(object)model.UpdateUser??DBNull.Value},
				new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(model.UpdateTime==null?(object)DBNull.Value: model.UpdateTime.Value)},
				new SqlParameter("@DeleteSign", SqlDbType.Int,4){ SqlValue=model.DeleteSign},
				new SqlParameter("@CompanyId", SqlDbType.VarChar,32){ SqlValue=(object)model.CompanyId??DBNull.Value},
			};

			return parameters;
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken, GQCertificateApplyModel model)
		{
			// Returns true when the insert affects at least one row.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, GQCertificateApplyModel model)
		{
			// Replaces every non-key column, including Creator, CreateTime and CompanyId, with the
			// model's values. An unknown ApplyId affects nothing and returns false.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid ApplyId)
		{

			StringBuilder strSql = new StringBuilder();
			strSql.Append("DELETE FROM [tdTraMS_GQCertificateApply] WHERE  [ApplyId]=@ApplyId ");
			SqlParameter[] parameters = {
					new SqlParameter("@ApplyId", SqlDbType.UniqueIdentifier,16){ SqlValue=ApplyId}			};

			// This is a physical delete by ApplyId; the DeleteSign column is not involved.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text) > 0;
		}


		/// <summary>
		/// 根据GUID查询
		/// </summary>
		public List<T> Search<T>(string customerToken, Guid? ApplyId, Guid? ProjectId, int? AuditState, string Remark, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, string CompanyId, PageInfo pageInfo) where T : GQCertificateApplyModel, new()
		{
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> list = new List<SqlParameter>();
			// Each non-null argument appends " AND ..." after WHERE 1=1. For example, AuditState
			// and CompanyId give "... WHERE 1=1 AND [AuditState] = @AuditState AND [CompanyId]
			// like @CompanyId" with two parameters in that order.
			strSql.Append("SELECT * FROM [tdTraMS_GQCertificateApply] WHERE 1=1 ");
			if (ApplyId != null)
			{
				strSql.Append(" AND [ApplyId] = @ApplyId ");
				SqlParameter para = new SqlParameter("@ApplyId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ApplyId.Value };
				list.Add(para);
			}
			// A null ProjectId means no filter, so this argument cannot select rows whose
			// ProjectId is NULL. A value matches only rows with that ProjectId.
			if (ProjectId != null)
			{
				strSql.Append(" AND [ProjectId] = @ProjectId ");
				SqlParameter para = new SqlParameter("@ProjectId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProjectId.Value };
				list.Add(para);
			}
			if (AuditState != null)
			{
				strSql.Append(" AND [AuditState] = @AuditState ");
				SqlParameter para = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
				list.Add(para);
			}
			if (Remark != null)
			{
				strSql.Append(" AND [Remark] like @Remark ");
				SqlParameter para = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
				list.Add(para);
			}
			// Creator and UpdateUser use LIKE with the string as given, so partial matches need %
			// or _ in the argument.
			if (Creator != null)
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
				list.Add(para);
			}
			// Date filters compare for equality, so only rows with exactly that DateTime value
			// match.
			if (CreateTime != null)
			{
				strSql.Append(" AND [CreateTime] = @CreateTime ");
				SqlParameter para = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
				list.Add(para);
			}
			if (UpdateUser != null)
			{
				strSql.Append(" AND [UpdateUser] like @UpdateUser ");
				SqlParameter para = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
				list.Add(para);
			}
			if (UpdateTime != null)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
				list.Add(para);
			}
			// DeleteSign filters like any other column; leaving it null returns rows with every
			// flag value.
			if (DeleteSign != null)
			{
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
				SqlParameter para = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
				list.Add(para);
			}
			// CompanyId is compared with LIKE, so a % or _ supplied by the caller widens the
			// match. Without them, only that exact value matches.
			if (CompanyId != null)
			{
				strSql.Append(" AND [CompanyId] like @CompanyId ");
				SqlParameter para = new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { SqlValue = CompanyId };
				list.Add(para);
			}


			// The same parameter array is handed to DoPageInfo and to ExecuteDataTable, so the
			// paged text runs with the filter values collected above.
			var parameters = list.ToArray();
			string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
			DataTable tabl = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
			// Returns the rows as T objects through the model's DataTableToList.
			return GQCertificateApplyModel.DataTableToList<T>(tabl);
		}

		#endregion  BasicMethod
	}
}
