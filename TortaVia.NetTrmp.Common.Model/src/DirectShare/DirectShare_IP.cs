/*
 * Holds one row of DirectShare_IP: an IP range of a directed share, with long bounds and their
 * text forms, keyed by SelfID.
 */
using System;

namespace TortaVia.NetTrmp.Common.Model.DirectShare
{
    /// <summary>
    /// 定向分享的 IP 段（表 DirectShare_IP）
    /// </summary>
    public class DirectShare_IP
    {
        public Guid SelfID { get; set; }
        public Guid? ID { get; set; }
        public long IP_nStart { get; set; }
        public long IP_nEnd { get; set; }
        public string IP_Start { get; set; }
        public string IP_End { get; set; }
    }
}
