/*
 * Holds one row of tdcom_ManageSkillType. Rows form a hierarchy through ParentMSId, and each row
 * also carries its display text, sort order, reference count and audit fields.
 */
using System;

namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 管理技能类型（表 tdcom_ManageSkillType）
    /// </summary>
    public class ManageSkillType
    {
        public Guid MSId { get; set; }
        public string MSText { get; set; }
        /// <summary>上级，Guid.Empty 为顶级</summary>
        public Guid ParentMSId { get; set; }
        public int CountReference { get; set; }
        public int OrderIndex { get; set; }
        public string QueryId { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string Creator { get; set; }
        public int DeleteSign { get; set; }
    }
}
