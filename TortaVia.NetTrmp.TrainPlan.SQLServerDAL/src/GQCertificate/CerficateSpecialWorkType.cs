/*
 * Reads and writes rows of the tdTraMS_CerficateSpecialWorkType table. Add and Update run the
 * fixed insertsql and updatesql statements with the parameters built by GetModelPara. Delete
 * removes a row by ID. Search builds a filtered SELECT, passes it with pageInfo through the
 * helper's DoPageInfo, and maps the result table to model objects. The class keeps no state; every
 * call gets its SQL helper from customerToken.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CerficateSpecialWorkTypeModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerficateSpecialWorkType;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
	/// <summary>
	/// CerficateSpecialWorkType
	/// </summary>
	public class CerficateSpecialWorkType : ICerficateSpecialWorkType
	{

		#region  BasicMethod
		/// <summary>
		/// Parameters bind by name, so these placeholder names must match the ones created in
		/// GetModelPara.
		/// </summary>
		public static readonly string insertsql = @"insert into [tdTraMS_CerficateSpecialWorkType]([ID],[OperationID],[Name],[Category],[OrderNum],[Remark]) values (@ID,@OperationID,@Name,@Category,@OrderNum,@Remark)";
		/// <summary>
		/// ID is used only in the WHERE clause, so the key never changes. Every other column is
		/// overwritten from the model, so a partly filled model also writes its unset fields.
		/// </summary>
		public static readonly string updatesql = @"update [tdTraMS_CerficateSpecialWorkType] set [OperationID]=@OperationID,[Name]=@Name,[Category]=@Category,[OrderNum]=@OrderNum,[Remark]=@Remark WHERE [ID]=@ID";

		public static SqlParameter[] GetModelPara(CerficateSpecialWorkTypeModel model)
		{
			// A new array is built on each call, so Add and Update never share parameter objects.
			// A null Name, OrderNum or Remark is sent as DBNull.Value; for example, OrderNum null
			// stores NULL and OrderNum 3 stores 3.
			SqlParameter[] parameters = new SqlParameter[]
			{
				new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16){ SqlValue=model.ID},
				new SqlParameter("@OperationID", SqlDbType.UniqueIdentifier,16){ SqlValue=model.OperationID},
				new SqlParameter("@Name", SqlDbType.NVarChar,64){ SqlValue=(object)model.Name??DBNull.Value},
				new SqlParameter("@Category", SqlDbType.NVarChar,64){ SqlValue=model.Category},
				new SqlParameter("@OrderNum", SqlDbType.Int){ SqlValue=(model.OrderNum==null?(object)DBNull.Value: model.OrderNum.Value)},
				new SqlParameter("@Remark", SqlDbType.NVarChar,256){ SqlValue=(object)model.Remark??DBNull.Value}
			};

			return parameters;
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken, CerficateSpecialWorkTypeModel model)
		{
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken, CerficateSpecialWorkTypeModel model)
		{
			// Returns false when no row has the model's ID, because zero rows are affected.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid ID)
		{

			StringBuilder strSql = new StringBuilder();
			strSql.Append("DELETE FROM [tdTraMS_CerficateSpecialWorkType] WHERE  [ID]=@ID ");
			// Deleting an ID that does not exist affects zero rows and returns false.
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier){ SqlValue=ID}			};

			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text) > 0;
		}


		/// <summary>
		/// 根据GUID查询
		/// </summary>
		public List<T> Search<T>(string customerToken, Guid? ID, Guid? OperationID, string Name, string Category, int? OrderNum, string Remark, PageInfo pageInfo) where T : CerficateSpecialWorkTypeModel, new()
		{
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> list = new List<SqlParameter>();
			// WHERE 1=1 lets each filter append " AND ..." without tracking whether it is the
			// first. With ID and Name given, the text becomes "... WHERE 1=1 AND [ID] = @ID AND
			// [Name] like @Name" with two parameters; with no filters, every row is selected.
			strSql.Append("SELECT * FROM [tdTraMS_CerficateSpecialWorkType] WHERE 1=1 ");
			if (ID != null)
			{
				strSql.Append(" AND [ID] = @ID ");
				SqlParameter para = new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID.Value };
				list.Add(para);
			}
			if (OperationID != null)
			{
				strSql.Append(" AND [OperationID] = @OperationID ");
				SqlParameter para = new SqlParameter("@OperationID", SqlDbType.UniqueIdentifier) { SqlValue = OperationID.Value };
				list.Add(para);
			}
			if (Name != null)
			{
				// Only null skips a filter. Text filters use LIKE with the value as given, so
				// wildcards apply only if the caller includes % or _.
				strSql.Append(" AND [Name] like @Name ");
				SqlParameter para = new SqlParameter("@Name", SqlDbType.NVarChar, 64) { SqlValue = Name };
				list.Add(para);
			}
			if (Category != null)
			{
				strSql.Append(" AND [Category] like @Category ");
				SqlParameter para = new SqlParameter("@Category", SqlDbType.NVarChar, 64) { SqlValue = Category };
				list.Add(para);
			}
			if (OrderNum != null)
			{
				strSql.Append(" AND [OrderNum] = @OrderNum ");
				SqlParameter para = new SqlParameter("@OrderNum", SqlDbType.Int, 4) { SqlValue = OrderNum.Value };
				list.Add(para);
			}
			if (Remark != null)
			{
				strSql.Append(" AND [Remark] like @Remark ");
				SqlParameter para = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
				list.Add(para);
			}


			var parameters = list.ToArray();
			// The text returned by DoPageInfo, not strSql itself, is what runs, with the same
			// parameter array.
			string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
			DataTable tabl = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
			return CerficateSpecialWorkTypeModel.DataTableToList<T>(tabl);
		}

		#endregion  BasicMethod
	}
}
