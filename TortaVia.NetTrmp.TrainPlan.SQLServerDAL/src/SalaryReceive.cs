/*
 * Reads and writes rows of the tdTraMS_SalaryReceive table, one customer database at a time. Each
 * public method first gets a cached SqlHelper from DBConnection.GetSqlHelper using the customer
 * token. Add and Update share GetModelPara, which binds a model's twelve fields to the named
 * parameters of insertsql and updatesql and turns missing optional values into database NULLs.
 * Exists and Delete target a single row by Id. Search assembles a filtered SELECT, hands it with
 * its parameters to SqlHelper_Extend.DoPageInfo for paging, and maps the resulting DataTable back
 * to model objects.
 */
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using SalaryReceiveModel = TortaVia.NetTrmp.TrainPlan.Model.Cost.SalaryReceive;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// Implements ISalaryReceive and holds no state, so one instance can serve any number of
    /// customers; the customer token is passed on every call.
    /// </summary>
    public class SalaryReceive : ISalaryReceive
    {
        public SalaryReceive() { }

        #region SQL

        public static readonly string insertsql = "insert into [tdTraMS_SalaryReceive]([Id],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Year],[Cost],[Username],[RealName],[OrderNum],[CostID]) values (@Id,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@Year,@Cost,@Username,@RealName,@OrderNum,@CostID)";

        /// <summary>
        /// Overwrites every column except Id, including Creator and CreateTime, so the model passed
        /// to Update must carry the current values of any fields that should stay unchanged.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_SalaryReceive] set [DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[Year]=@Year,[Cost]=@Cost,[Username]=@Username,[RealName]=@RealName,[OrderNum]=@OrderNum,[CostID]=@CostID where [Id]=@Id";

        #endregion

        #region 辅助方法

        /// <summary>
        /// Builds the full parameter set for insertsql and updatesql. Values are assigned by array
        /// index, so the order of the array below must not change without changing the index
        /// assignments too. Id, DeleteSign, Creator and CreateTime are copied as they are. The
        /// remaining fields become DBNull.Value when null or, for strings, blank; for example,
        /// UpdateUser = "  " is stored as NULL rather than as spaces.
        /// </summary>
        public static SqlParameter[] GetModelPara(SalaryReceiveModel model)
        {
            SqlParameter[] para ={
                new SqlParameter("@Id", SqlDbType.UniqueIdentifier,16),
                new SqlParameter("@DeleteSign", SqlDbType.Int,4),
                new SqlParameter("@Creator", SqlDbType.VarChar,32),
                new SqlParameter("@CreateTime", SqlDbType.DateTime),
                new SqlParameter("@UpdateUser", SqlDbType.VarChar,32),
                new SqlParameter("@UpdateTime", SqlDbType.DateTime),
                new SqlParameter("@Year", SqlDbType.Int,4),
                new SqlParameter("@Cost", SqlDbType.Decimal,5),
                new SqlParameter("@Username", SqlDbType.VarChar,32),
                new SqlParameter("@RealName", SqlDbType.VarChar,32),
                new SqlParameter("@OrderNum", SqlDbType.Int,4),
                new SqlParameter("@CostID", SqlDbType.UniqueIdentifier,16)
            };
            para[0].Value = model.Id;
            para[1].Value = model.DeleteSign;
            para[2].Value = model.Creator;
            para[3].Value = model.CreateTime;
            // Mapping blank strings to NULL pairs with Search, where a flagged string filter with
            // a blank value becomes an IS NULL test, so rows saved from blank input are found
            // again that way.
            if (string.IsNullOrWhiteSpace(model.UpdateUser))
                para[4].Value = DBNull.Value;
            else
                para[4].Value = model.UpdateUser;
            if (model.UpdateTime == null)
                para[5].Value = DBNull.Value;
            else
                para[5].Value = model.UpdateTime;
            if (model.Year == null)
                para[6].Value = DBNull.Value;
            else
                para[6].Value = model.Year;
            if (model.Cost == null)
                para[7].Value = DBNull.Value;
            else
                para[7].Value = model.Cost;
            if (string.IsNullOrWhiteSpace(model.Username))
                para[8].Value = DBNull.Value;
            else
                para[8].Value = model.Username;
            if (string.IsNullOrWhiteSpace(model.RealName))
                para[9].Value = DBNull.Value;
            else
                para[9].Value = model.RealName;
            if (model.OrderNum == null)
                para[10].Value = DBNull.Value;
            else
                para[10].Value = model.OrderNum;
            if (model.CostID == null)
                para[11].Value = DBNull.Value;
            else
                para[11].Value = model.CostID;
            return para;
        }

        #endregion

        #region 对外方法

        /// <summary>
        /// Counts rows with the given Id and leaves the true/false decision on that count to
        /// SqlHelper_Extend.Exists.
        /// </summary>
        public bool Exists(string customerToken, Guid Id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_SalaryReceive]");
            strSql.Append(" where  [Id]=@Id ");
            List<SqlParameter> listSqlParameter = new List<SqlParameter>();
            listSqlParameter.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier, 16)); listSqlParameter[listSqlParameter.Count - 1].Value = Id;
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), listSqlParameter.ToArray());
        }

        /// <summary>
        /// Returns true when the insert affected at least one row; database errors are not caught
        /// here, so they reach the caller instead of producing false.
        /// </summary>
        public bool Add(string customerToken, SalaryReceiveModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// Returns false when no row has model.Id, since zero rows are affected; a missing row is
        /// never inserted.
        /// </summary>
        public bool Update(string customerToken, SalaryReceiveModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// Removes the row physically; DeleteSign is neither consulted nor set here. Returns true
        /// only when a row with that Id existed and was removed.
        /// </summary>
        public bool Delete(string customerToken, Guid Id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_SalaryReceive] ");
            strSql.Append(" where  [Id]=@Id ");
            List<SqlParameter> listSqlParameter = new List<SqlParameter>();
            listSqlParameter.Add(new SqlParameter("@Id", SqlDbType.UniqueIdentifier, 16)); listSqlParameter[listSqlParameter.Count - 1].Value = Id;
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listSqlParameter.ToArray()) > 0;
        }

        /// <summary>
        /// Builds one WHERE clause from the arguments; the leading where 1=1 lets every filter
        /// start with AND, whatever combination is present. Id, DeleteSign, Creator and CreateTime
        /// filter only when given. Each IsSearch flag makes its field count: with the flag true, a
        /// null or blank value adds an IS NULL test and any other value adds an equality or LIKE
        /// test; with the flag false, the value is ignored. Example: IsSearchYear = true with Year
        /// = null adds AND [Year] is null, while IsSearchYear = false adds nothing for Year,
        /// whatever Year holds.
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? Id, int? DeleteSign, string Creator, DateTime? CreateTime, bool IsSearchUpdateUser, string UpdateUser, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchYear, int? Year, bool IsSearchCost, decimal? Cost, bool IsSearchUsername, string Username, bool IsSearchRealName, string RealName, bool IsSearchOrderNum, int? OrderNum, bool IsSearchCostID, Guid? CostID,PageInfo pageInfo) where T : SalaryReceiveModel,new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listSqlParameter = new List<SqlParameter>();
            strSql.Append("select [Id],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Year],[Cost],[Username],[RealName],[OrderNum],[CostID] FROM tdTraMS_SalaryReceive where 1=1 ");
            if (Id != null)
            {
                strSql.Append(" AND [Id] = @Id ");
                SqlParameter sqlParameter = new SqlParameter("@Id", SqlDbType.UniqueIdentifier, 16) { Value = Id }; listSqlParameter.Add(sqlParameter);
            }
            if (DeleteSign != null)
            {
                strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter sqlParameter = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { Value = DeleteSign }; listSqlParameter.Add(sqlParameter);
            }
            if (!string.IsNullOrWhiteSpace(Creator))
            {
                // The value goes to LIKE unchanged, so it matches partially only when the caller
                // includes wildcards such as %; without them it acts as an exact match.
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter sqlParameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { Value = Creator }; listSqlParameter.Add(sqlParameter);
            }
            if (CreateTime != null)
            {
                strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter sqlParameter = new SqlParameter("@CreateTime", SqlDbType.DateTime) { Value = CreateTime }; listSqlParameter.Add(sqlParameter);
            }
            if (IsSearchUpdateUser == true)
            {
                if (string.IsNullOrWhiteSpace(UpdateUser))
                {
                    strSql.Append(" AND [UpdateUser] is null ");
                }
                else
                {
                    strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                    SqlParameter sqlParameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { Value = UpdateUser }; listSqlParameter.Add(sqlParameter);

                }
            }
            if (IsSearchUpdateTime == true)
            {
                if ((UpdateTime != null))
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter sqlParameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { Value = UpdateTime }; listSqlParameter.Add(sqlParameter);

                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");

                }
            }
            if (IsSearchYear == true)
            {
                if ((Year != null))
                {
                    strSql.Append(" AND [Year] = @Year ");
                    SqlParameter sqlParameter = new SqlParameter("@Year", SqlDbType.Int, 4) { Value = Year }; listSqlParameter.Add(sqlParameter);

                }
                else
                {
                    strSql.Append(" AND [Year] is null ");

                }
            }
            // Cost is compared by equality, so the decimal passed must equal the stored value
            // exactly for a row to match.
            if (IsSearchCost == true)
            {
                if ((Cost != null))
                {
                    strSql.Append(" AND [Cost] = @Cost ");
                    SqlParameter sqlParameter = new SqlParameter("@Cost", SqlDbType.Decimal, 5) { Value = Cost }; listSqlParameter.Add(sqlParameter);

                }
                else
                {
                    strSql.Append(" AND [Cost] is null ");

                }
            }
            if (IsSearchUsername == true)
            {
                if (string.IsNullOrWhiteSpace(Username))
                {
                    strSql.Append(" AND [Username] is null ");
                }
                else
                {
                    strSql.Append(" AND [Username] like @Username ");
                    SqlParameter sqlParameter = new SqlParameter("@Username", SqlDbType.VarChar, 32) { Value = Username }; listSqlParameter.Add(sqlParameter);

                }
            }
            if (IsSearchRealName == true)
            {
                if (string.IsNullOrWhiteSpace(RealName))
                {
                    strSql.Append(" AND [RealName] is null ");
                }
                else
                {
                    strSql.Append(" AND [RealName] like @RealName ");
                    SqlParameter sqlParameter = new SqlParameter("@RealName", SqlDbType.VarChar, 32) { Value = RealName }; listSqlParameter.Add(sqlParameter);

                }
            }
            if (IsSearchOrderNum == true)
            {
                if ((OrderNum != null))
                {
                    strSql.Append(" AND [OrderNum] = @OrderNum ");
                    SqlParameter sqlParameter = new SqlParameter("@OrderNum", SqlDbType.Int, 4) { Value = OrderNum }; listSqlParameter.Add(sqlParameter);

                }
                else
                {
                    strSql.Append(" AND [OrderNum] is null ");

                }
            }
            if (IsSearchCostID == true)
            {
                if ((CostID != null))
                {
                    strSql.Append(" AND [CostID] = @CostID ");
                    SqlParameter sqlParameter = new SqlParameter("@CostID", SqlDbType.UniqueIdentifier, 16) { Value = CostID }; listSqlParameter.Add(sqlParameter);

                }
                else
                {
                    strSql.Append(" AND [CostID] is null ");

                }
            }
            // The same parameter array is given to DoPageInfo and to ExecuteDataTable, so the
            // paged SQL text that DoPageInfo returns is executed with exactly these parameters.
            SqlParameter[] sqlParameters = listSqlParameter.ToArray();
            string sqlDoPageInfo = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, sqlParameters, pageInfo);
            // GetSqlHelper is called again but returns the helper cached for this token, so both
            // calls use the same connection settings.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlDoPageInfo, sqlParameters);
            // Converts each DataTable row into a T; the constraint requires T to derive from
            // SalaryReceiveModel and to have a parameterless constructor.
            return SalaryReceiveModel.DataTableToArray<T>(dt);

        }

        #endregion
    }
}
