/*
 * Data-access contract for RequireSpecialProject records: Exists and Delete take a Guid ID, Add
 * and Update take a whole model, and every member takes customerToken first. Search returns an
 * array of a chosen model subtype.
 */
using TortaVia.NetTrmp.Common.Model;
using System;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Requirement
{
    /// <summary>
    /// 数据访问接口:RequireSpecialProject（特种作业项目）
    /// </summary>
    public interface IRequireSpecialProject
    {
        bool Exists(string customerToken, Guid ID);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialProject model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialProject model);
        bool Delete(string customerToken, Guid ID);
        /// <summary>
        /// Creator, AddDate, Name, OrderNum and Remark each come paired with an IsSearch boolean,
        /// while OperationID, DelSign, Category and Price have none. Keep each flag next to its
        /// value when adding filters.
        /// </summary>
        T[] Search<T>(string customerToken, Guid? ID, Guid? OperationID, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchName, string Name, string Category, decimal? Price, bool IsSearchOrderNum, int? OrderNum, bool IsSearchRemark, string Remark, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialProject, new();
    }
}
