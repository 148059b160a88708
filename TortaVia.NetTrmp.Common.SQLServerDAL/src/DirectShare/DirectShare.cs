/*
 * Reads and writes the DirectShare table and works out which people a directed share reaches. Add
 * and Update write the four columns through typed parameters. Search builds a query from optional
 * filters, while GetList and UpdateMd5Code find or restamp rows by content hash.
 * GetDirectSharePeople first reads the share's Type and then adds a different restriction on
 * People for each type. IsInShareExIP and GetUserCount leave the membership test and the count to
 * database functions. Search and GetDirectSharePeople pass PageInfo to SqlHelper: GetCountInfo
 * then PreparePageCommand when IsPage is set, and AppendSortString otherwise.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.IDAL.DirectShare;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.Common.Model;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Enums;

namespace TortaVia.NetTrmp.Common.SQLServerDAL.DirectShare
{
	/// <summary>
	/// 数据访问类:DirectShare
	/// </summary>
    public class DirectShare : IDirectShare
	{
        /// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(Common.Model.DirectShare.DirectShare model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into DirectShare(");
			strSql.Append("ID,Type,ReferenceCount, ContentMd5Code)");
			strSql.Append(" values (");
            strSql.Append("@ID,@Type,@ReferenceCount, @ContentMd5Code)");
			// The code below fills these parameters by index, so ID, Type, ReferenceCount and
			// ContentMd5Code must stay in this order.
			SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@Type", SqlDbType.Int,4),
					new SqlParameter("@ReferenceCount", SqlDbType.Int,4),
                    new SqlParameter("@ContentMd5Code", SqlDbType.VarChar,32)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.Type;
            // A null ReferenceCount is sent as DBNull.Value, because ADO.NET does not send a
            // parameter whose Value is null as SQL NULL.
            if (model.ReferenceCount==null)
			    parameters[2].Value = DBNull.Value;
			else
			    parameters[2].Value = model.ReferenceCount;
            parameters[3].Value = model.ContentMd5Code;
			int rowsAffected=SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters);
			if (rowsAffected > 0)
				return true;
			else
				return false;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(Common.Model.DirectShare.DirectShare model)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update DirectShare set ");
			strSql.Append("Type=@Type,");
			strSql.Append("ReferenceCount=@ReferenceCount,");
			strSql.Append("ContentMd5Code=@ContentMd5Code");
			// Matches on ID only. If no row has that ID, nothing changes and the method returns
			// false.
			strSql.Append(" where ID=@ID ");
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@Type", SqlDbType.Int,4),
					new SqlParameter("@ReferenceCount", SqlDbType.Int,4),
                    new SqlParameter("@ContentMd5Code", SqlDbType.VarChar,32)};
			parameters[0].Value = model.ID;
			parameters[1].Value = model.Type;
			if (model.ReferenceCount==null)
			    parameters[2].Value = DBNull.Value;
			else
			    parameters[2].Value = model.ReferenceCount;
			parameters[3].Value = model.ContentMd5Code;
			int rowsAffected=SqlHelper.ExecuteNonQuery(strSql.ToString(),parameters);
			if (rowsAffected > 0)
				return true;
			else
				return false;
		}
        #region  BasicMethod

        /// <summary>
        /// 获得数据列表
        /// </summary>
		public DataTable Search(Guid? ID,int? Type,bool IsSearchReferenceCount,int? ReferenceCount,bool IsSearchContentMd5Code, string contentMd5Code, PageInfo pageInfo)
		{
            StringBuilder strSql=new StringBuilder();
            strSql.Append("select ID,Type,ReferenceCount,ContentMd5Code ");
			strSql.Append(" FROM DirectShare ");
            strSql.Append(" where 1=1 ");

            // All four parameters are passed to every call, even when their placeholders were not
            // added to the text. Unused ones get DBNull.Value so that each still has a value.
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@Type", SqlDbType.Int,4),
					new SqlParameter("@ReferenceCount", SqlDbType.Int,4),
                    new SqlParameter("@ContentMd5Code", SqlDbType.VarChar,32)};


           if (ID!=null)
            {
                strSql.Append(" and ID=@ID ");
                parameters[0].Value = ID.Value;
            }
            else
            {
                parameters[0].Value = DBNull.Value;
            }

            if (Type!=null)
            {
                strSql.Append(" and Type=@Type ");
                parameters[1].Value = Type.Value;
            }
            else
            {
                parameters[1].Value = DBNull.Value;
            }

           // The flag separates "no filter" from "filter on NULL". With the flag set, a null
           // ReferenceCount adds 'is null', because '= NULL' matches no row.
           if (IsSearchReferenceCount)
            {
                if (ReferenceCount!=null)
                {
                    strSql.Append(" and ReferenceCount=@ReferenceCount ");
                    parameters[2].Value = ReferenceCount.Value;
                }
                else
                {
                    strSql.Append(" and ReferenceCount is null ");
                    parameters[2].Value = DBNull.Value;
                }
            }
            else
            {
                parameters[2].Value = DBNull.Value;
            }
           if (IsSearchContentMd5Code)
           {
               strSql.Append(" and [ContentMd5Code]=@ContentMd5Code ");
               parameters[3].Value = contentMd5Code;
           }
           else
           {
               parameters[3].Value = DBNull.Value;
           }

           string sqlText = strSql.ToString();

           // The count is taken from the unpaged text before PreparePageCommand replaces it.
           // Without paging, only the sort is applied.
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
        /// 源地址是否在定向分享范围内
        /// </summary>
        public bool IsInShareExIP(Guid ID,string Username, string CompanyID, uint ip)
        {
            StringBuilder strSql = new StringBuilder();
            // The membership rule lives in the database function dbo.IsInShareExIP. This method
            // only passes it the share ID, user, company and address.
            strSql.Append("SELECT [dbo].[IsInShareExIP] (@ID,@username,@companyID,@iplong) ");
            // The parameters are listed in a different order from the placeholders. SqlClient
            // binds by name, so only the names must agree.
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@iplong", SqlDbType.BigInt,8),
                    new SqlParameter("@companyID", SqlDbType.VarChar,100),
                    new SqlParameter("@username", SqlDbType.VarChar,20)};

            parameters[0].Value = ID;
            // The uint is widened to long for the BigInt parameter, so an address above
            // 2147483647, such as 3232235521, stays positive.
            parameters[1].Value = (long)ip;
            parameters[2].Value = CompanyID;
            parameters[3].Value = Username;

            // The scalar is unboxed straight to int, so the function must return a non-null int.
            // Any positive value counts as inside the share.
            int  rowAffected = (int)SqlHelper.ExecuteScalar(strSql.ToString(), parameters);

            return (rowAffected > 0);
        }


        /// <summary>
        /// 获取指定定向分享的所有用户
        /// where条件
        /// </summary>
        public DataTable GetDirectSharePeople(Guid DirectID, PageInfo pageInfo, string RootCompany, string PeopleName)
        {
            {
                #region 查询定向分享的类型

                // The share's Type decides which restriction is added below. A share ID with no
                // row falls back to DirectionalType.IP.
                DataTable table = SqlHelper.ExecuteDataTable(string.Format("select [Type] from [DirectShare] where [ID] = '{0}'", DirectID));
                DirectionalType type = (DirectionalType)(table.Rows.Count != 0 ? table.Rows[0]["Type"] : DirectionalType.IP);
                
                #endregion

                #region 根据不同的分享类型构建相应的sql语句

                StringBuilder strSql = new StringBuilder();
                strSql.Append(@"SELECT [People].[Username], [People].[Name] as 'RealName', [People].[Photo], [People].[IDCard], [People].[Company], [Company].[Name] as 'CompanyName' FROM [People] left join [Company] on [People].[Company]=[Company].[ID] WHERE ");

                // Any RootCompany other than '0' keeps people whose company equals it or starts
                // with it plus ':'. For example, '12' matches '12' and '12:5' but not '123'.
                if (RootCompany == "0")
                {
                    strSql.Append(" 1=1 "); //根机构0下面的所有用户
                }
                else
                {
                    strSql.AppendFormat(" ([People].[Company] = '{0}' or [People].[Company] like '{0}:%') ", (RootCompany ?? string.Empty).Replace("'", "''")); //添加根机构限制
                }

                if (!string.IsNullOrWhiteSpace(PeopleName)) //添加人员名字用户名必须匹配
                {
                    // The name and username filters are substring matches, with single quotes
                    // doubled inside the literal.
                    strSql.AppendFormat(" and ([People].[Name] like '%{0}%' or People.Username like '%{0}%')", PeopleName.Trim().Replace("'", "''"));
                }

                // IP has no case of its own, so IP shares and any unlisted types reach default,
                // and this query returns nobody for them.
                switch (type)
                {
                    // Public adds no further restriction, so only the root-company and name
                    // filters apply.
                    case DirectionalType.Public://添加所有用户
                        break;
                    case DirectionalType.Company://添加指定机构
                    case DirectionalType.CompanyCurrentUser://根据指定的机构权限来查找
                        // Each of the share's company rows adds an exact match or a ':'-prefixed
                        // match, and these are joined with OR. With no company rows the method
                        // returns null rather than an empty table, so callers must handle null.
                        table = SqlHelper.ExecuteDataTable(string.Format("select [Company] from [DirectShare_Com] where [ID]='{0}'", DirectID));
                        if (table.Rows.Count > 0)
                        {
                            strSql.Append(" AND (");
                            foreach (DataRow row in table.Rows)
                            {
                                strSql.AppendFormat(" [People].[Company]='{0}' or [People].[Company] like '{0}:%' or ", row[0].ToString().Replace("'", "''")); //模糊匹配机构
                            }
                            // Removes the trailing 'or ' (three characters) left by the last loop
                            // pass.
                            strSql.Remove(strSql.Length - 3, 3);
                            strSql.Append(")");
                        }
                        else
                        {
                            return null;
                        }
                        break;
                    case DirectionalType.People://添加指定用户
                        // Keeps only usernames listed for this share in DirectShare_User.
                        strSql.AppendFormat(" AND [People].[Username] in ( select [Username] from [DirectShare_User] where [ID]='{0}') ",DirectID);
                        break;
                    case DirectionalType.RoleGroup://添加指定角色
                        // Keeps usernames that hold any role linked to the share through
                        // DirectShare_role and tdcom_RoleUser.
                        strSql.AppendFormat(" AND [People].[Username] in (select Username FROM [tdcom_RoleUser] where [tdcom_RoleUser].[RoleID] in (select [RoleID] from [DirectShare_role] where [ID]='{0}'))", DirectID);
                        break;
                    default: //默认返回空数据
                        strSql.Append(" AND 1=2 ");
                        break;
                }

                string sqlText = strSql.ToString();

                #endregion

                #region 分页查询

                if (pageInfo != null)
                {
                    if (pageInfo.IsPage)
                    {
                        // No parameters are passed, since every value is already written into the
                        // text.
                        SqlHelper.GetCountInfo(sqlText, pageInfo);
                        sqlText = SqlHelper.PreparePageCommand(sqlText, pageInfo);
                    }
                    else
                    {
                        sqlText = SqlHelper.AppendSortString(sqlText, pageInfo);
                    }
                }
                return SqlHelper.ExecuteDataTable(sqlText);
                #endregion
            }
        }

        /// <summary>
        /// Returns every DirectShare row whose Type and ContentMd5Code both equal the given values.
        /// </summary>
        public DataTable GetList(DirectionalType directType, string contentMd5Code)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select [ID],[Type],[ReferenceCount],[ContentMd5Code] ");
            builder.Append(" FROM [DirectShare] ");
            builder.Append(" where [Type]=@Type and [ContentMd5Code]=@ContentMd5Code ");

            SqlParameter[] parameters = {
					new SqlParameter("@Type", SqlDbType.Int,4),
                    new SqlParameter("@ContentMd5Code", SqlDbType.VarChar,32)};

            parameters[0].Value = (int)directType;
            parameters[1].Value = contentMd5Code;
            return SqlHelper.ExecuteDataTable(builder.ToString(), parameters);
        }

        public bool UpdateMd5Code(Guid directId, string md5Code)
        {
            // Returns true when a row with that ID was updated. The parameters are built from
            // values, so SqlClient infers their types.
            string sqlStr = "update [DirectShare] set [ContentMd5Code]=@ContentMd5Code where [ID]=@ID";
            var sqlParams = new SqlParameter[]
            {
                new SqlParameter("@ID",directId),
                new SqlParameter("@ContentMd5Code", md5Code) 
            };
            return SqlHelper.ExecuteNonQuery(sqlStr, sqlParams) > 0;
        }

        /// <summary>
        /// 获取指定定向分享的授权用户数量
        /// </summary>
        public int GetUserCount(Guid gDirectionID)
        {
            // The count comes from the database function dbo.DirectionalGetCount. Only a null
            // scalar maps to 0; any other value is unboxed as int.
            string sqlText = "select dbo.DirectionalGetCount(@DirectionID)";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@DirectionID", gDirectionID) };
            
            object val= SqlHelper.ExecuteScalar(sqlText, parameters);

            return (val == null ? 0 : (int) val);
        }
		#endregion  BasicMethod
	}
}
