/*
 * Stores StuApply records through an existence check, add, update and delete by ID, and a broad
 * typed search. It also has a narrower search by Username, Name and ProjType, and a delete keyed
 * by ProjID instead of ID. Each method takes the customerToken string first.
 */
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using StuApplyModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.StuApply;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问接口:StuApply
    /// </summary>
    public interface IStuApply
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, StuApplyModel model);
        bool Update(string customerToken, StuApplyModel model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Only Name, CourseTime, TrainObject, Place, ChargerPhone, UpdateTime, UpdatePerson and
        /// TrainInfo have an IsSearch flag before them. The rest, including EndTime, StartTme,
        /// TrainSTime and TrainETime, stand alone.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, Guid? ProjID, int? ProjType, bool IsSearchName, string Name, bool IsSearchCourseTime, int? CourseTime, bool IsSearchTrainObject, string TrainObject, DateTime? EndTime, DateTime? StartTme, bool IsSearchPlace, string Place, DateTime? TrainSTime, string ChargerId, bool IsSearchChargerPhone, string ChargerPhone, int? State, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, bool IsSearchTrainInfo, string TrainInfo, int? IsApplyNum, int? ApplyNum, DateTime? TrainETime, string Company, Guid? LevelPlanId, string MoudleCode, PageInfo pageInfo) where T : StuApplyModel, new();
        T[] SearchManager<T>(string customerToken, string Username,string Name,int? ProjType, PageInfo pageInfo) where T : StuApplyModel, new();
        bool DeleteStuApply(string customerToken, Guid ProjID);
    }
}
