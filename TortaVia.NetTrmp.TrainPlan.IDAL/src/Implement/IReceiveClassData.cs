/*
 * Declares add, update, delete by RelationID and a filtered typed search for ReceiveClassData
 * records. Each call takes the customerToken string first.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Implement
{
    /// <summary>
    /// 数据访问接口:ReceiveClassData
    /// </summary>
    public interface IReceiveClassData
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData model);
        bool Delete(string customerToken, System.Guid RelationID);
        /// <summary>
        /// Nullable&lt;Guid&gt; and Nullable&lt;int&gt; are the same types as Guid? and int?. The
        /// filters cover implement ids, study-class ids and their period numbers.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? RelationID, Nullable< Guid> ImpID, Nullable< Guid> ImpPeriodID, Nullable< int> ImpPeriodNum, Nullable< Guid> StudyClassID, Nullable< int> StudyClassPeriodNum, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Implement.ReceiveClassData, new();
    }
}
