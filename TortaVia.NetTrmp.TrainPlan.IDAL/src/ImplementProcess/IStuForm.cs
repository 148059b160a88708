/*
 * Declares an existence check, add, update, delete by ID and a typed array search for
 * ImplementProcess.StuForm records. Each call takes the customerToken string first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:StuForm
    /// </summary>
    public interface IStuForm
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, Model.ImplementProcess.StuForm model);
        bool Update(string customerToken, Model.ImplementProcess.StuForm model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// AuditState, UpdateTime and UpdatePerson each follow an IsSearch flag. ID, StuID,
        /// Creator, AddTime, DelSign, ApplyForm, LevelPlanId and MoudleCode do not.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, Guid? StuID, bool IsSearchAuditState, int? AuditState, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, int? ApplyForm, Guid? LevelPlanId, string MoudleCode, PageInfo pageInfo) where T : Model.ImplementProcess.StuForm, new();
    }
}
