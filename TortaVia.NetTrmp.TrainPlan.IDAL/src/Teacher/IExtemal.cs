/*
 * Data-access contract for the Extemal teacher model, aliased as ExtemalModel. It offers Add,
 * Update, Delete by ExTeacherID and two searches with the same long filter list, the second also
 * taking a Company string just before pageInfo. Every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using ExtemalModel = TortaVia.NetTrmp.TrainPlan.Model.Teacher.Extemal;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Teacher
{
    /// <summary>
    /// 数据访问接口:外部教师 Extemal
    /// </summary>
    public interface IExtemal
    {
        bool Add(string customerToken, ExtemalModel model);
        bool Update(string customerToken, ExtemalModel model);
        bool Delete(string customerToken, Guid ExTeacherID);
        /// <summary>
        /// Besides the personal and banking fields, the filters include YearInfo, MonthInfo,
        /// AuditState, FileID, teacherState (int?) and isFilter (bool?). SearchList repeats this
        /// parameter list position for position, so adding or reordering a filter here leaves the
        /// two out of step unless both change.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ExTeacherID, string RealName, string IDCard, string Sex, string Degree, string JobTitle, string Job, string Strength, string Qualification, string CompanyName, decimal? ClassHourStandard, string BankAccount, string Telephone, string FileName, int? YearInfo, int? MonthInfo, int? AuditState, Guid? FileID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? teacherState, bool? isFilter, PageInfo pageInfo) where T : ExtemalModel, new();
        /// <summary>同 Search，另按录入单位（TeCompayId）筛选</summary>
        List<T> SearchList<T>(string customerToken, Guid? ExTeacherID, string RealName, string IDCard, string Sex, string Degree, string JobTitle, string Job, string Strength, string Qualification, string CompanyName, decimal? ClassHourStandard, string BankAccount, string Telephone, string FileName, int? YearInfo, int? MonthInfo, int? AuditState, Guid? FileID, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? teacherState, bool? isFilter, string Company, PageInfo pageInfo) where T : ExtemalModel, new();
    }
}
