/*
 * Stores special-period types in tdTraMS_GQSpecialType and implements IGQSpecialType with add,
 * update, physical delete and filtered search. GetModelPara maps a model to seven typed parameters
 * shared by insertsql and updatesql, sending null strings and a null UpdateTime as database NULLs.
 * Search starts from WHERE 1=1 and appends one AND condition per non-null filter. It then lets
 * SqlHelper_Extend.DoPageInfo apply the PageInfo and converts the resulting table through the
 * model's DataTableToList. Each call obtains its SQL helper from the customer token.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
    /// <summary>
    /// 行车特殊时期类型
    /// </summary>
    public class GQSpecialType : IGQSpecialType
    {
		/// <summary>
		/// Both statements use the same seven parameter names, which is what lets one GetModelPara
		/// array serve either of them.
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_GQSpecialType]([TypeId],[TypeName],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime]) values (@TypeId,@TypeName,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime)";
		/// <summary>
		/// TypeId appears only in the WHERE clause, so the key is never changed. All other columns,
		/// including Creator and CreateTime, are overwritten from the model.
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_GQSpecialType] set [TypeName]=@TypeName,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime WHERE [TypeId]=@TypeId";

        /// <summary>
        /// 特殊参数
        /// </summary>
        /// <param name="model">Model</param>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQSpecialType model)
		{
			// The declared sizes are 16 for the GUID, 64 for TypeName and 32 for the user names.
			// TypeId, DeleteSign and CreateTime are passed as they are, while a null TypeName,
			// Creator, UpdateUser or UpdateTime is sent as DBNull.Value and stored as NULL.
			SqlParameter[] parameters = {
					new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier,16){ SqlValue = model.TypeId},
                    new SqlParameter("@TypeName", SqlDbType.NVarChar,64){ SqlValue = model.TypeName??(object)DBNull.Value},
				    new SqlParameter("@DeleteSign", SqlDbType.Int,4){ SqlValue = model.DeleteSign},
                    new SqlParameter("@Creator", SqlDbType.VarChar,32){ SqlValue = model.Creator??(object)DBNull.Value},
				    new SqlParameter("@CreateTime", SqlDbType.DateTime){ SqlValue = model.CreateTime},
                    new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){ SqlValue = model.UpdateUser??(object)DBNull.Value},
				    new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue = model.UpdateTime??(object)DBNull.Value}                    };
			return parameters;
		}
			
		#region 实体方法
		/// <summary>
		/// 新增数据实体
		/// <param name="model">实体对象</param>
		/// <returns>bool</returns>
		public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQSpecialType model)
		{
            // The array is copied into a list for the ExecuteNonQuery overload used here. The
            // method returns true when at least one row was inserted.
            List<SqlParameter> paras = GetModelPara(model).ToList();
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, paras, CommandType.Text) > 0;
        }
		/// <summary>
		/// 更新数据实体
		/// <param name="model">实体对象</param>
		/// <returns>bool</returns>
		public bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQSpecialType model)
		{
            List<SqlParameter> paras = GetModelPara(model).ToList();
            // Returns false when no row has the model's TypeId, because the WHERE then matches
            // nothing.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, paras, CommandType.Text) > 0;
        }
		/// <summary>
		/// 删除数据实体
		/// <param name="TypeId">主键呀</param>
		/// <returns>bool</returns>
		public bool Delete(string customerToken,Guid TypeId)
		{
			// Removes the row outright, unlike the DeleteSign column that Search can filter on.
			// The method returns false when no row matched.
			string sql = "DELETE FROM [tdTraMS_GQSpecialType] WHERE " +
							" [TypeId]=@TypeId ";
			SqlParameter[] parameters = {
					new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier,16){ SqlValue = TypeId}};
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameters, CommandType.Text) > 0;
		}



        /// <summary>
        /// 查询返回简单实体
        /// <param name="TypeId">查询参数，为NONE时不加入查询条件</param>
        /// <param name="TypeName">查询参数，为NONE时不加入查询条件</param>
        /// <param name="DeleteSign">查询参数，为NONE时不加入查询条件</param>
        /// <param name="Creator">查询参数，为NONE时不加入查询条件</param>
        /// <param name="CreateTime">查询参数，为NONE时不加入查询条件</param>
        /// <param name="UpdateUser">查询参数，为NONE时不加入查询条件</param>
        /// <param name="UpdateTime">查询参数，为NONE时不加入查询条件</param>
        /// <returns>T(Model)</returns>
        public List<T> Search<T>(string customerToken, Guid? TypeId, string TypeName, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQSpecialType, new()
		{
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> lstParams = new List<SqlParameter>();
			// WHERE 1=1 lets every filter be appended with a leading AND, whichever filters are
			// present. With all filters null, the query returns every row, subject to paging.
			strSql.Append("SELECT * FROM [tdTraMS_GQSpecialType] WHERE 1=1 ");

            if (TypeId !=  null)
			{
				strSql.Append(" AND [TypeId] = @TypeId ");
				SqlParameter para = new SqlParameter("@TypeId",SqlDbType.UniqueIdentifier,16){SqlValue = TypeId.Value};
				lstParams.Add(para);
			}

            // Only null skips a string filter, so an empty string still adds a condition. The
            // value goes to LIKE unchanged with no wildcards added: "Night" matches only that
            // name, apart from LIKE pattern characters, while "%Night%" matches any name
            // containing it.
            if (TypeName != null)
            {
                strSql.Append(" AND [TypeName] like @TypeName ");
                SqlParameter para = new SqlParameter("@TypeName", SqlDbType.NVarChar, 64) { SqlValue = TypeName };
                lstParams.Add(para);
            }
            if (DeleteSign !=  null)
			{
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
				SqlParameter para = new SqlParameter("@DeleteSign",SqlDbType.Int,4){SqlValue = DeleteSign.Value};
				lstParams.Add(para);
			}

            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                lstParams.Add(para);
            }
            // Date filters use exact equality, so only rows holding that precise timestamp match.
            if (CreateTime !=  null)
			{
				strSql.Append(" AND [CreateTime] = @CreateTime ");
				SqlParameter para = new SqlParameter("@CreateTime",SqlDbType.DateTime){SqlValue = CreateTime.Value};
				lstParams.Add(para);
			}

            if (UpdateUser != null)
            {
                strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter para = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                lstParams.Add(para);
            }
            if (UpdateTime !=  null)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter para = new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue = UpdateTime.Value};
				lstParams.Add(para);
			}
			SqlParameter[] parameters = lstParams.ToArray();
            // The builder and parameters go to the paging helper, which returns the SQL text that
            // is then executed with the same parameter array.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);

            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
			// Rows are turned into T objects by the model's static DataTableToList.
			return TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQSpecialType.DataTableToList<T>(dt);
		}
		#endregion
	}
}
