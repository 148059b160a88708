/*
 * Data-access contract for SMS send records keyed by RecordId. It offers Exists, Add, Update,
 * Delete and a filtered Search that returns a List of a chosen SmsSendRecord subtype, and each
 * member takes customerToken first.
 */
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Sms
{
    /// <summary>
    /// 数据访问接口:SmsSendRecord(短信发送记录)
    /// </summary>
    public interface ISmsSendRecord
    {
        bool Exists(string customerToken, Guid RecordId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Sms.SmsSendRecord model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Sms.SmsSendRecord model);
        bool Delete(string customerToken, Guid RecordId);
        /// <summary>
        /// Unlike the two Requirement searches, this one has no IsSearch flags: every filter is a
        /// nullable value or a string. Its delete flag is named DeleteSign, not DelSign.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? RecordId, int? PeriodTime, string Content, Guid? ModelsId, string Models, string Username, int? IsSuccess, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Sms.SmsSendRecord, new();
    }
}
