/*
 * Holds one row of DirectShare_com, which pairs a share ID with one company ID string.
 */
using System;

namespace TortaVia.NetTrmp.Common.Model.DirectShare
{
    /// <summary>
    /// 定向分享的机构（表 DirectShare_com）
    /// </summary>
    public class DirectShare_com
    {
        public Guid ID { get; set; }
        public string Company { get; set; }
    }
}
