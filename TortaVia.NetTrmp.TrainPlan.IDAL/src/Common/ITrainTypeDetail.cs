/*
 * Declares data access for training type details: an existence check, add, update, delete and a
 * paged search.
 */
using System;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Common
{
    /// <summary>
    /// 数据访问接口:培训类型明细
    /// </summary>
    public interface ITrainTypeDetail
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, Model.Common.TrainTypeDetail model);
        bool Update(string customerToken, Model.Common.TrainTypeDetail model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// TypeID links details to a training type. Only OrderNum comes with an IsSearch flag.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, Guid? TypeID, string Name, bool IsSearchOrderNum, int? OrderNum, PageInfo pageInfo) where T : Model.Common.TrainTypeDetail, new();
    }
}
