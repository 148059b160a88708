/*
 * Declares data access for teacher entries under a plan type, each with a teacher id and name, an
 * OrderNum and a YearInfo. Add, update and delete return a bool, and the search returns typed
 * rows. Each method takes the customer token first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainingSummary
{
    /// <summary>
    /// 数据访问接口:TypeTeacher
    /// </summary>
    public interface ITypeTeacher
    {
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher model);
        bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher model);
        /// <summary>
        /// Delete takes a single Guid, named PlanTypeId.
        /// </summary>
        bool Delete(string customerToken,System.Guid PlanTypeId);
        /// <summary>
        /// TeacherId is a string, while TypeTeacherId and PlanTypeId are Guids.
        /// </summary>
        List<T> Search<T>(string customerToken,System.Guid? TypeTeacherId,System.Guid? PlanTypeId,string TeacherId,string TeacherName,int? OrderNum,int? YearInfo,string Creator,System.DateTime? AddTime,string UpdatePerson,System.DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.TrainingSummary.TypeTeacher, new();
    }
}
