/*
 * Holds the audit enums and the Chinese labels for step results. The StepResult numbers are what
 * the audit_state and step_result columns store, and the pending-task SQL hard-codes 4 and 5 for
 * Audit and Submitted, so renumbering them changes that query's meaning.
 */
using System;

namespace TortaVia.NetTrmp.Audit.Model
{
    /// <summary>
    /// 审核常量
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// 审核步骤结果（业务表的 AuditState）：1 通过，3 否决，4、5 审核中，其余未提交
        /// </summary>
        public enum StepResult
        {
            /// <summary>未提交</summary>
            NoSubmit = 0,
            /// <summary>通过</summary>
            Pass = 1,
            /// <summary>否决</summary>
            veto = 3,
            /// <summary>审核中</summary>
            Audit = 4,
            /// <summary>已提交</summary>
            Submitted = 5
        }

        /// <summary>
        /// 数据状态（删除标识）
        /// </summary>
        public enum DataStatus
        {
            /// <summary>正常</summary>
            Normal = 0
        }

        /// <summary>
        /// 数据来源
        /// </summary>
        public enum FromSources
        {
            /// <summary>申请准入</summary>
            AppliedToEnter = 1
        }

        /// <summary>
        /// 审核步骤结果的中文名称
        /// </summary>
        public static string GetStepRsltLocalString(StepResult result)
        {
            // Any value without a case, including NoSubmit and undefined numbers cast to the enum
            // such as 2, gets the unsubmitted label.
            switch (result)
            {
                case StepResult.Pass: return "通过";
                case StepResult.veto: return "否决";
                case StepResult.Audit: return "审核中";
                case StepResult.Submitted: return "已提交";
                default: return "未提交";
            }
        }
    }
}
