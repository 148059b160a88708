/*
 * Data-access contract for the Summary LevelType model. A separate Teacher ILevelType with the
 * same name binds a different LevelType model, so the namespace decides which one a using
 * directive picks up.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Summary
{
    /// <summary>
    /// 数据访问接口:LevelType
    /// </summary>
    public interface ILevelType
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType model);
        bool Delete(string customerToken, Guid LevelTypeId);
        /// <summary>
        /// OrderNumber is the int? ordering filter here, whereas the Teacher variant calls it
        /// OrderNum. Search returns a List of T.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? LevelTypeId, string LevelTypeName, int? OrderNumber, string Remark, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType, new();
    }
}
