/*
 * Defines data access for CollectionRecord entries, referred to through the CollectionRecordModel
 * alias. It has add, update, delete, a paged search and a batch import.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using CollectionRecordModel = TortaVia.NetTrmp.TrainPlan.Model.Cost.CollectionRecord;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Cost
{
    /// <summary>
    /// 数据访问接口:CollectionRecord
    /// </summary>
    public interface ICollectionRecord
    {
        bool Add(string customerToken, CollectionRecordModel model);
        bool Update(string customerToken, CollectionRecordModel model);
        bool Delete(string customerToken, Guid Id);
        List<T> Search<T>(string customerToken, Guid? Id,Guid? PayeeId,int? Year,int? DeleteSign,string Creator,DateTime? CreateTime,string UpdateUser,DateTime? UpdateTime, PageInfo pageInfo) where T : CollectionRecordModel, new();
        /// <summary>
        /// Takes a whole list of models in one call and returns one bool for the batch, not one per
        /// record.
        /// </summary>
        bool ImportMuliDataTran(string customerToken, List<CollectionRecordModel> collectionRecord);
    }
}
