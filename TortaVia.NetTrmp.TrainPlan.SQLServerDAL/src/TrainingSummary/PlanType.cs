/*
 * Reads and writes rows of the tdTraMS_Summary_PlanType table through a SQL helper that is looked
 * up by customerToken on every call. Add and Update share the parameters built by GetModelPara,
 * and PlanTypeId is the key for Update and Delete. Search adds a condition for each supplied
 * filter and pages the query through SqlHelper_Extend.DoPageInfo. It runs the returned statement
 * with the same parameters and maps the rows to model objects.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainingSummary
{
    // <summary>
    /// 数据访问类:
    /// </summary>
    public class PlanType : TortaVia.NetTrmp.TrainPlan.IDAL.TrainingSummary.IPlanType
    {
        #region 用到的通用方法

        #region 从Model解析出SqlParameter参数集合
        /// <summary>
        /// 从Model解析出SqlParameter参数集合
        /// </summary>
        /// <param name="model">数据实体类</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.PlanType model)
        {
            // Only UpdatePerson and UpdateTime are mapped to DBNull when null. The remaining
            // values are sent as the model holds them, so insert and update expect them to be
            // filled.
            SqlParameter[] parameters = {
					new SqlParameter("@PlanTypeId", SqlDbType.UniqueIdentifier){ SqlValue =model.PlanTypeId},
					new SqlParameter("@PlanTypeName", SqlDbType.NVarChar){ SqlValue =model.PlanTypeName},
					new SqlParameter("@OrderNum", SqlDbType.Int){ SqlValue =model.OrderNum},
					new SqlParameter("@YearInfo", SqlDbType.Int){ SqlValue =model.YearInfo},
					new SqlParameter("@Creator", SqlDbType.NVarChar){ SqlValue =model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){ SqlValue =model.AddTime},
					new SqlParameter("@UpdatePerson", SqlDbType.NVarChar){ SqlValue =(object)model.UpdatePerson ?? DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue =(object)model.UpdateTime ?? DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int){ SqlValue =model.DelSign}};
            // Each @name must match the placeholders in both insertsql and updatesql, because SQL
            // Server binds these parameters by name.
            return parameters;
        }
        #endregion

        #endregion

        #region  执行简单SQL语句

        /// <summary>
        /// 插入语句
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Summary_PlanType]([PlanTypeId],[PlanTypeName],[OrderNum],[YearInfo],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@PlanTypeId,@PlanTypeName,@OrderNum,@YearInfo,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";

        /// <summary>
        /// 添加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.PlanType model)
        {
            SqlParameter[] parameters = GetModelPara(model);
            // True only when ExecuteNonQuery returns a count greater than zero.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, parameters) > 0;
        }

        /// <summary>
        /// 更新语句
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Summary_PlanType] set [PlanTypeName]=@PlanTypeName,[OrderNum]=@OrderNum,[YearInfo]=@YearInfo,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign WHERE [PlanTypeId]=@PlanTypeId";
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.PlanType model)
        {
            // Every column except PlanTypeId is overwritten from the model, including Creator,
            // AddTime and OrderNum. Unfilled fields on the model therefore replace stored values.
            SqlParameter[] parameters = GetModelPara(model);
            // A PlanTypeId that matches no row changes nothing and yields false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, parameters) > 0;
        }

        #endregion

        #region  执行带参数的SQL语句


        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid PlanTypeId)
        {

            StringBuilder strSql = new StringBuilder();
            // The row is removed outright and DelSign is not touched. Plan rows that hold this
            // PlanTypeId are not changed by this statement.
            strSql.Append("DELETE FROM [tdTraMS_Summary_PlanType] WHERE  [PlanTypeId]=@PlanTypeId ");

            SqlParameter[] parameters = {
					new SqlParameter("@PlanTypeId", SqlDbType.UniqueIdentifier){ SqlValue =PlanTypeId}};

            // False when the returned count is zero, for example when no row has this PlanTypeId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 根据查询条件查询出所有的记录集合
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? PlanTypeId, string PlanTypeName, int? OrderNum, int? YearInfo, string Creator
            , DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.PlanType, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> lstParameters = new List<SqlParameter>();

            // WHERE 1=1 lets each optional filter begin with AND. With every filter null, the
            // query covers the whole table before paging.
            strSql.Append("SELECT * FROM [tdTraMS_Summary_PlanType] WHERE 1=1 ");

            if (PlanTypeId != null)
            {
                strSql.Append(" AND [PlanTypeId] = @PlanTypeId ");

                SqlParameter parameter = new SqlParameter("@PlanTypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanTypeId };
                lstParameters.Add(parameter);
            }
            if (PlanTypeName != null)
            {
                // The name is used as a LIKE pattern without added wildcards. Callers pass
                // "Safety%" to match names starting with Safety, and an empty string still adds
                // the condition.
                strSql.Append(" AND [PlanTypeName] like @PlanTypeName ");

                // ADO.NET sends at most 128 characters of this value, so a longer pattern is
                // shortened before the comparison.
                SqlParameter parameter = new SqlParameter("@PlanTypeName", SqlDbType.NVarChar, 128) { SqlValue = PlanTypeName };
                lstParameters.Add(parameter);
            }
            if (OrderNum != null)
            {
                // OrderNum and YearInfo are exact matches. No range or ordering is applied here,
                // and any row order comes only from the paged statement.
                strSql.Append(" AND [OrderNum] = @OrderNum ");

                SqlParameter parameter = new SqlParameter("@OrderNum", SqlDbType.Int, 4) { SqlValue = OrderNum };
                lstParameters.Add(parameter);
            }
            if (YearInfo != null)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");

                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4) { SqlValue = YearInfo };
                lstParameters.Add(parameter);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");

                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.NVarChar, 64) { SqlValue = Creator };
                lstParameters.Add(parameter);
            }
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");

                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime };
                lstParameters.Add(parameter);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");

                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.NVarChar, 64) { SqlValue = UpdatePerson };
                lstParameters.Add(parameter);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");

                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime };
                lstParameters.Add(parameter);
            }
            if (DelSign != null)
            {
                // A null DelSign leaves rows with any DelSign value in the result.
                strSql.Append(" AND [DelSign] = @DelSign ");

                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign };
                lstParameters.Add(parameter);
            }


            // DoPageInfo and ExecuteDataTable share this array, so the paged statement can rely
            // only on these parameter names.
            SqlParameter[] parameters = lstParameters.ToArray();

            // The statement that is executed is the string DoPageInfo returns, not strSql
            // directly.
            var strSqlPageInfo = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlPageInfo, parameters);

            // T may be PlanType or a subclass with a parameterless constructor. The model's
            // DataTableToList performs the row conversion.
            return TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.PlanType.DataTableToList<T>(dt);
        }
        #endregion  执行带参数的SQL语句
    }

}
