/*
 * Data-access contract for the Teacher LevelType model, distinct from the Summary ILevelType of
 * the same name. Records are keyed by LevelTypeId, and every member takes customerToken first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using System.Linq.Expressions;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Teacher
{
    /// <summary>
    /// 数据访问接口:LevelType
    /// </summary>
    public interface ILevelType
    {
        bool Exists(string customerToken, Guid LevelTypeId);
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType model);
        bool Delete(string customerToken, Guid LevelTypeId);
        /// <summary>
        /// Beyond TypeId, TeacherTypeName and LevelTypeName, the filters include ClassHourStandard
        /// and ClassCostStandard as decimal?, matching the decimal? ClassHourStandard filter in
        /// IExtemal.Search.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? LevelTypeId, Guid? TypeId, string TeacherTypeName, string LevelTypeName, int? OrderNum, decimal? ClassHourStandard, decimal? ClassCostStandard, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Teacher.LevelType, new();
    }
}
