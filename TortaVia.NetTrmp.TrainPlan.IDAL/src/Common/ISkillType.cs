/*
 * Declares SkillType data access keyed by an int ID rather than a Guid: an existence check, add,
 * update, delete and a paged search.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Common
{
    /// <summary>
    /// 数据访问接口:SkillType
    /// </summary>
    public interface ISkillType
    {
        bool Exists(string customerToken, int ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType model);
        bool Delete(string customerToken, int ID);
        /// <summary>
        /// Returns an array, not a List. ID is int? here, so the filter and key types must change
        /// together.
        /// </summary>
        T[] Search<T>(string customerToken, int? ID, string Name, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType, new();
    }
}
