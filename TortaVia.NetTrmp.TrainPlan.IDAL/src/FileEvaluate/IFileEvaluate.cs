/*
 * Sets out data access for FileEvaluate records, referred to through the FileEvaluateModel alias:
 * add, update, delete by Id and a paged search.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using FileEvaluateModel = TortaVia.NetTrmp.TrainPlan.Model.FileEvaluate.FileEvaluate;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.FileEvaluate
{
    /// <summary>
    /// 数据访问接口:FileEvaluate
    /// </summary>
    public interface IFileEvaluate
    {
        bool Add(string customerToken, FileEvaluateModel model);
        bool Update(string customerToken, FileEvaluateModel model);
        bool Delete(string customerToken, Guid Id);
        /// <summary>
        /// Cost is a decimal? filter and Year an int? placed just before pageInfo. Evaluator, Payee
        /// and Evaluate are adjacent strings, so reordering them would misroute positional
        /// arguments.
        /// </summary>
        List<T> Search<T>(string customerToken, Guid? Id,string Name,int? FileType,string Evaluator,string Payee,decimal? Cost,string Evaluate,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign,int? Year, PageInfo pageInfo) where T : FileEvaluateModel, new();
    }
}
