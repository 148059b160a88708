/*
 * Keeps rows that tie a TrainingNoticeId to a Company and a QuotaNum in
 * tdTraMS_TrainingNoticeQuota, for the ITrainingNoticeQuota contract. Every method starts from a
 * fresh TableAccess built by Table(). Exists and Delete filter on the quota id and the notice id.
 * Add and Update pass the full parameter array from GetModelPara. Search chains a filter per
 * searchable column, runs a paged query and maps the rows into T.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TrainingNoticeQuotaModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeQuota;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问类:TrainingNoticeQuota（通知名额分配，表 tdTraMS_TrainingNoticeQuota）
    /// </summary>
    public class TrainingNoticeQuota : ITrainingNoticeQuota
    {
        /// <summary>
        /// Source is the last column here and must stay matched by name with the last parameter in
        /// GetModelPara. Add and Update rely on that pairing.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingNoticeQuota", "NoticeQuotaId", "TrainingNoticeId", "Company", "CompanyName", "QuotaNum", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign", "Source");

        /// <summary>
        /// Gives one parameter per column, in the same order as Table(), Source included, so the
        /// insert and the update both receive every field of the model.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingNoticeQuotaModel m) => new[]
        {
            TableAccess.P("NoticeQuotaId", SqlDbType.UniqueIdentifier, m.NoticeQuotaId),
            TableAccess.P("TrainingNoticeId", SqlDbType.UniqueIdentifier, m.TrainingNoticeId),
            TableAccess.P("Company", SqlDbType.NVarChar, m.Company),
            TableAccess.P("CompanyName", SqlDbType.NVarChar, m.CompanyName),
            TableAccess.P("QuotaNum", SqlDbType.Int, m.QuotaNum),
            TableAccess.P("Creator", SqlDbType.NVarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.NVarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
            TableAccess.P("Source", SqlDbType.Int, m.Source),
        };

        /// <summary>
        /// NoticeQuotaId is required here while TrainingNoticeId is nullable, so the notice filter
        /// is the only optional part of this existence check.
        /// </summary>
        public bool Exists(string customerToken, Guid NoticeQuotaId, Guid? TrainingNoticeId) => Table().Where("NoticeQuotaId", NoticeQuotaId, SqlDbType.UniqueIdentifier).Where("TrainingNoticeId", TrainingNoticeId, SqlDbType.UniqueIdentifier).Any(customerToken);
        public bool Add(string customerToken, TrainingNoticeQuotaModel model) => Table().Insert(customerToken, GetModelPara(model));
        /// <summary>
        /// Receives the same full array as Add, so fields the caller left unset on the model are
        /// sent as they stand.
        /// </summary>
        public bool Update(string customerToken, TrainingNoticeQuotaModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>按名额ID或通知ID删除（只给通知ID时删除该通知的全部名额）</summary>
        public bool Delete(string customerToken, Guid? NoticeQuotaId, Guid? TrainingNoticeId) => Table().Where("NoticeQuotaId", NoticeQuotaId, SqlDbType.UniqueIdentifier).Where("TrainingNoticeId", TrainingNoticeId, SqlDbType.UniqueIdentifier).DeleteWhere(customerToken);

        public List<T> Search<T>(string customerToken, Guid? NoticeQuotaId, Guid? TrainingNoticeId, string Company, string CompanyName, int? QuotaNum, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingNoticeQuotaModel, new()
        {
            // QuotaNum is matched through Where as an Int. Source is in the column list, but no
            // filter is chained for it, so a search cannot be narrowed by Source.
            var data = Table().Where("NoticeQuotaId", NoticeQuotaId, SqlDbType.UniqueIdentifier).Where("TrainingNoticeId", TrainingNoticeId, SqlDbType.UniqueIdentifier).Like("Company", Company).Like("CompanyName", CompanyName).Where("QuotaNum", QuotaNum, SqlDbType.Int).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            // The new() constraint lets DataTableToList build any T derived from the quota model,
            // one object per returned row.
            return TrainingNoticeQuotaModel.DataTableToList<T>(data);
        }

    }
}
