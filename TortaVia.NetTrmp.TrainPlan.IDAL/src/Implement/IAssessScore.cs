/*
 * Declares add, update, delete by Id, a filtered typed search and a list save for AssessScore
 * records. Each method takes the customerToken string first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Implement
{
    /// <summary>
    /// 数据访问接口:AssessScore
    /// </summary>
    public interface IAssessScore
    {
        bool Add(String customerToken,Model.Implement.AssessScore model);
        bool Update(String customerToken,Model.Implement.AssessScore model);
        bool Delete(String customerToken,System.Guid Id);
        List<T> Search<T>(String customerToken, System.Guid? Id, System.Guid? ImpId, System.Guid? PeriodId, String TeacherId, System.Guid? SatisfyTypeId, System.Decimal? ResultScore, System.Decimal? SumScore, System.Int32? DeleteSign, String Creator, System.DateTime? CreateTime, String UpdateUser, System.DateTime? UpdateTime, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T:Model.Implement.AssessScore,new();
        /// <summary>
        /// ImpId is required but PeriodId is nullable, and the whole list is saved in one call that
        /// returns one bool.
        /// </summary>
        bool SaveList(String customerToken,System.Guid ImpId,System.Guid? PeriodId,List<Model.Implement.AssessScore> data);
    }
}
