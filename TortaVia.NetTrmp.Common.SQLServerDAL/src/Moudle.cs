/*
 * Reads and writes rows of the tdcom_Moudle table, keyed by an integer ID, through SqlHelper with
 * parameterised SQL. Exists, Add, Update and Delete each build one fixed statement and report
 * success from the helper's result. Search assembles a filter clause from whichever arguments are
 * given. Then, depending on pageInfo, it either counts and pages the query or only appends
 * sorting, and returns a DataTable.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.IDAL;
using TortaVia.Utility.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.DBUtility;

namespace TortaVia.NetTrmp.Common.SQLServerDAL	
{
	/// <summary>
	/// 数据访问类:Moudle
	/// </summary>
	public class Moudle : IMoudle
	{
		public Moudle()
		{}
		#region  BasicMethod


		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from tdcom_Moudle");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			return SqlHelper.Exists(strSql.ToString(),parameters);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(Model.Moudle model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into tdcom_Moudle(");
			strSql.Append("ID,MoudleName,Code,Flag,DefaultPage)");
			strSql.Append(" values (");
			strSql.Append("@ID,@MoudleName,@Code,@Flag,@DefaultPage)");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@MoudleName", SqlDbType.NVarChar,32),
					new SqlParameter("@Code", SqlDbType.VarChar,16),
					new SqlParameter("@Flag", SqlDbType.Int,4),
					new SqlParameter("@DefaultPage", SqlDbType.VarChar,512)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.MoudleName;
			parameters[2].Value = model.Code;
			parameters[3].Value = model.Flag;
			// A null DefaultPage is stored as SQL NULL. The other four columns are passed as they
			// stand.
			if (model.DefaultPage != null)
				parameters[4].Value = model.DefaultPage;
			else
				parameters[4].Value = DBNull.Value;

			// True when the insert affected a row. ID is supplied by the caller and is not
			// generated here.
			int result = SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters,CommandType.Text);
            return result > 0;
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(Model.Moudle model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update tdcom_Moudle set ");
			strSql.Append("MoudleName=@MoudleName,");
			strSql.Append("Code=@Code,");
			strSql.Append("Flag=@Flag,");
			strSql.Append("DefaultPage=@DefaultPage");
			// ID is only the key and is never changed. If no row has that ID, nothing is updated
			// and the method returns false.
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@MoudleName", SqlDbType.NVarChar,32),
					new SqlParameter("@Code", SqlDbType.VarChar,16),
					new SqlParameter("@Flag", SqlDbType.Int,4),
					new SqlParameter("@DefaultPage", SqlDbType.VarChar,512)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.MoudleName;
			parameters[2].Value = model.Code;
			parameters[3].Value = model.Flag;
			if (model.DefaultPage != null)
				parameters[4].Value = model.DefaultPage;
			else
				parameters[4].Value = DBNull.Value;

			int result = SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters,CommandType.Text);
            return result > 0;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from tdcom_Moudle ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			// False means no row had this ID.
			int result = SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters,CommandType.Text);
            return result > 0;
		}

		/// <summary>
		/// 搜索数据
		/// </summary>
		public DataTable Search(int? ID,string MoudleName,string Code,int? Flag,bool IsSearchDefaultPage,string DefaultPage,PageInfo pageInfo)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ID,MoudleName,Code,Flag,DefaultPage ");
			strSql.Append(" FROM tdcom_Moudle ");
			// The always-true condition lets every optional filter below begin with ' and ',
			// whichever of them are added.
			strSql.Append(" where 1=1 ");
        	// All five parameters are created up front and each one gets a value, DBNull when its
        	// filter is off. This lets the same array go to the count, paging and query calls.
        	SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@MoudleName", SqlDbType.NVarChar,32),
					new SqlParameter("@Code", SqlDbType.VarChar,16),
					new SqlParameter("@Flag", SqlDbType.Int,4),
					new SqlParameter("@DefaultPage", SqlDbType.VarChar,512)};
        	if(ID!=null)
			{
				strSql.Append(" and ID=@ID ");
				parameters[0].Value = ID.Value;
			}
			else
			{
				parameters[0].Value = DBNull.Value;
			}

			// A blank or whitespace-only name adds no filter. A non-blank value goes to like
			// unchanged, so it matches exactly unless the caller includes % or _ wildcards; for
			// example, 'Sys%' matches every name starting with Sys.
			if(string.IsNullOrWhiteSpace(MoudleName))
			{
				parameters[1].Value = DBNull.Value;
			}
			else
			{
				strSql.Append(" and MoudleName like @MoudleName ");
				parameters[1].Value = MoudleName;
			}

			if(string.IsNullOrWhiteSpace(Code))
			{
				parameters[2].Value = DBNull.Value;
			}
			else
			{
				strSql.Append(" and Code like @Code ");
				parameters[2].Value = Code;
			}

			if(Flag!=null)
			{
				strSql.Append(" and Flag=@Flag ");
				parameters[3].Value = Flag.Value;
			}
			else
			{
				parameters[3].Value = DBNull.Value;
			}

			// Only here does a blank value select something. With IsSearchDefaultPage set, an
			// empty or whitespace DefaultPage matches rows whose DefaultPage is null, while a
			// non-blank one is matched with like.
			if(IsSearchDefaultPage)
			{
				if (string.IsNullOrWhiteSpace(DefaultPage))
				{
					strSql.Append(" and DefaultPage is null ");
					parameters[4].Value = DBNull.Value;
				}
				else
				{
					strSql.Append(" and DefaultPage like @DefaultPage ");
					parameters[4].Value = DefaultPage;
				}
			}
			else
			{
				parameters[4].Value = DBNull.Value;
			}

			string finalSql=strSql.ToString();
			// With pageInfo null, the query runs unsorted and unpaged. When paging, the total must
			// be counted on finalSql before PreparePageCommand replaces it with the paged form.
			if(pageInfo!=null)
			{
				if(pageInfo.IsPage)
				{
					SqlHelper.GetCountInfo(finalSql, pageInfo, parameters);
					finalSql=SqlHelper.PreparePageCommand(finalSql, pageInfo, parameters);
				}
				else
				{
					finalSql=SqlHelper.AppendSortString(finalSql, pageInfo);
				}

			}

			return SqlHelper.ExecuteDataTable(finalSql, parameters);

		}

		#endregion  BasicMethod
	}
}
