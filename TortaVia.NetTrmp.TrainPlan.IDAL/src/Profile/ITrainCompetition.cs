/*
 * Declares add, update, delete, two paged searches and an ID lookup for
 * Model.Profile.TrainCompetition records. Search returns typed arrays, and GetList returns a
 * DataTable for the same filters. GetCompetitionIds returns a DataTable for a set of users.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Profile
{
    /// <summary>
    /// 数据访问接口:TrainCompetition（培训竞赛档案）
    /// </summary>
    public interface ITrainCompetition
    {
        bool Add(string customerToken, Model.Profile.TrainCompetition model);
        bool Update(string customerToken, Model.Profile.TrainCompetition model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Mixes plain filters such as ID, Username, MatchName, CompanyAddress and DelSign with
        /// IsSearch pairs, each flag placed before its value.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, string Username, bool IsSearchMatchTime, DateTime? MatchTime, bool IsSearchResult, string Result, string MatchName, string CompanyAddress, bool IsSearchCreator, string Creator, bool IsSearchUpdateTime, DateTime? UpdateTime, int? DelSign, bool IsSearchAddTime, DateTime? AddTime, bool IsSearchUpdater, string Updater, bool IsSearchEditFormId, Guid? EditFormId, bool IsSearchViewFormId, Guid? ViewFormId, bool IsSearchExtendData, string ExtendData, PageInfo pageInfo) where T : Model.Profile.TrainCompetition, new();
        /// <summary>
        /// Same parameters in the same order as Search, returning a DataTable.
        /// </summary>
        DataTable GetList(string customerToken, Guid? ID, string Username, bool IsSearchMatchTime, DateTime? MatchTime, bool IsSearchResult, string Result, string MatchName, string CompanyAddress, bool IsSearchCreator, string Creator, bool IsSearchUpdateTime, DateTime? UpdateTime, int? DelSign, bool IsSearchAddTime, DateTime? AddTime, bool IsSearchUpdater, string Updater, bool IsSearchEditFormId, Guid? EditFormId, bool IsSearchViewFormId, Guid? ViewFormId, bool IsSearchExtendData, string ExtendData, PageInfo pageInfo);
        /// <summary>
        /// 人员在时间段内（按比赛时间）的竞赛记录ID（列 ID, Username）
        /// </summary>
        DataTable GetCompetitionIds(string customerToken, List<string> userNames, DateTime? begin, DateTime? end);
    }
}
