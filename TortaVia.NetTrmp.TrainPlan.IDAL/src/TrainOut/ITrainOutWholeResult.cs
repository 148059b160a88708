/*
 * Declares data access for whole-training result records, each keyed by WholeResultId and
 * optionally tied to a TrainOutId. Add, update, delete and existence checks return a bool. The
 * generic search returns a list of the model or a subtype.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut
{
    /// <summary>
    /// 数据访问接口:TrainOutWholeResult
    /// </summary>
    public interface ITrainOutWholeResult
    {
        /// <summary>
        /// Exists and Delete take TrainOutId as a nullable second key, so callers may pass null
        /// when only WholeResultId is known.
        /// </summary>
        bool Exists(string customerToken, Guid WholeResultId, Guid? TrainOutId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult model);
        bool Delete(string customerToken, Guid WholeResultId, Guid? TrainOutId);
        List<T> Search<T>(string customerToken, Guid? WholeResultId, Guid? TrainOutId, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutWholeResult,new();
    }
}
