/*
 * Declares data access for user entries belonging to a programme, keyed by TrainOutEmpInfoId and
 * filtered by ProgrammeId in the search. Add, update and delete return a bool. Each call takes the
 * customer token first.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.NetTrmp.Common.Model;
using TrainOuUserInfoModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOutNew
{
    /// <summary>
    /// 数据访问接口:TrainOuUserInfo
    /// </summary>
    public interface ITrainOuUserInfo
    {
        bool Add(string customerToken,TrainOuUserInfoModel model);
        bool Update(string customerToken,TrainOuUserInfoModel model);
        bool Delete(string customerToken,Guid TrainOutEmpInfoId);
        /// <summary>
        /// String here is the same type as string, so customerToken is typed as in the other
        /// methods. ViewFormId, EditFormId and ExtendData are also available as filters.
        /// </summary>
        List<T> Search<T>(String customerToken, Guid? TrainOutEmpInfoId, Guid? ProgrammeId, string Username, string CompanyId, string JobTitle, string Phone, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TrainOuUserInfoModel, new();
    }
}
