/*
 * Reads and writes rows of the tdTraMS_TrainingImplementation table through a chainable
 * TableAccess builder. Table() returns a new builder over the table's 19 columns on every call, so
 * filters from one call never carry into the next. Add and Update both send the full parameter
 * array from GetModelPara. Exists and Delete share the filter built by Key, so for the same
 * arguments they address the same rows. Search chains one filter per column argument, runs a paged
 * query under the customer token and maps the rows onto the caller's model type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining;
using TrainingImplementationModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingImplementation;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.MonthlyTraining
{
    /// <summary>
    /// 月月练兵实施情况（表 tdTraMS_TrainingImplementation）
    /// </summary>
    public class TrainingImplementation : ITrainingImplementation
    {
        /// <summary>
        /// The columns are listed in the same order as the parameters in GetModelPara, so a column
        /// added here needs a matching parameter there.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingImplementation", "ImplementationId", "MonthlyTrainingId", "BeginTime", "EndTime", "TrackingSituation", "ImplementationEvaluation", "YearInfo", "MonthInfo", "ParticipantsNum", "AuditState", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign", "Company", "ViewFormId", "EditFormId", "ExtendData");

        /// <summary>
        /// Builds one parameter per column, named after it and typed for SQL Server. Add and Update
        /// both take this array, so each of them receives every column's value from the model.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingImplementationModel m) => new[]
        {
            TableAccess.P("ImplementationId", SqlDbType.UniqueIdentifier, m.ImplementationId),
            TableAccess.P("MonthlyTrainingId", SqlDbType.UniqueIdentifier, m.MonthlyTrainingId),
            TableAccess.P("BeginTime", SqlDbType.DateTime, m.BeginTime),
            TableAccess.P("EndTime", SqlDbType.DateTime, m.EndTime),
            TableAccess.P("TrackingSituation", SqlDbType.NVarChar, m.TrackingSituation),
            TableAccess.P("ImplementationEvaluation", SqlDbType.NVarChar, m.ImplementationEvaluation),
            TableAccess.P("YearInfo", SqlDbType.Int, m.YearInfo),
            TableAccess.P("MonthInfo", SqlDbType.Int, m.MonthInfo),
            TableAccess.P("ParticipantsNum", SqlDbType.Int, m.ParticipantsNum),
            TableAccess.P("AuditState", SqlDbType.Int, m.AuditState),
            TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
            TableAccess.P("Company", SqlDbType.VarChar, m.Company),
            TableAccess.P("ViewFormId", SqlDbType.UniqueIdentifier, m.ViewFormId),
            TableAccess.P("EditFormId", SqlDbType.UniqueIdentifier, m.EditFormId),
            TableAccess.P("ExtendData", SqlDbType.NVarChar, m.ExtendData),
        };

        /// <summary>
        /// ImplementationId is always a condition, while MonthlyTrainingId, YearInfo and MonthInfo
        /// are nullable and handed to Where as given. Exists and Delete both start from this
        /// builder, so they narrow in exactly the same way.
        /// </summary>
        private static TableAccess Key(Guid id, Guid? MonthlyTrainingId, int? YearInfo, int? MonthInfo) => Table().Where("ImplementationId", id, SqlDbType.UniqueIdentifier)
            .Where("MonthlyTrainingId", MonthlyTrainingId, SqlDbType.UniqueIdentifier).Where("YearInfo", YearInfo, SqlDbType.Int).Where("MonthInfo", MonthInfo, SqlDbType.Int);

        public bool Exists(string customerToken, Guid ImplementationId, Guid? MonthlyTrainingId, int? YearInfo, int? MonthInfo) => Key(ImplementationId, MonthlyTrainingId, YearInfo, MonthInfo).Any(customerToken);
        public bool Add(string customerToken, TrainingImplementationModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingImplementationModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Delete goes through SoftDeleteWhere on the same Key as Exists, so Exists with identical
        /// arguments tells whether Delete has rows to act on.
        /// </summary>
        public bool Delete(string customerToken, Guid ImplementationId, Guid? MonthlyTrainingId, int? YearInfo, int? MonthInfo) => Key(ImplementationId, MonthlyTrainingId, YearInfo, MonthInfo).SoftDeleteWhere(customerToken);

        public List<T> Search<T>(string customerToken, Guid? ImplementationId, Guid? MonthlyTrainingId, DateTime? BeginTime, DateTime? EndTime, string TrackingSituation, string ImplementationEvaluation, int? YearInfo, int? MonthInfo, int? ParticipantsNum, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TrainingImplementationModel, new()
        {
            // Only BeginTime and EndTime pass an operator, and together they bound a window. For
            // example, a BeginTime of day 1 and an EndTime of day 10 match a row running from day
            // 2 to day 9, but not one ending on day 11. The other non-text columns use Where
            // without an operator, and the text columns go through Like.
            var data = Table().Where("ImplementationId", ImplementationId, SqlDbType.UniqueIdentifier).Where("MonthlyTrainingId", MonthlyTrainingId, SqlDbType.UniqueIdentifier)
                .Where("BeginTime", BeginTime, SqlDbType.DateTime, ">=").Where("EndTime", EndTime, SqlDbType.DateTime, "<=").Like("TrackingSituation", TrackingSituation)
                .Like("ImplementationEvaluation", ImplementationEvaluation).Where("YearInfo", YearInfo, SqlDbType.Int).Where("MonthInfo", MonthInfo, SqlDbType.Int)
                .Where("ParticipantsNum", ParticipantsNum, SqlDbType.Int).Where("AuditState", AuditState, SqlDbType.Int).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime)
                .Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int)
                .Where("ViewFormId", ViewFormId, SqlDbType.UniqueIdentifier).Where("EditFormId", EditFormId, SqlDbType.UniqueIdentifier).Like("ExtendData", ExtendData).Query(customerToken, pageInfo);
            // DataTableToList builds each result row as a new T, so T can be this model or a
            // subclass with a parameterless constructor.
            return TrainingImplementationModel.DataTableToList<T>(data);
        }
    }
}
