/*
 * Maps rows of the tdTraMS_MTC_Association table to and from the MTC_Association model,
 * implementing IMTC_Association. Add and Update each run a fixed statement whose parameters come
 * from GetModelPara, so the column list in the SQL and the parameter names there must stay in
 * step. Delete removes one row by its key. Search builds a WHERE clause from whichever filter
 * arguments are non-null, passes it through SqlHelper_Extend.DoPageInfo with the page settings,
 * and turns the resulting DataTable into a list. Every method resolves its database helper from
 * the customerToken it is given, so the instance holds no connection state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using TortaVia.NetTrmp.TrainPlan.IDAL.Summary;
using System.Linq.Expressions; //Lambda表达式
using TortaVia.NetTrmp.Common.Model;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Summary
{
    /// <summary>
    /// 数据访问类:模块和业务类型、各业务可选单位类型（现场作业部门类型）关联表[MTC_Association]
    /// </summary>
    public class MTC_Association : IMTC_Association
    {
        #region 脚本
        /// <summary>
        /// Writes all thirteen columns, including the key, so MTCAssociationId comes from the model
        /// rather than being generated here, and GetModelPara supplies every value.
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_MTC_Association]([MTCAssociationId],[LevelTypeId],[MoudleId],[MoudleCode],[CompanyType],[SpecialCompanyId],[AuditTypeId],[IsSummary],[AddTime],[Creator],[UpdateTime],[UpdatePerson],[DelSign]) values (@MTCAssociationId,@LevelTypeId,@MoudleId,@MoudleCode,@CompanyType,@SpecialCompanyId,@AuditTypeId,@IsSummary,@AddTime,@Creator,@UpdateTime,@UpdatePerson,@DelSign)";
        public static readonly string updatesql = @"update [tdTraMS_MTC_Association] set [LevelTypeId]=@LevelTypeId,[MoudleId]=@MoudleId,[MoudleCode]=@MoudleCode,[CompanyType]=@CompanyType,[SpecialCompanyId]=@SpecialCompanyId,[AuditTypeId]=@AuditTypeId,[IsSummary]=@IsSummary,[AddTime]=@AddTime,[Creator]=@Creator,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [MTCAssociationId]=@MTCAssociationId";
        #endregion

        #region 获取参数
        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Summary.MTC_Association model)
        {
            // One array serves both insertsql and updatesql; SqlClient matches text-command
            // parameters by name, so their order here does not matter, but every @name used in
            // either statement must appear. CompanyType, SpecialCompanyId, UpdateTime and
            // UpdatePerson turn a null into DBNull.Value so the column is stored as NULL, while
            // the other fields are passed as they are.
            SqlParameter[] param = new SqlParameter[] {            
                new SqlParameter("@MTCAssociationId", SqlDbType.UniqueIdentifier){SqlValue = model.MTCAssociationId},
                new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier){SqlValue = model.LevelTypeId},
                new SqlParameter("@MoudleId", SqlDbType.UniqueIdentifier){SqlValue = model.MoudleId},
                new SqlParameter("@MoudleCode", SqlDbType.Int){SqlValue = model.MoudleCode},
                new SqlParameter("@CompanyType", SqlDbType.VarChar){SqlValue = (object)model.CompanyType ?? System.DBNull.Value},
                new SqlParameter("@SpecialCompanyId", SqlDbType.VarChar){SqlValue = (object)model.SpecialCompanyId ?? System.DBNull.Value},
                new SqlParameter("@AuditTypeId", SqlDbType.UniqueIdentifier){SqlValue = model.AuditTypeId},
                new SqlParameter("@IsSummary", SqlDbType.Int){SqlValue = model.IsSummary},
                new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue = model.Creator},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? System.DBNull.Value},
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? System.DBNull.Value},
                new SqlParameter("@DelSign", SqlDbType.Int){SqlValue = model.DelSign}                   
            };
            return param;
        }
        #endregion

        #region 新增数据
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <returns></returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.MTC_Association model)
        {

            // Returns true when the insert reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), System.Data.CommandType.Text) > 0;

        }
        #endregion

        #region 更新数据
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <returns></returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.MTC_Association model)
        {

            // Returns false when no row has the model's MTCAssociationId, since then zero rows are
            // affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), System.Data.CommandType.Text) > 0;

        }
        #endregion

        #region 删除数据
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <returns></returns>
        public bool Delete(string customerToken, System.Guid MTCAssociationId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("DELETE FROM [tdTraMS_MTC_Association] WHERE " +
                          " [MTCAssociationId]=@MTCAssociationId ");
            SqlParameter[] param = new SqlParameter[]{     
                    new SqlParameter("@MTCAssociationId", SqlDbType.UniqueIdentifier){SqlValue = MTCAssociationId}           
            };
            // Returns false when no row matched the given id.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), param, CommandType.Text) > 0;
        }
        #endregion

        #region 查询数据
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <returns>数据集合</returns>
        public List<T> Search<T>(string customerToken, System.Guid? MTCAssociationId, System.Guid? LevelTypeId, System.Guid? MoudleId, int? MoudleCode, string CompanyType, string SpecialCompanyId, System.Guid? AuditTypeId, int? IsSummary, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo)
            where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.MTC_Association, new()
        {

            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> lstParams = new List<SqlParameter>();
            // WHERE 1=1 lets each filter below be appended as " AND ..." without tracking whether
            // it is the first, and with every filter null the query covers all rows. For example,
            // MoudleCode = 3 and DelSign = 0 with the rest null gives "... WHERE 1=1 AND
            // [MoudleCode] = @MoudleCode AND [DelSign] = @DelSign" with two parameters in
            // lstParams.
            strSql.Append("SELECT * FROM [tdTraMS_MTC_Association] WHERE 1=1 ");
            // Each nullable argument adds its condition and its matching parameter together, so
            // the SQL text and lstParams never disagree; null means the column is not filtered,
            // not that it must be NULL.
            if (MTCAssociationId != null)
            {
                strSql.Append(" AND [MTCAssociationId] = @MTCAssociationId ");
                SqlParameter param = new SqlParameter("@MTCAssociationId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = MTCAssociationId.Value };
                lstParams.Add(param);
            }
            if (LevelTypeId != null)
            {
                strSql.Append(" AND [LevelTypeId] = @LevelTypeId ");
                SqlParameter param = new SqlParameter("@LevelTypeId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = LevelTypeId.Value };
                lstParams.Add(param);
            }
            if (MoudleId != null)
            {
                strSql.Append(" AND [MoudleId] = @MoudleId ");
                SqlParameter param = new SqlParameter("@MoudleId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = MoudleId.Value };
                lstParams.Add(param);
            }
            if (MoudleCode != null)
            {
                strSql.Append(" AND [MoudleCode] = @MoudleCode ");
                SqlParameter param = new SqlParameter("@MoudleCode", System.Data.SqlDbType.Int, 4) { SqlValue = MoudleCode.Value };
                lstParams.Add(param);
            }
            if (CompanyType != null)
            {
                // String filters use LIKE with the value passed unchanged and no wildcards added,
                // so a caller wanting a partial match must include % itself; an empty string is
                // not null and still adds a condition.
                strSql.Append(" AND [CompanyType] like @CompanyType ");
                SqlParameter param = new SqlParameter("@CompanyType", System.Data.SqlDbType.VarChar, 32) { SqlValue = CompanyType };
                lstParams.Add(param);
            }
            if (SpecialCompanyId != null)
            {
                strSql.Append(" AND [SpecialCompanyId] like @SpecialCompanyId ");
                SqlParameter param = new SqlParameter("@SpecialCompanyId", System.Data.SqlDbType.VarChar, 126) { SqlValue = SpecialCompanyId };
                lstParams.Add(param);
            }
            if (AuditTypeId != null)
            {
                strSql.Append(" AND [AuditTypeId] = @AuditTypeId ");
                SqlParameter param = new SqlParameter("@AuditTypeId", System.Data.SqlDbType.UniqueIdentifier, 16) { SqlValue = AuditTypeId.Value };
                lstParams.Add(param);
            }
            if (IsSummary != null)
            {
                strSql.Append(" AND [IsSummary] = @IsSummary ");
                SqlParameter param = new SqlParameter("@IsSummary", System.Data.SqlDbType.Int, 4) { SqlValue = IsSummary.Value };
                lstParams.Add(param);
            }
            if (AddTime != null)
            {
                // DateTime filters compare for exact equality, so only rows stored with the very
                // same time value match.
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter param = new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime) { SqlValue = AddTime.Value };
                lstParams.Add(param);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter param = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 64) { SqlValue = Creator };
                lstParams.Add(param);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter param = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                lstParams.Add(param);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter param = new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar, 64) { SqlValue = UpdatePerson };
                lstParams.Add(param);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter param = new SqlParameter("@DelSign", System.Data.SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                lstParams.Add(param);
            }
            {
                SqlParameter[] param = lstParams.ToArray();
                // The built query and its parameters go to DoPageInfo together with pageInfo, and
                // the SQL string it returns, not strSql, is what gets executed with the same
                // parameter array.
                string strSql_ext = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, param, pageInfo);
                System.Data.DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql_ext, param, CommandType.Text);
                // Rows are converted to the caller's type T, which the constraint requires to
                // derive from the model and to have a parameterless constructor.
                return TortaVia.NetTrmp.TrainPlan.Model.Summary.MTC_Association.DataTableToList<T>(dt);
            }
        }


        #endregion 

    }
}
