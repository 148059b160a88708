/*
 * Reads and writes rows of tdTraMS_TrainingNoticeUser, which pair a TrainingNoticeId with a UserId
 * and UserName, for the ITrainingNoticeUser contract. Each method builds a fresh TableAccess
 * through Table(). Add and Update feed it the array from GetModelPara, Delete narrows it to one
 * NoticeUser key, and Search chains per-column filters before a paged query that is mapped into T.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TrainingNoticeUserModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeUser;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问类:TrainingNoticeUser（通知人员，表 tdTraMS_TrainingNoticeUser）
    /// </summary>
    public class TrainingNoticeUser : ITrainingNoticeUser
    {
        /// <summary>
        /// NoticeUser is the key column of this table. These names must match those in
        /// GetModelPara, since the insert and the update send that array against this list.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingNoticeUser", "NoticeUser", "TrainingNoticeId", "UserId", "UserName", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign");

        /// <summary>
        /// Holds one parameter per column, in the same order as Table(), and is shared by Add and
        /// Update, so both get every column including NoticeUser.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingNoticeUserModel m) => new[]
        {
            TableAccess.P("NoticeUser", SqlDbType.UniqueIdentifier, m.NoticeUser),
            TableAccess.P("TrainingNoticeId", SqlDbType.UniqueIdentifier, m.TrainingNoticeId),
            TableAccess.P("UserId", SqlDbType.NVarChar, m.UserId),
            TableAccess.P("UserName", SqlDbType.NVarChar, m.UserName),
            TableAccess.P("Creator", SqlDbType.NVarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.NVarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
        };

        public bool Add(string customerToken, TrainingNoticeUserModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingNoticeUserModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// The key is a non-nullable Guid, so this delete always passes a concrete NoticeUser value
        /// to its filter.
        /// </summary>
        public bool Delete(string customerToken, Guid NoticeUser) => Table().Where("NoticeUser", NoticeUser, SqlDbType.UniqueIdentifier).DeleteWhere(customerToken);

        public List<T> Search<T>(string customerToken, Guid? NoticeUser, Guid? TrainingNoticeId, string UserId, string UserName, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingNoticeUserModel, new()
        {
            // UserId, UserName, Creator and UpdatePerson go through Like, while the ids, times and
            // DelSign go through Where with explicit SQL types. Query applies pageInfo to the
            // whole filtered chain.
            var data = Table().Where("NoticeUser", NoticeUser, SqlDbType.UniqueIdentifier).Where("TrainingNoticeId", TrainingNoticeId, SqlDbType.UniqueIdentifier).Like("UserId", UserId).Like("UserName", UserName).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            return TrainingNoticeUserModel.DataTableToList<T>(data);
        }

    }
}
