/*
 * Data-access contract for TrainImpStudent rows, keyed by TrainStudentId and tied to an
 * implementation by TrainImpId. Beside single-row CRUD, it offers a DataTable list, a delete
 * taking only an impId, and a class-hour update for one implementation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TrainImpStudentModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement
{
    /// <summary>
    /// 数据访问接口:TrainImpStudent（实施班学员）
    /// </summary>
    public interface ITrainImpStudent
    {
        bool Add(string customerToken, TrainImpStudentModel model);
        bool Update(string customerToken, TrainImpStudentModel model);
        bool Delete(string customerToken, Guid TrainStudentId);
        List<T> Search<T>(string customerToken, Guid? TrainStudentId, Guid? TrainImpId, string StudentId, string StudentName, string CompanyId, string CompanyName, int? Source, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, PageInfo pageInfo) where T : TrainImpStudentModel, new();
        /// <summary>
        /// Takes a nullable implementation id, a free-text searchText and a PageInfo, and returns a
        /// DataTable rather than typed models.
        /// </summary>
        DataTable GetList(string customerToken, Guid? trainImpId, string searchText, PageInfo pageInfo);
        /// <summary>删除培训班的全部学员</summary>
        bool DeleteAll(string customerToken, Guid impId);
        /// <summary>更新培训班学员的结业学时</summary>
        bool HourUpdate(string customerToken, Guid trainImpId, decimal classHour);
    }
}
