/*
 * Translates the CompanyType model to and from rows of tdTraMS_CompanyType on SQL Server, covering
 * insert, update by id, delete by id, and a filtered, paged search. Add and Update share one
 * parameter array from GetModelPara, whose names must match both static SQL strings, so those
 * three pieces change together. Each operation gets its database helper from DBConnection using
 * the caller's customerToken. Search builds its WHERE clause and its parameter list side by side,
 * one filter for each non-null argument, and then runs the SQL that DoPageInfo returns.
 */
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Summary
{
    using TortaVia.NetTrmp.Common.Model;
    using TortaVia.NetTrmp.Common.SQLServerDAL;
    using TortaVia.NetTrmp.TrainPlan.IDAL.Summary;
    using TortaVia.NetTrmp.TrainPlan.Model.Summary;
    using TortaVia.Utility.DataBase;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// 表名:tdTraMS_CompanyType，说明:CompanyType
    /// </summary>
    public class CompanyType : ICompanyType
    {
        #region sql

        /// <summary>
        /// Columns and values pair by position. All nine parameters from GetModelPara must be
        /// present, or the insert fails with a missing parameter.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_CompanyType](" +
                  "[CompanyTypeId]," +
                  "[CompanyTypeCode]," +
                  "[CompanyTypeName]," +
                  "[Remark]," +
                  "[AddTime]," +
                  "[Creator]," +
                  "[UpdateTime]," +
                  "[UpdatePerson]," +
                  "[DelSign]" +
                  ") values (@CompanyTypeId,@CompanyTypeCode,@CompanyTypeName,@Remark,@AddTime,@Creator,@UpdateTime,@UpdatePerson,@DelSign)";

        /// <summary>
        /// Every column except CompanyTypeId is set, including AddTime and Creator, so an update
        /// writes back whatever the model holds in those two.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_CompanyType] set " +
                  "[CompanyTypeCode]=@CompanyTypeCode," +
                  "[CompanyTypeName]=@CompanyTypeName," +
                  "[Remark]=@Remark," +
                  "[AddTime]=@AddTime," +
                  "[Creator]=@Creator," +
                  "[UpdateTime]=@UpdateTime," +
                  "[UpdatePerson]=@UpdatePerson," +
                  "[DelSign]=@DelSign" +
                  " WHERE [CompanyTypeId]=@CompanyTypeId";

        #endregion sql

        /// <summary>
        /// 获得model中的参数
        /// </summary>
        /// <param name="model">CompanyType</param>
        /// <returns>SqlParameter[]</returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Summary.CompanyType model)
        {
            // Remark, UpdateTime and UpdatePerson fall back to DBNull.Value because SqlClient
            // treats a parameter with a null value as not supplied. The other values go in exactly
            // as the model holds them. VarChar parameters have no size here, so SqlClient takes
            // the length from each value.
            SqlParameter[] parameters ={
					new SqlParameter("@CompanyTypeId",SqlDbType.UniqueIdentifier){ SqlValue=model.CompanyTypeId},
					new SqlParameter("@CompanyTypeCode",SqlDbType.VarChar){ SqlValue=model.CompanyTypeCode},
					new SqlParameter("@CompanyTypeName",SqlDbType.VarChar){ SqlValue=model.CompanyTypeName},
					new SqlParameter("@Remark",SqlDbType.VarChar){ SqlValue=(object)model.Remark ?? DBNull.Value},
					new SqlParameter("@AddTime",SqlDbType.DateTime){ SqlValue=model.AddTime},
					new SqlParameter("@Creator",SqlDbType.VarChar){ SqlValue=model.Creator},
					new SqlParameter("@UpdateTime",SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime ?? DBNull.Value},
					new SqlParameter("@UpdatePerson",SqlDbType.VarChar){ SqlValue=(object)model.UpdatePerson ?? DBNull.Value},
					new SqlParameter("@DelSign",SqlDbType.Int){ SqlValue=model.DelSign}};
            return parameters;
        }

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="customerToken">用户Token</param>
        /// <param name="model">CompanyType</param>
        /// <returns>是否成功</returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.CompanyType model)
        {
            // Returns true when at least one row was inserted. The id comes from the model, so the
            // caller must set CompanyTypeId beforehand.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="customerToken">用户Token</param>
        /// <param name="model">CompanyType</param>
        /// <returns>是否成功</returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.CompanyType model)
        {
            // The match is on CompanyTypeId only, so an id with no row changes nothing and returns
            // false rather than inserting a row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 根据编号删除
        /// </summary>
        /// <param name="customerToken">用户Token</param>
        /// <param name="CompanyTypeId">CompanyTypeId</param>
        /// <returns>是否成功</returns>
        public bool Delete(string customerToken, Guid CompanyTypeId)
        {
            // This removes the row outright; DelSign, which Search can filter on, is not used
            // here.
            string sql = "DELETE FROM [tdTraMS_CompanyType] WHERE " +
    " [CompanyTypeId]=@CompanyTypeId ";
            SqlParameter[] sp = new SqlParameter[]
            {
                       new SqlParameter("@CompanyTypeId",SqlDbType.UniqueIdentifier){SqlValue=CompanyTypeId}
            };

            // Returns false when no row had this id.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, sp, CommandType.Text) > 0;
        }

        /// <summary>
        /// 综合查询（使用全部字段）
        /// </summary>
        /// <param name="customerToken">用户Token</param>
        /// <param name="CompanyTypeId">CompanyTypeId</param>
        /// <param name="CompanyTypeCode">CompanyTypeCode</param>
        /// <param name="CompanyTypeName">CompanyTypeName</param>
        /// <param name="Remark">Remark</param>
        /// <param name="AddTime">AddTime</param>
        /// <param name="Creator">Creator</param>
        /// <param name="UpdateTime">UpdateTime</param>
        /// <param name="UpdatePerson">UpdatePerson</param>
        /// <param name="DelSign">DelSign</param>
        /// <param name="pageInfo">分页对象</param>
        /// <returns>查询到的数据集</returns>
        public List<T> Search<T>(string customerToken,
                        Guid? CompanyTypeId,
                        string CompanyTypeCode,
                        string CompanyTypeName,
                        string Remark,
                        DateTime? AddTime,
                        string Creator,
                        DateTime? UpdateTime,
                        string UpdatePerson,
                        int? DelSign,
                        PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.CompanyType, new()
        {
            StringBuilder sqlBuild = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // WHERE 1=1 lets every optional filter start with AND whether or not an earlier filter
            // was added; with no filters, all rows are selected. For example, CompanyTypeCode "A%"
            // with DelSign 0 gives "... WHERE 1=1 AND [CompanyTypeCode] like @CompanyTypeCode AND
            // [DelSign] = @DelSign" and two parameters.
            sqlBuild.Append("SELECT * FROM [tdTraMS_CompanyType] WHERE 1=1 ");
            // A filter is skipped only when its argument is null. The text appended in each block
            // and the parameter added there must stay paired by name.
            if (CompanyTypeId != null)
            {
                sqlBuild.Append(" AND [CompanyTypeId] = @CompanyTypeId ");
                SqlParameter parameter = new SqlParameter("@CompanyTypeId",
                SqlDbType.UniqueIdentifier, 16)
                { SqlValue = CompanyTypeId.Value };
                parameters.Add(parameter);
            }
            // The value is bound to LIKE as given, so any wildcard such as % must come from the
            // caller; without one, the test is an exact match. An empty string is not null, so it
            // still adds a LIKE test against an empty pattern.
            if (CompanyTypeCode != null)
            {
                sqlBuild.Append(" AND [CompanyTypeCode] like @CompanyTypeCode ");
                SqlParameter parameter = new SqlParameter("@CompanyTypeCode",
                SqlDbType.VarChar, 32)
                { SqlValue = CompanyTypeCode };
                parameters.Add(parameter);
            }
            if (CompanyTypeName != null)
            {
                sqlBuild.Append(" AND [CompanyTypeName] like @CompanyTypeName ");
                SqlParameter parameter = new SqlParameter("@CompanyTypeName",
                SqlDbType.VarChar, 126)
                { SqlValue = CompanyTypeName };
                parameters.Add(parameter);
            }
            if (Remark != null)
            {
                sqlBuild.Append(" AND [Remark] like @Remark ");
                SqlParameter parameter = new SqlParameter("@Remark",
                SqlDbType.VarChar, 256)
                { SqlValue = Remark };
                parameters.Add(parameter);
            }
            // Dates are compared with equality, so AddTime must match the stored value exactly,
            // time part included; no range is built.
            if (AddTime != null)
            {
                sqlBuild.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime",
                SqlDbType.DateTime)
                { SqlValue = AddTime.Value };
                parameters.Add(parameter);
            }
            if (Creator != null)
            {
                sqlBuild.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator",
                SqlDbType.VarChar, 64)
                { SqlValue = Creator };
                parameters.Add(parameter);
            }
            if (UpdateTime != null)
            {
                sqlBuild.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime",
                SqlDbType.DateTime)
                { SqlValue = UpdateTime.Value };
                parameters.Add(parameter);
            }
            if (UpdatePerson != null)
            {
                sqlBuild.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson",
                SqlDbType.VarChar, 64)
                { SqlValue = UpdatePerson };
                parameters.Add(parameter);
            }
            // DelSign 0 and null differ here: null adds no test and returns rows with every
            // DelSign value.
            if (DelSign != null)
            {
                sqlBuild.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign",
                SqlDbType.Int, 4)
                { SqlValue = DelSign.Value };
                parameters.Add(parameter);
            }
            // The same array is passed to both calls below, so the SQL returned by DoPageInfo runs
            // with exactly the filters' parameters.
            SqlParameter[] parameterArray = parameters.ToArray();
            // The base query and pageInfo go to DoPageInfo, and only the string it returns is
            // executed, not sqlBuild itself.
            string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sqlBuild, parameterArray, pageInfo);
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterArray, CommandType.Text);
            // Rows become T through the model's DataTableToList. The constraint lets T be the
            // CompanyType model or a type derived from it that has a public parameterless
            // constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.Summary.CompanyType.DataTableToList<T>(dataTable);

        }
    }
}
