/*
 * Stores and reads rows of the tdTraMS_SkillType table for a tenant: every method gets a SQL
 * helper for the given customerToken from DBConnection and runs parameterized text commands
 * through it. Add and Update share GetModelPara and the static insertsql and updatesql strings, so
 * all three must keep the same @ID, @Name and @DelSign names. Search builds its WHERE clause from
 * whichever filters are given, then hands it to the helper's paging step before turning the
 * resulting table into model objects.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.Utility.DataBase;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
	/// <summary>
	/// 技能类型
	/// </summary>
	public class SkillType : TortaVia.NetTrmp.TrainPlan.IDAL.Common.ISkillType
	{
		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public SkillType()
		{

		}

		#endregion

		#region SqlParameter

		/// <summary>
		/// 获取model参数
		/// </summary>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType model)
		{
			// Sizes match the column types assumed by both statements below: Int for ID and
			// DelSign, and NVarChar of 64 for Name.
			SqlParameter[] parameters = {
				new SqlParameter("@ID", SqlDbType.Int, 4),
				new SqlParameter("@Name", SqlDbType.NVarChar, 64),
				new SqlParameter("@DelSign", SqlDbType.Int, 4)          
			};
			// Values bind by parameter name, so the insert and the update can both reuse this one
			// array even though they list the columns in a different order.
			parameters[0].Value = model.ID;
			parameters[1].Value = model.Name;
			parameters[2].Value = model.DelSign;
			return parameters;
		}

		#endregion

		#region 查询

		/// <summary>
		/// 查询存在情况
		/// </summary>
		/// <param name="customerToken">租户标识</param>
		/// <param name="ID">主键</param>
		/// <returns></returns>
		public bool Exists(string customerToken, int ID)
		{
			StringBuilder strSql = new StringBuilder();
			// count(1) with a filter on the key gives 0 or 1 rows counted; the helper's Exists
			// turns that count into the result.
			strSql.Append("select count(1) from [tdTraMS_SkillType]");
			strSql.Append(" where  [ID]=@ID ");
			List<SqlParameter> paramsList = new List<SqlParameter>
			{

				new SqlParameter("@ID", SqlDbType.Int,4){Value = ID},
			};

			return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), paramsList.ToArray());
		}

		#endregion

		#region 增删改

		/// <summary>
		/// 新增记录
		/// </summary>
		/// <param name="customerToken">租户标识</param>
		/// <param name="model">SkillType数据模型</param>
		/// <returns>新增是否成功</returns>
		public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType model)
		{
			SqlParameter[] parameters = GetModelPara(model);

			// The insert writes ID explicitly, so the caller must supply a key that is not already
			// used; the method returns true only if at least one row was written.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, parameters, CommandType.Text) > 0;
		}

		/// <summary>   
		/// 更新记录
		/// </summary>
		/// <param name="customerToken">租户标识</param>
		/// <param name="model">SkillType数据模型</param>
		/// <returns>更新是否成功</returns>
		public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType model)
		{
			SqlParameter[] parameters = GetModelPara(model);

			// Returns false when no row has the model's ID, since then zero rows are affected.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, parameters, CommandType.Text) > 0;
		}

		/// <summary>
		/// 根据主键ID删除记录  
		/// </summary>
		/// <param name="customerToken">租户标识</param>
		/// <param name="ID">主键ID</param>
		/// <returns>删除是否成功</returns>
		public bool Delete(string customerToken, int ID)
		{
			StringBuilder strSql = new StringBuilder();
			// Physically removes the row rather than changing its DelSign value.
			strSql.Append("delete from [tdTraMS_SkillType] ");
			strSql.Append(" where  [ID]=@ID ");
			List<SqlParameter> paramsList = new List<SqlParameter>
			{

				new SqlParameter("@ID", SqlDbType.Int,4){Value = ID},
			};

			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paramsList.ToArray(), CommandType.Text) > 0;
		}

		#endregion

		#region 单表查询返回Model/List

		/// <summary>
		/// 读取SkillType查询记录
		/// </summary>
		/// <typeparam name="T">SkillType数据模型</typeparam>
		/// <param name="customerToken">租户标识</param>
		/// <param name="ID">主键</param>
		/// <param name="Name"></param>
		/// <param name="DelSign"></param>
		/// <param name="pageInfo">分页查询参数</param>
		/// <returns>查询得到的数据</returns>
		public T[] Search<T>(string customerToken, int? ID, string Name, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType, new()
		{
			StringBuilder strSql = new StringBuilder();

			List<SqlParameter> paramsList = new List<SqlParameter>();
			// The constant 1=1 lets every optional filter below start with AND, whichever ones are
			// present.
			strSql.Append("select [ID],[Name],[DelSign] FROM tdTraMS_SkillType where 1=1 ");
			if (ID != null)
			{
				strSql.Append(" AND [ID] = @ID ");
				paramsList.Add(new SqlParameter("@ID", SqlDbType.Int, 4) { Value = ID });
			}
			if (!string.IsNullOrWhiteSpace(Name))
			{
				// No wildcards are added here, so unless the caller puts % or _ into Name this
				// behaves like an equality match.
				strSql.Append(" AND [Name] like @Name ");
				paramsList.Add(new SqlParameter("@Name", SqlDbType.NVarChar, 64) { Value = Name });
			}
			if (DelSign != null)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
				paramsList.Add(new SqlParameter("@DelSign", SqlDbType.Int, 4) { Value = DelSign });
			}
			SqlParameter[] parameters = paramsList.ToArray();
			// The helper receives the built query, the parameters and pageInfo, and returns the
			// SQL text that is actually run on the next line.
			string strSql_count = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
			// The same parameter array is bound to the SQL returned by DoPageInfo.
			DataTable table = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql_count, parameters, CommandType.Text);
			return TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType.DataTableToArray<T>(table);
		}

		#endregion

		#region SQL语句

		/// <summary>
		/// 新增语句
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_SkillType]([ID],[Name],[DelSign]) values (@ID,@Name,@DelSign)";

		/// <summary>
		/// 更新语句
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_SkillType] set [Name]=@Name,[DelSign]=@DelSign where [ID]=@ID";

		#endregion
	}

}
