/*
 * Holds one row of tdcom_ExtendedProperties, which defines a named property. RelatedResource and
 * RelatedCustomers keep their IDs as pipe-delimited strings, not as child rows. SignificanceLevel,
 * OrderIndex, AllowMulti and IsMandatory are nullable ints rather than bools, so each can also be
 * null.
 */
using System;

namespace TortaVia.NetTrmp.Common.Model
{
    /// <summary>
    /// 扩展属性（表 tdcom_ExtendedProperties）
    /// </summary>
    public class ExtendedProperties
    {
        public Guid PropertyId { get; set; }
        public string PropertyName { get; set; }
        /// <summary>关联资源类别，形如 |1|5|</summary>
        public string RelatedResource { get; set; }
        public int DeleteSign { get; set; }
        public string Creator { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime UpdateTime { get; set; }
        public int? SignificanceLevel { get; set; }
        public int? OrderIndex { get; set; }
        public int? AllowMulti { get; set; }
        public int? IsMandatory { get; set; }
        /// <summary>共享给的客户，形如 |3|12|，'-1' 为全部客户</summary>
        public string RelatedCustomers { get; set; }
        public int CreateCustomer { get; set; }
    }
}
