/*
 * Declares an existence check, add, update, delete by ID and a typed array search for
 * StuApplyDetail records, through the StuApplyDetailModel alias. Each call takes the customerToken
 * string first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using StuApplyDetailModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.StuApplyDetail;
using TortaVia.NetTrmp.Common.Model;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:StuApplyDetail
    /// </summary>
    public interface IStuApplyDetail
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, StuApplyDetailModel model);
        bool Update(string customerToken, StuApplyDetailModel model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Company, CompanyName, IDCard, Name, UpdateTime and UpdatePerson follow an IsSearch flag.
        /// ID, Username, ApplyID, StuID, Creator, AddTime and DelSign have none.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, bool IsSearchCompany, string Company, bool IsSearchCompanyName, string CompanyName, string Username, bool IsSearchIDCard, string IDCard, bool IsSearchName, string Name, Guid? ApplyID, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, Guid? StuID, PageInfo pageInfo) where T : StuApplyDetailModel, new();
    }
}
