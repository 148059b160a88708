/*
 * Stores the fee rows of a training implementation in tdTraMS_TrainingImpCost, linked through
 * TrainImpId. Single-row work goes through TableAccess over the columns array.
 * TrainImplement.AddTran also uses the public insertsql and GetModelPara to insert costs alongside
 * a new implementation, and TrainImplement.DeleteTran removes these rows by TrainImpId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TrainingImpCostModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainingImpCost;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainImplement
{
    /// <summary>
    /// 数据访问类：TrainingImpCost（培训班费用，表 tdTraMS_TrainingImpCost）
    /// </summary>
    public class TrainingImpCost : ITrainingImpCost
    {
        private static readonly string[] columns = { "TrainingCostId", "TrainImpId", "CostTypeId", "Cost", "Remark", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign", "Year", "PayeeId", "PayeeName" };

        /// <summary>增加一条数据</summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainingImpCost](" + string.Join(",", columns.Select(c => "[" + c + "]")) + ") values (" + string.Join(",", columns.Select(c => "@" + c)) + ")";

        /// <summary>获得对应数据库参数</summary>
        public static SqlParameter[] GetModelPara(TrainingImpCostModel m)
        {
            // Cost goes as Decimal and Year as Int; PayeeId is VarChar, while PayeeName and Remark
            // are NVarChar so they can carry Unicode text.
            return new[]
            {
                TableAccess.P("TrainingCostId", SqlDbType.UniqueIdentifier, m.TrainingCostId),
                TableAccess.P("TrainImpId", SqlDbType.UniqueIdentifier, m.TrainImpId),
                TableAccess.P("CostTypeId", SqlDbType.UniqueIdentifier, m.CostTypeId),
                TableAccess.P("Cost", SqlDbType.Decimal, m.Cost),
                TableAccess.P("Remark", SqlDbType.NVarChar, m.Remark),
                TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
                TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
                TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
                TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
                TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
                TableAccess.P("Year", SqlDbType.Int, m.Year),
                TableAccess.P("PayeeId", SqlDbType.VarChar, m.PayeeId),
                TableAccess.P("PayeeName", SqlDbType.NVarChar, m.PayeeName),
            };
        }

        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingImpCost", columns);

        public bool Add(string customerToken, TrainingImpCostModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingImpCostModel model) => Table().Update(customerToken, GetModelPara(model));

        /// <summary>
        /// Hard delete by TrainingCostId. DelSign stays an ordinary column that Search can filter
        /// on, and this method never sets it.
        /// </summary>
        public bool Delete(string customerToken, Guid TrainingCostId)
        {
            return TableAccess.Execute(customerToken, "DELETE FROM [tdTraMS_TrainingImpCost] WHERE [TrainingCostId]=@TrainingCostId", TableAccess.P("TrainingCostId", SqlDbType.UniqueIdentifier, TrainingCostId));
        }

        public List<T> Search<T>(string customerToken, Guid? TrainingCostId, Guid? TrainImpId, Guid? CostTypeId, decimal? Cost, string Remark, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingImpCostModel, new()
        {
            // Remark, Creator and UpdatePerson are matched through Like and the other arguments
            // through Where. Year, PayeeId and PayeeName cannot be filtered here.
            var dt = Table().Where("TrainingCostId", TrainingCostId, SqlDbType.UniqueIdentifier).Where("TrainImpId", TrainImpId, SqlDbType.UniqueIdentifier)
                .Where("CostTypeId", CostTypeId, SqlDbType.UniqueIdentifier).Where("Cost", Cost, SqlDbType.Decimal).Like("Remark", Remark).Like("Creator", Creator)
                .Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime)
                .Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            return TrainingImpCostModel.DataTableToList<T>(dt);
        }
    }
}
