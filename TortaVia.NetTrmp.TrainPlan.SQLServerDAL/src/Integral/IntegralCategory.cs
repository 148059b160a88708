/*
 * Maps an integral-category model to SQL parameters and runs insert, update, delete and filtered,
 * paged select statements against the tdTraMS_IntegralCategory table. Every method gets its
 * database helper from the customer token it is given, so calls with different tokens can reach
 * different databases. Add and Update pair the parameter array from GetModelPara with the static
 * insert and update texts. Search builds its WHERE clause from whichever filters are supplied,
 * passes it to the paging helper and turns the resulting table into model objects.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;

using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Integral
{
    /// <summary>
	/// 数据访问类:IntegralCategory
	/// </summary>
	public class IntegralCategory 
	{       

        #region  ExtensionMethod
		/// <summary>
		/// 得到实体的参数数组
		/// </summary>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralCategory model)
		{            
            // ParentId, Name and Remark fall back to DBNull.Value when null, so a missing value is
            // stored as SQL NULL and the parameter never lacks a value; ID gets no such
            // substitution and is used as the row key.
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int){ SqlValue = model.ID },
					new SqlParameter("@ParentId", SqlDbType.Int){ SqlValue = (object)model.ParentId ?? DBNull.Value },
					new SqlParameter("@Name", SqlDbType.NVarChar){ SqlValue = (object)model.Name ?? DBNull.Value },
					new SqlParameter("@Remark", SqlDbType.NVarChar){ SqlValue = (object)model.Remark ?? DBNull.Value }};
            return parameters;
		}
        #endregion
        #region  超文本

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_IntegralCategory]([ID],[ParentId],[Name],[Remark]) values (@ID,@ParentId,@Name,@Remark)";
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_IntegralCategory] set [ParentId]=@ParentId,[Name]=@Name,[Remark]=@Remark WHERE [ID]=@ID";


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralCategory model)
        {
            // Returns true only when the insert reports at least one affected row; database errors
            // are not caught here and reach the caller.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(IntegralCategory.insertsql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralCategory model)
        {
            // The update matches on ID alone, so a model whose ID has no row affects zero rows and
            // returns false rather than raising an error.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(IntegralCategory.updatesql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Int32 ID)
        {
            // The statement deletes by key only; the trailing spaces in each fragment keep the
            // appended SQL words apart.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_IntegralCategory] ");
            strSql.Append("WHERE  [ID]=@ID ");
            SqlParameter[] parameters = {new SqlParameter("@ID", SqlDbType.Int){ SqlValue = ID }};


            // True when a row with that ID existed and was removed; deleting an ID that is not
            // present returns false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), System.Data.CommandType.Text) > 0;

        }

        /// <summary>
        /// 根据条件查询列表数据 （返回指定类型列表数据）
        /// </summary> <returns>返回指定类型列表数据</returns>
        public List<T> Search<T>(string customerToken, Int32? ID  ,Int32? ParentId  ,String Name  ,String Remark    , PageInfo pageInfo)where T : TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralCategory, new()
        {
            StringBuilder strSql = new StringBuilder();
            var _params = new List<SqlParameter>();
            strSql.Append("SELECT * FROM [tdTraMS_IntegralCategory] WHERE 1=1 ");             
            if(ID.HasValue)
			{
				// Each filter adds an AND clause and a matching parameter only when its argument
				// is given, so with no filters the WHERE 1=1 base returns every row; for example
				// ID=5 and ParentId=2 give WHERE 1=1 AND [ID] = @ID AND [ParentId] = @ParentId
				// with two parameters.
				strSql.Append(" AND [ID] = @ID ");
					SqlParameter param = new SqlParameter("@ID", SqlDbType.Int) { SqlValue = ID.Value };
				_params.Add(param);
			}
			if(ParentId.HasValue)
			{
				strSql.Append(" AND [ParentId] = @ParentId ");
					SqlParameter param = new SqlParameter("@ParentId", SqlDbType.Int) { SqlValue = ParentId.Value };
				_params.Add(param);
			}
			if(!string.IsNullOrEmpty(Name))
			{
				// LIKE uses Name exactly as passed, so it acts as an equality test unless the
				// caller includes % or _ wildcards; null and empty strings both skip this filter.
				strSql.Append(" AND [Name] like @Name ");
					SqlParameter param = new SqlParameter("@Name", SqlDbType.NVarChar) { SqlValue = Name };
				_params.Add(param);
			}
			if(!string.IsNullOrEmpty(Remark))
			{
				// Remark follows the same rule as Name: wildcards come from the caller, and an
				// empty string means no filter.
				strSql.Append(" AND [Remark] like @Remark ");
					SqlParameter param = new SqlParameter("@Remark", SqlDbType.NVarChar) { SqlValue = Remark };
				_params.Add(param);
			}

            SqlParameter[] spms = _params.ToArray();
            string cmdText = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, spms, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(cmdText, spms, CommandType.Text);

            return TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralCategory.DataTableToList<T>(dt);
        }


        #endregion
	}
}
