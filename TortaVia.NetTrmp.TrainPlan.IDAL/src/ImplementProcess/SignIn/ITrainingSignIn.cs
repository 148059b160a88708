/*
 * Provides data access linking sign-in records to training programs: add, update, delete by
 * TrainingSignInId and a paged search, with no Exists method. Every member takes customerToken
 * first.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess.SignIn
{
    /// <summary>
    /// 数据访问接口:TrainingSignIn（方案签到）
    /// </summary>
    public interface ITrainingSignIn
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.SignIn.TrainingSignIn model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.SignIn.TrainingSignIn model);
        bool Delete(string customerToken, Guid TrainingSignInId);
        /// <summary>
        /// SignInId and TrainingProgramId are separate nullable Guid filters, so a search can start
        /// from either side of the link.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainingSignInId, Guid? TrainingProgramId, Guid? SignInId, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.SignIn.TrainingSignIn, new();
    }
}
