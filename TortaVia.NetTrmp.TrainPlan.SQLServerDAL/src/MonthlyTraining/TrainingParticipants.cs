/*
 * Gives the tdTraMS_TrainingParticipants table add, update, existence, delete and search calls
 * through a TableAccess builder. Table() returns a new builder over the table's 14 columns on each
 * call. GetModelPara turns a model into the parameter array that Add and Update send, and Key
 * builds the filter that Exists and Delete share. Search chains one filter per argument, runs a
 * paged query and maps the rows onto the caller's type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining;
using TrainingParticipantsModel = TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.MonthlyTraining
{
    /// <summary>
    /// 月月练兵参培人员（表 tdTraMS_TrainingParticipants；ProjId 为申请或实施的 Id，Source 区分来源）
    /// </summary>
    public class TrainingParticipants : ITrainingParticipants
    {
        /// <summary>
        /// The column order here matches the parameter order in GetModelPara, so keep the two lists
        /// in step.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingParticipants", "ParticipantsId", "StudentId", "StudentName", "Company", "CompanyName", "TrainingTime", "Score", "ProjId", "Source", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign");

        private static SqlParameter[] GetModelPara(TrainingParticipantsModel m) => new[]
        {
            TableAccess.P("ParticipantsId", SqlDbType.UniqueIdentifier, m.ParticipantsId),
            TableAccess.P("StudentId", SqlDbType.VarChar, m.StudentId),
            TableAccess.P("StudentName", SqlDbType.NVarChar, m.StudentName),
            TableAccess.P("Company", SqlDbType.VarChar, m.Company),
            TableAccess.P("CompanyName", SqlDbType.NVarChar, m.CompanyName),
            TableAccess.P("TrainingTime", SqlDbType.DateTime, m.TrainingTime),
            TableAccess.P("Score", SqlDbType.Decimal, m.Score),
            TableAccess.P("ProjId", SqlDbType.UniqueIdentifier, m.ProjId),
            TableAccess.P("Source", SqlDbType.Int, m.Source),
            TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
        };

        /// <summary>
        /// ParticipantsId is always a condition, while ProjId and Source are passed to Where as
        /// given. A participant id can therefore be narrowed to one ProjId and Source pair.
        /// </summary>
        private static TableAccess Key(Guid id, Guid? ProjId, int? Source) => Table().Where("ParticipantsId", id, SqlDbType.UniqueIdentifier).Where("ProjId", ProjId, SqlDbType.UniqueIdentifier).Where("Source", Source, SqlDbType.Int);

        public bool Exists(string customerToken, Guid ParticipantsId, Guid? ProjId, int? Source) => Key(ParticipantsId, ProjId, Source).Any(customerToken);
        public bool Add(string customerToken, TrainingParticipantsModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingParticipantsModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Delete reuses the Key from Exists, so both match the same rows for the same three
        /// arguments.
        /// </summary>
        public bool Delete(string customerToken, Guid ParticipantsId, Guid? ProjId, int? Source) => Key(ParticipantsId, ProjId, Source).SoftDeleteWhere(customerToken);

        /// <summary>
        /// Source 为 -1 时不按来源筛选（查询所有人员）
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ParticipantsId, string StudentId, string StudentName, string Company, string CompanyName, DateTime? TrainingTime, decimal? Score, Guid? ProjId, int? Source, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingParticipantsModel, new()
        {
            // Source is rewritten before it reaches Where: a value of 2 passes through unchanged,
            // but -1 becomes null, the same as leaving Source out. No other argument gets this
            // treatment, so a DelSign or Score of -1 is passed on as a real value.
            var data = Table().Where("ParticipantsId", ParticipantsId, SqlDbType.UniqueIdentifier).Like("StudentId", StudentId).Like("StudentName", StudentName).Like("Company", Company)
                .Like("CompanyName", CompanyName).Where("TrainingTime", TrainingTime, SqlDbType.DateTime).Where("Score", Score, SqlDbType.Decimal).Where("ProjId", ProjId, SqlDbType.UniqueIdentifier)
                .Where("Source", Source == -1 ? null : Source, SqlDbType.Int).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson)
                .Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            // Each returned row becomes a new T through DataTableToList, which is why T needs a
            // parameterless constructor.
            return TrainingParticipantsModel.DataTableToList<T>(data);
        }
    }
}
