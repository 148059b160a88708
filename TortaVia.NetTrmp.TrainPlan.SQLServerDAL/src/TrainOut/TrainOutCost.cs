/*
 * Stores and reads the per-employee cost rows in tdTraMS_TrainOutCost. Add and Update turn the
 * model into parameters with GetModelPara and pass them to a TableAccess for this table. Exists,
 * Delete and Search also go through that TableAccess. Search chains one condition per argument,
 * runs a paged query and maps the rows onto T. GetRealCost skips TableAccess and runs its own join
 * to the employee table to total a person's costs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
    /// <summary>
    /// 外训费用明细（TrainOutResult 的保存中与结果一起写入）
    /// </summary>
    public class TrainOutCost : ITrainOutCost
    {
        /// <summary>
        /// Each placeholder here has a parameter of the same name in GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainOutCost]([TrainOutCostId],[TrainOutEmpInfoId],[CostTypeId],[Cost],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@TrainOutCostId,@TrainOutEmpInfoId,@CostTypeId,@Cost,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";

        /// <summary>
        /// CostTypeId, Cost, Creator, UpdatePerson and UpdateTime are sent as DBNull when null.
        /// TrainOutCostId, TrainOutEmpInfoId, AddTime and DelSign are passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@TrainOutCostId", SqlDbType.UniqueIdentifier){ SqlValue=model.TrainOutCostId},
                new SqlParameter("@TrainOutEmpInfoId", SqlDbType.UniqueIdentifier){ SqlValue=model.TrainOutEmpInfoId},
                new SqlParameter("@CostTypeId", SqlDbType.UniqueIdentifier){ SqlValue=(object)model.CostTypeId??DBNull.Value},
                new SqlParameter("@Cost", SqlDbType.Decimal){ SqlValue=(object)model.Cost??DBNull.Value},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=(object)model.Creator??DBNull.Value},
                new SqlParameter("@AddTime", SqlDbType.DateTime){ SqlValue=model.AddTime},
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar){ SqlValue=(object)model.UpdatePerson??DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime??DBNull.Value},
                new SqlParameter("@DelSign", SqlDbType.Int){ SqlValue=model.DelSign},
            };
        }

        /// <summary>
        /// A new TableAccess is created on every call from the table name followed by its nine
        /// column names.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainOutCost", "TrainOutCostId", "TrainOutEmpInfoId", "CostTypeId", "Cost", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign");

        public bool Exists(string customerToken, Guid TrainOutCostId) => Table().Exists(customerToken, TrainOutCostId);
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Delete goes through TableAccess.SoftDelete and builds no DELETE statement in this class.
        /// </summary>
        public bool Delete(string customerToken, Guid TrainOutCostId) => Table().SoftDelete(customerToken, TrainOutCostId);

        public List<T> Search<T>(string customerToken, Guid? TrainOutCostId, Guid? TrainOutEmpInfoId, Guid? CostTypeId, decimal? Cost, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost, new()
        {
            // Creator and UpdatePerson are passed to Like. The ids, Cost, both times and DelSign
            // are passed to Where, each with the SQL type it is bound as.
            var data = Table().Where("TrainOutCostId", TrainOutCostId, SqlDbType.UniqueIdentifier).Where("TrainOutEmpInfoId", TrainOutEmpInfoId, SqlDbType.UniqueIdentifier)
                .Where("CostTypeId", CostTypeId, SqlDbType.UniqueIdentifier).Where("Cost", Cost, SqlDbType.Decimal).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime)
                .Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            return TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutCost.DataTableToList<T>(data);
        }

        /// <summary>
        /// 外训人员（TrainOutEmpInfo 中的 Username）未删除费用的合计，取整
        /// </summary>
        public int GetRealCost(string customerToken, string Username, Guid TrainOutEmpInfoId)
        {
            // Only rows with DelSign=0 are summed, and the join requires the employee row's
            // Username to match. isnull turns an empty sum into 0, so an unknown id or a wrong
            // user gives 0. Example: costs 12.5 and 30.4 sum to 42.9.
            const string sql = "select isnull(sum(c.Cost),0) from [tdTraMS_TrainOutCost] c inner join [tdTraMS_TrainOutEmpInfo] e on e.TrainOutEmpInfoId=c.TrainOutEmpInfoId where c.DelSign=0 and c.TrainOutEmpInfoId=@TrainOutEmpInfoId and e.Username=@Username";
            object sum = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sql, new[] { TableAccess.P("TrainOutEmpInfoId", SqlDbType.UniqueIdentifier, TrainOutEmpInfoId), TableAccess.P("Username", SqlDbType.VarChar, Username) });
            // Convert.ToInt32 rounds a decimal to the nearest integer, with ties going to the even
            // one. So 42.9 becomes 43 and 42.5 becomes 42. A total outside the int range throws
            // OverflowException.
            return Convert.ToInt32(sum);
        }
    }
}
