/*
 * Declares data access for training-out result records, each tied to a TrainOutId. It offers add,
 * update, delete by result id, a typed search, and a second delete keyed by TrainOutId. All
 * methods take the customer token first.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.NetTrmp.Common.Model;
using TrainOutResultNewModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainPlanNew
{
    /// <summary>
    /// 数据访问接口:TrainOutResultNew
    /// </summary>
    public interface ITrainOutResultNew
    {
        bool Add(string customerToken,TrainOutResultNewModel model);
        bool Update(string customerToken,TrainOutResultNewModel model);
        bool Delete(string customerToken,Guid TrainOutResultId);
        /// <summary>
        /// Treaty and TrainDay are int filters, while TrainType is text.
        /// </summary>
        List<T> Search<T>(String customerToken, Guid? TrainOutResultId, Guid? TrainOutId, string ProjCompany, int? Treaty, int? TrainDay, string TrainType, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, PageInfo pageInfo) where T : TrainOutResultNewModel, new();
        /// <summary>
        /// Keyed by TrainOutId rather than TrainOutResultId, unlike Delete above.
        /// </summary>
        bool DeleteTrainOut(string customerToken,Guid TrainOutId);
    }
}
