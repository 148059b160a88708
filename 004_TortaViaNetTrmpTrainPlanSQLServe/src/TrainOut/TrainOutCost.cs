using System;
using System.Data;
using System.Data.SqlClient;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOut
{
    /// <summary>
    /// 外训费用明细（TrainOutResult 的保存中与结果一起写入）
    /// </summary>
    public class TrainOutCost
    {
        public static readonly string insertsql = "insert into [tdTraMS_TrainOutCost]([TrainOutCostId],[TrainOutEmpInfoId],[CostTypeId],[Cost],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@TrainOutCostId,@TrainOutEmpInfoId,@CostTypeId,@Cost,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";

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
    }
}
