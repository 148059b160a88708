/*
 * Reads and writes rows of tdTraMS_TrainingSignIn, each tying a TrainingProgramId to a SignInId,
 * by routing every call through a TableAccess built for that table and its eight columns. Add and
 * Update send one parameter set built from the model. Delete filters on the row id. Search chains
 * one filter per argument, queries with pageInfo and converts the returned table to a list of T.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess.SignIn;
using TrainingSignInModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.SignIn.TrainingSignIn;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess.SignIn
{
    /// <summary>
    /// 数据访问类:TrainingSignIn（方案签到，表 tdTraMS_TrainingSignIn）
    /// </summary>
    public class TrainingSignIn : ITrainingSignIn
    {
        /// <summary>
        /// A new TableAccess is built on every call, so no instance is shared between methods or
        /// between calls.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingSignIn", "TrainingSignInId", "TrainingProgramId", "SignInId", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign");

        /// <summary>
        /// Add and Update both use this one array, so it must name every column given to Table().
        /// Creator and UpdatePerson are sent as NVarChar.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingSignInModel m) => new[]
        {
            TableAccess.P("TrainingSignInId", SqlDbType.UniqueIdentifier, m.TrainingSignInId),
            TableAccess.P("TrainingProgramId", SqlDbType.UniqueIdentifier, m.TrainingProgramId),
            TableAccess.P("SignInId", SqlDbType.UniqueIdentifier, m.SignInId),
            TableAccess.P("Creator", SqlDbType.NVarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.NVarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
        };

        public bool Add(string customerToken, TrainingSignInModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingSignInModel model) => Table().Update(customerToken, GetModelPara(model));
        public bool Delete(string customerToken, Guid TrainingSignInId) => Table().Where("TrainingSignInId", TrainingSignInId, SqlDbType.UniqueIdentifier).DeleteWhere(customerToken);

        public List<T> Search<T>(string customerToken, Guid? TrainingSignInId, Guid? TrainingProgramId, Guid? SignInId, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingSignInModel, new()
        {
            // Creator and UpdatePerson go through Like. The other six arguments go through Where
            // with an explicit SQL type, and the chain ends in Query with pageInfo.
            var data = Table().Where("TrainingSignInId", TrainingSignInId, SqlDbType.UniqueIdentifier).Where("TrainingProgramId", TrainingProgramId, SqlDbType.UniqueIdentifier).Where("SignInId", SignInId, SqlDbType.UniqueIdentifier).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            return TrainingSignInModel.DataTableToList<T>(data);
        }

    }
}
