/*
 * Reads and writes rows of the tdTraMS_GQPosition table, getting a SQL helper from customerToken
 * on every call. GetModelPara maps the thirteen model fields onto the parameters of insertsql and
 * updatesql, which Add and Update run; Delete removes a row by PositionId. Search builds a
 * filtered SELECT, passes it through SqlHelper_Extend.DoPageInfo with pageInfo and converts the
 * table into a list of T. Unlike the certificate type search, most of its string filters are
 * skipped when blank rather than only when null. Its Company filter either matches exactly or also
 * accepts codes extending the given one after a colon, depending on IsCompany.
 */
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using GQPositionModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate
{
	/// <summary>
	/// 数据访问类:GQPosition
	/// </summary>
	public class GQPosition : IGQPosition
	{
	
		#region  BasicMethod

		/// <summary>
		/// Thirteen columns listed in the same order as the VALUES list; PositionId comes from the
		/// caller and is not generated here.
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_GQPosition]([PositionId],[PositionName],[PositionType],[Validate],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign],[Company],[CompanyName],[DeviceName],Type) values (@PositionId,@PositionName,@PositionType,@Validate,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign,@Company,@CompanyName,@DeviceName,@Type)";
        /// <summary>
        /// Overwrites all twelve non-key columns from the model, Creator and CreateTime included;
        /// the row is chosen only by PositionId.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_GQPosition] set [PositionName]=@PositionName,[PositionType]=@PositionType,[Validate]=@Validate,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign,[Company]=@Company,[CompanyName]=@CompanyName,[DeviceName]=@DeviceName,Type=@Type WHERE [PositionId]=@PositionId";

        /// <summary>
        /// 获取实体的参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(GQPositionModel model)
        {
			// Null reference fields, and Validate or UpdateTime when null, become DBNull;
			// PositionId, CreateTime, DeleteSign and Type are passed directly. A new array per
			// call keeps any SqlParameter from being shared between commands.
			SqlParameter[] parameters = {
					new SqlParameter("@PositionId", SqlDbType.UniqueIdentifier,16){SqlValue = model.PositionId},
					new SqlParameter("@PositionName", SqlDbType.NVarChar,64){SqlValue = (object)model.PositionName??DBNull.Value},
					new SqlParameter("@PositionType", SqlDbType.NVarChar,16){SqlValue = (object)model.PositionType??DBNull.Value},
					new SqlParameter("@Validate", SqlDbType.Int,4){SqlValue = (object)model.Validate??DBNull.Value},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue = (object)model.Creator??DBNull.Value},
					new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue = model.CreateTime},
					new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){SqlValue = (object)model.UpdateUser??DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = (object)model.UpdateTime??DBNull.Value},
					new SqlParameter("@DeleteSign", SqlDbType.Int,4){SqlValue = model.DeleteSign},
					new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue = (object)model.Company??DBNull.Value},
                    new SqlParameter("@CompanyName", SqlDbType.NVarChar,32){SqlValue = (object)model.CompanyName??DBNull.Value},
                    new SqlParameter("@DeviceName", SqlDbType.NVarChar,256){SqlValue = (object)model.DeviceName??DBNull.Value},
                    new SqlParameter("@Type", SqlDbType.Int,4){SqlValue = model.Type}};
			return parameters;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, GQPositionModel model)
        {
            // True when the helper reports at least one row inserted.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, GQPositionModel model)
        {
            // False when no row carries the model's PositionId, since nothing is then affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid PositionId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_GQPosition] WHERE  [PositionId]=@PositionId ");
            SqlParameter[] parameters = {
					new SqlParameter("@PositionId", SqlDbType.UniqueIdentifier,16){SqlValue = PositionId}
			};
            // The row is removed outright, not flagged through DeleteSign; false when no row
            // matched.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters, CommandType.Text) > 0;
        }

        /// <summary>
        /// 搜索数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="PositionId">PositionId</param>
        /// <param name="PositionName">岗位名称</param>
        /// <param name="PositionType">岗位类型</param>
        /// <param name="Validate">有效天数</param>
        /// <param name="Creator">创建人</param>
        /// <param name="CreateTime">创建时间</param>
        /// <param name="UpdateUser">修改人</param>
        /// <param name="UpdateTime">修改时间</param>
        /// <param name="DeleteSign">删除标志</param>
        /// <param name="pageInfo">分页信息</param>
        /// <returns></returns>
        public List<T> Search<T>(string customerToken, Guid? PositionId
            , string PositionName
            , int? PositionType
            , int? Validate
            , string Creator
            , DateTime? CreateTime
            , string UpdateUser
            , DateTime? UpdateTime
            , int? DeleteSign, bool IsCompany, string Company
            , string CompanyName
            , string DeviceName
            , int? Type
            , PageInfo pageInfo) where T : GQPositionModel, new()
		{
			// Every filter is optional: a null argument, or for most strings a blank one, adds
			// nothing, so calling with all of them empty returns every row, as far as paging
			// allows.
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> list = new List<SqlParameter>();
			// 1=1 lets every condition below begin with AND regardless of which filters are
			// present.
			strSql.Append("SELECT * FROM [tdTraMS_GQPosition] WHERE 1=1 ");
			if(PositionId != null )
			{
				strSql.Append(" AND [PositionId] = @PositionId ");
				SqlParameter parameter = new SqlParameter("@PositionId", SqlDbType.UniqueIdentifier)
				{
					SqlValue = PositionId.Value
				};
				list.Add(parameter);
			}
			// IsNullOrWhiteSpace already covers null, so a null, empty or whitespace name is
			// skipped. The value reaches LIKE unchanged, so the caller adds % for partial matches.
			if( PositionName != null && !string.IsNullOrWhiteSpace(PositionName))
			{
				strSql.Append(" AND [PositionName] like @PositionName ");
				SqlParameter parameter = new SqlParameter("@PositionName", SqlDbType.NVarChar, 64)
				{
					SqlValue = PositionName
				};
				list.Add(parameter);
			}
			if(PositionType != null )
			{
				strSql.Append(" AND [PositionType] = @PositionType ");
				SqlParameter parameter = new SqlParameter("@PositionType", SqlDbType.NVarChar, 1)
				{
					SqlValue = PositionType.Value
				};
				list.Add(parameter);
			}
			if(Validate != null )
			{
				strSql.Append(" AND [Validate] = @Validate ");
				SqlParameter parameter = new SqlParameter("@Validate", SqlDbType.Int)
				{
					SqlValue = Validate.Value
				};
				list.Add(parameter);
			}
			if( Creator != null && !string.IsNullOrWhiteSpace(Creator) )
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32)
				{
					SqlValue = Creator
				};
				list.Add(parameter);
			}
			if(CreateTime != null )
			{
				strSql.Append(" AND [CreateTime] = @CreateTime ");
				SqlParameter parameter = new SqlParameter("@CreateTime", SqlDbType.DateTime)
				{
					SqlValue = CreateTime.Value
				};
				list.Add(parameter);
			}
			// Unlike Creator, only null skips this filter, so an empty string adds LIKE '' and
			// matches only rows whose UpdateUser is empty.
			if( UpdateUser != null )
			{
				strSql.Append(" AND [UpdateUser] like @UpdateUser ");
				SqlParameter parameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32)
				{
					SqlValue = UpdateUser
				};
				list.Add(parameter);
			}
			if(UpdateTime != null )
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime)
				{
					SqlValue = UpdateTime.Value
				};
				list.Add(parameter);
			}
			if(DeleteSign != null )
			{
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
				SqlParameter parameter = new SqlParameter("@DeleteSign", SqlDbType.Int,4)
				{
					SqlValue = DeleteSign.Value
				};
				list.Add(parameter);
			}
			// With IsCompany set, a code matches itself and any value extending it after a colon:
			// Company "A1" matches "A1" and "A1:B2" but not "A10". Otherwise only the exact value
			// matches. In both branches a blank Company adds no condition.
			if (IsCompany)
			{
				if (Company != null && !string.IsNullOrWhiteSpace(Company))
				{
					// @Company appears twice in this clause but needs only the one parameter added
					// below.
					strSql.Append(" AND ([Company] = @Company or [Company] like @Company+':%') ");
					SqlParameter parameter = new SqlParameter("@Company", SqlDbType.VarChar, 32)
					{
						SqlValue = Company
					};
					list.Add(parameter);
				}
			}
			else
			{
				if (Company != null && !string.IsNullOrWhiteSpace(Company))
				{
					strSql.Append(" AND [Company] = @Company ");
					SqlParameter parameter = new SqlParameter("@Company", SqlDbType.VarChar, 32)
					{
						SqlValue = Company
					};
					list.Add(parameter);
				}
			}
            // Compared with LIKE using the value as given; a blank CompanyName adds no condition.
            if (CompanyName != null && !string.IsNullOrWhiteSpace(CompanyName))
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter parameter = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 32)
                {
                    SqlValue = CompanyName
                };
                list.Add(parameter);
            }
            // Also a LIKE on the value as given; a blank DeviceName leaves the results unfiltered
            // by device.
            if (DeviceName != null && !string.IsNullOrWhiteSpace(DeviceName))
            {
                strSql.Append(" AND [DeviceName] like @DeviceName ");
                SqlParameter parameter = new SqlParameter("@DeviceName", SqlDbType.NVarChar, 32)
                {
                    SqlValue = DeviceName
                };
                list.Add(parameter);
            }

            // Type narrows the results only when a value is given.
            if (Type != null)
            {
                // Compared with =, so it must match exactly, unlike the LIKE filters above.
                strSql.Append(" AND [Type] = @Type ");
                SqlParameter parameter = new SqlParameter("@Type", SqlDbType.Int, 4)
                {
                    SqlValue = Type.Value
                };
                list.Add(parameter);
            }
            var parameters = list.ToArray();
			// DoPageInfo gets the base query, the parameter array and pageInfo; the SQL it returns
			// is then run with that same array.
			var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
			DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
			// The rows are converted into T objects by the model's DataTableToList.
			return GQPositionModel.DataTableToList<T>(dt);
		}

		#endregion
	}
}
