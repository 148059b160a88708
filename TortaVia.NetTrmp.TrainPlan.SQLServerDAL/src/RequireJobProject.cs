/*
 * Maps rows of the tdTraMS_RequireJobProject table to and from the RequireJobProject model with
 * parameterised SQL, using a database helper that DBConnection returns for the customer token on
 * each call. Add and Update both bind the parameter array from GetModelPara, so the insert and
 * update statements must keep the parameter names of that array. Exists, Delete and Search build
 * their own statements. Search adds one AND clause for each requested filter to a fixed select,
 * has SqlHelper_Extend.DoPageInfo produce the final text from it and pageInfo, runs that text and
 * turns the resulting table into model objects.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// Holds no instance state: the only fields are the two static SQL strings, and every method
    /// fetches its helper from the customer token it is given.
    /// </summary>
    public class RequireJobProject : IRequireJobProject
    {
        public RequireJobProject()
        {}

        #region  BasicMethod

        /// <summary>
        /// 执行添加sql
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_RequireJobProject]([ID],[Name],[Creator],[AddDate],[DelSign],[Year]) values (@ID,@Name,@Creator,@AddDate,@DelSign,@Year)";

        /// <param name="model">要转换的模型</param>
        /// <returns>得到参数数组</returns>
        public static SqlParameter[] GetModelPara(Model.Requirement.RequireJobProject model)
        {
            // The order here fixes the indexes used below: 0 is ID, 1 Name, 2 Creator, 3 AddDate,
            // 4 DelSign, 5 Year.
            var sqlParams = new SqlParameter[]
            {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
				new SqlParameter("@Name", SqlDbType.NVarChar,128),
				new SqlParameter("@Creator", SqlDbType.VarChar,32),
				new SqlParameter("@AddDate", SqlDbType.DateTime),
				new SqlParameter("@DelSign", SqlDbType.Int,4),
				new SqlParameter("@Year", SqlDbType.Int,4)
            };
            sqlParams[0].Value = model.ID;
            sqlParams[1].Value = model.Name;
            // A null, empty or whitespace-only Creator is written as NULL, so "  " is stored as
            // NULL rather than as blanks, and Search with IsSearchCreator and a blank Creator
            // finds such rows through its is null branch.
            if (string.IsNullOrWhiteSpace(model.Creator)) sqlParams[2].Value = DBNull.Value;
            else sqlParams[2].Value = model.Creator;
            // An unset AddDate or Year becomes DBNull, while Name and DelSign are bound as they
            // are, with no null mapping.
            if (!model.AddDate.HasValue) sqlParams[3].Value = DBNull.Value;
            else sqlParams[3].Value = model.AddDate;
            sqlParams[4].Value = model.DelSign;
            if (!model.Year.HasValue) sqlParams[5].Value = DBNull.Value;
            else sqlParams[5].Value = model.Year;
            return sqlParams;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            var strSql = new StringBuilder();
            // The statement counts the rows with this ID, and SqlHelper_Extend.Exists turns that
            // count into the result.
            strSql.Append("select count(1) from [tdTraMS_RequireJobProject]");
            strSql.Append(" where  [ID]=@ID ");
            // The list holds one parameter, so Count-1 is index 0.
            var sqlParams = new List<SqlParameter>(){new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16)};
			sqlParams[sqlParams.Count-1].Value = ID;
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), sqlParams.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, Model.Requirement.RequireJobProject model)
        {
            // True when the insert affected a row; the key comes from model.ID, so the caller must
            // set it before calling.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, Model.Requirement.RequireJobProject model)
        {
            // Uses the same GetModelPara array, so every column except ID is overwritten, and
            // empty Creator, AddDate or Year clear the stored values to NULL; false when no row
            // has the model's ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 执行更新条件sql
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_RequireJobProject] set [Name]=@Name,[Creator]=@Creator,[AddDate]=@AddDate,[DelSign]=@DelSign,[Year]=@Year where [ID]=@ID";

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            var strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_RequireJobProject] ");
            strSql.Append(" where  [ID]=@ID ");
            var sqlParams = new List<SqlParameter>(){new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16)};
			sqlParams[sqlParams.Count-1].Value = ID;
            // False when no row with this ID was deleted.
            return (DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), sqlParams.ToArray(), CommandType.Text) > 0);
        }
        /// <summary>
        /// 查询数据
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, string Name, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchYear, int? Year, PageInfo pageInfo) where T : Model.Requirement.RequireJobProject, new()
		{
			var strSql = new StringBuilder();
			var sqlParams = new List<SqlParameter>();

			// "where 1=1" lets each filter below begin with AND, whether or not an earlier filter
			// was added.
			strSql.Append("select [ID],[Name],[Creator],[AddDate],[DelSign],[Year] FROM tdTraMS_RequireJobProject where 1=1 ");
			// A null ID adds no condition.
			if (ID.HasValue)
            {
                strSql.Append(" AND [ID] = @ID ");
                var sqlParam = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16); 
                sqlParam.Value = ID;
                sqlParams.Add(sqlParam);
            }

			// The value goes to like exactly as given, so matching follows whatever wildcards the
			// caller puts in Name; a blank Name adds no condition.
			if (!string.IsNullOrWhiteSpace(Name)) 
			{
                strSql.Append(" AND [Name] like @Name ");
				var sqlParam = new SqlParameter("@Name", SqlDbType.NVarChar,128); 
                sqlParam.Value = Name;
                sqlParams.Add(sqlParam);
			}
            // The IsSearch flags separate "no filter" from "match NULL": with IsSearchCreator true
            // and Creator blank, only rows with a NULL Creator match, and with it false Creator is
            // ignored.
            if (IsSearchCreator)
            {
                if (string.IsNullOrWhiteSpace(Creator))
                {
                    strSql.Append(" AND [Creator] is null ");
                }
                else
                {
                    strSql.Append(" AND [Creator] like @Creator ");
                    var sqlParam = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                    sqlParam.Value = Creator;
                    sqlParams.Add(sqlParam);
                }
            }
            // Same pattern: a flag with a null AddDate selects rows that have no AddDate, and a
            // value needs an exact datetime match.
            if (IsSearchAddDate)
            {
                if (AddDate.HasValue)
                {
                    strSql.Append(" AND [AddDate] = @AddDate ");
                    var sqlParam = new SqlParameter("@AddDate", SqlDbType.DateTime);
                    sqlParam.Value = AddDate;
                    sqlParams.Add(sqlParam);
                }
                else
                {
                    strSql.Append(" AND [AddDate] is null ");
                }
            }
            // DelSign has no flag, so null adds no condition and there is no way to ask for a NULL
            // DelSign.
            if (DelSign.HasValue)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                var sqlParam = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                sqlParam.Value = DelSign;
                sqlParams.Add(sqlParam);
            }
            // Example: IsSearchYear true with Year 3 adds "[Year] = @Year", IsSearchYear true with
            // a null Year adds "[Year] is null", and IsSearchYear false ignores Year.
            if (IsSearchYear)
            {
                if (Year.HasValue)
                {
                    strSql.Append(" AND [Year] = @Year ");
                    var sqlParam = new SqlParameter("@Year", SqlDbType.Int, 4);
                    sqlParam.Value = Year;
                    sqlParams.Add(sqlParam);
                }
                else
                {
                    strSql.Append(" AND [Year] is null ");
                }
            }
            var arrSqlParams = sqlParams.ToArray();
            // The statement that is run is the string DoPageInfo returns from the built text and
            // pageInfo, not strSql itself, and the same parameter array is passed to both steps.
            var strOrder = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, arrSqlParams, pageInfo);
			var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strOrder, arrSqlParams, CommandType.Text);
			// Rows become T through the model's DataTableToArray, which is why T must derive from
			// RequireJobProject and have a parameterless constructor.
			return Model.Requirement.RequireJobProject.DataTableToArray<T>(dt);
		}

        #endregion  BasicMethod
    }
}
