/*
 * Sets out Rectification data access: add, update, delete keyed by RecitifiedId, a paged generic
 * search, and a batch change of read state. customerToken leads every method.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Common
{
    /// <summary>
    /// 数据访问接口:Rectification
    /// </summary>
    public interface IRectification
    {
        bool Add(string customerToken,Model.Common.Rectification model);
        bool Update(string customerToken,Model.Common.Rectification model);
        bool Delete(string customerToken,Guid RecitifiedId);
        /// <summary>
        /// IsRead is an int? filter rather than a bool, like DelSign.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? RecitifiedId, int? ProjType, int? YearInfo, Guid? AuditNodeId, Guid? ProjId, Guid? ProjId2, string Reason, int? IsRead, DateTime? UpdateTime, string UpdatePerson, string Creator, DateTime? AddTime, int? DelSign,PageInfo pageInfo) where T : Model.Common.Rectification, new();
        /// <summary>
        /// The ids arrive as strings, not Guids, together with a username. One bool is returned for
        /// the whole array.
        /// </summary>
        bool UpdateReadState(string customerToken, string username, string[] rectifyIdArray);
    }
}
