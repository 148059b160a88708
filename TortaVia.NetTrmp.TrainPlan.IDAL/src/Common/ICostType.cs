/*
 * Declares CostType data access: an existence check, add, update and delete by TypeID, and two
 * searches over one filter list, one returning typed models and one returning a DataTable. It also
 * has a batch order update and an ordered listing.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Common
{
    /// <summary>
    /// 数据访问接口:CostType
    /// </summary>
    public interface ICostType
    {
        bool Exists(string customerToken, Guid TypeID);
        bool Add(string customerToken, Model.Common.CostType model);
        bool Update(string customerToken, Model.Common.CostType model);
        bool Delete(string customerToken, Guid TypeID);
        /// <summary>
        /// Only update_time and update_person come with an IsSearch flag before them. The other
        /// filters are plain nullable values or strings.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? TypeID, int? ProjType, string TypeName, int? Mulit, int? OrderNum, string creator, DateTime? add_time, bool IsSearchupdate_time, DateTime? update_time, bool IsSearchupdate_person, string update_person, int? del_sign, PageInfo pageInfo) where T : Model.Common.CostType, new();
        /// <summary>
        /// The parameter list matches Search exactly and in the same order. A change to one should
        /// be mirrored in the other so both keep taking the same arguments.
        /// </summary>
        DataTable GetList(string customerToken, Guid? TypeID, int? ProjType, string TypeName, int? Mulit, int? OrderNum, string creator, DateTime? add_time, bool IsSearchupdate_time, DateTime? update_time, bool IsSearchupdate_person, string update_person, int? del_sign, PageInfo pageInfo);
        /// <summary>
        /// Takes the whole sequence of CostType models in one call and reports one bool for the
        /// batch.
        /// </summary>
        bool UpdateOrderNum(string customerToken, IEnumerable<Model.Common.CostType> costtypelist);
        DataTable GetListOrderNum(string customerToken, PageInfo pageInfo);
    }
}
