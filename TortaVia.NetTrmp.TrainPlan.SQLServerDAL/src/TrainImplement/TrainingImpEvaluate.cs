/*
 * Stores the evaluation links of a training implementation in tdTraMS_TrainingImpEvaluate; each
 * row ties a TrainImpId to an EvaluateId. It follows the same pattern as the cost class:
 * TableAccess handles single rows, and TrainImplement.AddTran reuses the public insertsql and
 * GetModelPara. TrainImplement.DeleteTran clears these rows by TrainImpId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TrainingImpEvaluateModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainingImpEvaluate;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainImplement
{
    /// <summary>
    /// 数据访问类：TrainingImpEvaluate（培训班评估，表 tdTraMS_TrainingImpEvaluate）
    /// </summary>
    public class TrainingImpEvaluate : ITrainingImpEvaluate
    {
        /// <summary>
        /// Every name needs a same-named parameter in GetModelPara, since insertsql is generated
        /// from this list in this order.
        /// </summary>
        private static readonly string[] columns = { "TrainEvaluateId", "TrainImpId", "EvaluateId", "Remark", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign" };

        /// <summary>增加一条数据</summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainingImpEvaluate](" + string.Join(",", columns.Select(c => "[" + c + "]")) + ") values (" + string.Join(",", columns.Select(c => "@" + c)) + ")";

        /// <summary>获得对应数据库参数</summary>
        public static SqlParameter[] GetModelPara(TrainingImpEvaluateModel m)
        {
            return new[]
            {
                TableAccess.P("TrainEvaluateId", SqlDbType.UniqueIdentifier, m.TrainEvaluateId),
                TableAccess.P("TrainImpId", SqlDbType.UniqueIdentifier, m.TrainImpId),
                TableAccess.P("EvaluateId", SqlDbType.UniqueIdentifier, m.EvaluateId),
                TableAccess.P("Remark", SqlDbType.NVarChar, m.Remark),
                TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
                TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
                TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
                TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
                TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
            };
        }

        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingImpEvaluate", columns);

        public bool Add(string customerToken, TrainingImpEvaluateModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingImpEvaluateModel model) => Table().Update(customerToken, GetModelPara(model));

        /// <summary>
        /// Removes the row itself rather than setting DelSign.
        /// </summary>
        public bool Delete(string customerToken, Guid TrainEvaluateId)
        {
            return TableAccess.Execute(customerToken, "DELETE FROM [tdTraMS_TrainingImpEvaluate] WHERE [TrainEvaluateId]=@TrainEvaluateId", TableAccess.P("TrainEvaluateId", SqlDbType.UniqueIdentifier, TrainEvaluateId));
        }

        public List<T> Search<T>(string customerToken, Guid? TrainEvaluateId, Guid? TrainImpId, Guid? EvaluateId, string Remark, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingImpEvaluateModel, new()
        {
            // The text fields Remark, Creator and UpdatePerson use Like; ids, times and DelSign
            // use Where.
            var dt = Table().Where("TrainEvaluateId", TrainEvaluateId, SqlDbType.UniqueIdentifier).Where("TrainImpId", TrainImpId, SqlDbType.UniqueIdentifier)
                .Where("EvaluateId", EvaluateId, SqlDbType.UniqueIdentifier).Like("Remark", Remark).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime)
                .Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            return TrainingImpEvaluateModel.DataTableToList<T>(dt);
        }
    }
}
