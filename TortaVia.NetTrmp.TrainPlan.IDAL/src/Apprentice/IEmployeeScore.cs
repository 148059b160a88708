/*
 * Declares the data-access contract for employee scores, with single-row writes, two Delete
 * overloads and a batch write of new and changed rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice
{
    /// <summary>
    /// 数据访问接口:EmployeeScore
    /// </summary>
    public interface IEmployeeScore
    {
        bool Add(string customerToken, Model.Apprentice.EmployeeScore model);
        bool Update(string customerToken, Model.Apprentice.EmployeeScore model);
        bool Delete(string customerToken, Guid ScoreId);
        /// <summary>
        /// This Delete overload is keyed by a username string instead of ScoreId. The compiler
        /// chooses between the two overloads by the argument type, Guid or string.
        /// </summary>
        bool Delete(string customerToken, String username);
        List<T> Search<T>(string customerToken, Guid? ScoreId, string Username, Guid? ExamTypeId, decimal? Score, int? ScoreSource, Guid? ScoreSourceId, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : Model.Apprentice.EmployeeScore, new();
        /// <summary>
        /// Takes the rows to add and the rows to update as two separate lists in one call, so the
        /// caller must split new rows from existing ones first.
        /// </summary>
        bool InsertWithTrans(string customerToken, List<Model.Apprentice.EmployeeScore> addScores, List<Model.Apprentice.EmployeeScore> updateScores);
    }
}
