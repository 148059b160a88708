/*
 * Storage contract for custom forms: check whether a form exists, insert, update, soft delete, and
 * search with optional filters and optional paging.
 */
using System;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.CustomerForm.IDAL
{
    using Model = TortaVia.NetTrmp.CustomerForm.Model.FormInfo;

    /// <summary>
    /// 接口层：自定义表单 FormInfo
    /// </summary>
    public interface IFormInfo
    {
        bool Exists(Guid FormId);

        bool Add(Model model);

        bool Update(Model model);

        /// <summary>软删除（State 置为 -1）</summary>
        bool Delete(Guid FormId);

        /// <summary>
        /// A null filter is left out of the query. pageInfo is optional, and rows come back as T.
        /// </summary>
        List<T> Search<T>(Guid? FormId, string Name, string Content, int? State, string Remark, string Creater,
                          DateTime? CreatTime, PageInfo pageInfo = null) where T : Model, new();
    }
}
