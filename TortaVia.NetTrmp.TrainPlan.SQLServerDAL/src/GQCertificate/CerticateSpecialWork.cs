/*
 * Stores and queries rows of the tdTraMS_CerticateSpecialWork table, whose columns are Name,
 * OrderNum, Year, a DeleteSign flag, and the Creator, CreateTime, UpdateUser and UpdateTime
 * columns. GetModelPara turns a model into named parameters that the insert and update statements
 * share. Delete removes a row outright by ID. Search adds one condition per non-null argument,
 * then pages the query and maps the rows through the SQL helper and the model's DataTableToList.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CerticateSpecialWorkModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
	/// <summary>
	/// CerticateSpecialWork:资格证特殊种类
	/// </summary>
	public class CerticateSpecialWork : ICerticateSpecialWork
	{
		
		#region  BasicMethod
		public static readonly string insertsql = @"insert into [tdTraMS_CerticateSpecialWork]([ID],[Name],[OrderNum],[Year],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@ID,@Name,@OrderNum,@Year,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
		/// <summary>
		/// Every column except ID is rewritten, including Creator and CreateTime, so callers must
		/// carry the original creation values in the model or those values are replaced.
		/// </summary>
		public static readonly string updatesql = @"update [tdTraMS_CerticateSpecialWork] set [Name]=@Name,[OrderNum]=@OrderNum,[Year]=@Year,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [ID]=@ID";

		public static SqlParameter[] GetModelPara(CerticateSpecialWorkModel model)
		{
			// OrderNum, Year and UpdateTime become DBNull.Value when unset. The (object) cast lets
			// both branches of each conditional share a type. Name, DeleteSign and CreateTime are
			// passed without a null check.
			SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){ SqlValue=model.ID},
				new SqlParameter("@Name", SqlDbType.NVarChar,36){ SqlValue=model.Name},
				new SqlParameter("@OrderNum", SqlDbType.Int,4){ SqlValue=(model.OrderNum==null?(object)DBNull.Value: model.OrderNum.Value)},
				new SqlParameter("@Year", SqlDbType.Int,4){ SqlValue=(model.Year==null?(object)DBNull.Value: model.Year.Value)},
				new SqlParameter("@DeleteSign", SqlDbType.Int,4){ SqlValue=model.DeleteSign},
				new SqlParameter("@Creator", SqlDbType.VarChar,32){ SqlValue=(object)model.Creator??DBNull.Value},
				new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue=model.CreateTime},
				new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){ SqlValue=(object)model.UpdateUser??DBNull.Value},
				new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(model.UpdateTime==null?(object)DBNull.Value: model.UpdateTime.Value)}
			};

			return parameters;
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken, CerticateSpecialWorkModel model)
		{
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, CerticateSpecialWorkModel model)
		{
			// Returns false when no row matches model.ID.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid ID)
		{

			StringBuilder strSql = new StringBuilder();
			// This removes the row itself; DeleteSign is neither read nor set here.
			strSql.Append("DELETE FROM [tdTraMS_CerticateSpecialWork] WHERE  [ID]=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){ SqlValue=ID}			};

			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text) > 0;
		}


		/// <summary>
		/// 根据GUID查询
		/// </summary>
		public List<T> Search<T>(string customerToken, Guid? ID, string Name, int? OrderNum, int? Year, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : CerticateSpecialWorkModel, new()
		{
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> list = new List<SqlParameter>();
			// Conditions are appended after WHERE 1=1, so any subset of arguments composes. For
			// example, Year and DeleteSign together give "... WHERE 1=1 AND [Year] = @Year AND
			// [DeleteSign] = @DeleteSign".
			strSql.Append("SELECT * FROM [tdTraMS_CerticateSpecialWork] WHERE 1=1 ");
			if (ID != null)
			{
				strSql.Append(" AND [ID] = @ID ");
				SqlParameter para = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16) { SqlValue = ID.Value };
				list.Add(para);
			}
			if (Name != null)
			{
				// Name, Creator and UpdateUser use LIKE with the caller's string as the pattern,
				// so matching is exact unless the string contains % or _.
				strSql.Append(" AND [Name] like @Name ");
				SqlParameter para = new SqlParameter("@Name", SqlDbType.NVarChar, 64) { SqlValue = Name };
				list.Add(para);
			}
			if (OrderNum != null)
			{
				strSql.Append(" AND [OrderNum] = @OrderNum ");
				SqlParameter para = new SqlParameter("@OrderNum", SqlDbType.Int, 4) { SqlValue = OrderNum.Value };
				list.Add(para);
			}
			if (Year != null)
			{
				strSql.Append(" AND [Year] = @Year ");
				SqlParameter para = new SqlParameter("@Year", SqlDbType.Int, 4) { SqlValue = Year.Value };
				list.Add(para);
			}
			// DeleteSign is an ordinary filter. Passing null returns rows whatever their flag, so
			// callers who want one flag value must pass it.
			if (DeleteSign != null)
			{
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
				SqlParameter para = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
				list.Add(para);
			}
			if (Creator != null)
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
				list.Add(para);
			}
			if (CreateTime != null)
			{
				// Times are matched by equality, so a CreateTime filter finds only rows stored
				// with exactly that DateTime value.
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


			var parameters = list.ToArray();
			// DoPageInfo receives the statement, its parameters and pageInfo. The text it returns
			// is what runs against the same parameters.
			string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
			DataTable tabl = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
			// Rows are mapped to T through the model's static DataTableToList, so T can be the
			// model or a subclass with a parameterless constructor.
			return CerticateSpecialWorkModel.DataTableToList<T>(tabl);
		}

		#endregion  BasicMethod
	}
}
