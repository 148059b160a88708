/*
 * Reads and writes rows of the tdTraMS_Summary_Plan table through a SQL helper that is looked up
 * by customerToken on every call. Add and Update both build their parameters with GetModelPara, so
 * the insert and update statements share one set of named placeholders, and PlanId is the key that
 * Update and Delete match on. Search adds one WHERE condition for each filter argument that is
 * supplied. It then passes the query text, the parameters and pageInfo to
 * SqlHelper_Extend.DoPageInfo, runs the statement that call returns, and converts the rows into
 * model objects.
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
    public class Plan : TortaVia.NetTrmp.TrainPlan.IDAL.TrainingSummary.IPlan
    {
        #region 用到的通用方法

        #region 从Model解析出SqlParameter参数集合
        /// <summary>
        /// 从Model解析出SqlParameter参数集合
        /// </summary>
        /// <param name="model">数据实体类</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.Plan model)
        {
            // Only PlanTypeId, Remark, UpdatePerson, UpdateTime and ExtendData are mapped to DBNull when null.
            // The other values are passed as they are, so the insert and update statements rely on
            // the model filling them.
            SqlParameter[] parameters = {
					new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier){ SqlValue =model.PlanId},
					new SqlParameter("@PlanSourceType", SqlDbType.NVarChar){ SqlValue =model.PlanSourceType},
					new SqlParameter("@PlanTypeId", SqlDbType.UniqueIdentifier){ SqlValue =(object)model.PlanTypeId ?? DBNull.Value},
					new SqlParameter("@Remark", SqlDbType.NVarChar){ SqlValue =(object)model.Remark ?? DBNull.Value},
					new SqlParameter("@YearInfo", SqlDbType.Int){ SqlValue =model.YearInfo},
					new SqlParameter("@Creator", SqlDbType.NVarChar){ SqlValue =model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){ SqlValue =model.AddTime},
					new SqlParameter("@UpdatePerson", SqlDbType.NVarChar){ SqlValue =(object)model.UpdatePerson ?? DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue =(object)model.UpdateTime ?? DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int){ SqlValue =model.DelSign},
					new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier){ SqlValue =model.ViewFormId},
					new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier){ SqlValue =model.EditFormId},
					new SqlParameter("@ExtendData", SqlDbType.Xml){ SqlValue =(object)model.ExtendData ?? DBNull.Value}};
            // Parameters are matched by name, not by position, so every @name here must appear in
            // both insertsql and updatesql. Renaming one here without renaming it in both
            // statements breaks Add and Update together.
            return parameters;
        }
        #endregion

        #endregion

        #region  执行简单SQL语句

        /// <summary>
        /// 插入语句
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Summary_Plan]([PlanId],[PlanSourceType],[PlanTypeId],[Remark],[YearInfo],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData]) values (@PlanId,@PlanSourceType,@PlanTypeId,@Remark,@YearInfo,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData)";

        /// <summary>
        /// 添加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.Plan model)
        {
            SqlParameter[] parameters = GetModelPara(model);
            // The result is true only when the count returned by ExecuteNonQuery is greater than
            // zero.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, parameters) > 0;
        }

        /// <summary>
        /// 更新语句
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Summary_Plan] set [PlanSourceType]=@PlanSourceType,[PlanTypeId]=@PlanTypeId,[Remark]=@Remark,[YearInfo]=@YearInfo,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData WHERE [PlanId]=@PlanId";
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.Plan model)
        {
            // updatesql overwrites every column except PlanId, including Creator and AddTime, with
            // the model's values. A caller that fills only the changed fields therefore replaces
            // the others with whatever the model holds.
            SqlParameter[] parameters = GetModelPara(model);
            // PlanId is used only in the WHERE clause. A model whose PlanId matches no row changes
            // nothing, and the zero count gives false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, parameters) > 0;
        }

        #endregion

        #region  执行带参数的SQL语句


        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid PlanId)
        {

            StringBuilder strSql = new StringBuilder();
            // The row itself is removed. DelSign is neither read nor set here, unlike the DelSign
            // filter in Search.
            strSql.Append("DELETE FROM [tdTraMS_Summary_Plan] WHERE  [PlanId]=@PlanId ");

            SqlParameter[] parameters = {
					new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier){ SqlValue =PlanId}};

            // False when the returned count is zero, for example when no row has this PlanId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 根据查询条件查询出所有的记录集合
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? PlanId, string PlanSourceType, Guid? PlanTypeId, string Remark, int? YearInfo
            , string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId
            , Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.Plan, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> lstParameters = new List<SqlParameter>();

            // WHERE 1=1 lets every optional condition below start with AND. When all filters are
            // null, no condition is added and every row of the table is a candidate, subject only
            // to pageInfo.
            strSql.Append("SELECT * FROM [tdTraMS_Summary_Plan] WHERE 1=1 ");

            if (PlanId != null)
            {
                strSql.Append(" AND [PlanId] = @PlanId ");

                SqlParameter parameter = new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier, 16) { SqlValue= PlanId };
                lstParameters.Add(parameter);
            }
            if (PlanSourceType != null)
            {
                // The caller's string is used as the LIKE pattern as given, and no wildcards are
                // added. "Annual%" matches values that start with Annual, while "Annual" matches
                // only that exact value. An empty string still adds the condition, because only
                // null is skipped.
                strSql.Append(" AND [PlanSourceType] like @PlanSourceType ");

                // For variable-length types, ADO.NET sends at most Size characters of an input
                // value. A pattern longer than 64 characters is therefore cut to 64 before it is
                // compared.
                SqlParameter parameter = new SqlParameter("@PlanSourceType", SqlDbType.NVarChar, 64) { SqlValue = PlanSourceType };
                lstParameters.Add(parameter);
            }
            if (PlanTypeId != null)
            {
                strSql.Append(" AND [PlanTypeId] = @PlanTypeId ");

                SqlParameter parameter = new SqlParameter("@PlanTypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanTypeId };
                lstParameters.Add(parameter);
            }
            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");

                SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.NVarChar, 512) { SqlValue = Remark };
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
                // This is an exact equality, not a range. A filter on a date without its time part
                // matches only rows stored at midnight of that day.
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
            // A null DelSign adds no condition, so rows with any DelSign value are returned.
            // Callers must pass a value to restrict results by that flag.
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");

                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign };
                lstParameters.Add(parameter);
            }
            if (ViewFormId != null)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");

                SqlParameter parameter = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId };
                lstParameters.Add(parameter);
            }
            if (EditFormId != null)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");

                SqlParameter parameter = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId };
                lstParameters.Add(parameter);
            }
            // Unlike the other string filters, an empty or whitespace-only ExtendData adds no
            // condition at all.
            if (!string.IsNullOrWhiteSpace(ExtendData))
            {
                // SQL Server cannot compare xml values with =, so both sides are cast to
                // NVARCHAR(MAX). The match is on the exact serialized text, which means
                // differences in whitespace or attribute order make otherwise equal documents
                // unequal.
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");

                // A size of -1 declares the parameter without a length limit, so the XML text is
                // not cut.
                SqlParameter parameter = new SqlParameter("@ExtendData", SqlDbType.Xml, -1) { SqlValue=ExtendData };
                lstParameters.Add(parameter);
            }


            // The same array is passed both to DoPageInfo and to ExecuteDataTable. The statement
            // DoPageInfo returns must therefore use only these placeholder names.
            SqlParameter[] parameters = lstParameters.ToArray();

            // The helper is fetched again for the query below. Both calls receive the same
            // customerToken.
            var strSqlPageInfo = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlPageInfo, parameters);

            // The where clause allows T to be Plan or a subclass with a parameterless constructor.
            // The conversion into T is done by the model's DataTableToList.
            return TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.Plan.DataTableToList<T>(dt);
        }
        #endregion  执行带参数的SQL语句
    }

}
