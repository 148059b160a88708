/*
 * Reads and writes rows of tdTraMS_TrainingNoticeGroupUser for the ITrainingNoticeGroupUser
 * contract, with every call going through a TableAccess object that Table() builds from the table
 * name and its column list. Add and Update hand that object the parameter array from GetModelPara.
 * Delete narrows it to one GroupUserId. Search chains a filter per column, runs a paged query and
 * maps the rows to T. Each method builds its own TableAccess, so the class keeps no state between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TrainingNoticeGroupUserModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingNoticeGroupUser;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问类:TrainingNoticeGroupUser（通知分组人员，表 tdTraMS_TrainingNoticeGroupUser）
    /// </summary>
    public class TrainingNoticeGroupUser : ITrainingNoticeGroupUser
    {
        /// <summary>
        /// The column names here must match the names used in GetModelPara, because Add and Update
        /// send that array against this list. A new instance is returned on every call, so filters
        /// chained in one method never sit on another method's object.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingNoticeGroupUser", "GroupUserId", "GroupId", "UserId", "UserName", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign");

        /// <summary>
        /// Holds one parameter per column, in the same order as Table(). Add and Update share this
        /// array, so both receive every column, the GroupUserId key included.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingNoticeGroupUserModel m) => new[]
        {
            TableAccess.P("GroupUserId", SqlDbType.UniqueIdentifier, m.GroupUserId),
            TableAccess.P("GroupId", SqlDbType.UniqueIdentifier, m.GroupId),
            TableAccess.P("UserId", SqlDbType.NVarChar, m.UserId),
            TableAccess.P("UserName", SqlDbType.NVarChar, m.UserName),
            TableAccess.P("Creator", SqlDbType.NVarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.NVarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
        };

        public bool Add(string customerToken, TrainingNoticeGroupUserModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainingNoticeGroupUserModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// GroupUserId is not nullable, so this delete always passes a real key value to its
        /// filter.
        /// </summary>
        public bool Delete(string customerToken, Guid GroupUserId) => Table().Where("GroupUserId", GroupUserId, SqlDbType.UniqueIdentifier).DeleteWhere(customerToken);

        public List<T> Search<T>(string customerToken, Guid? GroupUserId, Guid? GroupId, string UserId, string UserName, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainingNoticeGroupUserModel, new()
        {
            // Text columns go through Like, while ids, times and DelSign go through Where with
            // their SQL types. The chain ends in Query with pageInfo, and DataTableToList then
            // turns the returned table into T.
            var data = Table().Where("GroupUserId", GroupUserId, SqlDbType.UniqueIdentifier).Where("GroupId", GroupId, SqlDbType.UniqueIdentifier).Like("UserId", UserId).Like("UserName", UserName).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime).Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Query(customerToken, pageInfo);
            return TrainingNoticeGroupUserModel.DataTableToList<T>(data);
        }

    }
}
