/*
 * Data-access contract for module records with an int ID: existence check, add, update, delete and
 * a search.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.IDAL
{
    /// <summary>
    /// 数据访问接口：模块
    /// </summary>
    public interface IMoudle
    {
        bool Exists(int ID);
        bool Add(TortaVia.NetTrmp.Common.Model.Moudle model);
        bool Update(TortaVia.NetTrmp.Common.Model.Moudle model);
        bool Delete(int ID);
        /// <summary>
        /// Only DefaultPage has an IsSearch… flag; the other criteria are nullable or reference
        /// values.
        /// </summary>
        DataTable Search(int? ID,string MoudleName,string Code,int? Flag,bool IsSearchDefaultPage,string DefaultPage,PageInfo pageInfo);
    }
}
