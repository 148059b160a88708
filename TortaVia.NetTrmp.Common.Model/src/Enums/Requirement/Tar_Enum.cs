namespace TortaVia.NetTrmp.Common.Model.Enums.Requirement
{
    /// <summary>
    /// 需求的审核状态（与审核步骤结果 AuditState 取值一致）
    /// </summary>
    public enum Tar_Enum
    {
        /// <summary>未提交</summary>
        NotSubmitted = 0,
        /// <summary>通过</summary>
        Pass = 1,
        /// <summary>不通过</summary>
        NoPass = 3
    }
}
