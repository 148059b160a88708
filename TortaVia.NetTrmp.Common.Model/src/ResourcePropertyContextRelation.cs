/*
 * Holds one row of tdcom_ResourcePropertyContextRelation, which links a resource, given by
 * category and ID, to a property ID and a PropertyContext Guid. Every column except RelationId is
 * nullable.
 */
using System;

namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 资源与扩展属性值的关联（表 tdcom_ResourcePropertyContextRelation）
    /// </summary>
    public class ResourcePropertyContextRelation
    {
        public Guid RelationId { get; set; }
        public int? ResourceCategory { get; set; }
        public Guid? ResourceId { get; set; }
        public Guid? PropertyContext { get; set; }
        public Guid? PropertyId { get; set; }
        public string Creator { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime? UpdateTime { get; set; }
        public int? DeleteSign { get; set; }
    }
}
