/*
 * Declares data access for outside-training student records: add, update and delete return a bool,
 * and a generic search returns matching rows. Each call carries a customer token.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut
{
    /// <summary>
    /// 数据访问接口:StudentInfo（外送培训学员）
    /// </summary>
    public interface IStudentinfo
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Students can be filtered by both ApplyId (a string) and TrainOutId (a Guid), so one list
        /// can be narrowed to one application or one training.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? ID, string HRCode, string Name, string Gender, string WorkPosition, string SkillLevel, int? isContract, int? ServiceYear, string ApplyId, Guid? TrainOutId, int? DelSign, DateTime? AddTime, DateTime? UpdateTime, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainOut.StudentInfo, new();
    }
}
