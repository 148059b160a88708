/*
 * Reads and writes rows of the tdcom_PeopleManageSkill table. Each method builds its own SQL text
 * and hands it to SqlHelper to run. Single-row operations key on the integer ID column and pass
 * their values as typed SqlParameters. Write operations return true when at least one row was
 * affected. GetModel maps one row onto a model object, while the GetList overloads return raw
 * DataTables and splice caller-supplied filter, field and order text straight into the statement.
 * No state is shared between calls, so methods can be called in any order.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.IDAL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.DBUtility;
namespace TortaVia.NetTrmp.Common.SQLServerDAL
{
	/// <summary>
	/// 数据访问类:PeopleManageSkill
	/// </summary>
	public class PeopleManageSkill : IPeopleManageSkill
	{
		public PeopleManageSkill()
		{}

		/// <summary>
		/// count(1) always returns exactly one row, so the result is true only when that count
		/// parses to more than zero.
		/// </summary>
		public bool Exists(int ID)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from tdcom_PeopleManageSkill");
			strSql.Append(" where ID=@ID");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

            DataTable dataTb = SqlHelper.ExecuteDataTable(strSql.ToString(), parameters);
            if (dataTb != null && dataTb.Rows.Count > 0)
            {
                return int.Parse(dataTb.Rows[0][0].ToString()) > 0;
            }
            else
            {
                return false;
            }
        }


		/// <summary>
		/// All five columns are inserted, including ID, whose value the caller supplies. TypeName
		/// is sent as NVarChar of size 32.
		/// </summary>
		public bool Add(TortaVia.NetTrmp.Common.Model.PeopleManageSkill model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into tdcom_PeopleManageSkill(");
			strSql.Append("ID,PID,TypeName,Flag,ManageSkillType)");
			strSql.Append(" values (");
			strSql.Append("@ID,@PID,@TypeName,@Flag,@ManageSkillType)");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@PID", SqlDbType.Int,4),
					new SqlParameter("@TypeName", SqlDbType.NVarChar,32),
					new SqlParameter("@Flag", SqlDbType.Int,4),
					new SqlParameter("@ManageSkillType", SqlDbType.Int,4)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.PID;
			parameters[2].Value = model.TypeName;
			parameters[3].Value = model.Flag;
			parameters[4].Value = model.ManageSkillType;

            int rows = SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}
		public bool Update(TortaVia.NetTrmp.Common.Model.PeopleManageSkill model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update tdcom_PeopleManageSkill set ");
			strSql.Append("PID=@PID,");
			strSql.Append("TypeName=@TypeName,");
			strSql.Append("Flag=@Flag,");
			strSql.Append("ManageSkillType=@ManageSkillType");
			strSql.Append(" where ID=@ID");
			// SqlClient matches parameters by name, so @ID can sit fourth in this array even
			// though it appears last in the SQL text.
			SqlParameter[] parameters = {
					new SqlParameter("@PID", SqlDbType.Int,4),
					new SqlParameter("@TypeName", SqlDbType.NVarChar,32),
					new SqlParameter("@Flag", SqlDbType.Int,4),
					new SqlParameter("@ID", SqlDbType.Int,4),
					new SqlParameter("@ManageSkillType", SqlDbType.Int,4)};
			parameters[0].Value = model.PID;
			parameters[1].Value = model.TypeName;
			parameters[2].Value = model.Flag;
			parameters[3].Value = model.ID;
			parameters[4].Value = model.ManageSkillType;

            int rows = SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

		/// <summary>
		/// Returns false when no row has the given ID.
		/// </summary>
		public bool Delete(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from tdcom_PeopleManageSkill ");
			strSql.Append(" where ID=@ID");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

            int rows = SqlHelper.ExecuteNonQuery(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}
		/// <summary>
		/// Takes a comma-separated string such as " 3, 7 ,12", parses each piece and rebuilds it as
		/// "3,7,12" for the IN clause. If any piece is not an integer, including an empty piece
		/// from "3,,7" or from a trailing comma, the call returns false before anything is deleted.
		/// </summary>
		public bool DeleteList(string IDlist )
		{
			if (string.IsNullOrEmpty(IDlist))
			{
				return false;
			}
			StringBuilder idSql = new StringBuilder();
			foreach (string idText in IDlist.Split(','))
			{
				int id;
				if (!int.TryParse(idText.Trim(), out id))
				{
					return false;
				}
				if (idSql.Length > 0)
				{
					idSql.Append(",");
				}
				// The parsed int is appended rather than the original text, so only the number's
				// own characters reach the SQL string.
				idSql.Append(id);
			}
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from tdcom_PeopleManageSkill ");
			strSql.Append(" where ID in ("+idSql.ToString() + ")  ");
            // Returns true if at least one listed ID was deleted, even when some of the other IDs
            // did not exist.
            int rows = SqlHelper.ExecuteNonQuery(strSql.ToString());
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}


		/// <summary>
		/// Returns null when no row matches; otherwise it fills a new model from the first row.
		/// </summary>
		public TortaVia.NetTrmp.Common.Model.PeopleManageSkill GetModel(int ID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select  top 1 * from tdcom_PeopleManageSkill ");
			strSql.Append(" where ID=@ID");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int,4)			};
			parameters[0].Value = ID;

			TortaVia.NetTrmp.Common.Model.PeopleManageSkill model=new TortaVia.NetTrmp.Common.Model.PeopleManageSkill();
            DataTable dataTb = SqlHelper.ExecuteDataTable(strSql.ToString(), parameters);
			if(dataTb != null && dataTb.Rows.Count > 0)
			{
				#region FillModel
				// A DBNull value converts to an empty string, so each numeric column is parsed
				// only when it has a value and otherwise keeps whatever the new model already
				// holds.
				if(dataTb.Rows[0]["ID"].ToString()!="")
				{
					model.ID=int.Parse(dataTb.Rows[0]["ID"].ToString());
				}
				if(dataTb.Rows[0]["PID"].ToString()!="")
				{
					model.PID=int.Parse(dataTb.Rows[0]["PID"].ToString());
				}
				// TypeName is copied without a check, so a NULL column becomes an empty string.
				model.TypeName=dataTb.Rows[0]["TypeName"].ToString();
				if(dataTb.Rows[0]["Flag"].ToString()!="")
				{
					model.Flag=int.Parse(dataTb.Rows[0]["Flag"].ToString());
				}
				if(dataTb.Rows[0]["ManageSkillType"].ToString()!="")
				{
					model.ManageSkillType=int.Parse(dataTb.Rows[0]["ManageSkillType"].ToString());
				}
				#endregion FillModel
				return model;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// strWhere is appended as raw SQL after "where". An empty or whitespace-only string lists
		/// every row, and a null one throws on Trim.
		/// </summary>
		public DataTable GetList(string strWhere)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select * ");
			strSql.Append(" FROM tdcom_PeopleManageSkill ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			return SqlHelper.ExecuteDataTable(strSql.ToString());
		}

		/// <summary>
		/// A null or empty strFields selects all columns, and a null or empty strFilter leaves out
		/// the where clause. Unlike the other overloads, this one accepts nulls.
		/// </summary>
		public DataTable GetList(string strFields,string strFilter)
		{
			string sql = "select ";
			if(strFields == null || strFields.Length == 0)
			{
				sql += " * ";
			}
			else
			{
				sql += strFields;
			}
			sql += " from [tdcom_PeopleManageSkill] ";
			if(strFilter != null && strFilter.Length > 0)
			{
				sql += " where "+strFilter;
			}

			return SqlHelper.ExecuteDataTable(sql);
		}

		/// <summary>
		/// A Top of zero or less leaves out the top clause. filedOrder is always appended after
		/// "order by". For example, Top 5, strWhere "Flag=1" and filedOrder "ID desc" give roughly
		/// select top 5 * FROM tdcom_PeopleManageSkill where Flag=1 order by ID desc.
		/// </summary>
		public DataTable GetList(int Top,string strWhere,string filedOrder)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select ");
			if(Top>0)
			{
				strSql.Append(" top "+Top.ToString());
			}
			strSql.Append(" * ");
			strSql.Append(" FROM tdcom_PeopleManageSkill ");
			if(strWhere.Trim()!="")
			{
				strSql.Append(" where "+strWhere);
			}
			strSql.Append(" order by " + filedOrder);
			return SqlHelper.ExecuteDataTable(strSql.ToString());
		}
	}
}
