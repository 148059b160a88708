/*
 * Declares data access for outside-training programmes, which hang off a plan detail through
 * PlanDetailId. Along with add, update, delete and a typed search, it provides a plan query
 * returning a DataTable and a single call that saves a programme with its users and their costs.
 * The aliases refer to the programme, user and cost models used by that save.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TrainOutProgrammeInfo = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutProgramme;
using TrainOuUserInfoModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOuUserInfo;
using TrainOutCostNewModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutCostNew;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainPlanNew
{
    /// <summary>
    /// 数据访问接口:TrainOutProgramme
    /// </summary>
    public interface ITrainOutProgramme
    {
        bool Add(string customerToken, TrainOutProgrammeInfo model);
        bool Update(string customerToken,TrainOutProgrammeInfo model);
        bool Delete(string customerToken, Guid ProgrammeId);
        List<T> Search<T>(string customerToken, Guid? ProgrammeId, Guid? PlanDetailId, string Company, string PlanTime, int? PeopleCount, string Place, string Content, decimal? CostBudgeting, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TrainOutProgrammeInfo, new();
        /// <summary>
        /// The filters mirror plan fields such as level plan, year, plan type, audit state and
        /// charger. The result is a DataTable, not typed models.
        /// </summary>
        DataTable GetPlanData(string customerToken, string CompanyType, Guid? LevelPlanId, int? YearInfo, int? PlanType, Guid? SrcId, string ClassName, string FormType, int? PlanAuditState, string ChargerId, string companyId, PageInfo pageInfo);
        /// <summary>
        /// Takes the programme, the user list and the cost list together and returns one bool for
        /// the combined save.
        /// </summary>
        bool SaveUserCostData(string customerToken, TrainOutProgrammeInfo programme, List<TrainOuUserInfoModel> userInfo, List<TrainOutCostNewModel> trainOutCost);
    }
}
