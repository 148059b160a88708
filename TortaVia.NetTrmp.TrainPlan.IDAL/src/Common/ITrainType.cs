/*
 * Defines data access for training types stored as TrainTypeInfo models: an existence check, add,
 * update and delete by Guid, and a paged search.
 */
using System;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Common
{
    /// <summary>
    /// 数据访问接口:培训类型表
    /// </summary>
    public interface ITrainType
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, Model.Common.TrainTypeInfo model);
        bool Update(string customerToken, Model.Common.TrainTypeInfo model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Most filters come as an IsSearch flag followed by its value. ID, DelSign, ViewFormId and
        /// EditFormId have no flag, so keep each flag next to its own value when editing.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, bool IsSearchTrainType, string TrainType, bool IsSearchRemark, string Remark, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchExtendData, string ExtendData, bool IsSearchYear, int? Year, Guid? ViewFormId, Guid? EditFormId, PageInfo pageInfo) where T : Model.Common.TrainTypeInfo, new();
    }
}
