/*
 * Declares add, update, delete by PeriodId and a filtered typed search for implement Period
 * records. It also has a whole-list save per ImpId and a decimal class-hour total over a list of
 * ImpIds. Each call takes the customerToken string first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using PeriodModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Period;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Implement
{
    /// <summary>
    /// 数据访问接口:实施期次 Period
    /// </summary>
    public interface IPeriod
    {
        bool Add(string customerToken, PeriodModel model);
        bool Update(string customerToken, PeriodModel model);
        bool Delete(string customerToken, Guid PeriodId);
        /// <summary>
        /// CountClassHour is a decimal? filter placed after UpdateTime, just before pageInfo, not
        /// beside PeriodNum.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? PeriodId, Guid? ImpId, int? PeriodNum, Guid? StudyClassID, int? StudyClassPeriod, int? StudyClassIsAssess, Guid? SatifyTableId, int? AssessSwitch, int? AuditState, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, decimal? CountClassHour, PageInfo pageInfo) where T : PeriodModel, new();
        /// <summary>先删除该实施下的全部期次，再写入 data</summary>
        bool SaveList(string customerToken, Guid ImpId, List<PeriodModel> data);
        /// <summary>实施（未删除期次）的总课时</summary>
        decimal GetTotalClassHour(string customerToken, List<Guid> impIds);
    }
}
