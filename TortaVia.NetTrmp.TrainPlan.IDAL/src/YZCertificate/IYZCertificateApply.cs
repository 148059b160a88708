/*
 * Declares data access for YZCertificateApply records: add, update and delete by ApplyID return a
 * bool, and a generic search returns typed rows. The search covers company, user, job, exam
 * result, several certificate dates and extended form data. Each call takes the customer token
 * first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using YZCertificateApplyModel = TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateApply;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate
{
    /// <summary>
    /// 数据访问接口:YZCertificateApply
    /// </summary>
    public interface IYZCertificateApply
    {
        bool Add(string customerToken, YZCertificateApplyModel model);
        bool Update(string customerToken, YZCertificateApplyModel model);
        bool Delete(string customerToken, Guid ApplyID);
        /// <summary>
        /// isWhole is a non-nullable bool, so every search must state it explicitly. The date
        /// filters SendDate, ResitDate, InitialDate, DueDate and RecheckDate are separate nullable
        /// values.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ApplyID, int? Year, string CompanyId, string ClassName, string UsageForm, string Username, Guid? JobId, int? ExamResult, string CertificateID, DateTime? SendDate, DateTime? ResitDate, DateTime? InitialDate, DateTime? DueDate, DateTime? RecheckDate, string ButlerCompanyId, string CognizanceType, string Remark, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, string ApplyType, int? isOverdue, string Category,bool isWhole, PageInfo pageInfo) where T:YZCertificateApplyModel,new();
    }
}
