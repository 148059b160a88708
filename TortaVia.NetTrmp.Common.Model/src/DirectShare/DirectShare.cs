/*
 * Plain data model for a direct-share record, keyed by a Guid.
 */
using System;

namespace TortaVia.NetTrmp.Common.Model.DirectShare
{
    /// <summary>
    /// 定向分享（表 DirectShare）
    /// </summary>
    public class DirectShare
    {
        public Guid ID { get; set; }
        /// <summary>分享类型（DirectionalType）</summary>
        public int Type { get; set; }
        /// <summary>
        /// Nullable, so an unknown count can be kept apart from zero.
        /// </summary>
        public int? ReferenceCount { get; set; }
        public string ContentMd5Code { get; set; }
    }
}
