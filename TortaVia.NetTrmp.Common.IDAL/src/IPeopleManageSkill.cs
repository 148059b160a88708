/*
 * Data-access contract for people-management-skill records keyed by an int ID. Lookups and bulk
 * deletes take their filters as raw strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.IDAL
{
    /// <summary>
    /// 数据访问接口：人员管理技能类别
    /// </summary>
    public interface IPeopleManageSkill
    {
        bool Exists(int ID);
        bool Add(TortaVia.NetTrmp.Common.Model.PeopleManageSkill model);
        bool Update(TortaVia.NetTrmp.Common.Model.PeopleManageSkill model);
        bool Delete(int ID);
        /// <summary>
        /// IDs are passed together in a single string, not as a list.
        /// </summary>
        bool DeleteList(string IDlist);
        TortaVia.NetTrmp.Common.Model.PeopleManageSkill GetModel(int ID);
        DataTable GetList(string strWhere);
        DataTable GetList(string strFields,string strFilter);
        /// <summary>
        /// Three overloads take where, field, filter, top-count and order text as raw strings.
        /// </summary>
        DataTable GetList(int Top,string strWhere,string filedOrder);
    }
}
