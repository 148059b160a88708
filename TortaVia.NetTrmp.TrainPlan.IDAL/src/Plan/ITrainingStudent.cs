/*
 * Defines add, update, delete and search for TrainingStudent records; Delete takes StudentId as
 * the key. Search filters by plan, user, source, year, month and free text. Its pageInfo defaults
 * to null, so callers may omit it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Plan
{
    /// <summary>
    /// 数据访问接口:TrainingStudent
    /// </summary>
    public interface ITrainingStudent
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.TrainingStudent model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.TrainingStudent model);
        bool Delete(string customerToken, Guid StudentId);
        List<T> Search<T>(string customerToken, Guid? StudentId,Guid? PlanId,string Username,string Name,int? Source,int? Year,int? Months,string SearchText,PageInfo pageInfo = null) where T:TortaVia.NetTrmp.TrainPlan.Model.Plan.TrainingStudent, new();
    }
}
