/*
 * Declares add, update, delete and two paged searches for Model.Profile.OfflineTrain records.
 * Search returns an array of T built through the parameterless constructor. GetList takes the same
 * filters and returns a DataTable. Every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.Profile;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Profile
{
    /// <summary>
    /// 数据访问接口:OfflineTrain
    /// </summary>
    public interface IOfflineTrain
    {
        bool Add(string customerToken, Model.Profile.OfflineTrain model);
        bool Update(string customerToken, Model.Profile.OfflineTrain model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Apart from ID, every filter comes as a pair whose IsSearch bool sits directly before its
        /// value. Among them are Username, the training name, term count, class hours, start and
        /// stop times, and audit and form fields. The list ends with FinishGrade, a float?, before
        /// pageInfo.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, bool IsSearchUsername, string Username, bool IsSearchOfflineTrainName, string OfflineTrainName, bool IsSearchCountTerm, int? CountTerm, bool IsSearchClassHour, decimal? ClassHour, bool IsSearchStartTime, DateTime? StartTime, bool IsSearchStopTime, DateTime? StopTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchDelSign, int? DelSign, bool IsSearchAddTime, DateTime? AddTime, bool IsSearchUpdater, string Updater, bool IsSearchEditFormId, Guid? EditFormId, bool IsSearchViewFormId, Guid? ViewFormId, bool IsSearchExtendData, string ExtendData, bool IsSearchCreator, string Creator, bool IsSearchFinishGrade, float? FinishGrade, PageInfo pageInfo) where T : Model.Profile.OfflineTrain, new();
        /// <summary>
        /// Same parameters in the same order as Search; adding a filter pair to one means adding it
        /// at the same position in the other.
        /// </summary>
        DataTable GetList(string customerToken, Guid? ID, bool IsSearchUsername, string Username, bool IsSearchOfflineTrainName, string OfflineTrainName, bool IsSearchCountTerm, int? CountTerm, bool IsSearchClassHour, decimal? ClassHour, bool IsSearchStartTime, DateTime? StartTime, bool IsSearchStopTime, DateTime? StopTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchDelSign, int? DelSign, bool IsSearchAddTime, DateTime? AddTime, bool IsSearchUpdater, string Updater, bool IsSearchEditFormId, Guid? EditFormId, bool IsSearchViewFormId, Guid? ViewFormId, bool IsSearchExtendData, string ExtendData, bool IsSearchCreator, string Creator, bool IsSearchFinishGrade, float? FinishGrade, PageInfo pageInfo);
    }
}
