/*
 * Data-access contract for the IP ranges attached to a direct share, addressed by each range's
 * SelfID. Add has a single-record overload and a list overload. Search can filter a range as
 * numbers (IP_nStart/IP_nEnd) or as text (IP_Start/IP_End).
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;

namespace TortaVia.NetTrmp.Common.IDAL.DirectShare
{
    /// <summary>
    /// 数据访问接口：定向分享的 IP 段
    /// </summary>
    public interface IDirectShare_IP
    {
        bool Exists(Guid SelfID);
        bool Add(TortaVia.NetTrmp.Common.Model.DirectShare.DirectShare_IP model);
        /// <summary>
        /// The list overload stores many ranges in one call and reports a single bool.
        /// </summary>
        bool Add(List<TortaVia.NetTrmp.Common.Model.DirectShare.DirectShare_IP> directIps);
        bool Update(TortaVia.NetTrmp.Common.Model.DirectShare.DirectShare_IP model);
        bool Delete(Guid SelfID);
        DataTable Search(Guid? SelfID, bool IsSearchID, Guid? ID, long? IP_nStart, long? IP_nEnd, bool IsSearchIP_Start, string IP_Start, bool IsSearchIP_End, string IP_End, PageInfo pageInfo);
    }
}
