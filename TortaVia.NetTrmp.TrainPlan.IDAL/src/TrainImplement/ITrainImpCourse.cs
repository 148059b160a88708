/*
 * Data-access contract for TrainImpCourse rows, keyed by TrainCourseId and tied to an
 * implementation by TrainImpId.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement
{
    /// <summary>
    /// 数据访问接口:TrainImpCourse
    /// </summary>
    public interface ITrainImpCourse
    {
        bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse model);
        bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse model);
        bool Delete(string customerToken, Guid TrainCourseId);
        /// <summary>
        /// TeacherId is a string, TeacherType and Orders are int?, and CountClassHour and Cost are
        /// decimal?. The constraint's Model.TrainImplement path resolves through the enclosing
        /// TortaVia.NetTrmp.TrainPlan namespace.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? TrainCourseId, Guid? TrainImpId, string CourseName, DateTime? BeginTime, DateTime? EndTime, string TeacherId, string TeacherName, int? TeacherType, decimal? CountClassHour, decimal? Cost, string Remark, int? Orders, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : Model.TrainImplement.TrainImpCourse, new();
    }
}
