/*
 * Reads and writes rows of the tdTraMS_TrainOutCostNew table, each holding a Cost amount linked to
 * a TrainOutEmpInfoId and an optional CostTypeId, using the SQL helper DBConnection returns for a
 * customer token. Add and Update both take their values from GetModelPara, whose nine named
 * parameters serve the fixed insertsql and updatesql strings. Delete removes one row by
 * TrainOutCostId. Search builds a filter from its non-null arguments, passes it to the helper for
 * paging and converts the resulting DataTable into a list of the model type.
 */
#region 命名空间
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOutNew;
using TortaVia.NetTrmp.Common;
using TortaVia.Utility;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.Data;

#endregion 命名空间

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOutNew
{
    /// <summary>
    ///数据访问类:TrainOutCostNew
    /// </summary>
    public class TrainOutCostNew : ITrainOutCostNew
    {

        #region 构造

        #endregion 构造


        #region BasicMethod

        #region GetModelPara

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainOutCostNew]([TrainOutCostId],[TrainOutEmpInfoId],[CostTypeId],[Cost],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@TrainOutCostId,@TrainOutEmpInfoId,@CostTypeId,@Cost,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainOutCostNew] set [TrainOutEmpInfoId]=@TrainOutEmpInfoId,[CostTypeId]=@CostTypeId,[Cost]=@Cost,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign WHERE [TrainOutCostId]=@TrainOutCostId";


        /// <summary>
        /// 构建语句及参数
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew model)
        {
            // The parameters are declared without sizes, and each name must appear in both
            // insertsql and updatesql. CostTypeId, UpdatePerson and UpdateTime are nullable on the
            // model and become DBNull when null, so those columns take SQL NULL; the other values
            // are sent as the model holds them.
            SqlParameter[] parameters = {
                    new SqlParameter("@TrainOutCostId", SqlDbType.UniqueIdentifier){SqlValue=model.TrainOutCostId},
                    new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier){SqlValue=model.TrainOutEmpInfoId},
                    new SqlParameter("@CostTypeId", SqlDbType.UniqueIdentifier){SqlValue=model.CostTypeId ?? (object)DBNull.Value},
                    new SqlParameter("@Cost", SqlDbType.Decimal){SqlValue=model.Cost},
                    new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue=model.Creator},
                    new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
                    new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue=model.UpdatePerson ?? (object)DBNull.Value},
                    new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime ?? (object)DBNull.Value},
                    new SqlParameter("@DelSign", SqlDbType.Int){SqlValue=model.DelSign}
            };
            return parameters;
        }
        #endregion GetModelPara

       
        #region Add	
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew model)
        {
            // Returns true when the insert affects at least one row. TrainOutCostId is taken from
            // the model, so the caller assigns the key before adding.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }
        #endregion  Add


        #region Update
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew model)
        {

            // Matches the row by TrainOutCostId and replaces every other column with the model's
            // values, including TrainOutEmpInfoId and the audit fields; false means no row carried
            // that key.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }
        #endregion  Update

        #region Delete
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid TrainOutCostId)
        {
            // Deletes the row itself rather than setting DelSign, matching on TrainOutCostId alone
            // with no other condition; a missing key returns false.
            string strSql = "DELETE FROM [tdTraMS_TrainOutCostNew] WHERE  [TrainOutCostId]=@TrainOutCostId ";

            SqlParameter[] parameters = new SqlParameter[] { 
                new SqlParameter("@TrainOutCostId", SqlDbType.UniqueIdentifier){SqlValue= TrainOutCostId} 
            };

            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql, parameters) > 0;
        }

        #endregion  Delete


        #endregion BasicMethod


        #region Search


        /// <summary>
        /// 获得列表
        /// </summary>
        public List<T> Search<T>(
            string customerToken,
            Guid? TrainOutCostId,
            Guid? TrainOutEmpInfoId,
            Guid? CostTypeId,
            Decimal? Cost,
            string Creator,
            DateTime? AddTime,
            string UpdatePerson,
            DateTime? UpdateTime,
            int? DelSign,
            PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // Starting the clause with 1=1 lets each optional filter append with AND. With only
            // TrainOutEmpInfoId given, the text becomes WHERE 1=1 AND [TrainOutEmpInfoId] =
            // @TrainOutEmpInfoId with one parameter, listing all cost rows for that
            // TrainOutEmpInfoId.
            strSql.Append("SELECT * FROM [tdTraMS_TrainOutCostNew] WHERE 1=1 ");
            if (TrainOutCostId != null)
            {
                strSql.Append(" AND [TrainOutCostId] = @TrainOutCostId ");
                SqlParameter parameter = new SqlParameter("@TrainOutCostId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutCostId.Value };
                parameters.Add(parameter);
            }
            if (TrainOutEmpInfoId != null)
            {
                strSql.Append(" AND [TrainOutEmpInfoId] = @TrainOutEmpInfoId ");
                SqlParameter parameter = new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainOutEmpInfoId.Value };
                parameters.Add(parameter);
            }
            if (CostTypeId != null)
            {
                strSql.Append(" AND [CostTypeId] = @CostTypeId ");
                SqlParameter parameter = new SqlParameter("@CostTypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = CostTypeId.Value };
                parameters.Add(parameter);
            }
            if (Cost != null)
            {
                // Cost is matched by exact decimal equality, so a filter of 100 finds only rows
                // storing that same amount, not a range.
                strSql.Append(" AND [Cost] = @Cost ");
                SqlParameter parameter = new SqlParameter("@Cost", SqlDbType.Decimal, 9) { SqlValue = Cost.Value };
                parameters.Add(parameter);
            }
            if (Creator != null)
            {
                // Creator and UpdatePerson use LIKE, so any % or _ in the argument acts as a
                // wildcard and a plain string matches exactly.
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                parameters.Add(parameter);
            }
            if (AddTime != null)
            {
                // Date filters use equality, so AddTime or UpdateTime must equal the stored value
                // to the same precision.
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                parameters.Add(parameter);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                parameters.Add(parameter);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                parameters.Add(parameter);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                parameters.Add(parameter);
            }

            // One array serves both the paging call and the query it returns, so every placeholder
            // appended above must have its parameter here.
            var parameterItems = parameters.ToArray();

            string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameterItems, pageInfo);
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterItems);
            // DataTableToList builds instances of T, which the method's constraint limits to this
            // model type or a subclass with a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew.DataTableToList<T>(dataTable);
        }
        #endregion
    }
}
