/*
 * Data-access contract for Teacher_Extend rows, which carry an ExtendId, an InTeacherId and a
 * LevelTypeId.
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
    /// 数据访问接口:TeacherExtend
    /// </summary>
    public interface ITeacherExtend
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Teacher.Teacher_Extend model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Teacher.Teacher_Extend model);
        /// <summary>
        /// Delete is keyed by InTeacherId, not ExtendId, so the Guid passed is the inner teacher's
        /// id, the same key that IInner.Delete takes.
        /// </summary>
        bool Delete(string customerToken, Guid InTeacherId);
        List<T> Search<T>(string customerToken, Guid? ExtendId, Guid? InTeacherId, Guid? LevelTypeId, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Teacher.Teacher_Extend, new();
    }
}
