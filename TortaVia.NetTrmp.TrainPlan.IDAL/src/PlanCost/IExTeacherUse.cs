/*
 * Defines data access for ExTeacherUse records: Delete by Id, single-row Add and Update, and an
 * AddList that takes a list and returns one bool. Search is generic over ExTeacherUse with a
 * parameterless constructor, so callers can request a derived type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost
{
    /// <summary>
    /// 数据访问接口:ExTeacherUse
    /// </summary>
    public interface IExTeacherUse
    {
        bool Add(string customerToken, Model.PlanCost.ExTeacherUse model);
        bool Update(string customerToken, Model.PlanCost.ExTeacherUse model);
        bool Delete(string customerToken,Guid Id);
        /// <summary>
        /// Beyond the Year, ProjType and ProjId filters shared with the other PlanCost searches,
        /// this one also filters by the TrainTimeB and TrainTimeE dates, PayType, IsCopy and
        /// AuditState.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? Id, int? Year, int? ProjType, Guid? ProjId, Guid? TeacherId, string TeacherName, string CompanyId, DateTime? TrainTimeB, DateTime? TrainTimeE, decimal? ClassHour, decimal? ClassCost, int? PayType, int? IsCopy, int? AuditState, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : Model.PlanCost.ExTeacherUse, new();
        bool AddList(string customerToken, List<Model.PlanCost.ExTeacherUse> exTeacherUses);
    }
}
