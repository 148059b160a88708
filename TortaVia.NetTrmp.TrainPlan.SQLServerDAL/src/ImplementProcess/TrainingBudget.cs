/*
 * Reads and writes budget rows of the tdTraMS_TrainingBudget table by describing the table once to
 * TableAccess and letting that helper build each statement. Table() names the table and its ten
 * columns, and GetModelPara turns a model into one named, typed parameter per column. The public
 * methods pass these on together with the customer token. Search chains one condition per argument
 * onto a new table object and maps the returned DataTable into a list of models.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TrainingBudgetModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingBudget;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问类:TrainingBudget（培训预算，表 tdTraMS_TrainingBudget）
    /// </summary>
    public class TrainingBudget : ITrainingBudget
    {
        /// <summary>
        /// A new TableAccess is built on every call, so the conditions chained in Delete or Search
        /// belong to that call alone. Exists is handed only an id value with no column name, while
        /// Delete names TrainingBudgetId itself.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingBudget", "TrainingBudgetId", "TrainingProgramId", "CostTypeId", "Cost", "Remark", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign");

        /// <summary>
        /// Lists the same ten columns in the same order as Table(), so the two lists must be kept
        /// in step. Names carry no @ prefix or size, and the model values go to P as they are.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingBudgetModel m) => new[]
        {
            TableAccess.P("TrainingBudgetId", SqlDbType.UniqueIdentifier, m.TrainingBudgetId),
            TableAccess.P("TrainingProgramId", SqlDbType.UniqueIdentifier, m.TrainingProgramId),
            TableAccess.P("CostTypeId", SqlDbType.UniqueIdentifier, m.CostTypeId),
            TableAccess.P("Cost", SqlDbType.Decimal, m.Cost),
            TableAccess.P("Remark", SqlDbType.NVarChar, m.Remark),
            TableAccess.P("Creator", SqlDbType.NVarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.NVarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
        };

        public bool Exists(string customerToken, Guid TrainingBudgetId) => Table().Exists(customerToken, TrainingBudgetId);
        public bool Add(string customerToken, TrainingBudgetModel model) => Table().Insert(customerToken, GetModelPara(model));
        /// <summary>
        /// Add and Update send the same parameter set, and the key travels in it like any other
        /// column.
        /// </summary>
        public bool Update(string customerToken, TrainingBudgetModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Delete names the key column and narrows through Where before calling DeleteWhere.
        /// </summary>
        public bool Delete(string customerToken, Guid TrainingBudgetId) => Table().Where("TrainingBudgetId", TrainingBudgetId, SqlDbType.UniqueIdentifier).DeleteWhere(customerToken);

        /// <summary>
        /// Unlike StuApply.Search, there are no IsSearch flags. Each column has exactly one
        /// argument.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? TrainingBudgetId, Guid? TrainingProgramId, Guid? CostTypeId, decimal? Cost, string Remark, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingBudgetModel, new()
        {
            // Text columns go through Like and all others through Where with their SQL type.
            // pageInfo is handed to Query together with the token.
            var data = Table().Where("TrainingBudgetId", TrainingBudgetId, SqlDbType.UniqueIdentifier).Where("TrainingProgramId", TrainingProgramId, SqlDbType.UniqueIdentifier).Where("CostTypeId", CostTypeId, SqlDbType.UniqueIdentifier).Where("Cost", Cost, SqlDbType.Decimal).Like("Remark", Remark).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            // T must be the model type or a subclass with a parameterless constructor, as the
            // generic constraint requires.
            return TrainingBudgetModel.DataTableToList<T>(data);
        }

    }
}
