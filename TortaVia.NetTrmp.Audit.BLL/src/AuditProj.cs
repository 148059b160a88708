/*
 * Reads audit projects and turns an audit-state number into display text, optionally wrapped in a
 * link that opens the audit history. GetModel can go through the process-wide cache, keyed by
 * customer token and project ID. SetAuditButtonStatus builds on SetAuditStatusStringWithoutHref
 * and then queries the dal directly to decide whether to add the link.
 */
using System;
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.DALFactory;
using TortaVia.NetTrmp.Audit.IDAL;
using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.Audit.BLL
{
    /// <summary>
    /// 审核项目
    /// </summary>
    public static class AuditProj
    {
        private static readonly IAuditProj dal = DataAccess.CreatDalInstace<IAuditProj>();

        /// <summary>
        /// 取审核项目，不存在时为 null；byCache 时经进程内缓存（不存在的不缓存）
        /// </summary>
        public static Model.AuditProj GetModel(string customerToken, Guid projId, bool byCache = false)
        {
            // When caching isn't requested, or no in-process cache is configured, every call goes
            // to the database.
            if (!byCache || NetTrmpEnvironment.InProcessCache == null) return dal.GetModel(customerToken, projId);
            string key = $"AuditProjModel-{customerToken}-{projId}";
            var model = NetTrmpEnvironment.InProcessCache.Get(key) as Model.AuditProj;
            if (model == null)
            {
                model = dal.GetModel(customerToken, projId);
                if (model != null) NetTrmpEnvironment.InProcessCache.Insert(key, model);
            }
            return model;
        }

        /// <summary>
        /// 审核状态的文字（通过、否决、审核中、已提交、未提交）
        /// </summary>
        public static string SetAuditStatusStringWithoutHref(string customerToken, int auditState, Guid projId)
        {
            // The cast accepts any int, and Enum.IsDefined then rejects values such as 2 or 6;
            // like NoSubmit itself, these fall back to the unsubmitted text.
            var state = (Constants.StepResult)auditState;
            return Enum.IsDefined(typeof(Constants.StepResult), state) && state != Constants.StepResult.NoSubmit
                ? Constants.GetStepRsltLocalString(state)
                : "未提交";
        }

        /// <summary>
        /// 审核状态的文字，已提交审核的带查看审核过程的链接（链接调用页面的 showAuditProc('项目ID')）
        /// </summary>
        public static string SetAuditButtonStatus(string customerToken, int auditState, Guid projId)
        {
            string text = SetAuditStatusStringWithoutHref(customerToken, auditState, projId);
            // No link is added when the state is NoSubmit or the project row doesn't exist. For
            // example, state 4 for a project with no Audit_Proj row yields plain 审核中.
            if ((Constants.StepResult)auditState == Constants.StepResult.NoSubmit || dal.GetModel(customerToken, projId) == null)
                return text;
            return $"<a href=\"javascript:void(0)\" onclick=\"showAuditProc('{projId}')\">{text}</a>";
        }
    }
}
