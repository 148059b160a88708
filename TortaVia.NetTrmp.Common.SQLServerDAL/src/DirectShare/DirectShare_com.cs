/*
 * Manages the company list of a directed share in DirectShare_com, where each row pairs a share ID
 * with one company ID string. Add writes all of a share's companies in one batch and
 * DeleteByDirectId clears them. Exists and Search look rows up, and GetDirectContent joins them to
 * Company to get display names. A stored ID that ends in '.' has its dots removed for the name
 * lookup, and its name is then tagged as the share's own company.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.IDAL.DirectShare;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.SQLServerDAL.DirectShare
{
	/// <summary>
	/// 数据访问类:DirectShare_com
	/// </summary>
	public class DirectShare_com:IDirectShare_com
	{
		
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(Guid directId, string companyId)
		{
			StringBuilder strSql=new StringBuilder();
            strSql.Append("select count(1) from DirectShare_com");
			strSql.Append(" where [ID]=@ID and [Company]=@Company");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
                    new SqlParameter("@Company", SqlDbType.VarChar,100)};
            parameters[0].Value = directId;
            parameters[1].Value = companyId;

			return SqlHelper.Exists(strSql.ToString(),parameters);
		}


		/// <summary>
		/// 增加一条数据
		/// </summary>
        public bool Add(Guid directId, List<string> companyIds)
		{
            // Any exception from the batch is caught and reported as false, including the one
            // thrown by a null list. An empty list writes nothing and returns true.
            bool result = true;
            try
            {
                if (companyIds.Count > 0)
                {
                    StringBuilder strSql = new StringBuilder();
                    foreach (string val in companyIds)
                    {
                        // All inserts go into one command text, one statement per company. Single
                        // quotes are removed from company IDs, so O'1 is stored as O1.
                        strSql.AppendFormat("insert into [DirectShare_com]([ID], [Company]) values('{0}', '{1}'); ", directId, val.Replace("'", ""));
                    }
                    SqlHelper.ExecuteNonQuery(strSql.ToString());
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(Common.Model.DirectShare.DirectShare_com model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DirectShare_com set ");
			strSql.Append("Company=@Company");
			// The match is on ID alone, so every company row of that share gets the same Company
			// value.
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
                    new SqlParameter("@Company", SqlDbType.VarChar,100)};
			parameters[0].Value = model.ID;
            parameters[1].Value = model.Company;
			int rowsAffected=SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters);
			if (rowsAffected > 0)
				return true;
			else
				return false;

		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int DeleteByDirectId(Guid directId)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from DirectShare_com ");
			strSql.Append(" where ID=@ID ");
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16)};
			parameters[0].Value = directId;

			// Returns the number of company rows removed, which is 0 when the share had none.
			return SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters);
		}
       
        #region  BasicMethod

		/// <summary>
        /// 查询数据
		/// </summary>
        public DataTable Search(Guid? ID, string Company, PageInfo pageInfo)
		{
            StringBuilder strSql=new StringBuilder();
            strSql.Append("select ID,Company ");
			strSql.Append(" FROM DirectShare_com ");
            strSql.Append(" where 1=1 ");

			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
                    new SqlParameter("@Company", SqlDbType.VarChar,100)};

            if (ID != null)
            {
                strSql.Append(" and ID=@ID ");
                parameters[0].Value = ID.Value;
            }
            else
            {
                parameters[0].Value = DBNull.Value;
            }
            // A blank Company means no filter. Otherwise the value is used as a LIKE pattern as
            // given, so callers add % themselves for partial matches.
            if (string.IsNullOrWhiteSpace(Company ))
            {
                parameters[1].Value = DBNull.Value;
            }
            else
            {
                strSql.Append(" and Company like @Company ");
                parameters[1].Value = Company;
            }

			string sqlText = strSql.ToString();

            if (pageInfo != null)
            {
                if (pageInfo.IsPage)
                {
                    SqlHelper.GetCountInfo(sqlText, pageInfo, parameters);
                    sqlText = SqlHelper.PreparePageCommand(sqlText, pageInfo, parameters);//分页暂时支持单表，多表查询不适用
                }
                else
                {
                    sqlText = SqlHelper.AppendSortString(sqlText, pageInfo);
                }
            }

            return SqlHelper.ExecuteDataTable(sqlText, parameters);
		}

        /// <summary>
        /// 网内定向分享获取机构表内容
        /// </summary>
        public System.Data.DataTable GetDirectContent(Guid directId)
        {
            #region 查询机构

            StringBuilder companyListSql = new StringBuilder();
            // The join removes every '.' from the stored ID before comparing it with Company.ID,
            // so '12.' finds company '12'. Rows with no matching company still come back, with a
            // null name.
            companyListSql.Append("\r\nselect \r\n    DirectShare_com.[ID],\r\n    DirectShare_com.[Company] as 'CompanyId',\r\n    Company.[Name] as 'CompanyName'\r\nfrom DirectShare_com\r\n    left join Company on Replace(DirectShare_com.[Company], '.', '') = Company.[ID]\r\nwhere DirectShare_com.[ID]=@DirectId\r\n");
            SqlParameter[] par = { new SqlParameter("@DirectId", directId) };
            DataTable table = SqlHelper.ExecuteDataTable(companyListSql.ToString(), par);
            // A null or empty result is returned as is.
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow dr in table.Rows)
                {
                    string id = dr["CompanyId"].ToString();
                    string name = dr["CompanyName"].ToString();
                    // For a stored ID ending in '.', '(本机构)' is appended to the name in the
                    // returned table. For example, '12.' for company 'Head' shows 'Head(本机构)'.
                    if (id.EndsWith("."))
                    {
                        name = name + "(本机构)";
                        dr.SetField("CompanyName", name);
                    }
                }
            }
            return table;
            #endregion
        }
		#endregion  BasicMethod
	}
}
