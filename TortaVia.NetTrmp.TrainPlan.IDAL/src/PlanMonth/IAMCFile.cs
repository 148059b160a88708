/*
 * Declares data access for AMCFile rows, which link to an AddModifyCancelId. Exists and Delete
 * take the file id plus an optional AddModifyCancelId. Search and GetList take identical filters,
 * with FilePath as a Guid?; Search returns an array of T and GetList returns a DataTable.
 */
using System;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth
{
    /// <summary>
    /// 数据访问接口:AMCFile
    /// </summary>
    public interface IAMCFile
    {
        bool Exists(string customerToken,Guid AddModifyCancelFileId,Guid? AddModifyCancelId);
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCFile model);
        bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCFile model);
        bool Delete(string customerToken,Guid AddModifyCancelFileId, Guid? AddModifyCancelId);
        T[] Search<T>(string customerToken,Guid? AddModifyCancelFileId, Guid? AddModifyCancelId, string FileName, Guid? FilePath,PageInfo pageInfo) where T:TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCFile,new();
        DataTable GetList(string customerToken, Guid? AddModifyCancelFileId, Guid? AddModifyCancelId, string FileName, Guid? FilePath,PageInfo pageInfo);
    }
}
