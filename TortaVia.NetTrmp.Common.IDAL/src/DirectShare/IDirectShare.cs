/*
 * Data-access contract for direct shares: adding and updating records, searching them, checking
 * whether a user, company or ip falls inside a share, listing its people and counting its users,
 * and keeping the content's MD5 code. The Search IsSearch… flags say which of the paired values
 * take part.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;

namespace TortaVia.NetTrmp.Common.IDAL.DirectShare
{
    /// <summary>
    /// 数据访问接口：定向分享
    /// </summary>
    public interface IDirectShare
    {
        bool Add(TortaVia.NetTrmp.Common.Model.DirectShare.DirectShare model);
        bool Update(TortaVia.NetTrmp.Common.Model.DirectShare.DirectShare model);
        DataTable Search(Guid? ID,int? Type,bool IsSearchReferenceCount,int? ReferenceCount,bool IsSearchContentMd5Code, string contentMd5Code, PageInfo pageInfo);
        /// <summary>
        /// ip is passed as an unsigned 32-bit number, not as text.
        /// </summary>
        bool IsInShareExIP(Guid ID,string Username, string CompanyID, uint ip);
        DataTable GetDirectSharePeople(Guid DirectID, PageInfo pageInfo, string RootCompany, string PeopleName);
        /// <summary>
        /// Filters by the DirectionalType enum and the content's MD5 code.
        /// </summary>
        DataTable GetList(DirectionalType directType, string contentMd5Code);
        bool UpdateMd5Code(Guid directId, string md5Code);
        int GetUserCount(Guid gDirectionID);
    }
}
