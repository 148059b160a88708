/*
 * Data-access contract for the companies a direct share targets. Rows are keyed by the share's
 * directId and a company ID, and they are added and deleted in bulk per share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;

namespace TortaVia.NetTrmp.Common.IDAL.DirectShare
{
    /// <summary>
    /// 数据访问接口：定向分享的机构
    /// </summary>
    public interface IDirectShare_com
    {
        bool Exists(Guid directId, string companyId);
        /// <summary>
        /// One share, many company IDs per call.
        /// </summary>
        bool Add(Guid directId, List<string> companyIds);
        bool Update(TortaVia.NetTrmp.Common.Model.DirectShare.DirectShare_com model);
        /// <summary>
        /// Returns the number of rows removed, not a bool.
        /// </summary>
        int DeleteByDirectId(Guid directId);
        DataTable Search(Guid? ID, string Company, PageInfo pageInfo);
        DataTable GetDirectContent(Guid directId);
    }
}
