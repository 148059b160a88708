/*
 * Data access for the DirectShare_IP table, mapping rows with a SelfID key, an ID, two numeric
 * range bounds and two text IP values. Single-row insert, update, delete and existence check each
 * build a fixed SQL statement with typed parameters and hand it to SqlHelper. A list insert joins
 * many statements into one batch. Search builds a WHERE clause from only the filters the caller
 * asks for, then either pages or sorts the text through SqlHelper before running it.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.IDAL.DirectShare;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.Common.Model;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.Common.SQLServerDAL.DirectShare
{
	/// <summary>
	/// 数据访问类:DirectShare_IP
	/// </summary>
	public class DirectShare_IP:IDirectShare_IP
	{
			
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(Guid SelfID)
		{
			// Counts rows whose SelfID matches; SqlHelper.Exists turns that count query into the
			// boolean returned.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from DirectShare_IP");
			strSql.Append(" where SelfID=@SelfID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SelfID", SqlDbType.UniqueIdentifier,16)			};
			parameters[0].Value = SelfID;

			return SqlHelper.Exists(strSql.ToString(),parameters);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(Common.Model.DirectShare.DirectShare_IP model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DirectShare_IP(");
			strSql.Append("SelfID,ID,IP_nStart,IP_nEnd,IP_Start,IP_End)");
			strSql.Append(" values (");
			strSql.Append("@SelfID,@ID,@IP_nStart,@IP_nEnd,@IP_Start,@IP_End)");
			SqlParameter[] parameters = {
					new SqlParameter("@SelfID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@IP_nStart", SqlDbType.BigInt,8),
					new SqlParameter("@IP_nEnd", SqlDbType.BigInt,8),
					new SqlParameter("@IP_Start", SqlDbType.VarChar,64),
					new SqlParameter("@IP_End", SqlDbType.VarChar,64)};
			// Null ID and null text values go to the database as DBNull, so those columns are
			// stored as NULL. The two BigInt bounds are always assigned directly.
			parameters[0].Value = model.SelfID;
			if (model.ID==null)
				parameters[1].Value = DBNull.Value;
			else
				parameters[1].Value = model.ID;
			parameters[2].Value = model.IP_nStart;
			parameters[3].Value = model.IP_nEnd;
			if (model.IP_Start==null)
				parameters[4].Value = DBNull.Value;
			else
				parameters[4].Value = model.IP_Start;
			if (model.IP_End==null)
				parameters[5].Value = DBNull.Value;
			else
				parameters[5].Value = model.IP_End;

			// True only when at least one row was inserted; nothing here catches exceptions from
			// SqlHelper, so they reach the caller.
			int rowsAffected=SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters);
			if (rowsAffected > 0)
				return true;
			else
				return false;
		}

        /// <summary>
        /// 增加一条或多条数据
        /// </summary>
        public bool Add(List<Common.Model.DirectShare.DirectShare_IP> directIps)
        {
            // An empty list leaves result true without touching the database. A null list throws
            // at Count, which the catch turns into false.
            bool result = true;
            try
            {
                if (directIps.Count > 0)
                {
                    StringBuilder strSql = new StringBuilder();
                    foreach (Common.Model.DirectShare.DirectShare_IP val in directIps)
                    {
                        // Each row becomes its own INSERT with values formatted straight into the
                        // text. Single quotes are removed from the two IP strings before they are
                        // placed between quotes. A null IP_Start or IP_End throws here, so the
                        // whole call returns false and nothing is sent.
                        strSql.AppendFormat(@"
insert into DirectShare_IP(
    SelfID,
    ID,
    IP_nStart,
    IP_nEnd,

    IP_Start,
    IP_End) values('{0}', '{1}', {2}, {3}, '{4}', '{5}');"  , val.SelfID, val.ID, val.IP_nStart, 
                        val.IP_nEnd, val.IP_Start.Replace("'", ""), val.IP_End.Replace("'", ""));
                    }
                    // All INSERTs go to the database in one call. The outcome does not depend on
                    // how many rows were affected.
                    SqlHelper.ExecuteNonQuery(strSql.ToString());
                }
            }
            catch (Exception)
            {
                // Any exception, whether from building the text or executing it, is reported only
                // as false.
                result = false;
            }
            return result;
        }

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(Common.Model.DirectShare.DirectShare_IP model)
		{
			// Every non-key column is overwritten from the model. SelfID only selects the row and
			// is never changed.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DirectShare_IP set ");
			strSql.Append("ID=@ID,");
			strSql.Append("IP_nStart=@IP_nStart,");
			strSql.Append("IP_nEnd=@IP_nEnd,");
			strSql.Append("IP_Start=@IP_Start,");
			strSql.Append("IP_End=@IP_End");
			strSql.Append(" where SelfID=@SelfID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SelfID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@IP_nStart", SqlDbType.BigInt,8),
					new SqlParameter("@IP_nEnd", SqlDbType.BigInt,8),
					new SqlParameter("@IP_Start", SqlDbType.VarChar,64),
					new SqlParameter("@IP_End", SqlDbType.VarChar,64)};
			parameters[0].Value = model.SelfID;
			if (model.ID==null)
				parameters[1].Value = DBNull.Value;
			else
				parameters[1].Value = model.ID;
			parameters[2].Value = model.IP_nStart;
			parameters[3].Value = model.IP_nEnd;
			if (model.IP_Start==null)
				parameters[4].Value = DBNull.Value;
			else
				parameters[4].Value = model.IP_Start;
			if (model.IP_End==null)
				parameters[5].Value = DBNull.Value;
			else
				parameters[5].Value = model.IP_End;

			// False when no row has the given SelfID.
			int rowsAffected=SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters);
			if (rowsAffected > 0)
				return true;
			else
				return false;

		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(Guid SelfID)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from DirectShare_IP ");
			strSql.Append(" where SelfID=@SelfID ");
			SqlParameter[] parameters = {
					new SqlParameter("@SelfID", SqlDbType.UniqueIdentifier,16)			};
			parameters[0].Value = SelfID;

			// False when no row matched, so deleting a missing SelfID is not an error.
			int rowsAffected=SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters);
			if (rowsAffected > 0)
				return true;
			else
				return false;
		}
       
        #region  BasicMethod

		/// <summary>
        /// 查询数据
		/// </summary>
        public DataTable Search(Guid? SelfID, bool IsSearchID, Guid? ID, long? IP_nStart, long? IP_nEnd, bool IsSearchIP_Start, string IP_Start, bool IsSearchIP_End, string IP_End, PageInfo pageInfo)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select SelfID,ID,IP_nStart,IP_nEnd,IP_Start,IP_End ");
			strSql.Append(" FROM DirectShare_IP ");
			// "1=1" lets each optional filter below start with " and " no matter which ones are
			// added. For example, SelfID null, IsSearchID true and ID null gives "where 1=1 and ID
			// is null".
			strSql.Append(" where 1=1 ");

			// All six parameters are given a value, DBNull when the filter is unused. The same
			// array can then go to the count, paging and execution calls whichever filters appear
			// in the text.
			SqlParameter[] parameters = {
					new SqlParameter("@SelfID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@IP_nStart", SqlDbType.BigInt,8),
					new SqlParameter("@IP_nEnd", SqlDbType.BigInt,8),
					new SqlParameter("@IP_Start", SqlDbType.VarChar,64),
					new SqlParameter("@IP_End", SqlDbType.VarChar,64)};

            if (SelfID != null)
            {
                strSql.Append(" and SelfID=@SelfID ");
                parameters[0].Value = SelfID.Value;
            }
            else
            {
                parameters[0].Value = DBNull.Value;
            }

            // IsSearchID decides whether ID filters at all. When it is set, a null ID means "ID is
            // null" rather than "no filter". SelfID, IP_nStart and IP_nEnd have no such flag and
            // filter only when non-null.
            if (IsSearchID)
            {
                if (ID != null)
                {
                    strSql.Append(" and ID=@ID ");
                    parameters[1].Value = ID.Value;
                }
                else
                {
                    strSql.Append(" and ID is null ");
                    parameters[1].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[1].Value = DBNull.Value;
            }

            if (IP_nStart != null)
            {
                strSql.Append(" and IP_nStart=@IP_nStart ");
                parameters[2].Value = IP_nStart.Value;
            }
            else
            {
                parameters[2].Value = DBNull.Value;
            }

            if (IP_nEnd != null)
            {
                strSql.Append(" and IP_nEnd=@IP_nEnd ");
                parameters[3].Value = IP_nEnd.Value;
            }
            else
            {
                parameters[3].Value = DBNull.Value;
            }

            if (IsSearchIP_Start)
            {
                // Blank or whitespace text is treated as a request for rows whose IP_Start is
                // NULL.
                if (string.IsNullOrWhiteSpace(IP_Start))
                {
                    strSql.Append(" and IP_Start is null ");
                    parameters[4].Value = DBNull.Value;
                }
                else
                {
                    strSql.Append(" and IP_Start like @IP_Start ");
                    parameters[4].Value = IP_Start;
                }
            }
            else
            {
                parameters[4].Value = DBNull.Value;
            }
            if (IsSearchIP_End)
            {
                if (string.IsNullOrWhiteSpace(IP_End))
                {
                    // Same rule as IP_Start: blank input looks for NULL, otherwise LIKE with the
                    // given pattern.
                    strSql.Append(" and IP_End is null ");
                    parameters[5].Value = DBNull.Value;
                }
                else
                {
                    strSql.Append(" and IP_End like @IP_End ");
                    parameters[5].Value = IP_End;
                }
            }
            else
            {
                parameters[5].Value = DBNull.Value;
            }

			string sqlText = strSql.ToString();

            if (pageInfo != null)
            {
                if (pageInfo.IsPage)
                {
                    // The count runs on the unpaged text first, so pageInfo gets the total across
                    // all matching rows, not only the current page.
                    SqlHelper.GetCountInfo(sqlText, pageInfo, parameters);
                    sqlText = SqlHelper.PreparePageCommand(sqlText, pageInfo, parameters);//分页暂时支持单表，多表查询不适用
                }
                else
                {
                    // Without paging, only the sort order from pageInfo is appended. With no
                    // pageInfo, the filtered text runs unsorted.
                    sqlText = SqlHelper.AppendSortString(sqlText, pageInfo);
                }
            }

            return SqlHelper.ExecuteDataTable(sqlText, parameters);
		}

		#endregion  BasicMethod
	}
}
