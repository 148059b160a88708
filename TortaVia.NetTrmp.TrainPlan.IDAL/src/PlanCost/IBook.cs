/*
 * Declares data access for Book records; the BookModel alias keeps the signatures short, and
 * Delete takes MaterialId as the key. AddList takes a whole list and reports a single bool for it
 * rather than one per item. Like the other PlanCost searches, Search filters by Year, ProjType and
 * ProjId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.NetTrmp.Common.Model;
using BookModel = TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Book;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost
{
    /// <summary>
    /// 数据访问接口:Book
    /// </summary>
    public interface IBook
    {
        bool Add(string customerToken, BookModel model);
        bool Update(string customerToken, BookModel model);
        bool Delete(string customerToken,Guid MaterialId);
        List<T> Search<T>(string customerToken,Guid? MaterialId, Int32? Year, Int32? ProjType, Guid? ProjId, String Press, String Name, Decimal? Cost, Int32? Number, String Remark, Int32? DeleteSign, String Creator, DateTime? CreateTime, String UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : BookModel,new();
        bool AddList(string customerToken,List<BookModel> books);
    }
}
