/*
 * Declares the data-access contract for file info records: Add, Update, Delete by ID and a generic
 * Search.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice
{
    /// <summary>
    /// 数据访问接口:FileInfo
    /// </summary>
    public interface IFileInfo
    {
        bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Apprentice.FileInfo model);
        bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Apprentice.FileInfo model);
        bool Delete(string customerToken,Guid ID);
        /// <summary>
        /// Search can filter by ProjID, ProjType, FileID and FileName. T must derive from FileInfo
        /// and have a parameterless constructor.
        /// </summary>
        List<T> Search<T>(string customerToken,Guid? ID,Guid? ProjID,int? ProjType,Guid? FileID,string FileName,string Creator,DateTime? AddTime,DateTime? UpdateTime,string UpdatePerson,int? DelSign,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.FileInfo, new();
    }
}
